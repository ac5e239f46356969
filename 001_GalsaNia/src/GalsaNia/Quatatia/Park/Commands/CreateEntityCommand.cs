/*
 * Creates a park object. The constructor picks a new id; ExecuteCommand writes that id into the
 * object's data and adds its entity to the own park's entity manager unless it is already there.
 * AddTransferData supplies the template id, cell, rotation, scale and the same id as forced_id, so
 * the client and the server agree on the object's id.
 */
using System;
using System.Collections.Generic;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Commands;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Park.Commands
{
    /// <summary>
    /// Puts a new park object into the own park and creates it on the server under the id chosen
    /// here.
    /// </summary>
    public class CreateEntityCommand : AbstractCommand
    {
        protected ParkObjectDataProvider _entity;
        private readonly string _name;

        public CreateEntityCommand(string name, ParkObjectDataProvider entity, string sound = null)
        {
            _name = name;
            _entity = entity;
            // "N" format gives 32 hex digits without hyphens, so each command gets its own id.
            NewId = (MongoId)Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// The id the server gives the new object.
        /// </summary>
        public MongoId NewId { get; private set; }

        public override string CommandName
        {
            get { return _name; }
        }

        protected override void ExecuteCommand()
        {
            _entity.Data.id = NewId;
            var entityManager = ServiceLocator.Instance.GetService<IInstanceManager>().Own.EntityManager;
            // Compares entity managers, so an entity that is already in the own park is not added
            // twice.
            if (_entity.Owner.EntityManager != entityManager)
                entityManager.AddEntities(new[] { _entity.Owner }, "GameObject");
        }

        protected override void AddTransferData(Dictionary<string, object> data)
        {
            data.Add("prototype_id", _entity.Template.id);
            data.Add("cell_x", _entity.Owner.Spatial.Cell.X);
            data.Add("cell_y", _entity.Owner.Spatial.Cell.Y);
            data.Add("rotation", _entity.Owner.Spatial.Rotation);
            data.Add("scale", _entity.Owner.Spatial.Scale);
            data.Add("forced_id", NewId);
        }
    }
}
