/*
 * Category names, read from JSON as strings in VOEquipmentTemplate.
 */
namespace GalsaNia.Quatatia.Modules.Items.Products
{
    public enum ProductCategory
    {
        Clothing
    }
}
