// The plain parts that the host's scenes are built of, shared by the scene table and the rigs.
using UnityEngine;

namespace Host
{
    public static class SceneParts
    {
        public static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        // A blank placeholder object (one that answers GetComponent and Find with blank ones, as the
        // engine makes for lost scene data): a copy of the placeholder asset that Resources gives.
        public static GameObject Blank(string name, Transform parent)
        {
            GameObject go = Object.Instantiate(Resources.Load<GameObject>(name), parent);
            go.name = name;
            return go;
        }
    }
}
