/*
 * Rewards read from server JSON are checked for the icon, name, description and evo level they
 * derive. Bundles pick an icon in order: their own, then any product reward, then their params.
 * Multiplier start dates are read as epoch seconds. In the last two tests, the grant commands put
 * a reward entity into the own park and send the create call, and the server's reply fills the
 * decoration's next rewards and charge time, also once the decoration has moved to the cave. Read
 * deserialises through NewtonsoftJsonConverter, and Place builds a bare entity around a provider.
 */
using System.Linq;
using Alvario.Stonies.Modules.PendingRewards;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Game.Entities.Modules;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Construction.Park;
using GalsaNia.Quatatia.Modules.Decoration;
using GalsaNia.Quatatia.Modules.Decoration.VO;
using GalsaNia.Quatatia.Modules.Items.Production;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Modules.Rewards;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.ValueObjects;
using Xunit;

namespace GalsaNia.Tests.Game
{
    /// <summary>
    /// Rewards as the server sends them (products stone: evo 1, crystal_shards), and the commands
    /// that put a granted reward building, construction or decoration into the own park.
    /// </summary>
    [Collection("UnityEngine")]
    public class RewardTests
    {
        static T Read<T>(string json)
        {
            // Swapping each single quote for a double quote lets the JSON be written without
            // escapes, so values here cannot contain an apostrophe.
            return new NewtonsoftJsonConverter().DeserializeObject<T>(json.Replace('\'', '"'));
        }

        /// <summary>
        /// A new park object's entity, as placing a reward builds it.
        /// </summary>
        static T Place<T>(T provider) where T : ParkObjectDataProvider
        {
            var entity = new GameEntity();
            // The spatial module is assigned as the entity's Spatial and also added as a module.
            var spatial = new SpatialModule(entity);
            entity.Spatial = spatial;
            entity.AddModule(spatial);
            // The renderer is named after the template id.
            entity.Renderer = new MeshRenderModule((string)provider.Template.id);
            // The spatial module starts at the provider's own cell, the cell the grant commands
            // later send to the server.
            spatial.Init(provider.Data.cell_x, provider.Data.cell_y, new CellSet(0, 0, 1, 1, 0, 1));
            entity.AddModule(provider);
            return provider;
        }

        static DecorationDataProvider Deco()
        {
            // The decoration's cell (111,112) and template deco_tree reappear in the
            // createRewardDecoration call checked below.
            return Place(new DecorationDataProvider(new VODecoration { cell_x = 111, cell_y = 112 }, new VOParkObjectTemplate { id = (MongoId)"deco_tree" }));
        }

        [Fact]
        public void RewardTextsAndIconsFollowTheRewardType()
        {
            using (var game = new GameRig())
            {
                game.Start();
                // Only the product manager needs to be ready; the park is not waited for.
                Assert.True(game.RunUntil(() => game.Service<IProductManager>().IsInitialized));

                var stone = Read<VOReward>("{'type':'product','params':{'product_id':'stone','amount':'5'}}");
                Assert.Equal("icons/products/stone", stone.IconSprite.name);
                Assert.Equal("Stone", stone.NameTranslation);
                // The description joins the amount and product name, then the product's own
                // description on a new line.
                Assert.Equal("5 Stone\nHewn in the quarry.", stone.DescriptionTranslation);
                // A stone reward reports evo level 1.
                Assert.Equal(1, stone.GetEvolevel());

                // The PremiumShard type maps to the crystal_shards product's icon and texts.
                var shards = Read<VOReward>("{'type':'PremiumShard','params':{'amount':'2'}}");
                Assert.Equal("icons/products/crystal_shards", shards.IconSprite.name);
                Assert.Equal("Crystal shards", shards.NameTranslation);
                Assert.Equal("2 Crystal shards\nSplinters of a crystal.", shards.DescriptionTranslation);

                var upgrade = Read<VOReward>("{'type':'UnlockObject','params':{'object_id':'upgrade_3'}}");
                Assert.Equal("icons/upgrades/upgrade_building_2", upgrade.IconSprite.name);
                Assert.Equal("Unlocks the upgrade upgrade_upgrade_3_name", upgrade.DescriptionTranslation);
                // With no name text for this unlock, the name falls back to "reward description
                // missing", and evo level is 0.
                Assert.Equal("reward description missing", upgrade.NameTranslation);
                Assert.Equal(0, upgrade.GetEvolevel());
            }
        }

