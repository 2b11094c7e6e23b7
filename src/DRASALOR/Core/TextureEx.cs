/*
 * Converts textures: wraps a Texture2D in a sprite covering the whole image, and copies any
 * Texture into a new readable Texture2D by drawing it into a temporary RenderTexture and reading
 * the pixels back.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    public static class TextureEx
    {
        public static Sprite CreateSprite(this Texture2D texture)
        {
            // The rect spans the full texture and the pivot (0.5, 0.5) is its centre.
            return texture == null ? null : Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        public static Texture2D CreateReadableTexture(this Texture texture)
        {
            if (!texture) return null;
            RenderTexture tmp = RenderTexture.GetTemporary(texture.width, texture.height, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Linear);
            // The current render target is saved and restored below, so later rendering is
            // unaffected.
            RenderTexture previous = RenderTexture.active;
            Graphics.Blit(texture, tmp);
            RenderTexture.active = tmp;
            Texture2D newTexture = new Texture2D(texture.width, texture.height);
            // ReadPixels reads from RenderTexture.active, which is why tmp is made active first;
            // Apply then uploads the copied pixels.
            newTexture.ReadPixels(new Rect(0, 0, tmp.width, tmp.height), 0, 0);
            newTexture.Apply();
            RenderTexture.active = previous;
            RenderTexture.ReleaseTemporary(tmp);
            return newTexture;
        }
    }
}
