/*
 * View for one avatar slot. Setting Avatar swaps between the active and empty states and loads the
 * avatar image. CurrentAvatarId turns on the selection marker when it equals Avatar. Both setters
 * update the view at once, so they can be set in either order. Refresh is virtual so subclasses
 * can change how the slot is drawn.
 */
using GalsaNia.Quatatia.Helper;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Settings.Scripts
{
    public class AvatarViewModel : ViewModelBehavior
    {
        public GameObject StateActive;
        public GameObject StateEmpty;
        public Image AvatarImage;
        public Image Selection;

        private string _currentId;
        private string _avatar;

        #region avatar presentation

        public string CurrentAvatarId
        {
            get { return _currentId; }
            set
            {
                _currentId = value;
                // Two nulls compare equal here, so an empty slot shows the selection marker when
                // the current id is also null.
                Selection.gameObject.SetActive(_currentId == Avatar);
            }
        }

        public virtual string Avatar
        {
            get
            {
                return _avatar;
            }
            set
            {
                _avatar = value;
                Refresh();
            } 
        }

        protected virtual void Refresh()
        {
            // Only null counts as empty; an empty string takes the active path and requests
            // "avatars/".
            if (_avatar == null)
            {
                if (StateActive != null)
                {
                    StateActive.SetActive(false);
                }
                if (StateEmpty != null)
                {
                    StateEmpty.SetActive(true);
                }
                // Returns before the image and the selection marker are touched.
                return;
            }

            // StateActive, StateEmpty and AvatarImage are optional, but Selection is used without
            // a null check and must be assigned.
            if (StateEmpty != null)
            {
                StateEmpty.SetActive(false);
            }
            if (StateActive != null)
            {
                StateActive.SetActive(true);
            }
            if (AvatarImage != null)
            {
                AvatarImage.sprite = IconUtils.GetIcon("avatars/" + Avatar);
            }
            Selection.gameObject.SetActive(_currentId == Avatar);
        }

        #endregion
    }
}
