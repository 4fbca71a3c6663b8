using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

using System.Globalization;

namespace Melnoren.Serializations.Serializers;

/// <summary>DateTime 轉換器</summary>
internal class BsonDateTimeSerializer : DateTimeSerializer
{
    /// <summary>
    /// Writes local wall-clock text, for example "2024-01-05 13:07:09". Kind and milliseconds are
    /// dropped.
    /// </summary>
    public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, DateTime value)
    {
        context.Writer.WriteString(value.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    public override DateTime Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
    {
        // 兼容之前的日期格式
        if (context.Reader.CurrentBsonType == BsonType.DateTime)
        {
            // Older documents hold native BSON dates, which are UTC. They are turned into local time,
            // as the text form holds, so a document saved again keeps the same moment.
            return BsonUtils.ToDateTimeFromMillisecondsSinceEpoch(context.Reader.ReadDateTime()).ToLocalTime();
        }
        // Text must match exactly, including the single space. The result has
        // DateTimeKind.Unspecified.
        return DateTime.ParseExact(context.Reader.ReadString(), "yyyy-MM-dd HH:mm:ss", null, DateTimeStyles.None);
    }
}
