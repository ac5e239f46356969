/*
 * Holds one equipment template as read from JSON, plus the extensions attached to it after
 * loading. Lookups search the extensions by type.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.ValueObjects.ExtensionData;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace GalsaNia.Quatatia.Modules.Items.Equipment
{
    /// <summary>
    /// An equipment item as the server sends it: the product it is, its categories and its data.
    /// </summary>
    public class VOEquipmentTemplate : IEquipmentTemplate
    {
        /// <summary>
        /// This private field is not read from JSON; it is filled only through AddExtensionData.
        /// </summary>
        private readonly List<IEquipmentTemplateExtension> _extensions = new List<IEquipmentTemplateExtension>();

        [JsonProperty("_id")]
        public MongoId Id;

        /// <summary>
        /// Categories arrive as enum names, which StringEnumConverter maps to ProductCategory
        /// values.
        /// </summary>
        [JsonProperty("categories", ItemConverterType = typeof(StringEnumConverter))]
        public List<ProductCategory> Categories = new List<ProductCategory>();

        [JsonProperty("data")]
        public JToken Data = new JObject();

        public void AddExtensionData(IEquipmentTemplateExtension extension)
        {
            // Sets a back-reference so the extension can reach the template it belongs to.
            extension.EquipmentTemplate = this;
            _extensions.Add(extension);
        }

        public bool HasExtensionData<T>() where T : IEquipmentTemplateExtension
        {
            // Matches on the requested type, so a base interface also matches any extension that
            // derives from it.
            return _extensions.OfType<T>().Any();
        }

        public T GetExtensionData<T>() where T : IEquipmentTemplateExtension
        {
            // When several extensions match, the first one added is returned. When none match, the
            // result is default(T), which is null for reference types.
            return _extensions.OfType<T>().FirstOrDefault();
        }
    }
}
