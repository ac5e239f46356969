/*
 * Copies an overlay texture into a background at a pixel offset. When mergeAlphaPixel is set,
 * partly transparent overlay pixels are first blended with the background below them, done by
 * writing into the overlay itself. A snapshot taken beforehand restores the overlay afterwards.
 * The background is applied only when applyChanges is set, and the background is returned.
 */
using UnityEngine;

namespace TextureActions
{
    public static class TextureCombine
    {
        public static Texture2D Combine(Texture2D textureBackground, Texture2D textureOverlay, Vector2 textureOverlayOffset, bool mergeAlphaPixel, bool applyChanges = true)
        {
            // Snapshot used to undo the in-place blending of the overlay at the end.
            var overlayPixelsCopy = textureOverlay.GetPixels();

            for (var y = 0; y < textureOverlay.height; y++)
            {
                for (var x = 0; x < textureOverlay.width; x++)
                {
                    if (textureOverlay.GetPixel(x, y).a < 1)
                    {
                        var overlayColor = textureOverlay.GetPixel(x, y);
                        var backgroundColor = textureBackground.GetPixel(
                            (int) textureOverlayOffset.x + x,
                            (int) textureOverlayOffset.y + y);
                        // Overlay alpha 0.25 over a background alpha of 1 gives t = 0.75 and
                        // result alpha 0.25 + 0.75 * 0.75 = 0.8125.
                        var finalColor = Color.Lerp(overlayColor, backgroundColor, 1 - overlayColor.a);
                        
                        textureOverlay.SetPixel(x, y, mergeAlphaPixel ? finalColor : overlayColor);
                    }
                }
            }

            // The whole overlay block replaces the background region, so unblended transparent
            // pixels overwrite what was below.
            textureBackground.SetPixels((int) textureOverlayOffset.x, (int) textureOverlayOffset.y, textureOverlay.width, textureOverlay.height, textureOverlay.GetPixels());
            textureOverlay.SetPixels(overlayPixelsCopy);

            if (applyChanges)
            {
                textureBackground.Apply();
            }
            
            // Uploads the restored overlay pixels, whatever applyChanges is.
            textureOverlay.Apply();
            
            return textureBackground;
        }
    }
}
