// Stand-in for Unity's UnityEngine.AssetBundle, AssetBundleCreateRequest and AssetBundleRequest (engine stand-in).
// Real bundles are Unity's binary archives, which only the engine can read, so the stand-in reads its own plain
// format: a UTF-8 JSON text {"scenes":["Assets/.../Name.unity", ...], "assets":["name", ...]}. GetAllScenePaths
// gives the scene paths (a scene is then opened by name through the host's scene table) and LoadAsset gives a
// blank placeholder of the asked type named after a listed asset. Anything else is refused with a logged error
// and a null bundle, as Unity does with a corrupt file; so is a second load of a bundle that is still loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : ResourceRequest
    {
        internal Object[] all = new Object[0];

        public Object[] allAssets
        {
            get { return all; }
        }
    }

    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();

        string[] scenes = new string[0];
        string[] assets = new string[0];
        string key;

        public bool isStreamedSceneAssetBundle
        {
            get { return scenes.Length > 0; }
        }

        internal static AssetBundle Load(byte[] data, string source)
        {
            var bundle = new AssetBundle { name = Path.GetFileName(source ?? "") };
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(Encoding.UTF8.GetString(data ?? new byte[0])))
                {
                    JsonElement root = doc.RootElement;
                    if (root.ValueKind != JsonValueKind.Object)
                        throw new FormatException();
                    bundle.scenes = Strings(root, "scenes");
                    bundle.assets = Strings(root, "assets");
                }
            }
            catch (Exception)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + source + "'.");
                return null;
            }
            bundle.key = string.Join("\n", bundle.scenes.Concat(bundle.assets));
            AssetBundle other = loaded.FirstOrDefault(b => b.key == bundle.key);
            if (other != null)
            {
                Debug.LogError("The AssetBundle '" + source + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            loaded.Add(bundle);
            return bundle;
        }

        static string[] Strings(JsonElement root, string property)
        {
            if (!root.TryGetProperty(property, out JsonElement list))
                return new string[0];
            return list.EnumerateArray().Select(e => e.GetString() ?? throw new FormatException()).ToArray();
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return LoadFromFile(path, 0u, 0ul);
        }

        public static AssetBundle LoadFromFile(string path, uint crc)
        {
            return LoadFromFile(path, crc, 0ul);
        }

        /// <summary>
        /// The crc argument is ignored here, whereas Unity checks it when it is nonzero and fails
        /// the load on a mismatch.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            byte[] data = File.ReadAllBytes(path);
            return Load(data.Skip((int)Math.Min(offset, (ulong)data.Length)).ToArray(), path);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return Done(LoadFromFile(path));
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc)
        {
            return Done(LoadFromFile(path, crc));
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return Load(binary, "memory");
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return Done(LoadFromMemory(binary));
        }

        public static AssetBundle LoadFromStream(Stream stream)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            return Load(copy.ToArray(), stream is FileStream fs ? fs.Name : "stream");
        }

        public static AssetBundleCreateRequest LoadFromStreamAsync(Stream stream)
        {
            return Done(LoadFromStream(stream));
        }

        /// <summary>
        /// Every async request here completes before it is returned, whereas Unity's requests
        /// finish later.
        /// </summary>
        static AssetBundleCreateRequest Done(AssetBundle bundle)
        {
            var request = new AssetBundleCreateRequest { assetBundle = bundle };
            request.Complete();
            return request;
        }

        public static AssetBundle[] GetAllLoadedAssetBundles()
        {
            return loaded.ToArray();
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in loaded.ToArray())
                b.Unload(unloadAllObjects);
        }

        public string[] GetAllScenePaths()
        {
            return (string[])scenes.Clone();
        }

        public string[] GetAllAssetNames()
        {
            return (string[])assets.Clone();
        }

        public bool Contains(string name)
        {
            return Find(name) != null;
        }

        string Find(string name)
        {
            return assets.FirstOrDefault(a => string.Equals(a, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(a), name, StringComparison.OrdinalIgnoreCase));
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        public Object LoadAsset(string name, Type type)
        {
            string asset = Find(name);
            if (asset == null)
                return null;
            // An untyped load yields a blank GameObject placeholder, not the stored asset's real
            // type as in Unity.
            return Resources.Placeholder(type == typeof(Object) ? typeof(GameObject) : type, Path.GetFileNameWithoutExtension(asset));
        }

        public Object[] LoadAllAssets()
        {
            return LoadAllAssets(typeof(Object));
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return LoadAllAssets(typeof(T)).Cast<T>().ToArray();
        }

        public Object[] LoadAllAssets(Type type)
        {
            // A placeholder of the asked type is made for every listed asset, whereas Unity
            // returns only the assets that are of that type.
            return assets.Select(a => LoadAsset(a, type)).ToArray();
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return LoadAssetAsync(name, typeof(Object));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return LoadAssetAsync(name, typeof(T));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            Object asset = LoadAsset(name, type);
            var request = new AssetBundleRequest { assetValue = asset, all = asset == null ? new Object[0] : new[] { asset } };
            request.Complete();
            return request;
        }

        /// <summary>
        /// The argument is ignored here, whereas Unity also destroys objects loaded from the bundle
        /// when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            DestroyImmediate(this);
        }
    }
}
