/*
 * Tests small effect behaviours on objects made by ScriptRig's Inactive helper, so each component
 * is configured before the object is activated and its startup code runs. Run is given a frame
 * count and a step in seconds; the motion test shows one Run(1, 0.5f) advancing half a second.
 * Static flags a test changes are restored in finally blocks so later tests see the default.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GalsaNia.Tests.Scripts
{
    [Collection("UnityEngine")]
    public class EffectTests : ScriptRig
    {
        /// <summary>
        /// A non-looping system emitting for 0.25 s with 0.25 s particles, under an auto-destruct
        /// component that either deactivates or destroys; activation comes last so the component
        /// starts with the system fully set up.
        /// </summary>
        private GameObject Shuriken(string name, bool onlyDeactivate)
        {
            var go = Inactive(name);
            var system = go.AddComponent<ParticleSystem>();
            system.loop = false;
            system.duration = 0.25f;
            system.startLifetime = 0.25f;
            system.emissionRate = 8f;
            go.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = onlyDeactivate;
            go.SetActive(true);
            return go;
        }

        [Fact]
        public void AutoDestructShuriken_EndsTheObjectAtTheFirstHalfSecondCheckAfterTheSystemDied()
        {
            var destroyed = Shuriken("destroyed", false);
            var pooled = Shuriken("pooled", true);

            // Emission stops at 0.25 s, the last particles die at 0.5 s after that check ran.
            Run(3, 0.25f);
            // Comparing with null is Unity's destroyed-object check; after 0.75 s both objects are
            // still untouched.
            Assert.False(destroyed == null);
            Assert.True(pooled.activeSelf);

            // The fourth step reaches 1 s, the next half-second check after the particles died:
            // the destroyed object is gone, the pooled one is only deactivated.
            Run(1, 0.25f);
            Assert.True(destroyed == null);
            Assert.False(pooled == null);
            Assert.False(pooled.activeSelf);

            // Re-activated from the pool, the system plays again and dies again before it is deactivated.
            pooled.SetActive(true);
            Run(3, 0.25f);
            Assert.True(pooled.activeSelf);
            Run(1, 0.25f);
            Assert.False(pooled.activeSelf);
        }

        [Fact]
        public void MotionHelpers_RotateTranslateAndOrbitByFrameTime()
        {
            var go = Inactive("effects");
            go.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 90, 0);
            var random = go.AddComponent<CFX_Demo_RandomDir>();
            random.min = new Vector3(0, 10, 0);
            random.max = new Vector3(0, 20, 0);
            go.SetActive(true);
            // Worked: 90 degrees per second for 0.5 s gives 45, and the random direction adds
            // between 10 and 20 on y, so the angle lands between 55 and 65.
            Run(1, 0.5f);
            Assert.InRange(go.transform.eulerAngles.y, 55f, 65f);

            var mover = Inactive("mover");
            var translate = mover.AddComponent<CFX_Demo_RandomDirectionTranslate>();
            translate.speed = 2f;
            translate.baseDir = new Vector3(1, 0, 0);
            translate.gravity = true;
            mover.SetActive(true);
            Run(1, 0.5f);
            var p = mover.transform.position;
            // Speed 2 along x for 0.5 s moves 1 unit; with gravity on, y drops by 9.81 × 0.5; z is
            // only bounded between 0 and 1.
            Assert.Equal(1f, p.x, 4);
            Assert.Equal(-9.81f * 0.5f, p.y, 4);
            Assert.InRange(p.z, 0f, 1f);

            var camera = Inactive("camera");
            camera.transform.position = new Vector3(10, 0, 0);
            var orbit = camera.AddComponent<CFX_Demo_RotateCamera>();
            orbit.rotationCenter = go.transform;
            orbit.speed = 90f;
            camera.SetActive(true);
            // The center object sits at the origin, so one second at 90 degrees per second moves
            // the camera a quarter turn from (10,0,0) to (0,0,-10); Unity's Vector3 == compares
            // approximately.
            Run(1, 1f);
            Assert.True(camera.transform.position == new Vector3(0, 0, -10));
            // rotating is static and so stops every orbiting camera; a second second then leaves
            // the position unchanged, and finally restores the flag.
            CFX_Demo_RotateCamera.rotating = false;
            try
            {
                Run(1, 1f);
                Assert.True(camera.transform.position == new Vector3(0, 0, -10));
            }
            finally
            {
                CFX_Demo_RotateCamera.rotating = true;
            }
        }

        [Fact]
        public void AutodestructWhenNoChildren_WaitsForTheLastChild()
        {
            var parent = Inactive("parent");
            var child = new GameObject("child");
            child.transform.SetParent(parent.transform);
            parent.AddComponent<CFX_AutodestructWhenNoChildren>();
            parent.SetActive(true);
            Run(1, 0.1f);
            Assert.False(parent == null);

            Object.Destroy(child);
            // Two steps after destroying the child, since Destroy only completes at the end of a
            // frame.
            Run(2, 0.1f);
            Assert.True(parent == null);
        }

        [Fact]
        public void ShurikenThreadFix_TurnsEmissionBackOnAndPlaysOneFrameAfterEnable()
        {
            var go = Inactive("fix");
            var child = new GameObject("sparks");
            child.transform.SetParent(go.transform);
            var system = child.AddComponent<ParticleSystem>();
            // playOnAwake is off so only the fix component can start the system.
            system.playOnAwake = false;
            go.AddComponent<CFX_ShurikenThreadFix>();
            go.SetActive(true);
            // Right after activation emission is off; one step later it is back on and playing.
            Assert.False(system.enableEmission);

            Run(1, 0.1f);
            Assert.True(system.enableEmission);
            Assert.True(system.isPlaying);
        }

        [Fact]
        public void InspectorHelp_ContextMenuUnlocks()
        {
            var help = Inactive("help").AddComponent<CFX_InspectorHelp>();
            help.Locked = true;
            // Unlock is private, so it is found through reflection; it must also carry
            // ContextMenu, which makes it callable from the inspector.
            var unlock = typeof(CFX_InspectorHelp).GetMethod("Unlock", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.NotNull(unlock.GetCustomAttribute<ContextMenu>());

            unlock.Invoke(help, null);
            Assert.False(help.Locked);
        }
    }
}
