using GalsaNia.Core.Game.Entities;
using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// The server data and the template of a park object's entity.
    /// </summary>
    public class ParkObjectDataProvider : IGameEntityModule
    {
        public ParkObjectDataProvider(VOParkObject data, VOParkObjectTemplate template)
        {
            Data = data;
            Template = template;
        }

        public GameEntity Owner { get; set; }

        public VOParkObject Data { get; private set; }

        public VOParkObjectTemplate Template { get; private set; }
    }
}
