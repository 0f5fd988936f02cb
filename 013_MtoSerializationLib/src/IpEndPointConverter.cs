/*
 * Converts IPEndPoint values to and from a JSON object with Address and Port members. The address
 * is written and read through the calling serializer, so any IPAddress converter registered with
 * it, such as IPAddressConverter, decides the address's form.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MtoSerializationLib;

public class IpEndPointConverter : JsonConverter {
    public override void WriteJson(JsonWriter writer, Object value, Newtonsoft.Json.JsonSerializer serializer)
    {
        var endpoint = (IPEndPoint)value;
        JObject jo = new()
        {
            { "Address", JToken.FromObject(endpoint.Address, serializer) },
            { "Port", endpoint.Port }
        };
        jo.WriteTo(writer);
    }

    public override Object? ReadJson(JsonReader reader, Type objectType, Object? existingValue, Newtonsoft.Json.JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
            return null;

        // Loads the whole object so its members can be read by name in any order.
        JObject jo = JObject.Load(reader);

        var address = jo["Address"]!.ToObject<IPAddress>(serializer);
        // Both members are required, and a missing Address or Port makes reading throw rather than
        // fall back to a default.
        var port = (int)jo["Port"]!;

        return new IPEndPoint(address!, port);
    }

    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(IPEndPoint);
    }
}
