using GalsaNia.Animations;

namespace GalsaNia.Quatatia.Modules.Agents.Jobs
{
    /// <summary>
    /// Plays the named animation once, or again and again until stopped when looped; an animation
    /// the agent does not have ends the job at once.
    /// </summary>
    public class SpecialAnimationJob : AgentJob
    {
        private readonly string _animationName;
        private readonly bool _loop;
        private int _plays;

        public SpecialAnimationJob(string animationName, bool loop)
        {
            _animationName = animationName;
            _loop = loop;
        }

        protected override void OnStart()
        {
            Play();
        }

        public override void Stop()
        {
            // The callback of the animation playing now no longer counts.
            _plays++;
            base.Stop();
        }

        private void Play()
        {
            var play = ++_plays;
            Controller.PlayAnimation(_animationName, result =>
            {
                if (play != _plays)
                    return;
                if (_loop && result.AnimResult == AnimationResult.Success)
                    Play();
                else
                    Done();
            });
        }
    }
}
