using System;
using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// Makes an instance of a prefab by name under a parent object and hands it to the callback.
    /// </summary>
    public class PrefabLoader : MonoBehaviour
    {
        public static void InstantiateOnObject(GameObject parent, string prefab, Action<GameObject> onLoaded)
        {
            GameObject asset = Resources.Load<GameObject>(prefab);
            if (asset == null)
            {
                Debug.LogError("PrefabLoader: no prefab " + prefab);
                return;
            }
            GameObject instance = Instantiate(asset, parent != null ? parent.transform : null);
            if (onLoaded != null)
            {
                onLoaded(instance);
            }
        }

        /// <summary>Makes the prefab under this loader's object.</summary>
        public void InstantiateObject(string prefab, Action<GameObject> onLoaded)
        {
            InstantiateOnObject(gameObject, prefab, onLoaded);
        }
    }
}
