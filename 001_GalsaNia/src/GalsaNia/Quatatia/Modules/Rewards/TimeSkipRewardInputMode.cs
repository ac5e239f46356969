/*
 * Input mode in which the player picks a building to receive a time-skip reward. Start resolves
 * the candidate entities from the reward's skip_type and keeps those whose ITimeSkipable reports
 * TimeSkipUsable. It then highlights them, shows a hint, focuses the first one and announces the
 * start with the resolved skip type. Choosing a valid entity asks the input manager to stop with
 * Committed. Choosing the activator or an empty cell asks it to stop with Cancelled. Commit and
 * Cancel both clear the highlight and hint and publish the end message, then invoke OnSubmit or
 * OnDecline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Game.Input;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Hints;
using GalsaNia.Quatatia.Modules.Rewards.TimeSkip;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Services;
using Alvario.Stonies.Modules.Hints;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Rewards
{
    public class TimeSkipRewardInputMode : IInputMode
    {
        private readonly VOReward _reward;
        /// <summary>
        /// Set only as a side effect of GetEntitiesForSkipType; keeps its default value for an
        /// unrecognised skip type.
        /// </summary>
        private TimeSkipType _timeSkipType;

        private IEnumerable<GameEntity> _possibleEntities;
        /// <summary>
        /// A deferred Where query, so Count, First and Contains each re-run TimeSkipUsable against
        /// the entities' state at that moment.
        /// </summary>
        private IEnumerable<GameEntity> _validEntities;
        /// <summary>
        /// The entity that opened this mode; selecting it again cancels.
        /// </summary>
        private GameEntity _activator;
        private GameEntity _selectedEntity;
        private readonly IMessageBus _messageBus;

        /// <summary>
        /// Receives _selectedEntity, which stays null unless OnEntitySelected accepted an entity.
        /// </summary>
        public System.Action<GameEntity> OnSubmit;
        public System.Action OnDecline;

        public TimeSkipRewardInputMode(VOReward reward, GameEntity activator)
        {
            _reward = reward;
            _activator = activator;

            _messageBus = ServiceLocator.Instance.GetService<IMessageBus>();
        }

        public void Start()
        {
            // Must run before the start message is published, because it sets _timeSkipType.
            _possibleEntities = GetEntitiesForSkipType();
            _validEntities = _possibleEntities.Where(e => e.GetModule<ITimeSkipable>().TimeSkipUsable());

            HighlightValidEntities();
            ShowHint();

            // Focus is sent only when at least one entity is valid, since First throws on an empty
            // sequence.
            if (_validEntities.Count() > 0)
            {
                _messageBus.Publish(new FocusMessage(_validEntities.First().Spatial.Cell, this, true));
            }

            _messageBus.Publish(new TimeSkipInputModeStartedMessage(this, _timeSkipType));
        }

        public void OnEntitySelected(GameEntity entity)
        {
            if (entity == _activator)
            {
                ServiceLocator.Instance.GetService<IInputManager>().StopInputMode(InputModeStop.Cancelled);
            }

            // Entities outside the valid set are ignored and leave the mode running.
            if (_validEntities.Contains(entity))
            {
                _selectedEntity = entity;
                ServiceLocator.Instance.GetService<IInputManager>().StopInputMode(InputModeStop.Committed);
            }
        }

        public void Cancel()
        {
            RemoveHighlighting();
            HideHint();
            _messageBus.Publish(new TimeSkipInputModeEndedMessage(this));
            if (OnDecline != null)
            {
                OnDecline();
            }
        }

        public void Commit()
        {
            RemoveHighlighting();
            HideHint();
            _messageBus.Publish(new TimeSkipInputModeEndedMessage(this));
            if (OnSubmit != null)
            {
                OnSubmit(_selectedEntity);
            }
        }

        private void HighlightValidEntities()
        {
           _messageBus.Publish(new ShowEntityHighlightArrowsMessage(this, _validEntities, null, null, new Vector3(0, 240), true, 0f));
        }

        private void RemoveHighlighting()
        {
            // The sender-only form of the highlight message is what this mode publishes to take
            // its arrows down.
            _messageBus.Publish(new ShowEntityHighlightArrowsMessage(this));
        }

        public IEnumerable<GameEntity> GetEntitiesForSkipType()
        {
            var instanceManager = ServiceLocator.Instance.GetService<IInstanceManager>();
            // The indexer throws KeyNotFoundException if the reward has no skip_type. Only
            // "baby_birth" is recognised; any other value yields an empty list, so nothing is
            // highlighted.
            switch (_reward.Params["skip_type"])
            {
                case "baby_birth":
                    _timeSkipType = TimeSkipType.BabyBirth;

                    // Only own-park buildings that have an ITimeSkipable module listing BabyBirth
                    // qualify, so Start can call GetModule on every candidate.
                    return instanceManager.Own.EntityManager.GetEntitiesOfType(GameEntityTypeStone.BUILDINGS)
                        .Where(e => e.HasModule<ITimeSkipable>() && e.GetModule<ITimeSkipable>().ValidTimeSkipTypes.Contains(TimeSkipType.BabyBirth));
                default:
                    return new List<GameEntity>();
            }
        }

        private void ShowHint()
        {
            // The id "timeskip_mode" must match the id HideHint uses.
            _messageBus.Publish(new ShowHintMessage(this, new HintConfig(
                "timeskip_mode",
                Loca.Get("hint_timeskip_inputmode"),
                string.Empty,
                true,
                HintPriority.Normal,
                0,
                HintManager.RenderTypes.Arbitrarily,
                false)));
        }

        private void HideHint()
        {
            _messageBus.Publish(new HideHintMessage(this, "timeskip_mode", false));
        }

        #region IInputMode implementation

        public bool ShouldScrollAtBorder
        {
            // The camera does not scroll when the pointer reaches the screen edge in this mode.
            get { return false; }
        }

        public bool IsHotZone(Cell cell)
        {
            return false;
        }

        public void OnClicked(Cell cell)
        {
            // A tap on a cell rather than an entity cancels the mode.
            ServiceLocator.Instance.GetService <IInputManager>().StopInputMode(InputModeStop.Cancelled);
        }

        /// <summary>
        /// Holding an entity, pointer movement and press state are ignored in this mode.
        /// </summary>
        public void OnEntityHeldDown(GameEntity entity)
        {
        }

        public void SetCurrentCell(Cell cell)
        {
        }

        public void SetDown(bool down, Cell cell)
        {
        }

        #endregion
    }
}
