/*
 * Exposes read-only colour lists for hair, skin, cloth, shoes and accessories, plus a list of dye
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalsaNia.Assets.Scripts.Actors
{
    public interface IActorFactoryConfig
    {
        IList<Color> HairColors { get; }
        IList<Color> SkinColors { get; }
        IList<Color> ClothColors { get; }
        IList<Color> ShoeColors { get; }
        IList<Color> AccessoryColors { get; }
        IList<GalsaNia.Quatatia.Modules.Items.Dye.DyeInfo> DyeColors { get; }
    }
}
