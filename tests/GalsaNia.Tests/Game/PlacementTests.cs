/*
 * Constructions are placed in a running park through ConstructionPlacementInputMode. Creating the
 * mode adds one construction in Undefined state; setting StartPosition moves it to a free spot
 * near the asked cell and publishes a focus. Stopping the input mode as committed builds the
 * construction and makes it Visible. The tests follow what a site does to what lies under it,
 * hiding, swapping or moving material suppliers and clearing animals and pets. They also check
 * which cells GetInvalidCells reports and with what reasons. The last test moves a supplier itself
 * through MoveEntityInputMode and checks that an uncommitted move is undone.
 */
using System.Collections.Generic;
using System.Linq;
using Alvario.Stonies.UI;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Game.Input;
using GalsaNia.Quatatia.Input;
using GalsaNia.Quatatia.Modules.Construction;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.MaterialSupplier;
using GalsaNia.Quatatia.Park.Messages;
using Xunit;

namespace GalsaNia.Tests.Game
{
    /// <summary>
    /// The sample park (see ExtensionTests): Level01 (100..119) is bought, a street runs over
    /// (110,100..102), shrines b3 (104,104) and b1 (118,104). Stone suppliers s1 (112,110; 3
    /// quarries), s2 (114,110; 2, an employee walking there), s3 (116,110; depleted), s5 (115,111;
    /// harvesting); the only wood supplier s4 (112,114). Boar a1 (113,111) roams, boar a2 (112,111)
    /// lives in an enclosure, cat p1 is at (113,110). A hut is 2x2; a bridge too, but at evo level 2
    /// (the player's) only inside (100..109, 100..104).
    /// </summary>
    [Collection("UnityEngine")]
    public class PlacementTests
    {
        static ConstructionPlacementInputMode Place(GameRig game, string template = "construction_hut")
        {
            // Creating the mode adds the construction entity at once, which Placing finds right
            // afterwards.
            return new ConstructionPlacementInputMode(game.Service<IConstructionManager>(), template, false, true);
        }

        /// <summary>
        /// The construction being placed.
        /// </summary>
        static GameEntity Placing(GameRig game)
        {
            // Single holds because committed constructions are Visible, so at most one is still
            // Undefined.
            return game.Service<IInstanceManager>().Own.EntityManager.GetEntitiesOfType(GameEntityTypeStone.CONSTRUCTIONS)
                .Single(each => each.CurrentState == GameEntityState.Undefined);
        }

        static Cell StartAt(GameRig game, int x, int y)
        {
            // The cell returned is where the site ended up, which may differ from the cell asked
            // for.
            Place(game).StartPosition = At(x, y);
            return Placing(game).Spatial.Cell;
        }

        static void Commit(GameRig game)
        {
            // Stopping with Committed builds the site; StopInputMode without an argument declines
            // it instead.
            game.Service<IInputManager>().StopInputMode(InputModeStop.Committed);
        }

        static MaterialSupplierDataProvider Supplier(GameRig game, string id)
        {
            return game.Entity(id).GetModule<MaterialSupplierDataProvider>();
        }

        static Cell At(int x, int y)
        {
            return Cell.GetCell(x, y);
        }

        static string Invalid(GameEntity entity, out IEnumerable<NotPlacableReason> reasons)
        {
            var cells = entity.GetModule<IPlacableModule>().GetInvalidCells(out reasons);
            // Cells are sorted as "x,y" strings, so the order is textual: "119,105" comes before
            // "120,105".
            return string.Join(" ", cells.Select(each => each.X + "," + each.Y).OrderBy(each => each));
        }

        [Fact]
        public void PlacingAConstructionFromTheStart()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var focus = game.Capture<FocusMessage>();
                var built = game.Capture<GameEntityBuiltMessage>();
                GameEntity submitted = null;
                var mode = Place(game);
                mode.OnSubmit = entity => submitted = entity;
                var site = Placing(game);
                // Until StartPosition is set, the site stays at (0,0).
                Assert.Equal(At(0, 0), site.Spatial.Cell);

