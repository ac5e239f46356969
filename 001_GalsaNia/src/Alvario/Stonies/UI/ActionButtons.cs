/*
 * Builds a scrollable column of action buttons, mostly in response to message-bus events, and
 * keeps it ordered. Awake subscribes the handlers. Every path that creates a button instantiates a
 * prefab under the scroll content, passes it its data and the bus, adds it to _buttons and calls
 * UpdateAll. UpdateAll sorts by priority and copies that order into sibling indices. Buttons leave
 * through DestroyButtonMessage, pending-reward grant or destroy messages, their own OnDestroy
 * event, or game termination. Pending rewards with equal type and params share one button whose
 * counter goes up and down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.UI.Various;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Error;
using GalsaNia.Quatatia.Modules.Rewards;
using Upgame.Alvario.Ads;
using Upgame.Alvario.PrimeDay;
using Alvario.GameCore.UI.PrimeDayOffers;
using Alvario.Stonies.Modules.TimeChallenge;
using Alvario.Stonies.Modules.PendingRewards;
using Alvario.Stonies.Tracking.UI.FirstPaymentItem;
using Alvario.Stonies.UI.Starterpack;
using Alvario.Stonies.Payment;
using UnityEngine;
using UnityEngine.UI;
using Alvario.Stonies.UI.TimeChallenge;

namespace Alvario.Stonies.UI
{
    public class ActionButtons : MonoBehaviour
    {
        [Tooltip("Assign button prefab of time challenge button here")]
        public TimeChallengeButton BtnTimeChallengePrefab;
        [Tooltip("Assign button prefab of starterpack button here")]
        public StarterpackButton BtnStarterpack;
        [Tooltip("Assign button prefab of pending reward button here")]
        public PendingRewardButton BtnRewardButton;
        [Tooltip("Assign button prefab of first payment item reward here")]
        public FirstPaymentItemButton BtnFirstPayment;
        [Tooltip("Assign button prefab of a prime day offer here")]
        public PrimeDayOfferButton BtnPrimeDayOffer;
        [Tooltip("Assign button prefab of the camera button for ad videos here")]
        public AdVideoActionButton BtnAdVideoButton;

        /// <summary>
        /// Its content is the parent of every spawned button, and UpdateAll sets its enabled flag
        /// and its vertical scrollbar.
        /// </summary>
        [SerializeField] protected ScrollRect SclButtons;

        private IMessageBus _bus;
        /// <summary>
        /// Holds the buttons currently shown, in sorted order after each UpdateAll; handlers look
        /// buttons up here by type or by reward data.
        /// </summary>
        private List<ActionButton> _buttons;
        /// <summary>
        /// Filled in Awake and disposed in OnDestroy, one token per subscribed message type.
        /// </summary>
        private readonly List<MessageSubscriptionToken> _subscriptions = new List<MessageSubscriptionToken>();

        protected void Awake()
        {
            // The list has to exist before any handler or public spawn method runs, so it is
            // created before the subscriptions.
            _buttons = new List<ActionButton>();
            // This same bus is handed to every button through SetData.
            _bus = ServiceLocator.Instance.GetService<IMessageBus>();
            _subscriptions.Add(_bus.Subscribe<AddTimeChallengeMessage>(OnAddTimeChallenge));
            _subscriptions.Add(_bus.Subscribe<AddStarterpackMessage>(OnAddStarterpack));
            _subscriptions.Add(_bus.Subscribe<DestroyButtonMessage>(OnDestroyButton));
            _subscriptions.Add(_bus.Subscribe<DestroyPendingRewardMessage>(OnDestroyPendingRewardButton));
            _subscriptions.Add(_bus.Subscribe<AddPendingRewardMessage>(OnAddPendingReward));
            _subscriptions.Add(_bus.Subscribe<TerminateGameMessage>(OnTerminateGame));
            _subscriptions.Add(_bus.Subscribe<OnSubmitPendingRewardMessage>(OnGrantPendingReward));
            _subscriptions.Add(_bus.Subscribe<AddFirstPaymentItemsMessage>(OnAddFirstPaymentItem));
            _subscriptions.Add(_bus.Subscribe<ShowPrimeDayOfferButtonMessage>(OnShowPrimeDayOfferButton));
            _subscriptions.Add(_bus.Subscribe<AddAdVideoButtonMessage>(OnAddAdVideoButton));
        }

        // The bus outlives the column, so its handlers leave with it.
        protected void OnDestroy()
        {
            foreach (var token in _subscriptions)
                token.Dispose();
        }

        /// <summary>
        /// Ad video buttons take the message's click callback and remove themselves from the list
        /// through OnButtonDestroyed once no videos are left.
        /// </summary>
        private void OnAddAdVideoButton(AddAdVideoButtonMessage addAdVideoButtonMessage)
        {
            var dataButton = Instantiate(BtnAdVideoButton, SclButtons.content, false);
            dataButton.OnClick += addAdVideoButtonMessage.OnClick;
            dataButton.OnDestroy += OnButtonDestroyed;
            dataButton.SetData(addAdVideoButtonMessage.Data, _bus);
            _buttons.Add(dataButton);
            UpdateAll();
        }

        public void SpawnTimeChallengeButton(VOTimeChallenge timeChallenge, Action<VOTimeChallenge> onClick)
        {
            // An expired or finished challenge spawns nothing and leaves the current order
            // untouched.
            if (timeChallenge.State == VOTimeChallenge.TimeChallengeState.Expired || timeChallenge.State == VOTimeChallenge.TimeChallengeState.Finished)
            {
                //we do not need buttons of this type
                return;
            }

            var button = Instantiate(BtnTimeChallengePrefab, SclButtons.content, false);
            button.SetData(timeChallenge, _bus);
            button.OnClick += onClick;
            // Time-challenge and ad-video buttons report their own destruction back to remove
            // themselves from the list.
            button.OnDestroy += OnButtonDestroyed;
            _buttons.Add(button);
            UpdateAll();
        }

        /// <summary>
        /// This only removes the button from the list and does not call UpdateAll, so the scroll
        /// state is recomputed on the next add or removal.
        /// </summary>
        private void OnButtonDestroyed(ActionButton button)
        {
            _buttons.Remove(button);
        }

        /// <summary>
        /// Starterpack buttons do not hook OnDestroy; a DestroyButtonMessage of kind Starterpack is
        /// what takes them out of the list.
        /// </summary>
        public void SpawnStarterpack(VOPaymentPackage paymentItem, Action<VOPaymentPackage> onClick)
        {
            var button = Instantiate(BtnStarterpack, SclButtons.content, false);
            button.SetData(paymentItem, _bus);
            button.OnClick += onClick;
            _buttons.Add(button);
            UpdateAll();
        }

        /// <summary>
        /// Like starterpacks, this button is removed only through a DestroyButtonMessage of kind
        /// PrimeDayOfferButton.
        /// </summary>
        public void SpawnPrimeDayOfferButton(VOPrimeDayOfferTemplate template, Action<VOPrimeDayOfferTemplate> onClick)
        {
            var button = Instantiate(BtnPrimeDayOffer, SclButtons.content, false);
            button.SetData(template, _bus);
            button.OnClick += onClick;
            _buttons.Add(button);
            UpdateAll();
        }

        /// <summary>
        /// A reward whose Type matches an existing pending-reward button and whose Params are equal
        /// element by element, in order, raises that button's count and spawns nothing; two
        /// identical rewards therefore give one button with count 2.
        /// </summary>
        private void SpawnPendingRewardButton(VOReward reward, Action<VOReward> onClick)
        {
            foreach (var b in _buttons)
            {
                if (b is PendingRewardButton)
                {
                    var rewardButton = b as PendingRewardButton;
                    if (rewardButton.GetData().Type == reward.Type &&
                        rewardButton.GetData().Params.SequenceEqual(reward.Params))
                    {
                        rewardButton.IncreaseCount();
                        // The number of buttons is unchanged, so there is no UpdateAll.
                        return;
                    }
                }
            }


            var button = Instantiate(BtnRewardButton, SclButtons.content, false);
            button.SetData(reward, _bus);
            button.OnClick += onClick;
            _buttons.Add(button);
            UpdateAll();
        }

        /// <summary>
        /// The scroll view is enabled only when there are more than four buttons. Example: five
        /// buttons make it scrollable. The list counts, not the children: a destroyed button stays
        /// a child until the end of the frame.
        /// </summary>
        protected void UpdateAll()
        {
            // One scrollbar step per button: six buttons give six steps.
            SclButtons.verticalScrollbar.numberOfSteps = _buttons.Count;
            SclButtons.enabled = _buttons.Count > 4;
            // Sorts with ActionButton.CompareTo, which puts higher Priority first; List.Sort is
            // not stable, so buttons of equal priority can swap places.
            _buttons.Sort();
            for (var i = 0; i < _buttons.Count; i++)
            {
                // Sibling order under the scroll content follows the sorted list, so the display
                // order matches the priority order.
                _buttons[i].transform.SetSiblingIndex(i);
            }
        }

        private void OnDestroyButton(DestroyButtonMessage destroyButtonMessage)
        {
            ActionButton destroyActionButton;
            // Takes the first button of the named kind, because each of these kinds is looked up
            // as a single instance; an enum value outside the three cases throws.
            switch (destroyButtonMessage.ButtonToDestroy)
            {
                case DestroyButtonMessage.Button.Starterpack:
                    destroyActionButton = _buttons.Find(b => b is StarterpackButton);
                    break;
                case DestroyButtonMessage.Button.FirstPayment:
                    destroyActionButton = _buttons.Find(b => b is FirstPaymentItemButton);
                    break;
                case DestroyButtonMessage.Button.PrimeDayOfferButton:
                    destroyActionButton = _buttons.Find(b => b is PrimeDayOfferButton);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // If no button of that kind exists, the message only refreshes the layout.
            if (destroyActionButton != null)
            {
                _buttons.Remove(destroyActionButton);
                // The button leaves the list first, so the UpdateAll below already counts it as
                // gone even though Destroy runs at the end of the frame.
                Destroy(destroyActionButton.gameObject);
            }
            UpdateAll();
        }

        /// <summary>
        /// Reverses the merge in SpawnPendingRewardButton: a count above 1 goes down by one, and a
        /// count of 1 removes and destroys the button; with count 2 the button stays and shows 1.
        /// </summary>
        private void OnDestroyPendingRewardButton(DestroyPendingRewardMessage msg)
        {
            foreach (var b in _buttons)
            {
                if (b is PendingRewardButton)
                {
                    var rewardButton = b as PendingRewardButton;
                    if (rewardButton.GetData().Type == msg.PendingReward.Type &&
                        rewardButton.GetData().Params.SequenceEqual(msg.PendingReward.Params))
                    {
                        if (rewardButton.CurrentCount > 1)
                        {
                            rewardButton.DecreaseCount();
                        }
                        else
                        {
                            _buttons.Remove(b);
                            Destroy(b.gameObject);
                            UpdateAll();
                        }
                        // Returning straight after Remove keeps the foreach from advancing over a
                        // changed list, which would throw.
                        return;
                    }
                }
            }
        }

        private void OnAddFirstPaymentItem(AddFirstPaymentItemsMessage addFirstPaymentItemsMessage)
        {
            var button = Instantiate(BtnFirstPayment, SclButtons.content, false);
            // Only the first item gets a button, so Items must hold at least one entry; no click
            // or OnDestroy handler is wired here.
            button.SetData(addFirstPaymentItemsMessage.Items[0], _bus);
            _buttons.Add(button);
            UpdateAll();
        }

        /// <summary>
        /// Same decrement-or-remove rule as OnDestroyPendingRewardButton, triggered by a submitted
        /// reward.
        /// </summary>
        private void OnGrantPendingReward(OnSubmitPendingRewardMessage onSubmitPendingRewardMessage)
        {
            foreach (var buttonAction in _buttons)
            {
                var rewardButton = buttonAction as PendingRewardButton;
                if (rewardButton == null)
                    continue;
                if (rewardButton.GetData().Type == onSubmitPendingRewardMessage.Reward.Type &&
                    rewardButton.GetData().Params.SequenceEqual(onSubmitPendingRewardMessage.Reward.Params))
                {
                    if (rewardButton.CurrentCount > 1)
                    {
                        rewardButton.DecreaseCount();
                        return;
                    }
                    _buttons.Remove(rewardButton);
                    Destroy(rewardButton.gameObject);
                    UpdateAll();
                    // Break leaves the loop right after Remove, so the enumerator never steps over
                    // the changed list.
                    break;
                }
            }
        }

        private void OnTerminateGame(TerminateGameMessage terminateGameMessage)
        {
            if (_buttons == null) return;
            foreach (var b in _buttons)
            {
                // A Unity object that was destroyed elsewhere compares equal to null, so buttons
                // already gone are skipped here.
                if (b == null)
                {
                    continue;
                }
                if (b.gameObject == null)
                {
                    continue;
                }
                Destroy(b.gameObject);
            }
            // Once the list is cleared, UpdateAll sees zero buttons: the scrollbar gets 0 steps
            // and scrolling is turned off.
            _buttons.Clear();
            UpdateAll();
        }

        private void OnAddPendingReward(AddPendingRewardMessage addPendingRewardMessage)
        {
            SpawnPendingRewardButton(addPendingRewardMessage.Reward, addPendingRewardMessage.OnClick);
        }

        private void OnAddStarterpack(AddStarterpackMessage addStarterpackMessage)
        {
            SpawnStarterpack(addStarterpackMessage.PaymentItem, addStarterpackMessage.OnClick);
        }

        private void OnAddTimeChallenge(AddTimeChallengeMessage addTimeChallengeMessage)
        {
            // Passes the challenge's Data, so challenges arriving over the bus go through the same
            // expired or finished filter.
            SpawnTimeChallengeButton(addTimeChallengeMessage.TimeChallenge.Data, addTimeChallengeMessage.OnClick);
        }

        private void OnShowPrimeDayOfferButton(ShowPrimeDayOfferButtonMessage showPrimeDayOfferButtonMessage)
        {
            SpawnPrimeDayOfferButton(showPrimeDayOfferButtonMessage.Template, showPrimeDayOfferButtonMessage.OnClick);
        }
    }
}
