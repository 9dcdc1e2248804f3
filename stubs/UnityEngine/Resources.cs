// Stand-in for the Unity engine's Resources: text files from the output's Resources folder, prefabs from
// its prefab table, animator controllers from their controller files, blank art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loads what the game asks for by name. Text assets are files under Root (any extension but
    /// .controller); a prefab is a line of Root/prefabs.json naming the components on it ("Type",
    /// "UnityEngine.Animator:ControllerName", "Type:field" with the field set to the prefab's own
    /// component of its type, or "Type:field=Resource" with the field set to that resource; a line named after a component type gives the
    /// components beside it on a blank child made for a field of that type, a line named "Type._field" the
    /// components on the child made for that GameObject field; "_field*N" fills a list or array
    /// field with N blank children); a controller is Root/&lt;path&gt;.controller. Sprites,
    /// audio clips, materials, particle prefabs and models ("Models/…", with a renderer) are blank
    /// placeholders, never null.
    /// </summary>
    public static class Resources
    {
        private const string kPrefabTable = "prefabs";
        private const string kControllerExtension = ".controller";
        private const string kModelsFolder = "Models/";
        private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
        private static Dictionary<string, string[]> s_prefabs;
        private static string s_root;

        /// <summary>The folder the resources are read from (the output's Resources folder).</summary>
        public static string Root
        {
            get { return s_root ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set
            {
                s_root = value;
                UnloadAll();
            }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object loaded;
            if (!s_loaded.TryGetValue(key, out loaded) || !loaded)
            {
                loaded = LoadUncached(path, systemTypeInstance);
                s_loaded[key] = loaded;
            }
            return loaded;
        }

        internal static void UnloadAll()
        {
            s_loaded.Clear();
            s_prefabs = null;
        }

        private static Object LoadUncached(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset))
            {
                string text = ReadText(path);
                return text == null ? null : new TextAsset(text) { name = name };
            }
            if (type == typeof(RuntimeAnimatorController))
            {
                string file = Path.Combine(Root, path + kControllerExtension);
                return File.Exists(file) ? RuntimeAnimatorController.Parse(name, File.ReadAllText(file)) : null;
            }
            if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material) || type == typeof(Texture) || type == typeof(Texture2D))
            {
                Object blank = (Object)Activator.CreateInstance(type);
                blank.name = name;
                return blank;
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = BuildPrefab(path);
                if (prefab == null && path.IndexOf("Particle", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    prefab = BuildAsset(name, new[] { typeof(ParticleSystem).FullName });
                }
                if (prefab == null && path.StartsWith(kModelsFolder, StringComparison.Ordinal))
                {
                    prefab = BuildAsset(name, new[] { typeof(MeshRenderer).FullName });
                }
                if (prefab != null)
                {
                    return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
                }
            }
            if (type == typeof(Object))
            {
                string text = ReadText(path);
                return text == null ? null : new TextAsset(text) { name = name };
            }
            return null;
        }

        private static string ReadText(string path)
        {
            string directory = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string file = Directory.GetFiles(directory, Path.GetFileName(path) + ".*")
                .Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) && !f.EndsWith(kControllerExtension))
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault();
            return file == null ? null : File.ReadAllText(file);
        }

        /// <summary>The components the prefab table lists under the name, or null.</summary>
        internal static string[] ComponentsOf(string name)
        {
            LoadPrefabTable();
            string[] components;
            return s_prefabs.TryGetValue(name, out components) ? components : null;
        }

        private static void LoadPrefabTable()
        {
            if (s_prefabs == null)
            {
                s_prefabs = new Dictionary<string, string[]>();
                string table = ReadText(kPrefabTable);
                if (table != null)
                {
                    foreach (JProperty line in JObject.Parse(table).Properties())
                    {
                        s_prefabs[line.Name] = line.Value.ToObject<string[]>();
                    }
                }
            }
        }

        private static GameObject BuildPrefab(string path)
        {
            LoadPrefabTable();
            string[] components;
            if (!s_prefabs.TryGetValue(path, out components) && !s_prefabs.TryGetValue(Path.GetFileName(path), out components))
            {
                return null;
            }
            return BuildAsset(Path.GetFileName(path), components);
        }

        private static GameObject BuildAsset(string name, string[] components)
        {
            EngineLoop.BuildingAsset++;
            try
            {
                GameObject prefab = new GameObject(name);
                foreach (string spec in components.Where(s => !s.Contains('*')))
                {
                    string[] parts = spec.Split(':');
                    Component component = prefab.AddComponent(FindType(parts[0]));
                    Animator animator = component as Animator;
                    if (animator != null && parts.Length > 1)
                    {
                        animator.runtimeAnimatorController = Load<RuntimeAnimatorController>(parts[1]);
                    }
                    else if (parts.Length > 1)
                    {
                        string[] assigned = parts[1].Split('=');
                        FieldInfo field = component.GetType().GetField(assigned[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        field.SetValue(component, assigned.Length > 1 ? Load(assigned[1], field.FieldType) : prefab.GetComponent(field.FieldType));
                    }
                }
                foreach (string spec in components.Where(s => s.Contains('*')))
                {
                    string[] parts = spec.Split('*');
                    foreach (Component component in prefab.ComponentList.ToArray())
                    {
                        Cloner.FillList(component, parts[0], int.Parse(parts[1]), prefab);
                    }
                }
                foreach (Component component in prefab.ComponentList.ToArray())
                {
                    if (!(component is Transform))
                    {
                        Cloner.FillBlanks(component, prefab, 0);
                    }
                }
                return prefab;
            }
            finally
            {
                EngineLoop.BuildingAsset--;
            }
        }

        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static Type FindType(string typeName)
        {
            Type found;
            if (s_types.TryGetValue(typeName, out found))
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                found = assembly.GetType(typeName);
                if (found != null)
                {
                    break;
                }
            }
            if (found == null)
            {
                throw new InvalidOperationException("No type " + typeName + " for a prefab or controller");
            }
            s_types[typeName] = found;
            return found;
        }
    }
}
