using MongoDB.Bson;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Melnoren.Serializations.Changes;

internal static class ChangeExtensions
{
    /// <summary>
    /// A null token gives a null-typed placeholder. Otherwise the value must serialize to a JSON
    /// object, or BsonDocument.Parse throws.
    /// </summary>
    public static BsonDocument ToBsonDocument(this JToken value)
    {
        if (value is null)
        {
            return BsonDocument.Create(BsonType.Null);
        }

        return BsonDocument.Parse(JsonConvert.SerializeObject(value));
    }

    /// <summary>
    /// A JSON array is not a document, so Parse throws for any non-null array.
    /// </summary>
    public static BsonDocument ToBsonDocument(this JArray value)
    {
        if (value is null)
        {
            return BsonDocument.Create(BsonType.Array);
        }

        return BsonDocument.Parse(JsonConvert.SerializeObject(value));
    }

    /// <summary>
    /// Serializing uses JsonConvert.DefaultSettings, so the registered converters apply here.
    /// </summary>
    public static BsonDocument ToBsonDocument(this JObject value)
    {
        if (value is null)
        {
            return BsonDocument.Create(BsonType.Null);
        }

        return BsonDocument.Parse(JsonConvert.SerializeObject(value));
    }
}
