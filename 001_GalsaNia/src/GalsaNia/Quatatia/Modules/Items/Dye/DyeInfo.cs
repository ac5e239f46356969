namespace GalsaNia.Quatatia.Modules.Items.Dye
{
    /// <summary>
    /// One dye of the palette that actors' colors are taken from.
    /// </summary>
    public class DyeInfo
    {
    }
}
