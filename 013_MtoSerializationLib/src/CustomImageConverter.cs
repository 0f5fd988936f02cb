/*
 * Converts Bitmap values to and from JSON. Writing turns the image into its encoded bytes and
 * stores them as a single string value. Reading decodes that base64 string back into a Bitmap.
 */
using System;
using System.Drawing;
using System.IO;
using Newtonsoft.Json;

namespace MtoSerializationLib;

public class CustomImageConverter : JsonConverter
{
    public override void WriteJson(JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
    {
        var image = (Bitmap)value;
        var converter = new ImageConverter();
        // ImageConverter yields the encoded image bytes, and Newtonsoft writes a byte array as a
        // base64 string, which is the form ReadJson decodes.
        writer.WriteValue((byte[])converter.ConvertTo(image, typeof(byte[])));
    }

    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Bitmap);
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, Newtonsoft.Json.JsonSerializer serializer)
    {
        var base64String = (string?)reader.Value;

        // A JSON null yields a null image instead of a decoding error.
        if (base64String == null) return null;

        MemoryStream ms = new(Convert.FromBase64String(base64String))
        {
            Position = 0
        };
        return (Bitmap)Image.FromStream(ms);
    }
}
