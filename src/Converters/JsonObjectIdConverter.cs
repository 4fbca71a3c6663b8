/*
 * Writes an ObjectId as its 24-digit hex string and reads it back the same way for
 * Newtonsoft.Json. Reading loads the whole token and converts it to a string; any value that does
 * not parse gives ObjectId.Empty instead of an error, as ToObjectId does.
 */
using MongoDB.Bson;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;

namespace Melnoren.Serializations.Converters;

/// <summary>
/// 修改實體對應的 Json 轉換器，當 ObjectId 為序列化屬性時
/// </summary>
internal class JsonObjectIdConverter : JsonConverter<ObjectId>
{
    public override void WriteJson(JsonWriter writer, ObjectId value, JsonSerializer serializer)
    {
        serializer.Serialize(writer, value.ToString());
    }

    public override ObjectId ReadJson(JsonReader reader, Type objectType, ObjectId existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        var value = JToken.Load(reader).ToObject<string>();
        if (!ObjectId.TryParse(value, out var result))
        {
            return ObjectId.Empty;
        }
        return result;
    }

    public override bool CanRead => true;
    public override bool CanWrite => true;
}
