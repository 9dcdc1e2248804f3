/*
 * Extension helpers that find, add, require or remove components on a GameObject. Each overload
 * taking a Component works on that component's own GameObject by calling the GameObject version,
 * so both share the same rules.
 */
using System;
using UnityEngine;

/// <summary>
/// Component helpers on GameObjects and components.
/// </summary>
public static class ComponentExtensions
{
    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        // Adds a new T only when the object has none, so calling this twice returns the same
        // component instead of adding a second one.
        return component != null ? component : gameObject.AddComponent<T>();
    }

    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        return component.gameObject.GetOrAddComponent<T>();
    }

    public static Component GetOrAddComponent(this GameObject gameObject, Type type)
    {
        Component component = gameObject.GetComponent(type);
        return component != null ? component : gameObject.AddComponent(type);
    }

    /// <summary>Returns the component; throws when the object has none.</summary>
    public static T GetRequiredComponent<T>(this GameObject gameObject)
    {
        T component = gameObject.GetComponent<T>();
        // T has no Component constraint, so an interface that some component implements can also
        // be required.
        if (component == null)
        {
            throw new MissingComponentException(gameObject.name + " has no " + typeof(T).Name);
        }
        return component;
    }

    public static T GetRequiredComponent<T>(this Component component)
    {
        return component.gameObject.GetRequiredComponent<T>();
    }

    public static void RemoveComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component != null)
        {
            // Object.Destroy takes effect at the end of the frame, so GetComponent can still find
            // the component until then.
            UnityEngine.Object.Destroy(component);
        }
    }

    public static void RemoveComponent<T>(this Component component) where T : Component
    {
        component.gameObject.RemoveComponent<T>();
    }

    public static bool HasComponent<T>(this GameObject gameObject)
    {
        return gameObject.GetComponent<T>() != null;
    }
}
