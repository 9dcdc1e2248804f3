/*
 * A Json.NET contract resolver that, for protobuf contract types, serializes only the members
 * marked ProtoMember and names each JSON property after the attribute's Name, or after the
 * member's name when the attribute gives none. Other types follow Json.NET's default rules. The
 * game context reads its JSON through the shared Settings and Serializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ProtoBuf;

namespace Belsavel.Core.Protobuf
{
    /// <summary>
    /// Reads and writes protobuf data classes as JSON under their ProtoMember names (the field's
    /// name where the member gives none), private fields included.
    /// </summary>
    public class ProtoContractResolver : DefaultContractResolver
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new ProtoContractResolver()
        };

        public static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            if (!IsContract(objectType))
            {
                return base.GetSerializableMembers(objectType);
            }
            List<MemberInfo> members = new List<MemberInfo>();
            // Walks from the type up to object using DeclaredOnly, so each class's marked members,
            // private ones included, are collected exactly once.
            for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                members.AddRange(t.GetFields(flags).Where(f => f.IsDefined(typeof(ProtoMemberAttribute), true)));
                members.AddRange(t.GetProperties(flags).Where(p => p.IsDefined(typeof(ProtoMemberAttribute), true)));
            }
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            ProtoMemberAttribute proto = member.GetCustomAttribute<ProtoMemberAttribute>(true);
            if (proto != null)
            {
                // Forcing Readable and Writable lets private marked fields be read and written;
                // for example, [ProtoMember(1, Name = "data")] becomes the JSON property "data".
                property.PropertyName = string.IsNullOrEmpty(proto.Name) ? member.Name : proto.Name;
                property.Readable = true;
                property.Writable = true;
            }
            return property;
        }

        private static bool IsContract(Type type)
        {
            // A type counts as a contract when it carries the attribute, or when it derives from
            // ProtobufMessage even without the attribute.
            return type.IsDefined(typeof(ProtoContractAttribute), true) || typeof(ProtobufMessage).IsAssignableFrom(type);
        }
    }
}
