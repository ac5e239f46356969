/*
 * Popup for changing the account email. Each time data arrives, the title is taken from it and
 * both the email and password fields are cleared.
 */
using GalsaNia.Quatatia.Modules.Notifications;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Settings.Scripts
{
    public class ChangeEmailNotification : AbstractNotification<StandardNotificationData>
    {
        public Text Title;
        public InputField Email;
        public InputField Password;

        protected override void ProcessData(StandardNotificationData data)
        {
            Title.text = data.Title;
            Email.text = string.Empty;
            Password.text = string.Empty;
        }
    }
}
