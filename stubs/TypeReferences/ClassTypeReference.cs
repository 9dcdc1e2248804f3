// Stand-in for the TypeReferences library's ClassTypeReference: a serializable reference to a class
// by its assembly-qualified name.
using System;

namespace TypeReferences
{
    [Serializable]
    public sealed class ClassTypeReference
    {
        public string classRef;

        /// <summary>The class referred to; null when the name is empty or names no class.</summary>
        public Type Type
        {
            get { return string.IsNullOrEmpty(classRef) ? null : Type.GetType(classRef); }
            set { classRef = value == null ? null : value.AssemblyQualifiedName; }
        }
    }
}
