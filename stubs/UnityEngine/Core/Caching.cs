// Stand-in for Unity's UnityEngine.Caching (engine stand-in): the player's one default cache,
// a folder under Application.temporaryCachePath.
using System.IO;

namespace UnityEngine
{
    public struct Cache
    {
        public string path;
    }

    public static class Caching
    {
        public static int cacheCount
        {
            get { return 1; }
        }

        public static Cache GetCacheAt(int index)
        {
            string path = Path.Combine(Application.temporaryCachePath, "UnityCache");
            Directory.CreateDirectory(path);
            return new Cache { path = path };
        }
    }
}
