using System;
using System.Linq;
using GalsaNia.Quatatia.Modules.Agents;
using GalsaNia.Quatatia.Modules.Employees;
using GalsaNia.Quatatia.Modules.Employees.Effects;
using GalsaNia.Quatatia.Modules.Employees.Effects.Exteinsions;
using GalsaNia.Quatatia.Modules.Items.Equipment;
using Xunit;

namespace GalsaNia.Tests.Game
{
    /// <summary>
    /// The sample employee e1 has the skills Construct and Produce and wears a straw hat (Construct +2) in
    /// the first of its slots: Clothing, locked Clothing, free, locked, locked. The runner's tunic gives
    /// Produce 1.9, unlocks a slot and makes its wearer walk half as fast again.
    /// </summary>
    [Collection("UnityEngine")]
    public class EmployeeEffectTests
    {
        [Fact]
        public void PuttingOnAndTakingOffClothing_AppliesAndUndoesItsEffects()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var employee = game.Entity("e1");
                var data = employee.GetModule<EmployeeDataProvider>().Data;
                var actor = employee.GetModule<AgentModule>().Controller;
                Func<string> state = () => string.Join(" ", data.Skills.Select(each => each.LevelBuff)) + " "
                    + string.Concat(data.Inventory.Slots.Select(each => each.Locked ? "x" : "o")) + " " + actor.DefaultMovementSpeed;
                var effects = game.Service<IEmployeeEffectManager>();
                var tunic = game.Service<IEquipmentManager>().GetTemplate("tunic_runner");
                var equipment = new VOEquipment { ProductId = "tunic_runner", Template = tunic };
                Assert.Equal("0 0 oxoxx 1", state());

                effects.Equip(data, equipment, tunic);

                // The hat already worn counts from then on; 1.9 is truncated to 1.
                Assert.Equal("2 1 oxoox 1.5", state());
                Assert.True(game.Called("\"method\":\"unlockInventorySlot\""));

                effects.UnEquip(data, equipment, tunic);
                Assert.Equal("2 0 oxoxx 1", state());
                Assert.True(game.Called("\"method\":\"lockInventorySlot\""));

                effects.UnEquip(data, equipment, tunic);
                Assert.Equal("2 0 oxoxx 1", state());

                // The third tunic finds no locked slot, so taking all three off relocks two.
                for (var i = 0; i < 6; i++)
                    if (i < 3) effects.Equip(data, equipment, tunic); else effects.UnEquip(data, equipment, tunic);
                Assert.Equal("2 0 oxoxx 1", state());
            }
        }

        [Fact]
        public void OnlyClothingWithEmployeeEffectsHasThem_TypeNamesIgnoringCase()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var equipment = game.Service<IEquipmentManager>();
                var tunic = equipment.GetTemplate("tunic_runner");

                var effects = tunic.GetExtensionData<IEmployeeEffectsTemplate>();

                Assert.Equal("Produce 1.9, UnlockSlot 1, MovementSpeed 0.5", string.Join(", ", effects.Effects.Select(each => each.Type + " " + each.Value)));
                Assert.Same(effects, tunic.GetExtensionData<IEmployeeEffectsTemplate>());
                Assert.Same(tunic, effects.EquipmentTemplate);
                Assert.False(equipment.GetTemplate("scarf").HasExtensionData<IEmployeeEffectsTemplate>());
                Assert.False(equipment.GetTemplate("pickaxe").HasExtensionData<IEmployeeEffectsTemplate>());
            }
        }
    }
}
