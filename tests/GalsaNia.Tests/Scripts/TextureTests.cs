using TextureActions;
using UnityEngine;
using Xunit;

namespace GalsaNia.Tests.Scripts
{
    public class TextureTests
    {
        private static readonly Color Blue = new Color(0, 0, 1, 1);
        private static readonly Color HalfGreen = new Color(0, 1, 0, 0.5f);

        private static Texture2D Texture(int width, int height, params Color[] pixels)
        {
            var texture = new Texture2D(width, height) { wrapMode = TextureWrapMode.Clamp };
            texture.SetPixels(pixels);
            return texture;
        }

        private static Texture2D Background()
        {
            var pixels = new Color[16];
            for (var i = 0; i < pixels.Length; i++) pixels[i] = Blue;
            return Texture(4, 4, pixels);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Combine_WritesTheOverlayAtTheOffsetAndLeavesItAsItWas(bool merge)
        {
            var overlay = Texture(2, 2, Color.red, HalfGreen, new Color(0, 0, 0, 0), Color.white);
            var before = overlay.GetPixels();

            var result = TextureCombine.Combine(Background(), overlay, new Vector2(1, 2), merge);

            Assert.Equal(Blue, result.GetPixel(0, 2));
            Assert.Equal(Blue, result.GetPixel(1, 1));
            Assert.Equal(Color.red, result.GetPixel(1, 2));
            Assert.Equal(Color.white, result.GetPixel(2, 3));
            Assert.Equal(merge ? new Color(0, 0.5f, 0.5f, 0.75f) : HalfGreen, result.GetPixel(2, 2));
            Assert.Equal(merge ? Blue : new Color(0, 0, 0, 0), result.GetPixel(1, 3));
            Assert.Equal(before, overlay.GetPixels());
        }

        [Fact]
        public void Scale_PointPicksTruncatedTexelsAndBilinearBlendsThem()
        {
            var black = new Color(0, 0, 0, 1);
            var gray = new Color(0.5f, 0.5f, 0.5f, 1);
            var source = Texture(4, 2, black, gray, Color.white, Color.red, Blue, Blue, Blue, Blue);

            var point = TextureScale.ScalePoint(source, 2, 1);
            Assert.Equal(new[] { 2, 1 }, new[] { point.width, point.height });
            Assert.Equal(FilterMode.Point, point.filterMode);
            Assert.Equal(new[] { black, Color.white }, point.GetPixels());

            var bilinear = TextureScale.ScaleBilinear(Texture(2, 1, black, Color.white), 4, 1);
            Assert.Equal(FilterMode.Bilinear, bilinear.filterMode);
            Assert.Equal(new[] { black, black, gray, Color.white }, bilinear.GetPixels());
        }
    }
}
