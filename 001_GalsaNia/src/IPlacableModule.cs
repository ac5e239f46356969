using System.Collections.Generic;
using GalsaNia.Core.Game;

/// <summary>
/// IPlacableModule is a module which provides handling for placing a game
/// entity into the world.
/// </summary>
public interface IPlacableModule
{
    /// <summary>
    /// Fetches the cells of the occupied area which are not valid for placing the entity.
    /// </summary>
    /// <param name="reasons">Collection of reasons which rang in to most invalid cells.</param>
    /// <returns>Returns a collection of cells.</returns>
    IEnumerable<Cell> GetInvalidCells(out IEnumerable<NotPlacableReason> reasons);

    /// <summary>
    /// Fetches all cells the entity would occupie when placed.
    /// </summary>
    /// <returns>Collection of cells that are occupied.</returns>
    IEnumerable<Cell> GetOccupiedCells();

    /// <summary>
    /// Fetches all valid cells of the occupied cells.
    /// </summary>
    /// <param name="invalidCells">All the cells which are invalid.</param>
    /// <returns>Collection of cells which are valid to take.</returns>
    IEnumerable<Cell> GetValidCells(IEnumerable<Cell> invalidCells);

    /// <summary>
    /// Return the cells which are in a valid placing area of the entity.
    /// </summary>
    /// <returns>Collection of cells.</returns>
    IEnumerable<Cell> GetValidAreaCells();

    /// <summary>
    /// Called when placement has been canceled
    /// </summary>
    void PlacementCanceled();

    /// <summary>
    /// Called when placement will be commited
    /// </summary>
    void PlacementCommit();
}
