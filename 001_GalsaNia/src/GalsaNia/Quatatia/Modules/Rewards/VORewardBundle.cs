/*
 * Reward that groups several VOReward entries behind the IReward interface, with Type fixed at
 * Bundle. The icon falls back in three steps: first the Icon field, then a generic products icon
 * if any contained reward is a product, and last the "icon" parameter. The description is looked
 * up from the bundle_id parameter.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Services;
using Newtonsoft.Json;
using GalsaNia.Core.Service;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Rewards
{
    public class VORewardBundle : IReward
    {
        #region serialized properties

        [JsonProperty("rewards")]
        public List<VOReward> Rewards;

        #endregion

        #region interface properties

        public Dictionary<string, string> Params { get; set; }

        [JsonIgnore]
        public RewardType Type
        {
            get { return RewardType.Bundle; }
        }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonIgnore]
        public Sprite IconSprite
        {
            get
            {
                // An empty or null Icon moves on to the next fallback.
                if (!string.IsNullOrEmpty(Icon))
                    return IconUtils.GetIcon(Icon);

                // Rewards must be non-null at this point, since Any enumerates it.
                if (Rewards.Any(r => r.Type == RewardType.Product))
                    return IconUtils.GetIcon("Bundles/Products");

                return IconUtils.GetIcon(Params["icon"]);
            }
        }

        public string DescriptionTranslation
        {
            get
            {
                // Needs a bundle_id entry in Params; the same key scheme VOReward uses for Bundle.
                return Loca.Get("description_" + Params["bundle_id"]);
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Type is fixed at Bundle, so the Product case is never taken and this always returns 0.
        /// </summary>
        public int GetEvolevel()
        {
            switch (Type)
            {
                case RewardType.Product:
                    var productTemplate = ServiceLocator.Instance.GetService<IProductManager>().GetTemplate(Params["product_id"]);
                    return productTemplate.EvoLevel;
            }
            return 0;
        }

        #endregion
    }
}
