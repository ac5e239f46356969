/*
 * Names the kinds of park objects as fixed instances. Each field is built once when the class
 * initializes and passes its key string to GameEntityType. The fields are typed as GameEntityType,
 * so callers compare them as base-type values.
 */
using GalsaNia.Core.Game.Entities;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// The kinds of park objects.
    /// </summary>
    public class GameEntityTypeStone : GameEntityType
    {
        public static readonly GameEntityType CONSTRUCTIONS = new GameEntityTypeStone("constructions");
        public static readonly GameEntityType BUILDINGS = new GameEntityTypeStone("buildings");
        public static readonly GameEntityType ENCLOSURES = new GameEntityTypeStone("enclosures");
        public static readonly GameEntityType DECORATIONS = new GameEntityTypeStone("decorations");
        public static readonly GameEntityType FIELD = new GameEntityTypeStone("field");
        public static readonly GameEntityType MATERIAL_SUPPLIER = new GameEntityTypeStone("material_supplier");
        public static readonly GameEntityType ANIMALS = new GameEntityTypeStone("animals");
        public static readonly GameEntityType Pets = new GameEntityTypeStone("pets");
        public static readonly GameEntityType CREATURES = new GameEntityTypeStone("creatures");
        public static readonly GameEntityType EMPLOYEES = new GameEntityTypeStone("employees");

        /// <summary>
        /// Private, so this class has only the ten instances above and no other code can add a kind
        /// of this class.
        /// </summary>
        private GameEntityTypeStone(string type) : base(type)
        {
        }
    }
}
