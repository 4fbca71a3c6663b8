/*
 * Reads and writes DateTime for Newtonsoft.Json as yyyy-MM-dd HH:mm:ss text with no offset, so
 * Kind and fractions of a second are lost: 13:05:09.750 comes back as 13:05:09 with Kind
 * Unspecified.
 */
using Newtonsoft.Json;

using System;
using System.Globalization;

namespace Melnoren.Serializations.Converters;

/// <summary>
/// 修改實體對應的 Json 轉換器，修復 8 時區的問題，當 DateTime 為序列化屬性時
/// </summary>
internal class JsonDateTimeConverter : JsonConverter<DateTime>
{
    public override DateTime ReadJson(JsonReader reader, Type objectType, DateTime existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        var value = serializer.Deserialize<string>(reader);
        // The ':' in the pattern stands for the current culture's time separator, on both read and
        // write.
        return DateTime.ParseExact(value ?? string.Empty, "yyyy-MM-dd HH:mm:ss", null, DateTimeStyles.None);
    }

    public override void WriteJson(JsonWriter writer, DateTime value, JsonSerializer serializer)
    {
        writer.WriteValue(value.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    public override bool CanRead => true;
    public override bool CanWrite => true;
}
