/*
 * Stores DateOnly in MongoDB as a yyyy-MM-dd string instead of a BSON date. Reading calls
 * ReadString, so a field holding any other BSON type, such as a native date, throws.
 */
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;



namespace Melnoren.Serializations.Serializers;

/// <summary>DateOnly 轉換器</summary>
internal class BsonDateOnlySerializer : SerializerBase<DateOnly>
{
    public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, DateOnly value)
    {
        context.Writer.WriteString(value.ToString("yyyy-MM-dd"));
    }

    public override DateOnly Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
    {
        return DateOnly.ParseExact(context.Reader.ReadString(), "yyyy-MM-dd");
    }
}
