// Stand-in for the Unity engine's attributes: markers the stand-in reads (SerializeField, RequireComponent) or ignores.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute
    {
    }

    public sealed class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute()
        {
        }

        public SpaceAttribute(float height)
        {
        }
    }

    /// <summary>AddComponent adds the required components first, as the engine does.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public class UnassignedReferenceException : SystemException
    {
        public UnassignedReferenceException()
        {
        }
    }

    public class MissingComponentException : SystemException
    {
        public MissingComponentException(string message) : base(message)
        {
        }
    }
}
