/*
 * Extension methods turn any value into an XML string and back with ExtendedXmlSerializer,
 * building a default-configured serializer on every call.
 */
using System.IO;
using ExtendedXmlSerializer;
using ExtendedXmlSerializer.Configuration;
using ExtendedXmlSerializer.ExtensionModel.Xml;

namespace EyeSaviorCommon.Serialization
{
    public static class SerializationUtil
    {
        public static T DeserializeFromString<T>(this string data)
        {
            using (StringReader sr = new StringReader(data))
            {
                return CreateSerializer().Deserialize<T>(sr);
            }
        }

        public static string SerializeToString<T>(this T value)
        {
            return CreateSerializer().Serialize(value);
        }

        private static IExtendedXmlSerializer CreateSerializer()
        {
            // A fresh container per call means no serializer state is shared between calls.
            return new ConfigurationContainer().Create();
        }
    }
}
