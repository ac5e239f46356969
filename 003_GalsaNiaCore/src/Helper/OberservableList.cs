/*
 * Wraps a private List<T> with count, indexed reading and Add; Add is the only mutation, so
 * OnChanged fires only there.
 */
using System;
using System.Collections.Generic;

namespace GalsaNia.Core.Helper
{
    /// <summary>
    /// List that raises OnChanged after its contents change.
    /// </summary>
    public class OberservableList<T>
    {
        private readonly List<T> _items = new List<T>();

        public event EventHandler OnChanged;

        public int Count
        {
            get { return _items.Count; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(T item)
        {
            _items.Add(item);
            // Handlers run after storing, so they see the new item.
            if (OnChanged != null) OnChanged(this, EventArgs.Empty);
        }
    }
}
