/*
 * InitializeSelf asks the server for the park, and Load, the success callback, builds the whole
 * client-side park from the reply. Load stores the data, builds the path network from the blocked
 * cells and creates one entity per placed object through CreateEntity, then adds modules that
 * depend on the object's kind. It registers all entities in one batch, refreshes their renderers,
 * hands the park to the extension manager and publishes CompleteParkHandledMessage. Only after all
 * that does it set IsInitializedSelf. On a failed request the error is only logged and
 * IsInitializedSelf stays unset.
 */
using System.Collections.Generic;
using System.Linq;
using Alvario.Stonies.Modules.TimeChallenge;
using GalsaNia.Core.Application;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Game.Entities.Modules;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Core.Utils;
using GalsaNia.Quatatia.Modules.Agents;
using GalsaNia.Quatatia.Modules.Animals.Park;
using GalsaNia.Quatatia.Modules.Decoration;
using GalsaNia.Quatatia.Modules.Employees.Effects;
using GalsaNia.Quatatia.Modules.Employees;
using GalsaNia.Quatatia.Modules.EventBuildings;
using GalsaNia.Quatatia.Modules.Experience;
using GalsaNia.Quatatia.Modules.Extension;
using GalsaNia.Quatatia.Modules.Items.Equipment;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Modules.Paths;
using GalsaNia.Quatatia.Modules.Upgrades;
using GalsaNia.Quatatia.Park.EntityModules;
using GalsaNia.Quatatia.Park.MaterialSupplier;
using GalsaNia.Quatatia.Park.MaterialSupplier.Placeholders.Placeables;
using GalsaNia.Quatatia.Park.Messages;
using GalsaNia.Quatatia.User;
using GalsaNia.Quatatia.ValueObjects;
using GalsaNia.Quatatia.WebServices.Batches;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// Loads a park from the server and builds one entity per park object, then hands the park to
    /// the extension manager and publishes CompleteParkHandledMessage.
    /// </summary>
    public class ParkManager : InitializableService, IParkManager
    {
        /// <summary>
        /// The remote client whose getPark call starts loading.
        /// </summary>
        private readonly ParkService _service;

        public ParkManager(IMessageBus bus, ParkService service) : base(bus)
        {
            _service = service;
            // Created here rather than in Load, so ParkInstance can read an entity manager before
            // the park has arrived.
            EntityManager = new EntityManager(bus);
        }

        /// <summary>
        /// Null until Load runs; it keeps the server reply as received.
        /// </summary>
        public VOPark ParkData { get; private set; }

        public EntityManager EntityManager { get; private set; }

        /// <summary>
        /// Null until Load runs; it is built from the park's blocked cells.
        /// </summary>
        public PathNetwork PathNetwork { get; private set; }

        public override InitPriority Priority
        {
            get { return InitPriority.Low; }
        }

        protected override IEnumerable<IInitializable> Dependencies
        {
            get
            {
                // Looked up on every read of Dependencies, so each of these services must already
                // be registered in the locator. They include the extension, experience level and
                // equipment services that Load calls into.
                var services = ServiceLocator.Instance;
                return new IInitializable[] {
                    services.GetService<IProductManager>(),
                    services.GetService<IExtensionManager>(),
                    services.GetService<IUserManager>(),
                    services.GetService<IExperienceLevelProvider>(),
                    services.GetService<IEquipmentManager>(),
                    services.GetService<ITimeChallengeManager>()
                };
            }
        }

        protected override void InitializeSelf()
        {
            // The call is asynchronous and Load runs only on success. The error handler logs but
            // does not set IsInitializedSelf.
            _service.getPark.Call(Load, error => Logger.Log("[Park]Error during getPark: " + error.message, LogLevel.Error));
        }

        protected override void DeInitializeSelf()
        {
        }

        private void Load(VOPark park)
        {
            ParkData = park;
            // Each blocked cell is an [x, y] pair; for example [3, 7] becomes Cell.GetCell(3, 7).
            // Any further elements are ignored.
            PathNetwork = new PathNetwork(park.BlockedCells.Select(each => Cell.GetCell(each[0], each[1])), EntityManager);

            var services = ServiceLocator.Instance;
            var entities = new List<GameEntity>();
            // Each building's template is looked up by building_id in Templates. A missing key
            // makes the Dictionary indexer throw, which ends Load before the completion message is
            // sent.
            foreach (var building in park.Buildings)
            {
                var entity = CreateEntity(GameEntityTypeStone.BUILDINGS, building, park.Templates[building.building_id]);
                // This one provider instance is also handed to UpgradeModule below.
                var provider = new BuildingDataProvider(building, park.Templates[building.building_id]);
                entity.AddModule(provider);
                entity.AddModule(new AnimationModule());
                // Only buildings with an extension_id get this module; the string is converted
                // explicitly to a MongoId.
                if (building.extension_id != null)
                    entity.AddModule(new ExtensionBuildingDataProvider(entity, (MongoId)building.extension_id, building,
                        services.GetService<IBatchManager>(), services.GetService<IInstanceManager>()));
                entity.AddModule(new UpgradeModule(provider));
                // Added only when a slot exists and it names a non-empty event_id.
                if (building.EventBuildingSlot != null && !string.IsNullOrEmpty(building.EventBuildingSlot.event_id))
                    entity.AddModule(new EventBuildingModule(_bus, entity));
                // Added only while a birth time is set, that is, while a baby is on its way.
                if (building.next_birth_time != null)
                    entity.AddModule(new BabyBirthModule(building));
                entities.Add(entity);
            }
            foreach (var deco in park.TimeSkipDecorations)
            {
                // Time-skip decorations use TimeSkipTemplates, keyed by decoration_id, not the
                // shared Templates dictionary.
                var entity = CreateEntity(GameEntityTypeStone.DECORATIONS, deco, park.TimeSkipTemplates[deco.decoration_id]);
                entity.AddModule(new TimeSkipDecoDataProvider(deco, park.TimeSkipTemplates[deco.decoration_id]));
                entities.Add(entity);
            }
            foreach (var supplier in park.MaterialSuppliers)
            {
                // Looked up once and passed to both CreateEntity and the data provider.
                var template = park.Templates[supplier.material_supplier_id];
                var entity = CreateEntity(GameEntityTypeStone.MATERIAL_SUPPLIER, supplier, template);
                entity.AddModule(new MaterialSupplierDataProvider(supplier, template));
                // Starts from the employee ids the server lists as walking to this supplier.
                entity.AddModule(new WorkingPlaceAssignmentModule(supplier.walking_employees));
                entity.AddModule(new MaterialSupplierPlacableModule(entity, services.GetService<IInstanceManager>()));
                entities.Add(entity);
            }
            foreach (var animal in park.Animals)
            {
                var entity = CreateEntity(GameEntityTypeStone.ANIMALS, animal, park.Templates[animal.animal_id]);
                entity.AddModule(new AnimalDataProvider(animal, park.Templates[animal.animal_id]));
                entities.Add(entity);
            }
            foreach (var pet in park.Pets)
            {
                var entity = CreateEntity(GameEntityTypeStone.Pets, pet, park.Templates[pet.pet_id]);
                entity.AddModule(new ParkObjectDataProvider(pet, park.Templates[pet.pet_id]));
                entities.Add(entity);
            }
            // Creatures and employees are actors; employees wear the equipment of their slots.
            foreach (var creature in park.Creatures)
            {
                var entity = CreateEntity(GameEntityTypeStone.CREATURES, creature, park.Templates[creature.creature_id]);
                entity.AddModule(new ParkObjectDataProvider(creature, park.Templates[creature.creature_id]));
                // The cast holds because CreateEntity always sets a MeshRenderModule as the
                // renderer. The animation path is "Animations/" plus the creature id, so
                // creature_id "c1" gives "Animations/c1".
                entity.AddModule(new AgentModule(((MeshRenderModule)entity.Renderer).PrefabInstance, "Animations/" + creature.creature_id));
                entity.AddModule(new ExperienceModule(creature.experience, _bus, services.GetService<IExperienceLevelProvider>()));
                entities.Add(entity);
            }
            foreach (var employee in park.Employees)
            {
                // Fills the Template of each equipped slot from the equipment manager, by
                // ProductId, before the entity and its provider are built. Empty slots are
                // skipped.
                foreach (var slot in employee.Inventory.Slots.Where(each => each.Equipment != null))
                    slot.Equipment.Template = services.GetService<IEquipmentManager>().GetTemplate(slot.Equipment.ProductId);
                var entity = CreateEntity(GameEntityTypeStone.EMPLOYEES, employee, park.Templates[employee.employee_id]);
                entity.AddModule(new EmployeeDataProvider(employee, park.Templates[employee.employee_id]));
                entity.AddModule(new AgentModule(((MeshRenderModule)entity.Renderer).PrefabInstance, "Animations/" + employee.employee_id));
                entity.AddModule(new EmployeeEffectModule());
                entities.Add(entity);
            }
            // Entities are registered together, only after every module has been attached.
            EntityManager.AddEntities(entities, "GameObject");
            // Renderers are refreshed after registration, once for each created entity.
            foreach (var entity in entities)
                ((MeshRenderModule)entity.Renderer).Refresh();

            // The extension manager gets the park only after all entities exist. Then the count is
            // logged, the completion message goes out, and the service finally marks itself
            // initialized.
            services.GetService<IExtensionManager>().SetPark(park);
            Logger.Log("[Park]Loaded " + entities.Count + " objects");
            _bus.Publish(new CompleteParkHandledMessage(this));
            IsInitializedSelf = true;
        }

        /// <summary>
        /// An entity of the given kind with the template's footprint at the object's cell, rendered
        /// with the template's prefab.
        /// </summary>
        public GameEntity CreateEntity(GameEntityType type, VOParkObject data, VOParkObjectTemplate template)
        {
            // Spatial is both assigned to the property and added as a module, so the entity
            // reaches it either way.
            var entity = new GameEntity();
            var spatial = new SpatialModule(entity);
            entity.Spatial = spatial;
            entity.AddModule(spatial);
            // Also adds a publisher for spatial state and a name for the entity's kind, taken from
            // type.TypeString.
            entity.AddModule(new SpatialStatePublisherModule(_bus));
            entity.AddModule(new TemplateNameModule(type.TypeString));
            // The prefab is named by the template id, cast to string.
            entity.Renderer = new MeshRenderModule((string)template.id);
            // Rotation and scale are set before Init places the entity.
            spatial.Rotation = data.Rotation;
            spatial.Scale = data.Scale;
            // The footprint spans the template's width and height from the object's cell. For
            // example, a 2×3 template at cell (5, 4) gives Init(5, 4, CellSet(0, 0, 2, 3, 0, 1));
            // width and height default to 1.
            spatial.Init(data.cell_x, data.cell_y, new CellSet(0, 0, template.width, template.height, 0, 1));
            entity.CurrentState = GameEntityState.Visible;
            return entity;
        }
    }
}
