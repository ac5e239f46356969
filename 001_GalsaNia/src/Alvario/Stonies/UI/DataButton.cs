/*
 * Base for buttons bound to one item of type T; SetData stores item and message bus.
 */
using System;
using GalsaNia.Core.Messages;

namespace Alvario.Stonies.UI
{
	public abstract class DataButton<T> : ActionButton
	{
		protected T Data;

		public abstract event Action<T> OnClick;

		protected DataButton()
		{
		}

		public virtual void SetData (T data, IMessageBus messageBus)
		{
			Data = data;
			Bus = messageBus;
		}

		public virtual T GetData ()
		{
			return Data;
		}
	}
}
