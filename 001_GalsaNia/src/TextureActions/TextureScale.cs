/*
 * Resizes a texture into a new one of the same format without mipmaps, by bilinear filtering or by
 * nearest pixel, then applies it.
 */
using UnityEngine;

namespace TextureActions
{
    public static class TextureScale
    {
        public static Texture2D ScaleBilinear(Texture2D source, int targetWidth, int targetHeight)
        {
            var tex = new Texture2D(targetWidth, targetHeight, source.format, false)
            {
                filterMode = FilterMode.Bilinear
            };
            for (var tY = 0; tY < tex.height; tY++)
            {
                for (var tX = 0; tX < tex.width; tX++)
                {
                    // Coordinates come from each target pixel's left and bottom edge: width 4
                    // gives u = 0, 0.25, 0.5, 0.75.
                    var color = source.GetPixelBilinear((float) tX/tex.width, (float) tY/tex.height);
                    tex.SetPixel(tX, tY, color);
                }
            }
            tex.Apply();
            return tex;
        }

        public static Texture2D ScalePoint(Texture2D source, int targetWidth, int targetHeight)
        {
            var tex = new Texture2D(targetWidth, targetHeight, source.format, false)
            {
                filterMode = FilterMode.Point
            };
            // Source pixels per target pixel: 100 to 40 gives 2.5, so target column 3 reads source
            // column (int)7.5 = 7.
            var ratioY = (float) source.height/targetHeight;
            var ratioX = (float) source.width/targetWidth;

            for (var tY = 0; tY < tex.height; tY++)
            {
                for (var tX = 0; tX < tex.width; tX++)
                {
                    // Truncation keeps indices below the source size, since tX stays under
                    // targetWidth.
                    var pX = (int) (tX*ratioX);
                    var pY = (int) (tY*ratioY);

                    var color = source.GetPixel(pX, pY);

                    tex.SetPixel(tX, tY, color);
                }
            }

            tex.Apply();
            return tex;
        }
    }
}
