/*
 * Reward value object read from JSON: a type, a dictionary of string parameters and an icon name.
 * Three read-only properties, kept out of JSON by JsonIgnore, derive an icon sprite, a description
 * and a display name. Each switches on Type and reads keys that only that type uses. A missing key
 * throws KeyNotFoundException. Product-like rewards look up their template through IProductManager
 * from the service locator. Types without a matching case fall back to the Icon field or to the
 * placeholder "reward description missing".
 */
using System;
using System.Collections.Generic;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;
using GalsaNia.Core.Service;

namespace GalsaNia.Quatatia.Modules.Rewards
{
    [Serializable]
    public class VOReward : IReward
    {
        #region serialized properties

        /// <summary>
        /// Read and written as the enum member's name through StringEnumConverter.
        /// </summary>
        [JsonProperty("type"), JsonConverter(typeof(StringEnumConverter))]
        public RewardType Type { get; set; }
        [JsonProperty("params")]
        public Dictionary<string, string> Params { get; set; }
        [JsonProperty("icon")]
        public string Icon { get; set; }

        #endregion

        #region properties

        /// <summary>
        /// Branches that build a path join a folder prefix and an id from Params, then pass the
        /// path to IconUtils.GetIcon.
        /// </summary>
        [JsonIgnore]
        public Sprite IconSprite
        {
            get
            {
                switch (Type)
                {
                    case RewardType.Product:
                        return ProductUtils.GetProductImageSprite(Params["product_id"]);

                    case RewardType.Energy:
                        return IconUtils.GetIcon("blitz_i");

                    case RewardType.Premium:
                        return ProductUtils.GetProductImageSprite(ProductManager.PRODUCT_CURRENCY_PREMIUM);

                    case RewardType.Employee:
                        return IconUtils.GetIcon("icon_employee");

                    case RewardType.UnlockObject:
                        // The branch is chosen by the prefix of object_id. For example,
                        // "construction_x" resolves to "constructions/construction_x".
                        string id = Params["object_id"];
                        if (id.StartsWith("construction"))
                        {
                            return IconUtils.GetIcon("constructions/" + id);
                        }
                        else if(id.StartsWith("research"))
                        {
                            return IconUtils.GetIcon("research/" + id);
                        }
                        else if(id.StartsWith("upgrade"))
                        {
                            // The number after the last underscore minus one names the icon. For
                            // example, "upgrade_building_3" gives 3 - 1 = 2 and
                            // "upgrades/upgrade_building_2". int.Parse throws FormatException if
                            // that suffix is not an integer.
                            int level = int.Parse(id.Substring(id.LastIndexOf('_') + 1)) - 1;
                            return IconUtils.GetIcon("upgrades/upgrade_building_" + level);
                        }
                        else if(id.StartsWith("feature"))
                        {
                            // Everything after the first underscore is kept. For example,
                            // "feature_foo_bar" gives "features/foo_bar".
                            return IconUtils.GetIcon(string.Format("features/{0}", id.Substring(id.IndexOf('_') + 1)));
                        }
                        else if(id.StartsWith("product"))
                        {
                            return ProductUtils.GetProductImageSprite(id);
                        }

                        // Reached when object_id has none of the five prefixes.
                        return IconUtils.GetIcon(Icon);

                    case RewardType.Decoration:
                        // Replace changes every "deco" in the id. For example, "deco_tree" becomes
                        // "construction_tree" and then "constructions/construction_tree".
                        string decorationId = Params["decoration_id"].Replace("deco", "construction");
                        return IconUtils.GetIcon("constructions/" + decorationId);

                    case RewardType.Pets:
                        return IconUtils.GetIcon("pets/" + Params["pets_id"]);

                    case RewardType.Building:
                        return IconUtils.GetIcon("buildings/" + Params["building_id"]);

                    case RewardType.Bundle:
                        // Uses the "icon" parameter, not the Icon property.
                        return IconUtils.GetIcon(Params["icon"]);

                    case RewardType.ExtraEmployee:
                        // Same icon as Employee.
                        return IconUtils.GetIcon("icon_employee");

                    case RewardType.Construction:
                        return IconUtils.GetIcon("constructions/" + Params["construction_id"]);

                    case RewardType.PremiumShard:
                        return ProductUtils.GetProductImageSprite(ProductManager.PRODUCT_PREMIUM_SHARD);

                    case RewardType.PaintingBox:
                        return ProductUtils.GetProductImageSprite(Params["painting_box_id"]);

                    case RewardType.Boost:
                        return IconUtils.GetIcon("boosts/" + Params["boost_type"]);

                    default:
                        return IconUtils.GetIcon(Icon);
                }
            }
        }

