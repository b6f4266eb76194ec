/*
 * Queues asset bundle loads into one sequence and reports its progress; Load queues the bundles,
 * then Tick is called each frame until is_done.
 */
using UnityEngine;

namespace fr
{
    public class ResourcePreloador : Singleton<ResourcePreloador>
    {
        private SequenceAction loader_ = new SequenceAction();
        public float progress
        {
            get { return loader_.progress; }
        }
        public bool is_done
        {
            get { return loader_.is_done; }
        }
        public void Load()
        {
            // Each call appends another loader, so calling Load twice queues the bundle twice.
            SequenceLoad("common/shaders");
        }

        public void Tick(float dt)
        {
            // Ticking stops once every queued loader has finished.
            if (!loader_.is_done)
            {
                loader_.Tick(dt);
            }
        }

        void SequenceLoad(string abname)
        {
            loader_.Add(new ABLoader(abname));
        }
    }
}
