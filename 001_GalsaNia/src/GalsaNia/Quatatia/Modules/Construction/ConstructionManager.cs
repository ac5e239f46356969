using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Quatatia.Modules.Construction.Park;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.Constructions;
using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Modules.Construction
{
    /// <summary>
    /// Creates construction sites in the own park from the park's templates.
    /// </summary>
    public class ConstructionManager : IConstructionManager
    {
        private readonly ParkManager _parkManager;
        private readonly IInstanceManager _instanceManager;

        public ConstructionManager(ParkManager parkManager, IInstanceManager instanceManager)
        {
            _parkManager = parkManager;
            _instanceManager = instanceManager;
        }

        /// <summary>
        /// The site is in the park but, until its placement commits, neither shows as a park
        /// object nor blocks (itself included). A template that limits the site to areas per evo
        /// level ([x, y, width, height] each) gives it a GameObjectDefinition.
        /// </summary>
        public GameEntity CreateConstructionForFree(string templateId, Cell cell)
        {
            var template = _parkManager.ParkData.Templates[templateId];
            var data = new VOParkObject { cell_x = cell.X, cell_y = cell.Y };
            var entity = _parkManager.CreateEntity(GameEntityTypeStone.CONSTRUCTIONS, data, template);
            entity.CurrentState = GameEntityState.Undefined;
            entity.AddModule(new ConstructionDataProvider(data, template));
            if (template.valid_placement_cells != null)
                entity.AddModule(new GameObjectDefinition(template.valid_placement_cells.ToDictionary(each => each.Key, each => Area(each.Value))));
            entity.AddModule(new ConstructionPlacableModule(entity, _instanceManager));
            _parkManager.EntityManager.AddEntities(new[] { entity }, "GameObject");
            return entity;
        }

        private static CellSet Area(IEnumerable<int[]> rectangles)
        {
            var area = new CellSet();
            foreach (var each in rectangles)
                area.Add(each[0], each[1], each[2], each[3]);
            return area;
        }
    }
}
