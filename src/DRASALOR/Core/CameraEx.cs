/*
 * Chainable Camera helpers. Most of them edit the culling mask, depth or clear flags and return
 * the same camera, or null when the camera is null. Screenshot renders the camera once into a
 * temporary screen-sized RenderTexture and copies a rectangle of it into a new Texture2D.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    public static class CameraEx
    {
        public static Camera SetCullingMask(this Camera camera, int layer = 15)
        {
            if (camera == null)
                return null;

            // Replaces the whole mask with the single bit for the layer, so layer 3 gives mask 8.
            // Add and Remove below OR in or clear only that bit and leave the other layers as they
            // were.
            camera.cullingMask = 1 << layer;
            return camera;
        }

        public static Camera AddCullingMask(this Camera camera, int layer = 15)
        {
            if (camera == null)
                return null;

            camera.cullingMask |= 1 << layer;
            return camera;
        }

        public static Camera RemoveCullingMask(this Camera camera, int layer = 15)
        {
            if (camera == null)
                return null;

            camera.cullingMask &=~ (1 << layer);
            return camera;
        }

        public static Camera SetCameraDepth(this Camera camera, int depth = 2)
        {
            if (camera == null)
                return null;

            camera.depth = depth;
            return camera;
        }

        public static Camera SetCameraClearFlags(this Camera camera, CameraClearFlags clearFlags = CameraClearFlags.SolidColor)
        {
            if (camera == null)
                return null;

            camera.clearFlags = clearFlags;
            return camera;
        }

        public static Texture2D Screenshot(this Camera camera, Rect rect)
        {
            if (camera == null)
                return null;

            RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 0);
            camera.targetTexture = renderTexture;
            camera.Render();
            // ReadPixels reads from RenderTexture.active, so the camera's texture must be made
            // active before the read.
            RenderTexture.active = renderTexture;

            Texture2D texture   = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            // The rect is read in the render texture's pixels, and the copy is written to the
            // texture's origin. Apply uploads the pixels so the texture can be drawn.
            texture.ReadPixels(rect, 0, 0);
            texture.Apply();

            // Clearing targetTexture and the active texture returns the camera to normal
            // rendering. Destroying the temporary texture releases it.
            camera.targetTexture = null;
            RenderTexture.active = null;
            UnityEngine.Object.Destroy(renderTexture);
            return texture;
        }
    }
}
