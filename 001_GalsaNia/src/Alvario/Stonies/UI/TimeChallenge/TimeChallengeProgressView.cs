/*
 * Shows a time challenge's milestones and two fill bars. Initialize labels each milestone with its
 * epoch number and a story-task icon, and marks the reached ones with a tick and full colour. It
 * then spreads the progress across the two bars according to how many milestones are done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvario.Scripts.UI;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.StoryTasks;
using GalsaNia.Quatatia.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Alvario.Stonies.UI.TimeChallenge
{
    public class TimeChallengeProgressView : MonoBehaviour
    {
        public List<Milestone> Milestones;

        [Serializable]
        public class Milestone
        {
            #pragma warning disable 649
            [SerializeField] public Image ImgIcon;
            [SerializeField] public Image ImgCheckMark;
            [SerializeField] public Text TxtEpoch;
            #pragma warning restore 649
        }

        public Fillbar Bar1;
        public Fillbar Bar2;

        public void Initialize(float progress, int milestonesReached, int startEpoch)
        {
            var storyTasks =
                ServiceLocator.Instance.GetService<IStoryTaskManager>().GetStoryTasks().OrderBy(s => s.Id).ToList();
            for (var i = 0; i < Milestones.Count; i++)
            {
                // Milestone i is active when i is at most milestonesReached, so with 1 reached,
                // milestones 0 and 1 show ticks.
                var active = i < milestonesReached + 1;
                Milestones[i].TxtEpoch.text = Loca.Get("popup_epoch").Replace("{0}", (i + startEpoch).ToString());
                Milestones[i].ImgCheckMark.gameObject.SetActive(active);
                // Story tasks are sorted by Id and indexed from startEpoch - 1; with startEpoch 3,
                // milestone 0 uses the third task, so the list must cover every milestone.
                Milestones[i].ImgIcon.sprite = IconUtils.GetIcon(storyTasks[i + startEpoch - 1].Icon);
                Milestones[i].ImgIcon.color = active ? Color.white : new Color(253 / 255f, 215 / 255f, 164 / 255f, 132 / 255f);
            }
            
            // Bar1 fills over the first span and Bar2 over the second; from 2 reached milestones
            // on, both bars are full.
            if (milestonesReached == 0)
            {
                Bar1.Value = progress;
                Bar2.Value = 0;
            }
            else if (milestonesReached == 1)
            {
                Bar1.Value = 1f;
                Bar2.Value = progress;
            }
            else
            {
                Bar1.Value = 1f;
                Bar2.Value = 1f;
            }
        }
    }
}
