/*
 * Popup for changing the password. Each time data arrives, the title is taken from it and both the
 * old and new password fields are cleared.
 */
using GalsaNia.Quatatia.Modules.Notifications;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Settings.Scripts
{
    public class ChangePasswordNotification : AbstractNotification<StandardNotificationData>
    {
        public Text Title;
        public InputField OldPassword;
        public InputField NewPassword;

        protected override void ProcessData(StandardNotificationData data)
        {
            Title.text = data.Title;
            OldPassword.text = string.Empty;
            NewPassword.text = string.Empty;
        }
    }
}
