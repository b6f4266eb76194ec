/*
 * Runs actions strictly one after another: each Tick advances only the current action, and moves
 * to the next when that action's Tick returns true.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fr
{
    public class SequenceAction
    {
        private List<BaseAction> actions_ = new List<BaseAction>();
        private int running_index_ = 0;
        public float progress
        {
            get
            {
                // An empty list reports 1, which also avoids dividing by zero.
                if (running_index_ >= actions_.Count)
                {
                    return 1f;
                }
                // Counts finished actions only, so 1 of 4 done gives 0.25 however far the running
                // action is.
                return running_index_ * 1f / actions_.Count;
            }
        }

        public bool is_done
        {
            get { return running_index_ >= actions_.Count; }
        }

        public void Add(BaseAction action)
        {
            actions_.Add(action);
        }

        public bool Tick(float dt)
        {
            if (running_index_ >= actions_.Count)
            {
                return true;
            }

            if (actions_[running_index_].Tick(dt))
            {
                running_index_++;
            }

            // Checked again after advancing, so the Tick that finishes the last action already
            // returns true.
            if (running_index_ >= actions_.Count)
            {
                return true;
            }
            return false;
        }
    }
}
