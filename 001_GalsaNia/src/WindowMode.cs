/// <summary>
/// How a window blocks the game: fully modal, non-modal, or with resources or the warehouse usable.
/// </summary>
public enum WindowMode
{
    FullyModal,
    RessourcesUsable,
    NonModal,
    WarehouseUsable
}
