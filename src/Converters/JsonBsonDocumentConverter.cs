/*
 * Writes a BsonDocument into Newtonsoft.Json output as canonical extended JSON, inserted raw
 * without re-parsing, so BSON types survive: an Int32 5 appears as { "$numberInt" : "5" }. CanRead
 * is false, so Newtonsoft never calls ReadJson.
 */
using MongoDB.Bson;
using MongoDB.Bson.IO;

using Newtonsoft.Json;

using JsonReader = Newtonsoft.Json.JsonReader;
using JsonWriter = Newtonsoft.Json.JsonWriter;

using System;

namespace Melnoren.Serializations.Converters;

/// <summary>
/// 修改實體對應的 Json 轉換器，當 BsonDocument 為序列化屬性時
/// </summary>
internal class JsonBsonDocumentConverter : JsonConverter<BsonDocument>
{
    public override void WriteJson(JsonWriter writer, BsonDocument? value, JsonSerializer serializer)
    {
        var setting = new JsonWriterSettings()
        {
            OutputMode = JsonOutputMode.CanonicalExtendedJson // 標準的 JSON 模式
        };

        writer.WriteRawValue(value.ToJson(setting));
    }

    public override BsonDocument? ReadJson(JsonReader reader, Type objectType, BsonDocument? existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }

    public override bool CanRead => false;
    public override bool CanWrite => true;
}
