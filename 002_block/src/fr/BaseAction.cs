namespace fr
{
    public abstract class BaseAction
    {
        /// <summary>
        /// Advances the action; true once it is done.
        /// </summary>
        public abstract bool Tick(float dt);
    }
}
