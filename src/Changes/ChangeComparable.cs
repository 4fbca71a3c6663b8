/*
 * Finds how two objects differ by serializing each to a JSON tree and walking both trees together,
 * adding one ChangeModel per difference. Properties that are objects on both sides are recursed
 * into; arrays on both sides go to CompareArray, which treats the array as one value; anything
 * else is compared with DeepEquals. Each change holds a dotted path and both values wrapped as {
 * value: ... }, so source { a: { b: 1 } } against { a: { b: 2 } } gives one change at a.b from {
 * value: 1 } to { value: 2 }.
 */
using Melnoren.Serializations.Changes.Models;

using MongoDB.Bson;

using Newtonsoft.Json.Linq;

namespace Melnoren.Serializations.Changes;

public class ChangeComparable
{
    private readonly JObject _source;
    private readonly JObject _destination;
    private readonly List<ChangeModel> _changes;

    /// <summary>
    /// FromObject uses Newtonsoft's default serializer, so settings installed by UseMelnorenJson
    /// shape the names and values; an object that does not serialize to a JSON object throws here.
    /// </summary>
    public ChangeComparable(object source, object destination)
    {
        _source = JObject.FromObject(source);
        _destination = JObject.FromObject(destination);
        _changes = new List<ChangeModel>();
    }

    /// <summary>
    /// _changes is never cleared, so a second call appends the same changes again.
    /// </summary>
    public IEnumerable<ChangeModel> Compare()
    {
        CompareJObject(string.Empty, _source, _destination);
        return _changes;
    }

    private void CompareJObject(string location, JObject source, JObject destination)
    {
        // Source names come first, then names found only in the destination, so a property on one
        // side only is still compared, against a null token.
        var propertyNames = source.Properties().Select(x => x.Name).Concat(destination.Properties().Select(x => x.Name)).Distinct().ToList();

        for (int i = 0; i < propertyNames.Count; i++)
        {
            var propertyName = propertyNames[i];
            var propertyLocation = string.IsNullOrEmpty(location) ? propertyName : string.Join(".", location, propertyName);

            source.TryGetValue(propertyName, out var valueSource);
            destination.TryGetValue(propertyName, out var valueDestination);

            if (valueSource is JArray valueSourceArray
                && valueDestination is JArray valueDestinationArray)
            {
                CompareArray(propertyLocation, valueSourceArray, valueDestinationArray);
            }
            else if (valueSource is JObject valueSourceJObject
                && valueDestination is JObject valueDestinationJObject)
            {
                CompareJObject(propertyLocation, valueSourceJObject, valueDestinationJObject);
            }
            // 判斷二個值是否相同，不同則添加至 changes 屬性中
            else if (!JToken.DeepEquals(valueSource, valueDestination))
            {
                // A missing property gives a null JToken, which ToBsonDocument turns into
                // { "value" : null }.
                _changes.Add(new ChangeModel()
                {
                    Path = propertyLocation,
                    PrevState = valueSource.ToBsonDocument(),
                    CurState = valueDestination.ToBsonDocument()
                });
            }
        }
    }

    /// <summary>
    /// 比較陣列中的內容是否相同，不同則直接更新
    /// </summary>
    /// <param name="location"></param>
    /// <param name="source"></param>
    /// <param name="destination"></param>
    private void CompareArray(string location, JArray source, JArray destination)
    {
        // A difference is recorded once for the whole array, with no per-item paths.
        if (source.Count != destination.Count)
        {
            _changes.Add(new ChangeModel()
            {
                Path = location,
                PrevState = source.ToBsonDocument(),
                CurState = destination.ToBsonDocument()
            });
            return;
        }

        if (!JToken.DeepEquals(source, destination))
        {
            _changes.Add(new ChangeModel()
            {
                Path = location,
                PrevState = source.ToBsonDocument(),
                CurState = destination.ToBsonDocument()
            });
        }
    }
}
