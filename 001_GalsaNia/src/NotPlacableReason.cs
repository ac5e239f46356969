/// <summary>
/// Why a cell cannot take an entity being placed.
/// </summary>
public enum NotPlacableReason
{
    /// <summary>A street or other fixed obstacle, or off the map.</summary>
    Street,
    /// <summary>Ground of an extension not bought yet.</summary>
    Locked,
    /// <summary>Another entity stands there.</summary>
    Occupied,
    /// <summary>Outside the area the entity may be placed in.</summary>
    OutsideArea
}