        [JsonIgnore]
        public string DescriptionTranslation
        {
            get
            {
                switch (Type)
                {
                    case RewardType.Product:
                        {
                            var productTemplate = ServiceLocator.Instance.GetService<IProductManager>().GetTemplate(Params["product_id"]);
                            // Passes "amount" and "product" name-value pairs to Loca.Get. The
                            // product's own description follows after a newline.
                            return Loca.Get("reward_product_description", "amount", Params["amount"], "product", productTemplate.Translation) + "\n" + productTemplate.DescriptionTranslation;
                        }

                    case RewardType.Energy:
                        return Loca.Get("reward_energy_description", "amount", Params["amount"]);

                    case RewardType.Premium:
                        return Loca.Get("reward_premium_description", "amount", Params["amount"]);

                    case RewardType.Employee:
                        return Loca.Get("reward_employee_description");

                    case RewardType.UnlockObject:
                        // Unlike IconSprite, there is no "product" branch here, so product ids get
                        // the placeholder text.
                        string id = Params["object_id"];
                        if (id.StartsWith("construction"))
                        {
                            // The whole id, prefix included, goes into the key. For example,
                            // "construction_x" gives "construction_plan_construction_x_name".
                            return Loca.Get("reward_unlock_construction_description", "construction", Loca.Get("construction_plan_" + id + "_name"));
                        }
                        else if(id.StartsWith("research"))
                        {
                            return Loca.Get("reward_unlock_research_description", "research", Loca.Get("research_" + id + "_name"));
                        }
                        else if(id.StartsWith("upgrade"))
                        {
                            return Loca.Get("reward_unlock_upgrade_description", "upgrade", Loca.Get("upgrade_" + id + "_name"));
                        }
                        else if(id.StartsWith("feature"))
                        {
                            // The whole id forms the key. For example, "feature_x" gives
                            // "reward_feature_x_description".
                            return Loca.Get(string.Format("reward_{0}_description", id));
                        }

                        return "reward description missing";

                    case RewardType.Building:
                        return Loca.Get("reward_description_" + Params["building_id"]);

                    case RewardType.Decoration:
                        return Loca.Get("reward_description_" + Params["decoration_id"]);

                    case RewardType.Bundle:
                        return Loca.Get("description_" + Params["bundle_id"]);

                    case RewardType.ExtraEmployee:
                        return Loca.Get("reward_extra_employee_description");

                    case RewardType.Construction:
                        return Loca.Get("construction_plan_" + Params["construction_id"] + "_info_text");

                    case RewardType.Pets:
                        return Loca.Get("reward_description_" + Params["pets_id"]);

                    case RewardType.PremiumShard:
                        {
                            var productTemplate = ServiceLocator.Instance.GetService<IProductManager>().GetTemplate(ProductManager.PRODUCT_PREMIUM_SHARD);
                            return Loca.Get("reward_product_description", "amount", Params["amount"], "product", productTemplate.Translation) + "\n" + productTemplate.DescriptionTranslation;
                        }

                    case RewardType.PaintingBox:
                        {
                            var productTemplate = ServiceLocator.Instance.GetService<IProductManager>().GetTemplate(Params["painting_box_id"]);
                            return Loca.Get("reward_product_description",  "amount", Params["amount"], "product", productTemplate.Translation) + "\n" + productTemplate.DescriptionTranslation;
                        }
                    case RewardType.Boost:
                        // The server writes the factor with a '.', whatever the device's culture.
                        return Loca.Get("reward_boost_" + Params["boost_type"], "factor", (float.Parse(Params["factor"], System.Globalization.CultureInfo.InvariantCulture) * 100).ToString());

                    default:
                        return "reward description missing";
                }
            }
        }

        /// <summary>
        /// Types without a case here, including Employee, UnlockObject and Boost, return the
        /// placeholder text.
        /// </summary>
        [JsonIgnore]
        public string NameTranslation
        {
            get
            {
                switch (Type)
                {
                    case RewardType.Product:
                        {
                            var productTemplate = ServiceLocator.Instance.GetService<IProductManager>().GetTemplate(Params["product_id"]);
                            return productTemplate.Translation;
                        }
                    case RewardType.Energy:
                        return Loca.Get("alert_button_buy_energy");

                    case RewardType.Premium:
                        return Loca.Get("crystals");

                    case RewardType.Building:
                        return Loca.Get("building_" + Params["building_id"] + "_name");

                    case RewardType.Decoration:
                        // Uses the raw decoration_id. For example, "deco_tree" gives
                        // "construction_plan_construction_deco_tree_name".
                        return Loca.Get("construction_plan_construction_" + Params["decoration_id"] + "_name");

                    case RewardType.Bundle:
                        // Bundle uses the same key for its name as for its description.
                        return Loca.Get("description_" + Params["bundle_id"]);

                    case RewardType.ExtraEmployee:
                        // ExtraEmployee uses its description key as its name.
                        return Loca.Get("reward_extra_employee_description");

                    case RewardType.Construction:
                        return Loca.Get("construction_plan_" + Params["construction_id"] + "_name");

                    case RewardType.Pets:
                        return Loca.Get("pets_" + Params["pets_id"] + "_name");

                    case RewardType.PremiumShard:
                        {
                            var productTemplate = ServiceLocator.Instance.GetService<IProductManager>().GetTemplate(ProductManager.PRODUCT_PREMIUM_SHARD);
                            return productTemplate.Translation;
                        }

                    case RewardType.PaintingBox:
                        {
                            var productTemplate = ServiceLocator.Instance.GetService<IProductManager>().GetTemplate(Params["painting_box_id"]);
                            return productTemplate.Translation;
                        }

                    default:
                        return "reward description missing";
                }
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Only Product rewards have a level, taken from the product template; every other type
        /// returns 0.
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
