/*
 * Base class for the buttons in the action column. Each button gives a priority, a click action
 * and a destruction event, and sorting puts higher priorities first.
 */
using GalsaNia.Core.Messages;
using System;
using UnityEngine;

namespace Alvario.Stonies.UI
{
    public abstract class ActionButton : MonoBehaviour, IComparable<ActionButton>
    {
        protected IMessageBus Bus;
        protected enum ButtonState
        {
            Running,
            Failed,
            Success
        }

        protected abstract int Priority { get; }
        public abstract event Action<ActionButton> OnDestroy;
        public abstract void Click();

        public virtual int CompareTo(ActionButton other)
        {
            // The comparison is reversed, so priorities 5 and 0 sort with 5 first and List.Sort
            // yields descending order.
            return other.Priority.CompareTo(Priority);
        }

        protected virtual void ChangeState(ButtonState state)
        {
           
        }
    }
}
