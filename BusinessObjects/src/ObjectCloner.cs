using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace BraviDor.Data.BusinessObjects
{
    /// <summary>
    /// Deep copies business objects through a Json.NET round trip. Only properties that can be
    /// written travel, non-public setters included; a property backed by a [NonSerialized] field
    /// does not, and neither does a parent, nor a lock (the copy keeps the one its constructor
    /// bound to it). A value in an object-typed member keeps its type.
    /// </summary>
    internal static class ObjectCloner
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ContractResolver = new CloneContractResolver(),
            Converters = { new VersionConverter() }
        };

        public static object DeepCopy(object source, Type type)
        {
            return JsonConvert.DeserializeObject(JsonConvert.SerializeObject(source, type, Settings), type, Settings);
        }

        /// <summary>
        /// Gives the child lists of a deserialized object their owner back.
        /// </summary>
        public static void AdoptChildLists(object owner)
        {
            if (owner is not IParent parent)
            {
                return;
            }

            foreach (var property in owner.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (typeof(IDependablesList).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
                {
                    ((IDependablesList)property.GetValue(owner))?.SetOwner(parent);
                }
            }
        }

        private class CloneContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member is PropertyInfo info)
                {
                    property.Writable = info.SetMethod != null;
                    property.Ignored |= info.SetMethod == null || IsBackedByNonSerializedField(info) || typeof(Locking.ILock).IsAssignableFrom(info.PropertyType)
                        || info.PropertyType == typeof(IParent);
                }

                if (property.PropertyType == typeof(object))
                {
                    property.Converter = new TypedValueConverter();
                }

                return property;
            }

            private static bool IsBackedByNonSerializedField(PropertyInfo property)
            {
                var names = new[] { $"<{property.Name}>k__BackingField", "_" + char.ToLowerInvariant(property.Name[0]) + property.Name.Substring(1) };
                for (var type = property.DeclaringType; type != null; type = type.BaseType)
                {
                    if (names.Select(n => type.GetField(n, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                        .Any(f => f != null && f.IsNotSerialized))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Writes a value beside the name of its type, so that it is read back as that type (an int
        /// not as a long, a Guid not as a string).
        /// </summary>
        private class TypedValueConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(object);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("Type");
                writer.WriteValue(value.GetType().AssemblyQualifiedName);
                writer.WritePropertyName("Value");
                serializer.Serialize(writer, value);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }

                reader.Read();
                var type = Type.GetType(reader.ReadAsString());
                reader.Read();
                reader.Read();
                var value = serializer.Deserialize(reader, type);
                reader.Read();
                return value;
            }
        }
    }
}
