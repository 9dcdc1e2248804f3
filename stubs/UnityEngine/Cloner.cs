// Stand-in for the Unity engine's Instantiate and prefab serialization. Not part of the engine's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies objects the way Instantiate does: a GameObject with its children and components,
    /// the serialized fields copied and references inside the copied hierarchy pointed at the copy.
    /// Also fills a prefab's empty serialized fields with blank placeholders.
    /// </summary>
    internal static class Cloner
    {
        private const BindingFlags kFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int kMaxDepth = 3;

        public static Object Clone(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                return original.ShallowCopy();
            }
            GameObject source = go ?? component.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            EngineLoop.WithoutActivation(() =>
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
                    }
                }
                if (parent != null)
                {
                    copy.transform.SetParent(parent, false);
                }
            });
            EngineLoop.ActivateTree(copy);
            return go != null ? copy : map[component];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActiveSilently(source.activeSelf);
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform from = source.transform;
            RectTransform fromRect = (RectTransform)from;
            RectTransform to = (RectTransform)copy.transform;
            // Only position, rotation, scale and sizeDelta are carried over, so the copy's anchors
            // and pivot keep their new-object values. Unity's Instantiate copies the whole
            // RectTransform.
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = fromRect.sizeDelta;
            foreach (Component c in source.ComponentList)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Attach(copy);
                copy.ComponentList.Add(cc);
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)cc).SetEnabledSilently(b.enabled);
                }
                Animator animator = c as Animator;
                if (animator != null)
                {
                    ((Animator)cc).runtimeAnimatorController = animator.runtimeAnimatorController;
                }
                map[c] = cc;
            }
            foreach (Transform child in from.Children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>The serialized fields of a type: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(kFlags))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsArray)
            {
                return IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsValueType && type.IsSerializable) || IsPlainSerializable(type);
        }

        private static bool IsPlainSerializable(Type type)
        {
            return type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Object).IsAssignableFrom(type)
                && type != typeof(string) && !type.IsArray && !type.IsGenericType;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
            }
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), type.GetElementType(), map, depth), i);
                }
                return copy;
            }
            if (value is IList && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, type.GetGenericArguments()[0], map, depth));
                }
                return copy;
            }
            if (IsPlainSerializable(value.GetType()) && depth < 8)
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, value.GetType(), map, depth + 1);
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Gives each empty serialized field of the prefab's components what the engine would have:
        /// a blank child object for a [SerializeField] component or GameObject field (a script's
        /// public object fields without [SerializeField] are left to its code, as a scene leaves them unset) (with the components the prefab
        /// table lists under the field type's name beside it; a GameObject field's child gets those listed
        /// under "Type._field"), a blank asset for an art field, an
        /// empty string, array or list, a new plain serializable object.
        /// </summary>
        public static void FillBlanks(object target, GameObject owner, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null && !(f.GetValue(target) is Object && !(Object)f.GetValue(target)))
                {
                    continue;
                }
                if (f.IsPublic && !f.IsDefined(typeof(SerializeField), true) && f.DeclaringType.Assembly != typeof(Object).Assembly && typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    continue;
                }
                object blank = Blank(f.FieldType, f.Name, owner, depth);
                if (blank != null)
                {
                    f.SetValue(target, blank);
                }
                string[] listed = blank is GameObject ? Resources.ComponentsOf(f.DeclaringType.Name + "." + f.Name) : null;
                foreach (string component in listed ?? new string[0])
                {
                    ((GameObject)blank).AddComponent(Resources.FindType(component));
                }
            }
        }

        /// <summary>Sets the component's list or array field of that name to count blank children, as a prefab's slots.</summary>
        public static void FillList(Component target, string fieldName, int count, GameObject owner)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.Name != fieldName)
                {
                    continue;
                }
                Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                Array items = Array.CreateInstance(element, count);
                for (int i = 0; i < count; i++)
                {
                    items.SetValue(Blank(element, fieldName + i, owner, 0), i);
                }
                f.SetValue(target, f.FieldType.IsArray ? items : Activator.CreateInstance(f.FieldType, items));
            }
        }

        private static object Blank(Type type, string fieldName, GameObject owner, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (IsPlainSerializable(type))
            {
                object plain = Activator.CreateInstance(type, true);
                if (depth < kMaxDepth)
                {
                    FillBlanks(plain, owner, depth + 1);
                }
                return plain;
            }
            if (type.IsAbstract || type.IsInterface || depth >= kMaxDepth)
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                return Child(owner, fieldName);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject child = Child(owner, fieldName);
                string[] siblings = Resources.ComponentsOf(type.Name);
                if (siblings != null)
                {
                    foreach (string sibling in siblings)
                    {
                        child.AddComponent(Resources.FindType(sibling));
                    }
                }
                Component component = child.GetComponent(type) ?? child.AddComponent(type);
                foreach (Component c in child.ComponentList.ToArray())
                {
                    if (!(c is Transform))
                    {
                        FillBlanks(c, child, depth + 1);
                    }
                }
                return component;
            }
            if (typeof(Object).IsAssignableFrom(type) && type != typeof(RuntimeAnimatorController) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                Object asset = (Object)Activator.CreateInstance(type);
                asset.name = fieldName;
                return asset;
            }
            return null;
        }

        /// <summary>A blank child in a holder of its own, as a view's parts sit in their containers.</summary>
        private static GameObject Child(GameObject owner, string fieldName)
        {
            string name = fieldName.TrimStart('_');
            GameObject holder = new GameObject(name + " Holder");
            holder.transform.SetParent(owner.transform, false);
            GameObject child = new GameObject(name);
            child.transform.SetParent(holder.transform, false);
            return child;
        }
    }
}
