using System.Reflection;
using GameCore.UI.Various;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GalsaNia.Tests.Scripts
{
    [Collection("UnityEngine")]
    public class UiHelperTests : ScriptRig
    {
        [Fact]
        public void SparklingUIParticles_DrawsOneQuadPerParticleWithItsColourAndSize()
        {
            var go = Inactive("sparkles", true);
            var sparkles = go.AddComponent<SparklingUIParticles>();
            var system = go.GetComponent<ParticleSystem>();
            system.enableEmission = false;
            Set(sparkles, "particleSys", system);
            go.SetActive(true);
            system.startColor = Color.red;
            system.startSize = 10f;
            system.Emit(1);
            system.startColor = Color.white;
            system.startSize = 4f;
            system.Emit(1);
            Engine.RunFrame(0.1f);

            // The canvas rebuilds the graphic's mesh the same way.
            var mesh = new VertexHelper();
            typeof(SparklingUIParticles).GetMethod("OnPopulateMesh", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sparkles, new object[] { mesh });

            Assert.Equal(8, mesh.currentVertCount);
            var corners = new[] { new Vector3(-5, -5, 0), new Vector3(-5, 5, 0), new Vector3(5, 5, 0), new Vector3(5, -5, 0) };
            for (var i = 0; i < 8; i++)
            {
                var vertex = new UIVertex();
                mesh.PopulateUIVertex(ref vertex, i);
                Assert.True(vertex.position == corners[i % 4] * (i < 4 ? 1f : 0.4f));
                Assert.Equal(i < 4 ? (Color32)Color.red : (Color32)Color.white, vertex.color);
            }
        }

        private static Transform Grid(GameObject go, int children)
        {
            var grid = go.AddComponent<CenteredGrid>();
            grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            grid.constraintCount = 3;
            grid.spacing = new Vector2(10, 10);
            for (var i = 0; i < children; i++)
                new GameObject("cell" + i, typeof(RectTransform)).transform.SetParent(go.transform, false);
            go.SetActive(true);
            return go.transform;
        }

        [Fact]
        public void CenteredGrid_CentresAPartialLastRowOnly()
        {
            var partial = Grid(Inactive("partial", true), 8);
            var full = Grid(Inactive("full", true), 6);
            Engine.RunFrame(0.1f);

            Assert.Equal(new Vector3(220, -110, 0), partial.GetChild(5).localPosition);
            Assert.Equal(new Vector3(-55, -220, 0), partial.GetChild(6).localPosition);
            Assert.Equal(new Vector3(55, -220, 0), partial.GetChild(7).localPosition);
            Assert.Equal(new Vector3(220, -110, 0), full.GetChild(5).localPosition);
        }
    }
}
