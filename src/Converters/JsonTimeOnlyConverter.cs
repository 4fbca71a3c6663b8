/*
 * Reads and writes TimeOnly for Newtonsoft.Json as HH:mm:ss text, dropping fractions of a second,
 * so 13:05:09.5 is written as 13:05:09. A null token or any other pattern makes ParseExact throw a
 * FormatException.
 */
using Newtonsoft.Json;

using System;
using System.Globalization;

namespace Melnoren.Serializations.Converters;

/// <summary>
/// 修改實體對應的 Json 轉換器，修復 8 時區的問題，當 TimeOnly 為序列化屬性時
/// </summary>
internal class JsonTimeOnlyConverter : JsonConverter<TimeOnly>
{
    public override TimeOnly ReadJson(JsonReader reader, Type objectType, TimeOnly existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        var value = serializer.Deserialize<string>(reader);
        return TimeOnly.ParseExact(value ?? string.Empty, "HH:mm:ss", null, DateTimeStyles.None);
    }

    public override void WriteJson(JsonWriter writer, TimeOnly value, JsonSerializer serializer)
    {
        writer.WriteValue(value.ToString("HH:mm:ss"));
    }

    public override bool CanRead => true;
    public override bool CanWrite => true;
}
