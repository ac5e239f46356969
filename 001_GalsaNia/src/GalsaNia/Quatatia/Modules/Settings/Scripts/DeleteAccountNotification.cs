/*
 * Popup for deleting the account. Each time data arrives, the title is taken from it and the
 * password field is cleared.
 */
using GalsaNia.Quatatia.Modules.Notifications;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Settings.Scripts
{
    public class DeleteAccountNotification : AbstractNotification<StandardNotificationData>
    {
        public Text Title;
        public InputField Password;

        protected override void ProcessData(StandardNotificationData data)
        {
            Title.text = data.Title;
            Password.text = string.Empty;
        }
    }
}
