/*
 * States register under their id; Goto makes one current and calls its OnEnter, and Tick forwards
 * only to the current state.
 */
using System.Collections.Generic;

namespace fr
{
    public class State
    {
        public string id;
        public StateMachine fsm;

        public State(string id)
        {
            this.id = id;
        }

        public virtual void OnEnter()
        {
        }

        public virtual void Tick(float dt)
        {
        }
    }

    /// <summary>
    /// Goto enters a state by its id; Tick ticks the current one.
    /// </summary>
    public class StateMachine
    {
        private Dictionary<string, State> states_ = new Dictionary<string, State>();
        private State current_;

        public void AddState(State state)
        {
            state.fsm = this;
            states_[state.id] = state;
        }

        public void Goto(string id)
        {
            // An unknown id throws KeyNotFoundException, and Tick before any Goto meets a null
            // current state.
            current_ = states_[id];
            current_.OnEnter();
        }

        public void Tick(float dt)
        {
            current_.Tick(dt);
        }
    }
}
