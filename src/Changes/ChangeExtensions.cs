using MongoDB.Bson;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Melnoren.Serializations.Changes;

internal static class ChangeExtensions
{
    /// <summary>
    /// Wraps any value, a string, number, bool, array, object or null alike, as the document
    /// { "value" : &lt;value&gt; }. A null token gives { "value" : null }.
    /// </summary>
    public static BsonDocument ToBsonDocument(this JToken? value)
    {
        return BsonDocument.Parse(JsonConvert.SerializeObject(new JObject(new JProperty("value", value))));
    }

    /// <summary>
    /// An array is wrapped whole, as { "value" : [ ... ] }.
    /// </summary>
    public static BsonDocument ToBsonDocument(this JArray value)
    {
        return ((JToken)value).ToBsonDocument();
    }

    /// <summary>
    /// Serializing uses JsonConvert.DefaultSettings, so the registered converters apply here.
    /// </summary>
    public static BsonDocument ToBsonDocument(this JObject value)
    {
        return ((JToken)value).ToBsonDocument();
    }
}
