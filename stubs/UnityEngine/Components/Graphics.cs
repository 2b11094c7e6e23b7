// Stand-in for Unity's immediate drawing APIs (engine stand-in): GL and Gizmos take the calls and draw
// nothing (there is no screen); Graphics.Blit copies a texture's pixels into a RenderTexture for real
// (nearest-neighbour scaling), so ReadPixels afterwards reads them back.
namespace UnityEngine
{
    public static class GL
    {
        public const int LINES = 1;

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void MultMatrix(Matrix4x4 m)
        {
        }

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (source == null || dest == null || source.width == 0 || source.height == 0)
                return;
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                {
                    int sx = x * source.width / dest.width, sy = y * source.height / dest.height;
                    dest.m_Pixels[y * dest.width + x] = source.m_Pixels[sy * source.width + sx];
                }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = UnityEngine.Color.white;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
