using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Notifications
{
    /// <summary>
    /// A popup view (a prefab): Show binds its data, Close hides it. Data stays set after Close.
    /// </summary>
    public abstract class AbstractNotification<T> : MonoBehaviour, INotification where T : INotificationData
    {
        public T Data { get; private set; }

        public void Show(T data)
        {
            Data = data;
            gameObject.SetActive(true);
            ProcessData(data);
        }

        protected virtual void ProcessData(T data)
        {
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
