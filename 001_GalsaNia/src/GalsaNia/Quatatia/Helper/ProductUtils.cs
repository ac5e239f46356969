using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    public static class ProductUtils
    {
        /// <summary>
        /// The product's image, the icon at products/&lt;product id&gt;.
        /// </summary>
        public static Sprite GetProductImageSprite(string productId)
        {
            return IconUtils.GetIcon("products/" + productId);
        }
    }
}
