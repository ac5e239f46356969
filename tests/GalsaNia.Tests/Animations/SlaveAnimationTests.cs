/*
 * Tests a slave controller that follows a master. When the master starts an animation, the slave
 * swaps its current one for the config whose "master_anim" property names the master's animation.
 * It keeps that master item in a private field and clears it when the master's item ends. Aborting
 * the slaving stops the slave and leaves it ignoring the master from then on.
 */
using System.Reflection;
using GalsaNia.Animations;
using Xunit;

namespace GalsaNia.Tests.Animations
{
    [Collection("UnityEngine")]
    public class SlaveAnimationTests : AnimationRig
    {
        private readonly AutoAnimationController _master;
        private readonly SlaveAutoAnimationController _slave;
        private readonly SimpleMecanimAnimationPlayer _slavePlayer;

        public SlaveAnimationTests()
        {
            SimpleMecanimAnimationPlayer masterPlayer;
            _master = Actor<AutoAnimationController>("master", Config(Anim("Wave")), out masterPlayer, Clip("Wave", 0.5f));
            // Stand has no master_anim and a 10 s clip, so it only ends when it is replaced;
            // WaveBack follows the master's Wave, and Jump has no clip on the slave.
            _slave = Actor<SlaveAutoAnimationController>("slave",
                Config(Anim("Stand"), Anim("Jump", "master_anim", "Jump"), Anim("WaveBack", "master_anim", "Wave")),
                out _slavePlayer, Clip("Stand", 10f), Clip("WaveBack", 0.25f));
            _slave.SetMasterController(_master);
        }

        private object CurrentMasterAnimation
        {
            // Reads a private field by reflection, so the name "_currentMasterAnimation" must
            // match the field in SlaveAutoAnimationController.
            get { return typeof(SlaveAutoAnimationController).GetField("_currentMasterAnimation", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_slave); }
        }

        [Fact]
        public void SlaveReplacesItsAnimationWithTheOneNamingTheMastersAndForgetsItWhenTheMasterEnds()
        {
            _slave.EnqueueAnimation(Anim("Stand"));
            Run(1);

            var wave = _master.EnqueueAnimation(Anim("Wave"));
            Run(1);

            Assert.Equal("WaveBack", _slavePlayer.CurrentAnimation.Config.Name);
            Assert.Same(wave, CurrentMasterAnimation);
            Run(4);
            // The master starts Wave at frame 2, and in that same frame the slave ends Stand and
            // starts WaveBack. WaveBack (0.25 s) ends at frame 4 and Wave (0.5 s) ends at frame 6.
            Assert.Equal(new[] {
                "slave started Stand @1", "master started Wave @2", "slave ended Stand @2",
                "slave started WaveBack @2", "slave ended WaveBack @4", "master ended Wave @6"
            }, Log);
            // The stored master item is cleared once the master's Wave has ended.
            Assert.Null(CurrentMasterAnimation);
        }

        [Fact]
        public void AbortAnimationSlaving_StopsTheSlaveAndDetachesItFromTheMaster()
        {
            _slave.EnqueueAnimation(Anim("Stand"));
            Run(1);

            _slave.AbortAnimationSlaving();
            _master.EnqueueAnimation(Anim("Wave"));
            Run(2);

            // After the abort, Stand ends at frame 2, the master's Wave no longer starts WaveBack,
            // and the slave's player has nothing playing.
            Assert.Null(_slavePlayer.CurrentAnimation);
            Assert.DoesNotContain("slave started WaveBack @2", Log);
            Assert.Contains("slave ended Stand @2", Log);
        }
    }
}
