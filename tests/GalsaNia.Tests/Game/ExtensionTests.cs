/*
 * Park extensions are checked against the server's sample data. One test covers which cells the
 * bought Level01 unlocks and what its bounds and definitions report. Others cover extending
 * through a shrine (message, spent products, server call) and offering missing products for
 * crystals. The last covers extension buildings taking energy and answering clicks. Each test
 * starts its own rig and collects messages only from its Capture call on. One test loads extension
 * definitions through a manifest while the server's extension list is absent, and checks that the
 * manager stays uninitialised.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Resources;
using GalsaNia.Core.Game.Input;
using GalsaNia.Quatatia.Modules.Effects;
using GalsaNia.Quatatia.Modules.Effects.Messages;
using GalsaNia.Quatatia.Modules.Energy;
using GalsaNia.Quatatia.Modules.Extension;
using GalsaNia.Quatatia.Modules.Extension.Scripts;
using GalsaNia.Quatatia.Modules.Extensions.Messages;
using GalsaNia.Quatatia.Modules.Info;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Modules.Tasks;
using GalsaNia.Quatatia.Park.Messages;
using Xunit;

namespace GalsaNia.Tests.Game
{
    /// <summary>
    /// The sample park: Level01 (100,100 20x20) is bought; shrine b1 opens Level02 (stone 5), tower
    /// b2 Level03 (stone 30, evo 2), shrine b4 Level04 (wood, not for sale, evo 3); b3 is Level01's.
    /// The player has evo level 2, 10 stone and 50 crystals; stone costs 2 crystals.
    /// </summary>
    [Collection("UnityEngine")]
    public class ExtensionTests
    {
        static ExtensionBuildingDataProvider Shrine(GameRig game, string id)
        {
            // Extension buildings are looked up by park object id; b2, a tower, uses the same
            // provider type as the shrines.
            return game.Entity(id).GetModule<ExtensionBuildingDataProvider>();
        }

        [Fact]
        public void ParkExtensionsFromStartAndExtendingWithEnoughProducts()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var extensions = game.Service<IExtensionManager>();

                // Level01 spans 100 to 119 inclusive on both axes, so 119 is inside and 120 and 99
                // are just outside.
                Assert.True(extensions.IsPositionUnlocked(100, 100));
                Assert.True(extensions.IsPositionUnlocked(119, 119));
                Assert.False(extensions.IsPositionUnlocked(120, 110));
                Assert.False(extensions.IsPositionUnlocked(99, 110));
                var bounds = extensions.GetAccessibleBounds(110, 110);
                // Width and Height come out as 19, the distance from the first to the last of the
                // 20 cells, 119 - 100.
                Assert.Equal(new[] { 100, 100, 19, 19 }, new[] { bounds.X, bounds.Y, bounds.Width, bounds.Height });
                // Before Level02 is bought, cell (125,105) still reports Level01; after extending,
                // it reports Level02.
                Assert.Equal("Level01", extensions.GetDefContainingPosition(125, 105).Id);
                Assert.Equal(new[] { "Level01" }, extensions.GetUserExtensions().Select(each => each.id.Value));

                var extended = game.Capture<ParkExtendedMessage>();
                // Extending through b1 costs 5 stone, so the player's 10 stone drop to 5.
                extensions.ExtendPark(Shrine(game, "b1"));

                Assert.Equal("Level02", extended.Single().ExtensionId.Value);
                Assert.True(extensions.IsPositionUnlocked(125, 105));
                Assert.Equal("Level02", extensions.GetDefContainingPosition(125, 105).Id);
                Assert.Equal(5, game.Service<IProductManager>().GetAmount("stone"));
                // After the extension, b1's renderer state turns "free", as b3's already is for
                // the bought Level01.
                Assert.Equal("free", game.Entity("b1").Renderer.State);
                // Called runs frames until the server log contains the method name, or gives up
                // after RunUntil's limit.
                Assert.True(game.Called("extendPark"));
            }
        }

        [Fact]
        public void DefinitionsLoadedBeforeTheServerListLeaveTheServiceUninitialised()
        {
            using (var game = new GameRig())
            {
                // A null body deletes getExtensions.json, leaving the server no data for that
                // call. Start is used rather than StartPark, which would throw if the park never
                // loads.
                game.Data("getExtensions", null);
                game.Start();
                Assert.True(game.Called("getExtensions"));
                var extensions = (ExtensionManager)game.Service<IExtensionManager>();
                var loader = new ManifestLoader(new XmlGraphSerializerFactory());
                loader.AddLoader("extensions", extensions);
                loader.LoadManifest("<manifest><extensions/></manifest>");
                // Loading the empty definitions element alone does not set IsInitialized while the
                // server list is absent.
                Assert.False(extensions.IsInitialized);
            }
        }

        [Fact]
        public void MissingProductsAreOfferedForCrystalsUnlessNotForSale()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var extensions = game.Service<IExtensionManager>();
                var products = game.Service<IProductManager>();
                var popups = game.Capture<ShowPopupMessage>();

                // b4 asks for wood, which is not for sale, so only a plain text popup appears and
                // no offer is made.
                extensions.ExtendPark(Shrine(game, "b4"));
                Assert.Equal("Not for sale", ((ShowTextMessage)popups.Single()).Title);

                // b2 needs 30 stone; the player has 10. The missing 20 cost 2 crystals each, so 40
                // of the 50 crystals, and the player's evo level 2 meets b2's requirement.
                extensions.ExtendPark(Shrine(game, "b2"));
                var offer = (ShowTextMessageYesNo)popups.Last();
                Assert.Equal("Missing goods", offer.Title);
                // Nothing is extended until the offer is accepted.
                Assert.False(extensions.HasUserExtension("Level03"));

                offer.OnYes(null);
                // The crystals drop from 50 to 10 at once; the extension itself arrives only after
                // frames have run.
                Assert.Equal(10, products.GetAmount(ProductManager.PRODUCT_CURRENCY_PREMIUM));
                Assert.True(game.RunUntil(() => extensions.HasUserExtension("Level03")));
                // All 30 stone are used: the 10 owned plus the 20 bought.
                Assert.Equal(0, products.GetAmount("stone"));
                Assert.True(game.Called("buyMissingProducts"));

                // Accepting the same offer a second time would again need 40 crystals with only 10
                // left, so it is refused and stone stays at 0.
                offer.OnYes(null);
                Assert.Equal("Not enough crystals", ((ShowTextMessage)popups.Last()).Title);
                Assert.Equal(0, products.GetAmount("stone"));
            }
        }

        [Fact]
        public void ExtensionBuildingsTakeEnergyAndAnswerClicks()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                // b3 belongs to the bought Level01 and already shows "free"; b1 has no renderer
                // state yet.
                Assert.Equal("free", game.Entity("b3").Renderer.State);
                Assert.Null(game.Entity("b1").Renderer.State);

                var tasks = game.Service<ITaskFactory>();
                // Each counting task is created to be done after one charge of b1 or one extension
                // of Level02.
                var charge = (CountingTask)tasks.CreateTask("charge", new Dictionary<string, string> { { "amount", "1" }, { "object_id", "b1" } }, 0, true);
                var extend = (CountingTask)tasks.CreateTask("extend", new Dictionary<string, string> { { "amount", "1" }, { "extension_id", "Level02" } }, 0, true);
                var panels = game.Capture<ShowIngameInfoMessage>();
                var charged = game.Capture<BuildingChargedMessage>();
                var effects = game.Capture<EffectMessage>();
                var focus = game.Capture<FocusMessage>();

                var shrine = Shrine(game, "b1");
                Assert.Equal(UseEnergyAllowance.Allowed, shrine.MayUseEnergy);
                // b4 needs evo level 3 and the player has 2, so it reports HigherEvoRequired
                // instead of Allowed.
                Assert.Equal(UseEnergyAllowance.HigherEvoRequired, Shrine(game, "b4").MayUseEnergy);
                // The second argument is the shrine's own EnergyNeeded, so the call supplies all
                // the energy the shrine asks for.
                shrine.EnergyUsed(50, shrine.EnergyNeeded);

                Assert.Single(charged);
                Assert.Equal("charged", game.Entity("b1").Renderer.State);
                Assert.Equal(typeof(ExtensionIngameInfo), panels.Single().IngameInfoType);
                Assert.True(game.Called("chargeBuildingWithEnergy"));
                Assert.Equal("ManaStrikeEffect", ((ParticleVisualEffect)effects.Single().Effect).EffectName);
                // Once charged, the shrine no longer accepts energy.
                Assert.Equal(UseEnergyAllowance.DefaultNotAllowed, shrine.MayUseEnergy);
                Assert.True(charge.IsDone);
                // Charging b1 completes the charge task, but it does not extend Level02, so the
                // extend task stays open.
                Assert.False(extend.IsDone);

                charge.Action(charge);
                extend.Action(extend);
                // Each task's action publishes one focus message, in order: (119,105) for the
                // charge and (125,110) for the extension.
                Assert.Equal(new[] { 119, 105, 125, 110 }, focus.SelectMany(each => new[] { each.Cell.X, each.Cell.Y }));

                // A click on the charged b1 is handled and opens a second info panel.
                Assert.True(shrine.EntityClicked(true));
                Assert.Equal(2, panels.Count);
                // These captures begin after b1's click, so they hold only what the b4 and b2
                // clicks publish.
                var popups = game.Capture<ShowPopupMessage>();
                var scrolling = game.Capture<ShowScrollingMessageMessage>();
                var invalid = game.Capture<EnergyModeInvalidTargetMessage>();
                Assert.False(Shrine(game, "b4").EntityClicked(true));
                Assert.Equal("You need evo level 3 for this.", ((ShowTextMessage)popups.Single()).Content);
                // Clicking b2, which is not yet charged, is not handled. It shows the lightning
                // hint and publishes an invalid-target message naming b2.
                Assert.False(Shrine(game, "b2").EntityClicked(true));
                Assert.Equal("Use the divine lightning to extend your land", scrolling.Single().Text);
                Assert.Same(game.Entity("b2"), invalid.Single().Target);
            }
        }
    }
}
