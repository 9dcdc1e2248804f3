// Stand-in for the TypeReferences library's ClassExtendsAttribute: limits a ClassTypeReference field
// to the classes that extend a base type.
using System;

namespace TypeReferences
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ClassExtendsAttribute : Attribute
    {
        public ClassExtendsAttribute(Type baseType)
        {
        }
    }
}
