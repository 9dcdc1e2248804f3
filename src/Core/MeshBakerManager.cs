using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// Bakes the board's still objects into one mesh: a merged object's own renderers are off (the
    /// baked mesh draws it), a taken-out one's are on. MeshUpdated follows each bake.
    /// </summary>
    public static class MeshBakerManager
    {
        private static readonly Dictionary<GameObject, bool> s_merged = new Dictionary<GameObject, bool>();

        public static event Action MeshUpdated;

        public static void SetMerged(GameObject obj, bool merged)
        {
            s_merged[obj] = merged;
            Bake();
        }

        public static void Remove(GameObject obj)
        {
            s_merged.Remove(obj);
        }

        private static void Bake()
        {
            foreach (KeyValuePair<GameObject, bool> entry in s_merged.Where(e => e.Key != null).ToArray())
            {
                foreach (Renderer renderer in entry.Key.GetComponentsInChildren<Renderer>())
                {
                    renderer.enabled = !entry.Value;
                }
            }
            if (MeshUpdated != null)
            {
                MeshUpdated();
            }
        }
    }
}