                mode.StartPosition = At(110, 100);
                // Asked at the street cell (110,100), the hut lands one cell further along +x.
                Assert.Equal(At(111, 100), site.Spatial.Cell);
                // The focus cell is one step past the site's cell on both axes.
                Assert.Equal(At(112, 101), focus.Single().Cell);

                Commit(game);
                Assert.Same(site, built.Single().Entity);
                Assert.Same(site, submitted);
                Assert.Equal(GameEntityState.Visible, site.CurrentState);

                var declined = false;
                // A second mode is declined; its OnDecline runs and its site is removed, leaving
                // only the committed hut.
                Place(game).OnDecline = () => declined = true;
                game.Service<IInputManager>().StopInputMode();
                Assert.True(declined);
                Assert.Equal(new[] { site }, game.Service<IInstanceManager>().Own.EntityManager.GetEntitiesOfType(GameEntityTypeStone.CONSTRUCTIONS));
            }
        }

        [Fact]
        public void StartPositionTriesMinusXAfterPlusXAndAvoidsPlacedBuildingsOnly()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                // A 2x2 hut at 119 would reach the locked column 120, so it falls back to -x and
                // lands at 118. At (104,104), shrine b3 is in the way, so the site moves along +x
                // to 106.
                Assert.Equal(At(118, 108), StartAt(game, 119, 108));
                Assert.Equal(At(106, 104), StartAt(game, 104, 104));

                Assert.Equal(At(111, 100), StartAt(game, 111, 100));
                Commit(game);
                // The hut committed at (111,100) now fills 111 and 112, so the next site starts at
                // 113.
                Assert.Equal(At(113, 100), StartAt(game, 111, 100));
            }
        }

        [Fact]
        public void ConstructionSiteHidesSuppliersAndClearsStrayAnimalsAndPets()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var constructions = game.Service<IConstructionManager>();
                // A site created over s2 hides that supplier immediately.
                var other = constructions.CreateConstructionForFree("construction_hut", At(114, 110));
                Assert.True(Supplier(game, "s2").IsHidden);
                game.Service<IInstanceManager>().Own.EntityManager.RemoveEntity(other);
                // Removing the entity and then cancelling its placement shows s2 again.
                other.GetModule<IPlacableModule>().PlacementCanceled();
                Assert.False(Supplier(game, "s2").IsHidden);

                var s1 = Supplier(game, "s1");
                // Starting at s1's own cell keeps that cell, since only placed buildings push the
                // start position aside.
                StartAt(game, 112, 110);
                var site = Placing(game).Spatial.OccupiedCells;
                Commit(game);

                Assert.True(s1.IsHidden);
                // s1's 3 quarries go to the depleted s3, leaving s1 with 0 and s3 with 3, and the
                // swap is sent to the server.
                Assert.Equal(new[] { 0, 3 }, new[] { s1.QuarriesLeft, Supplier(game, "s3").QuarriesLeft });
                Assert.True(game.Called("swapMaterialSupplierQuarries"));
                Assert.DoesNotContain(game.Entity("a1").Spatial.Cell, site);
                Assert.DoesNotContain(game.Entity("p1").Spatial.Cell, site);
                // The roaming boar a1 and the cat p1 are moved off the site's cells, while a2 in
                // its enclosure stays at (112,111).
                Assert.Equal(At(112, 111), game.Entity("a2").Spatial.Cell);
            }
        }

        [Fact]
        public void LastUsableSupplierIsMovedAndInvalidCellsGiveTheirReasons()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var s4 = Supplier(game, "s4");
                StartAt(game, 112, 114);
                Commit(game);
                Assert.False(s4.IsHidden);
                // s4, the only wood supplier, is not hidden under the site; it is moved one cell
                // to (111,114) and the move is sent to the server.
                Assert.Equal(new[] { 111, 114 }, new[] { s4.Data.cell_x, s4.Data.cell_y });
                Assert.True(game.Called("updateMaterialSupplier"));

                IEnumerable<NotPlacableReason> reasons;
                var hut = game.Service<IConstructionManager>().CreateConstructionForFree("construction_hut", At(119, 105));
                // The hut at (119,105) covers 119..120 by 105..106. Cell (119,105) is occupied by
                // shrine b1, and both cells in column 120 are locked, so (119,106) is the only
                // valid one.
                Assert.Equal("119,105 120,105 120,106", Invalid(hut, out reasons));
                Assert.Equal("Locked Occupied", string.Join(" ", reasons));
                hut.Spatial.MoveTo(At(114, 110));
                // At (114,110), the cells under s2 (114,110) and s5 (115,111) are invalid;
                // (115,110) and (114,111) are valid.
                Assert.Equal("114,110 115,111", Invalid(hut, out reasons));

                var bridge = game.Service<IConstructionManager>().CreateConstructionForFree("construction_bridge", At(109, 103));
                Assert.Equal("110,103 110,104", Invalid(bridge, out reasons));
                // The bridge at (109,103) reaches column 110, outside the bridge area for evo
                // level 2, so both cells in that column are reported as OutsideArea.
                Assert.Equal(NotPlacableReason.OutsideArea, reasons.Single());
                // The area 100..109 by 100..104 holds 50 cells, 48 of them reported as valid.
                Assert.Equal(48, bridge.GetModule<IPlacableModule>().GetValidAreaCells().Count());

                s4.Owner.Spatial.MoveTo(At(108, 106));
                // The bridge started at (108,105) covers s4's new cell (108,106), so the last wood
                // supplier must move again.
                Place(game, "construction_bridge").StartPosition = At(108, 105);
                Commit(game);
                // The bridge's area holds (108,104), the nearest free spot for the last wood supplier.
                Assert.Equal(new[] { 108, 104 }, new[] { s4.Data.cell_x, s4.Data.cell_y });
            }
        }

        [Fact]
        public void PlacingASupplierFromTheStart()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var input = game.Service<IInputManager>();
                var s1 = game.Entity("s1");
                input.StartInputMode(new MoveEntityInputMode(s1, false, false));
                IEnumerable<NotPlacableReason> reasons;
                // Each spot is paired with the one reason expected: s2's cell and shrine b3 are
                // occupied, (110,100) is street and column 120 is locked.
                var spots = new Dictionary<Cell, NotPlacableReason> {
                    { At(114, 110), NotPlacableReason.Occupied }, { At(104, 104), NotPlacableReason.Occupied },
                    { At(110, 100), NotPlacableReason.Street }, { At(120, 110), NotPlacableReason.Locked } };
                foreach (var spot in spots)
                {
                    s1.Spatial.MoveTo(spot.Key);
                    Assert.Equal(spot.Key.X + "," + spot.Key.Y, Invalid(s1, out reasons));
                    Assert.Equal(spot.Value, reasons.Single());
                }

                s1.Spatial.MoveTo(At(116, 110));
                // The depleted s3's cell is a valid place for s1.
                Assert.Equal("", Invalid(s1, out reasons));
                Commit(game);
                // Committing s1 there pushes s3 one cell along x, to 117, and the server is told.
                Assert.Equal(117, Supplier(game, "s3").Data.cell_x);
                Assert.True(game.Called("updateMaterialSupplier"));

                var s2 = game.Entity("s2");
                input.StartInputMode(new MoveEntityInputMode(s2, false, false));
                s2.Spatial.MoveTo(At(100, 119));
                // Stopping without commit puts s2 back at its old cell.
                input.StopInputMode();
                Assert.Equal(At(114, 110), s2.Spatial.Cell);
            }
        }
    }
}
