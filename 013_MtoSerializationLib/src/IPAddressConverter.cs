/*
 * Converts IPAddress values to and from their textual JSON form: the address string on write,
 * parsed back on read.
 */
using System;
using System.Net;
using Newtonsoft.Json;

namespace MtoSerializationLib;

public class IPAddressConverter : JsonConverter {
    public override void WriteJson(JsonWriter writer, Object value, Newtonsoft.Json.JsonSerializer serializer)
    {
        writer.WriteValue(value.ToString());
    }

    public override Object ReadJson(JsonReader reader, Type objectType, Object? existingValue, Newtonsoft.Json.JsonSerializer serializer)
    {
        // A JSON null maps back to a null address and never reaches Parse.
        if (reader.TokenType == JsonToken.Null)
            return null!;
        // Parse throws FormatException on text that is not a valid IPv4 or IPv6 address.
        return IPAddress.Parse((string)reader.Value!);
    }

    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(IPAddress);
    }
}
