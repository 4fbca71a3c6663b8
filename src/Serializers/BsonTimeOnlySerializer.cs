/*
 * Stores TimeOnly in MongoDB as HH:mm:ss text, dropping fractions of a second. Reading calls
 * ReadString, so a field of any other BSON type throws; ':' follows the current culture's time
 * separator.
 */
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace Melnoren.Serializations.Serializers;

/// <summary>TimeOnly 轉換器</summary>
internal class BsonTimeOnlySerializer : SerializerBase<TimeOnly>
{
    public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, TimeOnly value)
    {
        context.Writer.WriteString(value.ToString("HH:mm:ss"));
    }

    public override TimeOnly Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
    {
        return TimeOnly.ParseExact(context.Reader.ReadString(), "HH:mm:ss");
    }
}
