/*
 * Service for the park's extensions: their definitions by id, unlock checks for grid positions,
 * the user's extensions, buying an extension, and the accessible bounds around a position.
 */
using System.Collections.Generic;
using GalsaNia.Core.Application;
using GalsaNia.Core.Game;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Modules.Extension
{
    public interface IExtensionManager : IInitializable
    {
        void SetPark(IPark park);
        ExtensionDef GetExtensionDef(MongoId id);
        bool IsPositionUnlocked(int x, int y);
        ExtensionDef GetDefContainingPosition(int x, int y);
        IEnumerable<IParkExtension> GetUserExtensions();
        IParkExtension GetExtension(MongoId extensionId);
        /// <summary>
        /// This takes the id as a string, while GetExtension and GetExtensionDef take a MongoId.
        /// </summary>
        bool HasUserExtension(string extensionId);
        void ExtendPark(ExtensionBuildingDataProvider extensionProvider);
        Rectangle2D GetAccessibleBounds(int x, int y);
    }
}
