/*
 * Stack-based UI state machine. Registered BaseState instances are found by type, pushed onto a
 * stack and started, then popped and finished in reverse order. Only the top of the stack is
 * current. A state type can sit on the stack more than once, because the same instance is pushed
 * each time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common.Managers
{
    public class BaseState : MonoBehaviour
    {
        public virtual void StartState(object parameter)
        {
            // The default start and finish only show and hide the state's own GameObject; an
            // override that does not call base skips that.
            gameObject.SetActive(true);
        }

        public virtual void FinishState()
        {
            gameObject.SetActive(false);
        }
    }

    public class StateMachineManager
    {
        public List<BaseState> states = new List<BaseState>();
        readonly List<BaseState> stack = new List<BaseState>();

        /// <summary>
        /// Null when the stack is empty.
        /// </summary>
        public BaseState currentState => stack.LastOrDefault();

        public T GetStateInstance<T>() where T : BaseState
        {
            // Throws if no registered state is of type T; if several are, the first in states is
            // used.
            return states.OfType<T>().First();
        }

        public bool IsCurrentStateA<T>() where T : BaseState
        {
            return currentState is T;
        }

        public void PushState<T>(object parameter) where T : BaseState
        {
            var state = GetStateInstance<T>();
            // Added before StartState runs, so inside StartState the new state is already
            // currentState.
            stack.Add(state);
            state.StartState(parameter);
        }

        public void SetState<T>(object parameter) where T : BaseState
        {
            // Each popped state is finished, top first, before the new state starts.
            while (stack.Count > 0)
            {
                PopState();
            }
            PushState<T>(parameter);
        }

        public void PopState()
        {
            var state = currentState;
            // Removed before FinishState runs, so code in FinishState sees the state beneath as
            // current; the stack must not be empty here.
            stack.RemoveAt(stack.Count - 1);
            state.FinishState();
        }
    }
}
