/*
 * A message carrying the settings for arrows shown over a set of entities. The constructor that
 * takes only the sender leaves every setting at its default value, so Entities stays null.
 */
using System.Collections.Generic;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;
using UnityEngine;

namespace Alvario.Stonies.Modules.Hints
{
    /// <summary>
    /// Asks for arrows above the entities; without entities it removes the sender's arrows.
    /// </summary>
    public class ShowEntityHighlightArrowsMessage : MessageBase
    {
        /// <summary>
        /// Entities stays null here; the class summary reads that case as removing the sender's
        /// arrows.
        /// </summary>
        public ShowEntityHighlightArrowsMessage(object sender) : base(sender)
        {
        }

        public ShowEntityHighlightArrowsMessage(object sender, IEnumerable<GameEntity> entities, GameObject arrowPrefab, string animation, Vector3 offset, bool bounce, float delay) : base(sender)
        {
            Entities = entities;
            ArrowPrefab = arrowPrefab;
            Animation = animation;
            Offset = offset;
            Bounce = bounce;
            Delay = delay;
        }

        /// <summary>
        /// The reference is stored as passed. A lazily evaluated sequence is enumerated only when a
        /// receiver reads it, so its contents may change after the message is built.
        /// </summary>
        public IEnumerable<GameEntity> Entities { get; private set; }
        public GameObject ArrowPrefab { get; private set; }
        public string Animation { get; private set; }
        public Vector3 Offset { get; private set; }
        public bool Bounce { get; private set; }
        public float Delay { get; private set; }
    }
}
