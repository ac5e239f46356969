/*
 * Gives a task's icon. The nested image provider keeps only a name and asks IconUtils for the
 * sprite every time Icon is read, without caching it.
 */
using GalsaNia.Quatatia.Helper;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Tasks
{
    public abstract class TaskIconProvider
    {
        public abstract Sprite Icon { get; }

        /// <summary>
        /// The icon of the given name.
        /// </summary>
        public class TaskIconImageProvider : TaskIconProvider
        {
            private readonly string _iconName;

            public TaskIconImageProvider(string iconName)
            {
                _iconName = iconName;
            }

            public override Sprite Icon
            {
                get { return IconUtils.GetIcon(_iconName); }
            }
        }
    }
}
