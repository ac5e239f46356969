/*
 * Entity module that owns an entity's experience record: it adds gained experience capped at Max,
 * grants points for the levels passed, and spends points. Gain and Use each take an ExperienceInfo
 * snapshot of the old state, change the shared VOExperience, and publish an
 * ExperienceChangedMessage with the old and new values. Gain also plays a floating experience
 * effect above the entity and queues an idle job, replaced by a happy animation once the effect
 * ends. The level is recomputed from the level provider at construction and after each gain.
 */
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Agents;
using GalsaNia.Quatatia.Modules.Agents.Jobs;
using GalsaNia.Quatatia.Modules.Effects;
using GalsaNia.Quatatia.Modules.Effects.Messages;
using GalsaNia.Quatatia.Modules.Experience.Messages;
using System.Linq;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Experience
{
  public class ExperienceModule : IGameEntityModule
  {
    private readonly IMessageBus _messageBus;
    private readonly IExperienceLevelProvider _experienceLevelProvider;
    private readonly VOExperience _experience;

    public GameEntity Owner { get; set; }

    public ExperienceModule(VOExperience experience, IMessageBus messageBus, IExperienceLevelProvider experienceLevelProvider)
    {
      this._experience = experience;
      this._messageBus = messageBus;
      this._experienceLevelProvider = experienceLevelProvider;

      this.UpdateCurrentLevel();
    }

    public void UpdateCurrentLevel()
    {
      var info = this._experienceLevelProvider.GetExperienceLevelInfo(this._experience);

      // A null result leaves the stored level unchanged.
      if(info != null)
      {
        this._experience.Level = info.Level;
      }
    }

    public bool CanGain()
    {
      return this._experience.Current < this._experience.Max;
    }

    public void Gain(float experience)
    {
      if(this.CanGain())
      {
        // Scales by BonusFactor, floors, and clamps at Max, e.g. Current 90, Max 100, gain 8 at
        // factor 1.5: floor(12) = 12, min(102, 100) - 90 = 10.
        var actualIncrease = System.Math.Min(this._experience.Current + (ulong)System.Math.Floor(experience * this._experience.BonusFactor), this._experience.Max) - this._experience.Current;

        // The snapshot must be taken before Current changes so the level provider and the message
        // see the old state.
        var oldValue = new ExperienceInfo(_experience);
        this._experience.Current += actualIncrease;

        // Adds points for each level the provider reports between the old and new state, to both
        // spendable and lifetime totals.
        foreach(var levelInfo in _experienceLevelProvider.GetExperienceLevels(oldValue, _experience))
        {
          this._experience.Points += levelInfo.ExperiencePoints;
          this._experience.PointsTotal += levelInfo.ExperiencePoints;
        }

        this.UpdateCurrentLevel();

        _messageBus.Publish(new ExperienceChangedMessage(this, this.Owner, oldValue, _experience));

        // The effect rises from the entity's cell at height 0 to height 2; cell Y is negated to
        // map onto world Z.
        var startPostion = WorldGUIUtils.World2UIPosition(new Vector3(this.Owner.Spatial.Cell.X, 0.0f, -this.Owner.Spatial.Cell.Y), "UI - Infos/Pins");
        var endPosition = WorldGUIUtils.World2UIPosition(new Vector3(this.Owner.Spatial.Cell.X, 2.0f, -this.Owner.Spatial.Cell.Y), "UI - Infos/Pins");

        // The effect shows the clamped increase, not the raw gain.
        var collectEffect = new CollectEffect(IconUtils.GetIcon("icon_experience"), (Vector3)startPostion, (Vector3)endPosition, (int)actualIncrease);
        collectEffect.SetOnDoneCallback(OnCollectEffectDone);

        _messageBus.Publish(new EffectMessage(this, collectEffect));
        // The idle job runs while the effect plays; OnCollectEffectDone later interrupts it with
        // the happy animation.
        Owner.GetModule<AgentModule>().AddBehaviourJob(new IdleJob(), true);
      }
    }

    public bool CanUse(uint points)
    {
      return this._experience.Points >= points;
    }

    public void Use(uint points)
    {
      // With too few points nothing changes and no message is published.
      if(this.CanUse(points))
      {
        var oldValue = new ExperienceInfo(_experience);
        this._experience.Points -= points;

        _messageBus.Publish(new ExperienceChangedMessage(this, this.Owner, oldValue, _experience));
      }
    }

    private void OnCollectEffectDone()
    {
      // Checks that the owner still exists and still has an agent module when the effect finishes.
      if((Owner != null) && Owner.HasModule<AgentModule>())
        Owner.GetModule<AgentModule>().InterruptedCurrentJob(new SpecialAnimationJob("happy", false));
    }
  }
}
