/*
 * Exercises the settings and account dialogs by building each component with child UI controls
 * attached by hand, then asserting on what Show, toggle changes and Close do. The first test needs
 * a running GameRig: it starts the park, waits until the settings manager reports initialized, and
 * captures SettingsChangedMessage before the popup exists, so the message sent on Close can be
 * checked. The other two tests run without a rig and call Engine.RunFrame only so the objects they
 * destroy at the end are really gone.
 */
using System;
using System.IO;
using System.Linq;
using Alvario.Stonies.Modules.Settings;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Settings;
using GalsaNia.Quatatia.Modules.Settings.Messages;
using GalsaNia.Quatatia.Modules.Settings.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GalsaNia.Tests.Game
{
    /// <summary>
    /// The settings dialogs, built as their prefabs hold them, over the settings the game loaded
    /// (getSettings: sound, ingame infos, reminder 24 and building notifications on).
    /// </summary>
    [Collection("UnityEngine")]
    public class SettingsTests
    {
        /// <summary>
        /// Creates a named GameObject under parent and returns a new T on it; passing false to
        /// SetParent keeps the child's local transform values instead of adjusting them to preserve
        /// its world position.
        /// </summary>
        static T Child<T>(GameObject parent, string name) where T : Component
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child.AddComponent<T>();
        }

        [Fact]
        public void AdvancedSettingsShowTheSettingsAndSaveThemOnClose()
        {
            // Points persistent data at a new, uniquely named temp folder, so the PlayerPrefs
            // written by the fullscreen toggle land apart from other tests' data.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "galsania-prefs-" + Guid.NewGuid().ToString("N"));
            using (var game = new GameRig())
            {
                game.StartPark();
                var settings = game.Service<ISettingsManager>();
                // The result of RunUntil is asserted so the test stops here if settings never
                // report initialized, instead of reading an unloaded Settings object.
                Assert.True(game.RunUntil(() => settings.IsInitialized));
                // Capture starts before the popup exists so the message sent on Close is
                // collected; the later Single() requires that exactly one arrived.
                var changed = game.Capture<SettingsChangedMessage>();

                // The toggle fields are wired before Show, since Show writes the loaded settings
                // into them.
                var popup = new GameObject("AdvancedSettings").AddComponent<AdvancedSettingsNotification>();
                popup.ToggleSound = Child<Toggle>(popup.gameObject, "Sound");
                popup.ToggleIngameInfo = Child<Toggle>(popup.gameObject, "IngameInfo");
                popup.ToggleHighGraphics = Child<Toggle>(popup.gameObject, "HighGraphics");
                popup.ToggleFullscreen = Child<Toggle>(popup.gameObject, "Fullscreen");
                popup.ToggleNotifyBuildings = Child<Toggle>(popup.gameObject, "Buildings");
                popup.ToggleNotifyPlayReminder24 = Child<Toggle>(popup.gameObject, "Reminder24");
                popup.ToggleNotifyPlayReminder7 = Child<Toggle>(popup.gameObject, "Reminder7");
                popup.Show(new AdvancedSettingsData { Settings = settings.Settings });

                // The expected array follows sound, ingame info, high graphics, buildings,
                // reminder 24, reminder 7, fullscreen, so only high graphics, reminder 7 and
                // fullscreen start off.
                Assert.Equal(new[] { true, true, false, true, true, false, false }, new[] { popup.ToggleSound, popup.ToggleIngameInfo,
                    popup.ToggleHighGraphics, popup.ToggleNotifyBuildings, popup.ToggleNotifyPlayReminder24, popup.ToggleNotifyPlayReminder7,
                    popup.ToggleFullscreen }.Select(each => each.isOn));

                // High graphics acts at once, without Close: on selects quality level 1, off
                // selects level 0.
                popup.ToggleHighGraphics.isOn = true;
                Assert.Equal(1, QualitySettings.GetQualityLevel());
                popup.ToggleHighGraphics.isOn = false;
                Assert.Equal(0, QualitySettings.GetQualityLevel());
                // A windowed 800x600 resolution first makes the toggle's effect visible: turning
                // fullscreen on stores fullscreen_enabled = 1 and switches to Bootstrap.StartWidth
                // by StartHeight in full screen.
                Screen.SetResolution(800, 600, false);
                popup.ToggleFullscreen.isOn = true;
                Assert.Equal(1, PlayerPrefs.GetInt("fullscreen_enabled"));
                Assert.Equal(new[] { Bootstrap.StartWidth, Bootstrap.StartHeight }, new[] { Screen.width, Screen.height });
                Assert.True(Screen.fullScreen);

                // These two changes are checked only after Close, against the manager's settings
                // and the saved request.
                popup.ToggleSound.isOn = false;
                popup.ToggleNotifyPlayReminder7.isOn = true;
                popup.Close();

                Assert.False(popup.gameObject.activeSelf);
                Assert.False(settings.Settings.SoundEnabled);
                Assert.True(settings.Settings.PlayReminder7Enabled);
                // Assert.Same requires the message to carry the manager's own settings instance,
                // not an equal copy.
                Assert.Same(settings.Settings, changed.Single().Settings);
                Assert.True(game.Called("saveSettings"));
                // The server log must hold the serialized request with sound_enabled as the first
                // settings entry, now false.
                Assert.Contains("\"settings\":{\"sound_enabled\":false", game.ServerLog);
                UnityEngine.Object.Destroy(popup.gameObject);
            }
        }

        [Fact]
        public void AccountDialogsShowTheTitleAndClearTheirInputs()
        {
            // Each account dialog gets pre-filled inputs so the test shows that Show clears them
            // as well as setting the title.
            var email = new GameObject("ChangeEmail").AddComponent<ChangeEmailNotification>();
            email.Title = Child<Text>(email.gameObject, "Title");
            email.Email = Child<InputField>(email.gameObject, "Email");
            email.Password = Child<InputField>(email.gameObject, "Password");
            email.Email.text = "old@example.org";
            email.Password.text = "secret";
            email.Show(new StandardNotificationData { Title = "Change e-mail" });
            Assert.Equal(new[] { "Change e-mail", "", "" }, new[] { email.Title.text, email.Email.text, email.Password.text });

            var password = new GameObject("ChangePassword").AddComponent<ChangePasswordNotification>();
            password.Title = Child<Text>(password.gameObject, "Title");
            password.OldPassword = Child<InputField>(password.gameObject, "Old");
            password.NewPassword = Child<InputField>(password.gameObject, "New");
            password.OldPassword.text = password.NewPassword.text = "secret";
            password.Show(new StandardNotificationData { Title = "Change password" });
            Assert.Equal(new[] { "Change password", "", "" }, new[] { password.Title.text, password.OldPassword.text, password.NewPassword.text });

            var delete = new GameObject("DeleteAccount").AddComponent<DeleteAccountNotification>();
            delete.Title = Child<Text>(delete.gameObject, "Title");
            delete.Password = Child<InputField>(delete.gameObject, "Password");
            delete.Password.text = "secret";
            delete.Show(new StandardNotificationData { Title = "Delete account" });
            // The delete dialog has a single input, so only two values are compared.
            Assert.Equal(new[] { "Delete account", "" }, new[] { delete.Title.text, delete.Password.text });

            foreach (var go in new[] { email.gameObject, password.gameObject, delete.gameObject })
                UnityEngine.Object.Destroy(go);
            // One zero-length frame lets the destroys requested above complete, since Unity's
            // Destroy is deferred to the end of a frame.
            Engine.RunFrame(0f);
        }

        [Fact]
        public void AvatarViewShowsEmptyOrActiveStateIconAndSelection()
        {
            // StateActive and StateEmpty are standalone objects, not children of the view, so each
            // is destroyed separately at the end.
            var view = new GameObject("Avatar").AddComponent<AvatarViewModel>();
            view.StateActive = new GameObject("Active");
            view.StateEmpty = new GameObject("Empty");
            view.AvatarImage = Child<Image>(view.gameObject, "Image");
            view.Selection = Child<Image>(view.gameObject, "Selection");

            // A null avatar shows the empty state and hides the active one.
            view.Avatar = null;
            Assert.Equal(new[] { false, true }, new[] { view.StateActive.activeSelf, view.StateEmpty.activeSelf });

            // CurrentAvatarId differs from the avatar assigned next, so the selection marker stays
            // hidden; the sprite is loaded by id under icons/avatars/.
            view.CurrentAvatarId = "avatar_2";
            view.Avatar = "avatar_1";
            Assert.Equal(new[] { true, false, false }, new[] { view.StateActive.activeSelf, view.StateEmpty.activeSelf, view.Selection.gameObject.activeSelf });
            Assert.Equal("icons/avatars/avatar_1", view.AvatarImage.sprite.name);

            // Changing only CurrentAvatarId to match the shown avatar turns the selection on,
            // without assigning Avatar again.
            view.CurrentAvatarId = "avatar_1";
            Assert.True(view.Selection.gameObject.activeSelf);
            foreach (var go in new[] { view.gameObject, view.StateActive, view.StateEmpty })
                UnityEngine.Object.Destroy(go);
            Engine.RunFrame(0f);
        }
    }
}
