/*
 * Runs the sample park in a GameRig and checks event buildings: the sparkle when charged,
 * collecting into the warehouse, the info panel and its reward list, and clicks during upgrades.
 * It also covers the stork time-skip decoration with its input mode and removal, the stop rules of
 * the input manager, and the countdown format. Panels are assembled by hand from UI objects, given
 * their entity, then initialised and shown before their fields are read. Messages are captured
 * before each action, so each assertion shows what that action published.
 */
using System.Linq;
using Alvario.Stonies.Modules.Hints;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Game.Input;
using GalsaNia.Core.Messages;
using GalsaNia.GameCore.UI.TimeSkip;
using GalsaNia.Quatatia;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Decoration;
using GalsaNia.Quatatia.Modules.EventBuildings;
using GalsaNia.Quatatia.Modules.Hints;
using GalsaNia.Quatatia.Modules.Info;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Modules.Rewards;
using GalsaNia.Quatatia.Modules.Rewards.Scripts;
using GalsaNia.Quatatia.Modules.Rewards.TimeSkip;
using GalsaNia.Quatatia.Modules.Upgrades;
using GalsaNia.Quatatia.Park;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GalsaNia.Tests.Game
{
    /// <summary>
    /// The sample park's event buildings: totem ev1 (event_winter, over; charged with 5 stone; stage 0
    /// gives stone and wood, evo 3) and tree ev2 (event_spring, running; stage 1 of 2 upgrades); nests
    /// n1 (a baby on its way) and n2 (born); stork decoration d1 (3 skips, 1 used). Warehouse: 20 of
    /// each product, the player has 10 stone and evo level 2.
    /// </summary>
    [Collection("UnityEngine")]
    public class EventBuildingTests
    {
        /// <summary>
        /// Adds a UI child with the given component type under the parent.
        /// </summary>
        static T Ui<T>(Component parent) where T : Component
        {
            var child = new GameObject(typeof(T).Name, typeof(RectTransform)).AddComponent<T>();
            child.transform.SetParent(parent.transform);
            return child;
        }

        /// <summary>
        /// The item prefab is a separate object that holds T, and the container is a child of the
        /// panel where the panel places its item instances.
        /// </summary>
        static ListConfig List<T>(Component panel) where T : MonoBehaviour
        {
            var item = new GameObject("item", typeof(RectTransform)).AddComponent<T>();
            return new ListConfig { ItemPrefab = item.gameObject, Container = Ui<RectTransform>(panel) };
        }

        /// <summary>
        /// Inactive children are left out, so only the items on show count.
        /// </summary>
        static T[] Items<T>(ListConfig list) where T : Component
        {
            return Enumerable.Range(0, list.Container.childCount).Select(i => list.Container.GetChild(i).GetComponent<T>())
                .Where(each => each.gameObject.activeSelf).ToArray();
        }

        /// <summary>
        /// The entity is assigned before Init and Show, so the panel fills its fields from that
        /// building.
        /// </summary>
        static EventBuildingIngameInfo EventPanel(GameEntity building)
        {
            var panel = new GameObject("EventBuildingIngameInfo", typeof(RectTransform)).AddComponent<EventBuildingIngameInfo>();
            panel.TitleText = Ui<Text>(panel);
            panel.Icon = Ui<Image>(panel);
            panel.CurrentStageText = Ui<Text>(panel);
            panel.Description = Ui<Text>(panel);
            panel.UpgradeButton = Ui<Button>(panel);
            panel.TimeInfo = Ui<RectTransform>(panel).gameObject;
            panel.TimeLabel = Ui<Text>(panel);
            panel.ListConfig = List<RewardViewModel>(panel);
            var item = panel.ListConfig.ItemPrefab.GetComponent<RewardViewModel>();
            item.Icon = Ui<Image>(item);
            item.Description = Ui<Text>(item);
            panel.Entity = building;
            panel.Init();
            panel.Show();
            return panel;
        }

        static TimeSkipDecoIngameInfo DecoPanel(GameEntity deco)
        {
            var panel = new GameObject("TimeSkipDecoIngameInfo", typeof(RectTransform)).AddComponent<TimeSkipDecoIngameInfo>();
            panel.Icon = Ui<Image>(panel);
            panel.Name = Ui<Text>(panel);
            panel.InfoText = Ui<Text>(panel);
            panel.ActivateButton = Ui<Button>(panel);
            panel.DeActivateButton = Ui<Button>(panel);
            panel.RemoveButton = Ui<Button>(panel);
            panel.ListConfig = List<TimeSkipCount>(panel);
            var item = panel.ListConfig.ItemPrefab.GetComponent<TimeSkipCount>();
            item.Icon = Ui<Image>(item);
            panel.Entity = deco;
            panel.Init();
            panel.Show();
            return panel;
        }

        static GameObject Sparkle(GameEntity building)
        {
            // Searches the rendered prefab, inactive children included, so a switched-off sparkle
            // is still found and its state can be checked; null means none exists yet.
            var sparkle = ((MeshRenderModule)building.Renderer).PrefabInstance.GetComponentInChildren<ParticleSystem>(true);
            return sparkle == null ? null : sparkle.gameObject;
        }

        static bool[] Buttons(TimeSkipDecoIngameInfo panel)
        {
            // The flags come in the order activate, deactivate, remove.
            return new[] { panel.ActivateButton, panel.DeActivateButton, panel.RemoveButton }.Select(each => each.gameObject.activeSelf).ToArray();
        }

        [Fact]
        public void ChargedEventBuildingSparklesCollectsWhenThereIsRoomAndShowsItsPanel()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var totem = game.Entity("ev1");
                var module = totem.GetModule<EventBuildingModule>();
                var slot = totem.GetModule<BuildingDataProvider>().Data.EventBuildingSlot;
                var products = game.Service<IProductManager>();
                var popups = game.Capture<ShowPopupMessage>();
                var panels = game.Capture<ShowIngameInfoMessage>();
                // The event of ev1 is over, yet the building still sparkles once it is charged.
                Assert.False(module.IsEventRunning);
                Assert.True(game.RunUntil(() => Sparkle(totem) != null && Sparkle(totem).activeSelf));

                // Raising stone from 10 to 20 fills the warehouse, so the click is handled but
                // only shows the full popup and opens no panel.
                products.ChangeAmount("stone", 10);
                Assert.True(module.EntityClicked(true));
                Assert.Equal("Warehouse full", ((ShowTextMessage)popups.Single()).Title);
                Assert.Empty(panels);

                // Back at 10 stone, the click collects 5 for a total of 15, turns the sparkle off
                // and sets the next charge an hour ahead; the range allows for a second passing.
                products.ChangeAmount("stone", -10);
                module.EntityClicked(true);
                Assert.Equal(15, products.GetAmount("stone"));
                Assert.False(Sparkle(totem).activeSelf);
                Assert.InRange(slot.next_charge_time.GetRemainingSeconds(), 3599, 3600);
                // Waits for the slot's use count and next rewards to reach these values before
                // clicking again.
                Assert.True(game.RunUntil(() => slot.times_used == 3 && slot.next_rewards.Count == 1));

                // A click on the building while it is not charged opens the info panel instead.
                module.EntityClicked(true);
                Assert.Equal(typeof(EventBuildingIngameInfo), panels.Single().IngameInfoType);
                var panel = EventPanel(panels.Single().Entity);
                // The stage text shows UpgradeStage plus one, and the countdown to the next charge
                // reads 1h 0m.
                Assert.Equal(new[] { "Stage 1", "Winter totem", "icons/upgrades/upgrade_building_winter_totem_0", "The totem gathers gifts of the winter.", "1h 0m" },
                    new[] { panel.CurrentStageText.text, panel.TitleText.text, panel.Icon.sprite.name, panel.Description.text, panel.TimeLabel.text });
                var rewards = Items<RewardViewModel>(panel.ListConfig);
                Assert.Equal(new[] { "icons/products/stone", "icons/products/wood" }, rewards.Select(each => each.Icon.sprite.name));
                // The stone icon is white, and the wood icon is in the disabled colour.
                Assert.Equal(new[] { Color.white, RewardViewModel.DisabledColor }, rewards.Select(each => each.Icon.color));
                Assert.True(panel.TimeInfo.activeSelf);
                // The event is over, so the time is shown and the upgrade button is hidden; the
                // running ev2 shows the reverse.
                Assert.False(panel.UpgradeButton.gameObject.activeSelf);

                var tree = EventPanel(game.Entity("ev2"));
                Assert.Equal("Stage 2", tree.CurrentStageText.text);
                Assert.Equal("Upgrade the building while the event lasts.", tree.Description.text);
                Assert.False(tree.TimeInfo.activeSelf);
                Assert.True(tree.UpgradeButton.gameObject.activeSelf && tree.UpgradeButton.interactable);
                var navigate = game.Capture<Navigate>();
                // Opening the upgrade window navigates to UpgradeWindow for ev2 and hides the
                // panel.
                tree.OnShowUpgradeWindow();
                Assert.Equal(typeof(UpgradeWindow), navigate.Single().WindowType);
                Assert.Same(game.Entity("ev2").GetModule<BuildingDataProvider>(), ((UpgradeWindowAction)navigate.Single().WindowAction).Building);
                Assert.False(tree.gameObject.activeSelf);
            }
        }

        [Fact]
        public void BuildingSparklesOnceItsEventEndsAfterLoading()
        {
            using (var game = new GameRig())
            {
                // event_spring gets 2 s left and the charge time of ev2 is set in the past: the
                // building is not collectable while the event runs, and it sparkles once the event
                // ends.
                game.Data("getTimeChallenges", "[{\"event_id\":\"event_spring\",\"state\":\"Running\",\"remaining_time\":2}]");
                game.StartPark();
                var tree = game.Entity("ev2");
                tree.GetModule<BuildingDataProvider>().Data.EventBuildingSlot.next_charge_time = EpochTime.FromDelta(-1);
                Assert.False(tree.GetModule<EventBuildingModule>().Collectable);
                Assert.True(game.RunUntil(() => Sparkle(tree) != null && Sparkle(tree).activeSelf));
            }
        }

        [Fact]
        public void ClicksOpenNoPanelWhileAnUpgradeRunsOrInAForeignParkAndRewardsRefreshOnUpgradeChange()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var tree = game.Entity("ev2").GetModule<EventBuildingModule>();
                var panels = game.Capture<ShowIngameInfoMessage>();
                // With false the click is not handled.
                Assert.False(tree.EntityClicked(false));
                // An upgrade that finishes in 60 s counts as running, so the click is handled but
                // opens no panel.
                tree.Owner.GetModule<BuildingDataProvider>().Data.upgrade_finish_time = EpochTime.FromDelta(60);
                Assert.Equal(2, tree.Owner.GetModule<UpgradeModule>().GetCurrentUpgrade().UpgradeStage);
                Assert.True(tree.EntityClicked(true));
                Assert.Empty(panels);

                var panel = EventPanel(game.Entity("ev1"));
                var totem = panel.Entity.GetModule<BuildingDataProvider>().Data;
                // Stage 1 of the totem has a single blitz reward, and the change message rebuilds
                // the open panel's list.
                totem.UpgradeStage = 1;
                game.Service<IMessageBus>().Publish(new UpgradeChangedMessage(this));
                Assert.Equal("icons/blitz_i", Items<RewardViewModel>(panel.ListConfig).Single().Icon.sprite.name);
                // After Hide the stage goes back to 0, which has two rewards, yet the list keeps
                // one item, so the hidden panel ignores the message.
                panel.Hide(false);
                totem.UpgradeStage = 0;
                game.Service<IMessageBus>().Publish(new UpgradeChangedMessage(this));
                Assert.Single(Items<RewardViewModel>(panel.ListConfig));
            }
        }

        [Fact]
        public void TimeSkipDecorationSkipsABabyBirthCancelsAndIsRemovedOnceUsedUp()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var deco = game.Entity("d1").GetModule<TimeSkipDecoDataProvider>();
                var nest = game.Entity("n1");
                var panel = DecoPanel(deco.Owner);
                // d1 has 3 skips with 1 used, so the first of its three slots shows the used
                // colour and only the activate button is visible.
                Assert.Equal(new[] { "Stork statue", "icons/constructions/stork_statue_large", "The stork brings a baby at once." }, new[] { panel.Name.text, panel.Icon.sprite.name, panel.InfoText.text });
                var slots = Items<TimeSkipCount>(panel.ListConfig).Select(each => each.GetComponentInChildren<Image>());
                Assert.Equal(new[] { TimeSkipCount.UsedColor, Color.white, Color.white }, slots.Select(each => each.color));
                Assert.All(slots, each => Assert.Equal("icons/boosts/timeskip_baby_birth", each.sprite.name));
                Assert.Equal(new[] { true, false, false }, Buttons(panel));

                var arrows = game.Capture<ShowEntityHighlightArrowsMessage>();
                var focus = game.Capture<FocusMessage>();
                var hints = game.Capture<ShowHintMessage>();
                var hidden = game.Capture<HideHintMessage>();
                var started = game.Capture<TimeSkipInputModeStartedMessage>();
                // Activating highlights only nest n1, the one with a baby on its way, focuses its
                // cell, shows the hint and starts a BabyBirth input mode, and deactivate replaces
                // activate.
                panel.ActivateTimeSkip();
                Assert.Equal(new[] { nest }, arrows.Single().Entities);
                Assert.Equal(new[] { 102, 114 }, new[] { focus.Single().Cell.X, focus.Single().Cell.Y });
                Assert.Equal("Choose where the stork brings the baby.", hints.Single().Config.Text);
                Assert.Equal(TimeSkipType.BabyBirth, started.Single().Type);
                Assert.Equal(new[] { false, true, false }, Buttons(panel));

                ((TimeSkipRewardInputMode)started.Single().Sender).OnEntitySelected(nest);
                // Choosing the nest clears the arrows, hides the timeskip_mode hint, closes the
                // panel, raises times_used to 2, leaves the nest with no usable skip and calls the
                // server.
                Assert.Null(arrows.Last().Entities);
                Assert.Equal("timeskip_mode", hidden.Single().HintId);
                Assert.False(panel.gameObject.activeSelf);
                Assert.Equal(2, deco.Data.times_used);
                Assert.False(nest.GetModule<ITimeSkipable>().TimeSkipUsable());
                Assert.True(game.Called("collectTimeSkipDecorationReward"));

                nest.GetModule<BuildingDataProvider>().Data.next_birth_time = EpochTime.FromDelta(60);
                panel = DecoPanel(deco.Owner);
                // Selecting the decoration itself, and later clicking an empty cell, each end the
                // mode without using a skip, so the count stays 2 and the panel stays open.
                panel.ActivateTimeSkip();
                ((TimeSkipRewardInputMode)started.Last().Sender).OnEntitySelected(deco.Owner);
                Assert.Equal(new[] { true, false, false }, Buttons(panel));
                panel.ActivateTimeSkip();
                ((TimeSkipRewardInputMode)started.Last().Sender).OnClicked(Cell.GetCell(100, 100));
                Assert.Equal(new[] { true, false, false }, Buttons(panel));
                Assert.Equal(2, deco.Data.times_used);
                Assert.True(panel.gameObject.activeSelf);

                // With all three skips used, only the remove button shows.
                deco.Data.times_used = 3;
                panel = DecoPanel(deco.Owner);
                Assert.Equal(new[] { false, false, true }, Buttons(panel));
                var popups = game.Capture<ShowPopupMessage>();
                // Removal asks first; yes removes the entity, empties the park's time-skip
                // decoration list and calls removeDecoration.
                panel.RemoveDeco();
                var question = (ShowTextMessageYesNo)popups.Single();
                Assert.Equal("Remove decoration", question.Title);
                question.OnYes(null);
                Assert.DoesNotContain(deco.Owner, game.Service<IInstanceManager>().Own.EntityManager.GetEntities());
                Assert.Empty(game.Service<IInstanceManager>().Own.ParkManager.ParkData.TimeSkipDecorations);
                Assert.True(game.Called("removeDecoration"));
            }
        }

        [Fact]
        public void InputManagerStopsOnlyTheRunningModeAndUnknownSkipTypesFindNothing()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var input = game.Service<IInputManager>();
                // harvest maps to no known skip type, so the mode reports None and finds no
                // entities.
                var reward = new VOReward { Params = new System.Collections.Generic.Dictionary<string, string> { { "skip_type", "harvest" } } };
                var mode = new TimeSkipRewardInputMode(reward, null);
                var ended = game.Capture<TimeSkipInputModeEndedMessage>();
                var started = game.Capture<TimeSkipInputModeStartedMessage>();
                // Stopping with no mode running raises no ended message, as the final count of 2
                // shows.
                input.StopInputMode(InputModeStop.Committed);
                input.StartInputMode(mode);
                Assert.Equal(TimeSkipType.None, started.Single().Type);
                Assert.Empty(mode.GetEntitiesForSkipType());
                var declined = 0;
                // Starting a second mode stops the first, which counts as a decline;
                // StopInputMode() then stops the second, and the last stop finds nothing to stop.
                mode.OnDecline += () => declined++;
                input.StartInputMode(new TimeSkipRewardInputMode(reward, null));
                input.StopInputMode();
                input.StopInputMode(InputModeStop.Committed);
                Assert.Equal(2, ended.Count);
                Assert.Equal(1, declined);
            }
        }

        [Fact]
        public void CountdownsShowTheirTwoLargestUnits()
        {
            // Time is rounded up to the smallest unit shown and then the two largest units are
            // kept: 2d 3h 59s becomes 2d 3h 1m and shows 2d 3h, 3601 s becomes 61 min and shows 1h
            // 1m, 30 s shows 1m, and with seconds 64.2 becomes 65 and shows 1m 5s.
            Assert.Equal("2d 3h", DateUtils.timeSpanString(2 * 86400 + 3 * 3600 + 59, false));
            Assert.Equal("1h 1m", DateUtils.timeSpanString(3601, false));
            Assert.Equal("1m", DateUtils.timeSpanString(30, false));
            Assert.Equal("1m 5s", DateUtils.timeSpanString(64.2f, true));
        }
    }
}
