namespace GalsaNia.Quatatia.Modules.Items.Products
{
    /// <summary>
    /// A product the player owns.
    /// </summary>
    public class VOUserProduct
    {
    }
}