        [Fact]
        public void UnlockRewardsPickIconAndTextByIdPrefixOtherTypesByTheirParams()
        {
            // Each row gives type, param key, param value, expected icon and expected description.
            // Every row carries icon "chest", yet only "totem", which matches no id prefix, ends
            // up with icons/chest.
            var cases = new[]
            {
                new[] { "UnlockObject", "object_id", "construction_hut", "icons/constructions/construction_hut", "Unlocks construction_plan_construction_hut_name" },
                new[] { "UnlockObject", "object_id", "research_fire", "icons/research/research_fire", "Unlocks the research research_research_fire_name" },
                new[] { "UnlockObject", "object_id", "feature_trade_market", "icons/features/trade_market", "reward_feature_trade_market_description" },
                new[] { "UnlockObject", "object_id", "product_wood", "icons/products/product_wood", "reward description missing" },
                new[] { "UnlockObject", "object_id", "totem", "icons/chest", "reward description missing" },
                new[] { "Decoration", "decoration_id", "deco_tree", "icons/constructions/construction_tree", "reward_description_deco_tree" },
                new[] { "Energy", "amount", "20", "icons/blitz_i", "20 energy" },
            };
            foreach (var c in cases)
            {
                var reward = Read<VOReward>("{'type':'" + c[0] + "','icon':'chest','params':{'" + c[1] + "':'" + c[2] + "'}}");
                Assert.Equal(c[3], reward.IconSprite.name);
                Assert.Equal(c[4], reward.DescriptionTranslation);
            }
            var boost = Read<VOReward>("{'type':'Boost','params':{'boost_type':'speed','factor':'0.5'}}");
            Assert.Equal("icons/boosts/speed", boost.IconSprite.name);
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE, where the decimal separator is a comma, the factor "0.5" must still
            // read as one half and give +50%.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try { Assert.Equal("+50% speed", boost.DescriptionTranslation); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void BundleIconFallsBackFromItsIconToProductsToItsParams()
        {
            // A bundle's own icon wins even when it holds a product reward.
            Assert.Equal("icons/chest", Read<VORewardBundle>("{'icon':'chest','rewards':[{'type':'Product'}]}").IconSprite.name);
            var products = Read<VORewardBundle>("{'rewards':[{'type':'Energy'},{'type':'Product'}]}");
            // Without an icon, any product reward in the list gives the products bundle icon,
            // wherever it sits in the list.
            Assert.Equal("icons/Bundles/Products", products.IconSprite.name);

            var other = Read<VORewardBundle>("{'rewards':[{'type':'Energy'}]}");
            // With neither an icon nor a product reward, the icon comes from the "icon" param and
            // the description from "bundle_id".
            other.Params = new System.Collections.Generic.Dictionary<string, string> { { "icon", "bundle_spring" }, { "bundle_id", "spring" } };
            Assert.Equal("icons/bundle_spring", other.IconSprite.name);
            Assert.Equal("description_spring", other.DescriptionTranslation);
            Assert.Equal(RewardType.Bundle, other.Type);
            Assert.Equal(0, other.GetEvolevel());
        }

        [Fact]
        public void MultiplierStartDateIsAnEpochTime()
        {
            var multiplier = Read<VORewardMulitplier>("{'_id':'m1','factor':1.5,'start_date':1900000000,'duration':3600}");
            // A numeric start_date is kept as seconds since the epoch, and its remaining seconds
            // come out positive.
            Assert.Equal(1900000000, multiplier.StartDate.Seconds);
            Assert.True(multiplier.StartDate.GetRemainingSeconds() > 0);
            // A null start_date gives no EpochTime at all, and a string of digits parses like the
            // number.
            Assert.Null(Read<VORewardMulitplier>("{'start_date':null}").StartDate);
            Assert.Equal(1900000000, Read<VORewardMulitplier>("{'start_date':'1900000000'}").StartDate.Seconds);
            // Five seconds in the past gives about -5 remaining; the range leaves one second
            // either way for timing.
            Assert.InRange(EpochTime.FromDelta(-5).GetRemainingSeconds(), -6, -4);
        }

        [Fact]
        public void GrantCommandsSendTheRewardAndTheDecorationTakesTheReply()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var buildingData = new VOBuilding { cell_x = 105, cell_y = 112 };
                // The slot id s1 must appear in production_slot_ids of the createRewardBuilding
                // call.
                buildingData.production_slots.Add(new VOProductionSlot { Id = (MongoId)"s1" });
                var building = Place(new BuildingDataProvider(buildingData, new VOParkObjectTemplate { id = (MongoId)"building_shrine" }));
                var construction = Place(new ConstructionDataProvider(new VOParkObject { cell_x = 108, cell_y = 113 }, new VOParkObjectTemplate { id = (MongoId)"construction_hut" }));
                var deco = Deco();

                // Each command adds its entity to the own park and sends its create call to the
                // server.
                new GrantBuildingRewardCommand("reward", building).Execute();
                new GrantConstructionPendingRewardCommand("reward", construction).Execute();
                new GrantPendingRewardCommand("reward", deco).Execute();

                var own = game.Service<IInstanceManager>().Own.EntityManager.GetEntities().ToList();
                Assert.All(new[] { building.Owner, construction.Owner, deco.Owner }, each => Assert.Contains(each, own));
                // The server's reply is handled during frames, so the test waits until the
                // decoration's next rewards are set.
                Assert.True(game.RunUntil(() => deco.Data.next_rewards != null));
                var log = game.ServerLog;
                // The building's own id is sent as forced_id, along with rotation 0.0, scale 1.0
                // and its slot ids.
                Assert.Contains("\"method\":\"createRewardBuilding\",\"params\":[{\"prototype_id\":\"building_shrine\",\"cell_x\":105,\"cell_y\":112,\"rotation\":0.0,\"scale\":1.0,\"forced_id\":\"" + building.Data.id + "\",\"production_slot_ids\":[\"s1\"]}]", log);
                Assert.Contains("\"method\":\"createRewardConstruction\",\"params\":[{\"prototype_id\":\"construction_hut\",\"cell_x\":108,\"cell_y\":113,", log);
                Assert.Contains("\"method\":\"createRewardDecoration\",\"params\":[{\"prototype_id\":\"deco_tree\",\"cell_x\":111,\"cell_y\":112,", log);
                // The next charge time and next rewards are taken from the reply.
                Assert.Equal(1900000000, deco.Data.next_charge_time.Seconds);
                Assert.Equal("stone", deco.Data.next_rewards.Single().Params["product_id"]);
            }
        }

        [Fact]
        public void DecorationMovedToTheCaveBeforeTheReplyGetsItThere()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var deco = Deco();
                // Before any reply, the command sets a next charge time about 60 seconds ahead.
                deco.Data.times_used = 4;
                new GrantPendingRewardCommand("reward", deco).Execute();
                Assert.InRange(deco.Data.next_charge_time.GetRemainingSeconds(), 59, 60);

                // A cave entry with the same id and use count stands for the decoration after it
                // is moved; the provider is removed from the entity.
                var cave = new VODecoration { id = deco.Data.id, times_used = 4 };
                deco.Owner.RemoveModules<DecorationDataProvider>();
                game.Service<IInstanceManager>().Own.ParkManager.ParkData.Cave.Add(cave);

                // The reply reaches the cave entry, matched by id, which takes the reply's charge
                // time and rewards and keeps times_used at 4.
                Assert.True(game.RunUntil(() => cave.next_rewards != null));
                Assert.Equal(1900000000, cave.next_charge_time.Seconds);
                Assert.Equal(4, cave.times_used);
                // The removed provider's data keeps only the local charge time, so the reply did
                // not reach it.
                Assert.InRange(deco.Data.next_charge_time.GetRemainingSeconds(), 50, 60);
            }
        }
    }
}
