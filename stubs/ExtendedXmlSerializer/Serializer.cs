// Stand-in for ExtendedXmlSerializer (not served by NuGet). It hands on to Newtonsoft.Json with
// type names, so a Dictionary<string, object> of settings comes back with its value types.
using System;
using System.IO;
using ExtendedXmlSerializer.Configuration;
using Newtonsoft.Json;

namespace ExtendedXmlSerializer
{
    public interface IExtendedXmlSerializer
    {
        string Serialize(object instance);

        object Deserialize(TextReader reader, Type type);
    }

    internal class JsonSerializerAdapter : IExtendedXmlSerializer
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
            Converters = { new TypedPrimitiveConverter() }
        };

        public string Serialize(object instance) => JsonConvert.SerializeObject(instance, Settings);

        public object Deserialize(TextReader reader, Type type) => JsonConvert.DeserializeObject(reader.ReadToEnd(), type, Settings);
    }

    /// <summary>
    /// JSON keeps only double, long, bool and string for untyped values; other primitives are
    /// written as {"$type", "$value"}, which Newtonsoft reads back as the named type.
    /// </summary>
    internal class TypedPrimitiveConverter : JsonConverter
    {
        public override bool CanRead => false;

        public override bool CanConvert(Type objectType) =>
            (objectType.IsPrimitive || objectType.IsEnum || objectType == typeof(decimal))
            && objectType != typeof(double) && objectType != typeof(long) && objectType != typeof(bool);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("$type");
            writer.WriteValue(value.GetType().FullName + ", " + value.GetType().Assembly.GetName().Name);
            writer.WritePropertyName("$value");
            writer.WriteValue(value.GetType().IsEnum ? Convert.ToInt64(value) : value);
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}

namespace ExtendedXmlSerializer.Configuration
{
    public class ConfigurationContainer
    {
        public IExtendedXmlSerializer Create() => new JsonSerializerAdapter();
    }
}

namespace ExtendedXmlSerializer.ExtensionModel.Xml
{
    public static class ExtensionMethodsForSerialization
    {
        public static T Deserialize<T>(this IExtendedXmlSerializer serializer, TextReader reader) =>
            (T)serializer.Deserialize(reader, typeof(T));
    }
}
