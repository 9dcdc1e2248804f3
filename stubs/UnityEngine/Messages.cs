// Stand-in for the Unity engine: finds and calls script messages by name. Not part of the engine's API.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Calls a script's message (Awake, Update, OnObjectTapEnded, …) by name, as the engine does:
    /// any visibility, inherited methods included; an exception is logged, not thrown.
    /// </summary>
    internal static class Messages
    {
        private const BindingFlags kFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<string, MethodInfo[]> s_cache = new Dictionary<string, MethodInfo[]>();

        private static MethodInfo[] Find(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo[] found;
            if (!s_cache.TryGetValue(key, out found))
            {
                List<MethodInfo> methods = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(kFlags | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                            && !methods.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        {
                            methods.Add(m);
                        }
                    }
                }
                found = methods.ToArray();
                s_cache[key] = found;
            }
            return found;
        }

        /// <summary>Calls the parameterless message; returns its result.</summary>
        public static object Call(object target, string name)
        {
            foreach (MethodInfo m in Find(target.GetType(), name))
            {
                if (m.GetParameters().Length == 0)
                {
                    return Invoke(m, target, new object[0]);
                }
            }
            return null;
        }

        /// <summary>Sends a message with an optional argument; true when a method received it.</summary>
        public static bool Send(object target, string name, object value)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] parameters = m.GetParameters();
                if (parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value)))
                {
                    Invoke(m, target, new[] { value });
                    return true;
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0)
                {
                    Invoke(m, target, new object[0]);
                    return true;
                }
            }
            return false;
        }

        private static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
