using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Modules.Extension
{
    public interface IParkExtension
    {
        MongoId id { get; }

        /// <summary>
        /// The evo level the player needs to buy it.
        /// </summary>
        int EvoLevel { get; }

        int EnergyCost { get; }

        /// <summary>
        /// May be null.
        /// </summary>
        List<VOParkExtensionCost> Cost { get; }
    }
}
