/*
 * In-game info panel for a time-skip decoration. Init sets up the list provider and the bus
 * subscriptions, and sets the buttons by comparing times_used with MaxSkips. Refresh fills in the
 * name, icon, info text and one slot per allowed skip. Activate starts a reward input mode; when a
 * target is submitted, the panel hides and the collect command runs. Input-mode start and end
 * messages swap Activate and Deactivate, and once every skip is used the Remove button appears,
 * behind a yes/no popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Game.Input;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Construction;
using GalsaNia.Quatatia.Modules.Decoration;
using GalsaNia.Quatatia.Modules.Decoration.Commands;
using GalsaNia.Quatatia.Modules.Info;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Modules.Rewards;
using GalsaNia.Quatatia.Modules.Rewards.TimeSkip;
using GalsaNia.Quatatia.Services;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.GameCore.UI.TimeSkip
{
    public class TimeSkipDecoIngameInfo : IngameInfo
    {
        #pragma warning disable 649
        public Image Icon;
        public Text Name;
        public Text InfoText;
        public Button ActivateButton;
        public Button DeActivateButton;
        public Button RemoveButton;
        public ListConfig ListConfig;
        #pragma warning restore 649
        
        /// <summary>
        /// Holds one entry per allowed skip. Refresh builds the entries, and UpdateTimeSkipCount
        /// binds each one to its TimeSkipCount view.
        /// </summary>
        private ListProvider<VOTimeSkipCount, TimeSkipCount> _listContentProvider;
        private TimeSkipDecoDataProvider _deco;

        protected override bool IgnoreAlwaysShow { get { return true; } }
        

        public override void Init()
        {
            base.Init();

            // Built once and reused when Init runs again on the same panel.
            if (_listContentProvider == null)
            {
                _listContentProvider = new ListProvider<VOTimeSkipCount, TimeSkipCount>(ListConfig)
                {
                    UpdateDelegate = UpdateTimeSkipCount
                };
            }
            
            _deco = Entity.GetModule<TimeSkipDecoDataProvider>();
            
            AddSubscribtionForCleanup(_messageBus.Subscribe<TimeSkipInputModeStartedMessage>(OnInputModeStarted));
            AddSubscribtionForCleanup(_messageBus.Subscribe<TimeSkipInputModeEndedMessage>(OnInputModeEnded));
            
            _doScale = false;
            
            // Activate shows while skips remain and Remove only once they are used up; with
            // MaxSkips 3 and times_used 3, only Remove is visible.
            ActivateButton.gameObject.SetActive(_deco.Data.times_used < _deco.Template.MaxSkips);
            DeActivateButton.gameObject.SetActive(false);
            RemoveButton.gameObject.SetActive(_deco.Data.times_used >= _deco.Template.MaxSkips);
            

            AddSubscribtionForCleanup(_messageBus.Subscribe<TimeskipUsedMessage>(OnTimeskipUsed));
            
            Refresh();
        }

        public override void Show()
        {
            base.Show();
            Refresh();
        }

        private void UpdateTimeSkipCount(TimeSkipCount vm, VOTimeSkipCount data)
        {
            vm.Data = data;
        }

        private void Refresh()
        {
            Name.text = Loca.Get("construction_plan_" + _deco.Template.construction_plan_id + "_name");
            Icon.sprite = VOConstructionPlan.GetIcon(_deco.Template.construction_plan_id, true);
            InfoText.text = Loca.Get("timeskip_" + _deco.Template.construction_plan_id + "_info");

            // The first Refresh without a next reward takes the template's only reward; more than
            // one possible reward throws, and an empty list makes First throw.
            if (_deco.Data.next_rewards == null)
            {
                if (_deco.Template.PossibleRewards.Count > 1)
                {
                    throw new System.Exception("timeskip deco can't have more than one reward!");
                }
                _deco.Data.next_rewards = new List<VOReward>{_deco.Template.PossibleRewards.First()};
            }

            List<VOTimeSkipCount> counts = new List<VOTimeSkipCount>();
            // Slot i is available when i >= times_used, so MaxSkips 3 with times_used 1 gives one
            // used slot and two available ones, all showing the next reward's icon.
            for (int i = 0; i < _deco.Template.MaxSkips; i++)
            {
                VOTimeSkipCount vo = new VOTimeSkipCount();
                vo.Icon = _deco.Data.next_rewards.First().IconSprite;
                vo.IsAvavilable = i >= _deco.Data.times_used;
                counts.Add(vo);
            }
            _listContentProvider.UpdateData(counts);
            
            // Refresh re-enables Activate while skips remain but never touches Deactivate or
            // Remove.
            ActivateButton.gameObject.SetActive(_deco.Data.times_used < _deco.Template.MaxSkips);
        }

        public void ActivateTimeSkip()
        {
            // The mode gets the stored next reward and the decoration's owner, and its OnSubmit
            // hands back the chosen entity.
            var mode = new TimeSkipRewardInputMode(_deco.Data.next_rewards.First(), _deco.Owner);
            mode.OnSubmit += OnTargetSelected;
            ServiceLocator.Instance.GetService<IInputManager>().StartInputMode(mode);
        }

        private void OnTargetSelected(GameEntity selectedEntity)
        {
            // Hides the panel, then runs the collect command with this decoration and the chosen
            // entity.
            Hide(false);
            var command = new CollectTimeSkipDecorationRewardCommand(_deco, selectedEntity);
            command.Execute();
        }

        public void DeActivateTimeSkip()
        {
            // Only stops the current input mode; the buttons are left for OnInputModeEnded to set.
            ServiceLocator.Instance.GetService<IInputManager>().StopInputMode();
        }

        public void RemoveDeco()
        {
            var content = Loca.Get("remove_decoration_popup_content");
            var title = Loca.Get("remove_decoration_popup_title");

            // Nothing is removed until the player answers yes, which calls OnRemoveConfirmed.
            _messageBus.Publish<ShowPopupMessage>(new ShowTextMessageYesNo(this, content, title, "", OnRemoveConfirmed));
        }

        private void OnRemoveConfirmed(INotification notification)
        { 
            _deco.CommitEntityRemoval();
        }

        private void OnInputModeStarted(TimeSkipInputModeStartedMessage msg)
        {
            Refresh();
            // Refresh has to run first, because it would turn Activate back on after this hides
            // it.
            if (_deco.Data.times_used < _deco.Template.MaxSkips)
            {
                ActivateButton.gameObject.SetActive(false);
                DeActivateButton.gameObject.SetActive(true);
            }
        }
        
        private void OnInputModeEnded(TimeSkipInputModeEndedMessage msg)
        {
            // With skips remaining, Activate comes back; with none left, only Remove stays
            // visible.
            if (_deco.Data.times_used < _deco.Template.MaxSkips)
            {
                ActivateButton.gameObject.SetActive(true);
                DeActivateButton.gameObject.SetActive(false);
            }
            else
            {
                ActivateButton.gameObject.SetActive(false);
                DeActivateButton.gameObject.SetActive(false);
                RemoveButton.gameObject.SetActive(true);
            }
            Refresh();
        }
        
        private void OnTimeskipUsed(TimeskipUsedMessage msg)
        {
            // The message fires for any decoration, so only the one shown in this panel refreshes.
            if (_deco == msg.Deco)
            {
                Refresh();
            }
        }
    }
}
