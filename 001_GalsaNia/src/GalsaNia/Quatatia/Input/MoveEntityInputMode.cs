using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Game.Input;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;

namespace GalsaNia.Quatatia.Input
{
    /// <summary>
    /// Moves an entity of the park to a new spot. The input manager ends the mode: commit leaves
    /// the entity where it stands, cancel puts it back on the cell it had when the mode started.
    /// The entity's IPlacableModule is told either way.
    /// </summary>
    public class MoveEntityInputMode : IInputMode
    {
        protected readonly GameEntity _entity;
        protected readonly IMessageBus _bus;
        protected readonly IPlacableModule _placableModule;
        private Cell _startCell;

        /// <param name="drag">Whether the entity follows the pointer; the pointer input that would
        /// move it is not part of this code base.</param>
        /// <param name="startInstantly">Starts the mode with the input manager right away.</param>
        public MoveEntityInputMode(GameEntity entity, bool drag, bool startInstantly)
        {
            _entity = entity;
            _bus = ServiceLocator.Instance.GetService<IMessageBus>();
            _placableModule = entity.GetModule<IPlacableModule>();
            EntityManager = entity.EntityManager;
            if (startInstantly)
                ServiceLocator.Instance.GetService<IInputManager>().StartInputMode(this);
        }

        /// <summary>
        /// The manager that held the entity when the mode was created.
        /// </summary>
        protected IEntityManager EntityManager { get; private set; }

        public void Start()
        {
            _startCell = _entity.Spatial.Cell;
        }

        public void Cancel()
        {
            CancelInternal();
        }

        public void Commit()
        {
            CommitInternal();
        }

        protected virtual void CommitInternal()
        {
            _placableModule.PlacementCommit();
        }

        protected virtual void CancelInternal()
        {
            _entity.Spatial.MoveTo(_startCell);
            _placableModule.PlacementCanceled();
        }
    }
}
