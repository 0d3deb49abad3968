using System.Collections.Generic;

namespace Gear.AI
{
    /// <summary>
    /// Stack of states; the top one is the current state and gets Update.
    /// A state's start hook gets the state it follows, its end hook the state that follows it.
    /// </summary>
    public class gear_SimpleFSM
    {
        public class State
        {
            public delegate void StateStartMethod(State previous);
            public delegate void StateUpdateMethod();
            public delegate void StateEndMethod(State next);

            public StateStartMethod OnStart;
            public StateUpdateMethod OnUpdate;
            public StateEndMethod OnEnd;
        }

        private Stack<State> m_States = new Stack<State>();

        private State CurrentState
        {
            get { return m_States.Count > 0 ? m_States.Peek() : null; }
        }

        /// <summary>
        /// Puts the state on top of the current one, which stays below it without ending.
        /// bStart: the pushed state starts now (its OnStart is called with the state below it).
        /// </summary>
        public void PushState(State state, bool bStart)
        {
            State previous = CurrentState;
            m_States.Push(state);

            if (bStart && state.OnStart != null)
            {
                state.OnStart(previous);
            }
        }

        /// <summary>
        /// Ends the current state and starts the given one in its place.
        /// </summary>
        public void ReplaceState(State state)
        {
            State previous = CurrentState;
            if (previous != null)
            {
                if (previous.OnEnd != null)
                {
                    previous.OnEnd(state);
                }
                m_States.Pop();
            }

            m_States.Push(state);
            if (state.OnStart != null)
            {
                state.OnStart(previous);
            }
        }

        public void Update()
        {
            State current = CurrentState;
            if (current != null && current.OnUpdate != null)
            {
                current.OnUpdate();
            }
        }
    }
}
