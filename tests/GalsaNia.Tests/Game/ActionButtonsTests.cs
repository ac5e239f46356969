/*
 * Drives the ActionButtons column through published messages inside a GameRig and checks which
 * buttons it spawns, their order, stacking and removal, and the scroll behaviour; a last test
 * checks TimeChallengeProgressView. StartColumn must run first in each column test: it starts the
 * park, waits for the time challenges to load, then builds the scroll rect and button prefabs by
 * hand. Buttons() advances one frame before reading the scroll content, so each assertion sees the
 * column after it has handled the messages. Each test disposes its GameRig through using.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Alvario.GameCore.UI.PrimeDayOffers;
using Alvario.Scripts.UI;
using Alvario.Stonies.Modules.PendingRewards;
using Alvario.Stonies.Modules.TimeChallenge;
using Alvario.Stonies.Payment;
using Alvario.Stonies.Tracking.UI.FirstPaymentItem;
using Alvario.Stonies.UI;
using Alvario.Stonies.UI.Starterpack;
using Alvario.Stonies.UI.TimeChallenge;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Error;
using GalsaNia.Quatatia.Modules.Rewards;
using GalsaNia.Quatatia.Modules.StoryTasks;
using GameCore.UI.Various;
using Upgame.Alvario.Ads;
using Upgame.Alvario.PrimeDay;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GalsaNia.Tests.Game
{
    /// <summary>
    /// The action-button column and the time-challenge view, built as their prefabs hold them. The
    /// sample time challenges: event_spring runs, event_winter expired, event_autumn finished.
    /// </summary>
    [Collection("UnityEngine")]
    public class ActionButtonsTests
    {
        /// <summary>
        /// StartColumn sets these fields afresh in each test, and the helpers and tests read them.
        /// </summary>
        ActionButtons _column;
        ScrollRect _scroll;
        IMessageBus _bus;

        /// <summary>
        /// Builds a bare UI object with a RectTransform and the given component, named after its
        /// type.
        /// </summary>
        static T Prefab<T>() where T : Component
        {
            return new GameObject(typeof(T).Name, typeof(RectTransform)).AddComponent<T>();
        }

        /// <summary>
        /// Adds the component on a new RectTransform object parented under the given component's
        /// object.
        /// </summary>
        static T Child<T>(Component parent) where T : Component
        {
            var child = new GameObject("child", typeof(RectTransform)).AddComponent<T>();
            child.transform.SetParent(parent.transform);
            return child;
        }

        void StartColumn(GameRig game)
        {
            game.StartPark();
            // RunUntil must succeed before any message is published, because the tests fetch
            // challenges from the manager by id.
            Assert.True(game.RunUntil(() => game.Service<ITimeChallengeManager>().GetChallenge("event_spring") != null));
            _bus = game.Service<IMessageBus>();
            _scroll = Prefab<ScrollRect>();
            // The content is the parent the column places buttons under, and the vertical
            // scrollbar is what the scroll tests read.
            _scroll.content = (RectTransform)Child<Image>(_scroll).transform;
            _scroll.verticalScrollbar = Child<Scrollbar>(_scroll);
            var reward = Prefab<PendingRewardButton>();
            reward.ImgIcon = reward.gameObject.AddComponent<Image>();
            // The count text sits on a child object, so hiding it at a count of one leaves the
            // button itself active.
            reward.Count = Child<Text>(reward);
            var ad = Prefab<AdVideoActionButton>();
            ad.TxtCounter = ad.gameObject.AddComponent<Text>();
            _column = new GameObject("column").AddComponent<ActionButtons>();
            _column.BtnRewardButton = reward;
            _column.BtnAdVideoButton = ad;
            _column.BtnTimeChallengePrefab = Prefab<TimeChallengeButton>();
            _column.BtnStarterpack = Prefab<StarterpackButton>();
            _column.BtnFirstPayment = Prefab<FirstPaymentItemButton>();
            _column.BtnPrimeDayOffer = Prefab<PrimeDayOfferButton>();
            // SclButtons is not public, so it is assigned through reflection.
            typeof(ActionButtons).GetField("SclButtons", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_column, _scroll);
        }

        List<ActionButton> Buttons()
        {
            // One 0.02 s frame passes so that the returned list shows the column after it has
            // handled the published messages.
            Engine.RunFrame(0.02f);
            var content = _scroll.content;
            // Children come back in sibling order, which is the display order the sorting test
            // asserts.
            return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<ActionButton>()).ToList();
        }

        static VOReward Reward(string product)
        {
            // Every sample reward has amount 3, so two rewards differ only by product id; equal
            // rewards are the ones that stack.
            return new VOReward { Type = RewardType.Product, Params = new Dictionary<string, string> { { "product_id", product }, { "amount", "3" } } };
        }

        [Fact]
        public void PublishedMessagesSpawnButtonsSortedByPriorityAndEqualRewardsStack()
        {
            using (var game = new GameRig())
            {
                StartColumn(game);
                var claimed = new List<VOReward>();
                // Two equal stone rewards stack into one button with a count of 2.
                _bus.Publish(new AddPendingRewardMessage(this, Reward("stone"), claimed.Add));
                _bus.Publish(new AddPendingRewardMessage(this, Reward("stone"), claimed.Add));
                var challenges = game.Service<ITimeChallengeManager>();
                // Only the running event_spring gets a button; the expired and finished challenges
                // add none, as the five-type list below shows.
                foreach (var id in new[] { "event_spring", "event_winter", "event_autumn" })
                    _bus.Publish(new AddTimeChallengeMessage(this, challenges.GetChallenge(id), null));
                _bus.Publish(new AddFirstPaymentItemsMessage(this, new List<VOPaymentPackage> { new VOPaymentPackage() }));
                _bus.Publish(new ShowPrimeDayOfferButtonMessage(this, new VOPrimeDayOfferTemplate(), null));
                _bus.Publish(new AddStarterpackMessage(this, new VOPaymentPackage(), null));

                var buttons = Buttons();
                // Buttons come out by priority, not publish order: starterpack, prime-day offer,
                // first payment, time challenge, then the reward, even though the starterpack was
                // published last.
                Assert.Equal(new[] { typeof(StarterpackButton), typeof(PrimeDayOfferButton), typeof(FirstPaymentItemButton), typeof(TimeChallengeButton), typeof(PendingRewardButton) },
                    buttons.Select(each => each.GetType()));
                Assert.Equal("event_spring", ((TimeChallengeButton)buttons[3]).GetData().EventId);
                var reward = (PendingRewardButton)buttons[4];
                Assert.Equal(2, reward.CurrentCount);
                Assert.Equal("x2", reward.Count.text);
                Assert.True(reward.Count.gameObject.activeSelf);
                Assert.Equal("icons/products/stone", reward.ImgIcon.sprite.name);
                // Clicking passes the stacked reward to the callback once, not once per stacked
                // copy.
                reward.Click();
                Assert.Equal("stone", claimed.Single().Params["product_id"]);
            }
        }

        [Fact]
        public void ClaimingOrDestroyingLowersTheCountAndRemovesTheButtonAtOne()
        {
            using (var game = new GameRig())
            {
                StartColumn(game);
                // Three stone rewards and one wood reward make two reward buttons, and with the
                // starterpack and the offer that gives four.
                foreach (var product in new[] { "stone", "stone", "stone", "wood" })
                    _bus.Publish(new AddPendingRewardMessage(this, Reward(product), null));
                _bus.Publish(new AddStarterpackMessage(this, new VOPaymentPackage(), null));
                _bus.Publish(new ShowPrimeDayOfferButtonMessage(this, new VOPrimeDayOfferTemplate(), null));
                Assert.Equal(4, Buttons().Count);

                // A destroy and a submit each take one from the stone count, from 3 down to 1, and
                // at 1 the count label is hidden.
                _bus.Publish(new DestroyPendingRewardMessage(this, Reward("stone")));
                _bus.Publish(new OnSubmitPendingRewardMessage(this, Reward("stone")));
                var stone = Buttons().OfType<PendingRewardButton>().First(each => each.GetData().Params["product_id"] == "stone");
                Assert.Equal(1, stone.CurrentCount);
                Assert.False(stone.Count.gameObject.activeSelf);
                // A submit at a count of one removes the stone button, and the destroy message
                // removes the starterpack, leaving the offer and the wood reward.
                _bus.Publish(new OnSubmitPendingRewardMessage(this, Reward("stone")));
                _bus.Publish(new DestroyButtonMessage(this, DestroyButtonMessage.Button.Starterpack));
                Assert.Equal(new[] { typeof(PrimeDayOfferButton), typeof(PendingRewardButton) }, Buttons().Select(each => each.GetType()));

                // Terminating the game clears every button.
                _bus.Publish(new TerminateGameMessage(this));
                Assert.Empty(Buttons());
            }
        }

        [Fact]
        public void ScrollingStartsAboveFourButtons()
        {
            using (var game = new GameRig())
            {
                StartColumn(game);
                foreach (var product in new[] { "stone", "wood", "crystals", "crystal_shards" })
                    _bus.Publish(new AddPendingRewardMessage(this, Reward(product), null));
                // Four buttons fit without scrolling; the fifth turns the scroll rect on and gives
                // the scrollbar one step per button.
                Assert.False(_scroll.enabled);
                _bus.Publish(new AddStarterpackMessage(this, new VOPaymentPackage(), null));
                Assert.True(_scroll.enabled);
                Assert.Equal(5, _scroll.verticalScrollbar.numberOfSteps);
            }
        }

        [Fact]
        public void AdButtonCountsWatchedVideosAndLeavesWhenNoneAreLeft()
        {
            using (var game = new GameRig())
            {
                StartColumn(game);
                // The counter reads watched over maximum, MaxVideos minus VideosLeft, so 2 and 2
                // show 0/2.
                var ads = new UserAdInfos { MaxVideos = 2, VideosLeft = 2 };
                var started = new List<UserAdInfos>();
                _bus.Publish(new AddAdVideoButtonMessage(this, ads, started.Add));
                var button = (AdVideoActionButton)Buttons().Single();
                Assert.Equal("0/2", button.TxtCounter.text);
                button.Click();
                // Clicking hands the same UserAdInfos instance to the callback.
                Assert.Same(ads, started.Single());
                ads.WatchedVideo();
                Assert.Equal("1/2", button.TxtCounter.text);
                var other = new UserAdInfos { MaxVideos = 5, VideosLeft = 5 };
                // SetData rebinds the button, so a video watched on the old infos no longer
                // changes the text, which shows 0/5 from the new ones.
                button.SetData(other, _bus);
                ads.WatchedVideo();
                Assert.Equal("0/5", button.TxtCounter.text);
                // With one video left, watching it leaves none and the button is removed.
                other.VideosLeft = 1;
                other.WatchedVideo();
                Assert.Empty(Buttons());
                _bus.Publish(new AddPendingRewardMessage(this, Reward("stone"), null));
                // A reward added after the removal gives the scrollbar a single step, so the ad
                // button no longer counts.
                Assert.Equal(1, _scroll.verticalScrollbar.numberOfSteps);

                // The scroll content is not under the column's object, so its reward button
                // outlives the column, and the destroyed column spawns nothing for the next
                // reward.
                Object.Destroy(_column.gameObject);
                Assert.Single(Buttons());
                _bus.Publish(new AddPendingRewardMessage(this, Reward("wood"), null));
                Assert.Single(Buttons());
            }
        }

        [Fact]
        public void TimeChallengeButtonLeavesWhenTheChallengeRunsOut()
        {
            using (var game = new GameRig())
            {
                // The challenge data is overridden so that event_spring has only 0.1 s left, and
                // the button must leave once that runs out, before RunUntil gives up.
                game.Data("getTimeChallenges", "[{\"event_id\":\"event_spring\",\"state\":\"Running\",\"remaining_time\":0.1}]");
                StartColumn(game);
                _bus.Publish(new AddTimeChallengeMessage(this, game.Service<ITimeChallengeManager>().GetChallenge("event_spring"), null));
                Assert.True(game.RunUntil(() => Buttons().Count == 0));
            }
        }

        [Fact]
        public void ProgressViewShowsTheMilestonesAndFillsTheBarsByMilestonesReached()
        {
            using (var game = new GameRig())
            {
                game.Start();
                // Uses Start rather than StartPark and waits for story tasks before building the
                // view.
                Assert.True(game.RunUntil(() => game.Service<IStoryTaskManager>().GetStoryTasks().Any()));
                var view = new GameObject("view").AddComponent<TimeChallengeProgressView>();
                view.Milestones = Enumerable.Range(0, 3).Select(i => new TimeChallengeProgressView.Milestone
                {
                    ImgIcon = Prefab<Image>(), ImgCheckMark = Prefab<Image>(), TxtEpoch = Prefab<Text>()
                }).ToList();
                view.Bar1 = Prefab<Fillbar>();
                view.Bar1.ImgFill = Prefab<Image>();
                view.Bar2 = Prefab<Fillbar>();
                view.Bar2.ImgFill = Prefab<Image>();

                // With Initialize(0.4f, 1, 2) the labels start at epoch 2 and milestones 0 and 1
                // are checked, so Bar1 between them is full and Bar2 shows 0.4 of the way to the
                // third.
                view.Initialize(0.4f, 1, 2);
                Assert.Equal(new[] { "Epoch 2", "Epoch 3", "Epoch 4" }, view.Milestones.Select(each => each.TxtEpoch.text));
                Assert.Equal(new[] { true, true, false }, view.Milestones.Select(each => each.ImgCheckMark.gameObject.activeSelf));
                Assert.Equal(new[] { "icons/storytasks/epoch_2", "icons/storytasks/epoch_3", "icons/storytasks/epoch_4" },
                    view.Milestones.Select(each => each.ImgIcon.sprite.name));
                // A reached milestone's icon stays white, while the unreached one gets the
                // translucent tint.
                Assert.Equal(Color.white, view.Milestones[1].ImgIcon.color);
                Assert.Equal(new Color(253 / 255f, 215 / 255f, 164 / 255f, 132 / 255f), view.Milestones[2].ImgIcon.color);
                // A bar's value is read either from Value or from its fill image's x scale, and
                // both are compared.
                Assert.Equal(new[] { 1f, 0.4f }, new[] { view.Bar1.Value, view.Bar2.ImgFill.transform.localScale.x });

                // With 0 only the first milestone is reached, so Bar1 holds the 0.4 progress and
                // Bar2 is empty.
                view.Initialize(0.4f, 0, 1);
                Assert.Equal(new[] { true, false, false }, view.Milestones.Select(each => each.ImgCheckMark.gameObject.activeSelf));
                Assert.Equal(new[] { 0.4f, 0f }, new[] { view.Bar1.ImgFill.transform.localScale.x, view.Bar2.Value });
                // An index of 2 marks every milestone reached and fills both bars, whatever the
                // 0.4.
                view.Initialize(0.4f, 2, 1);
                Assert.Equal(new[] { 1f, 1f }, new[] { view.Bar1.Value, view.Bar2.Value });
            }
        }
    }
}
