/*
 * Reads and writes DateOnly for Newtonsoft.Json as text in the fixed pattern yyyy-MM-dd. Reading
 * takes the token as a string; a null token becomes an empty string, which makes ParseExact throw
 * a FormatException, as does any other pattern.
 */
using Newtonsoft.Json;

using System;
using System.Globalization;

namespace Melnoren.Serializations.Converters;

/// <summary>
/// 修改實體對應的 Json 轉換器，修復 8 時區的問題，當 DateOnly 為序列化屬性時
/// </summary>
internal class JsonDateOnlyConverter : JsonConverter<DateOnly>
{
    public override DateOnly ReadJson(JsonReader reader, Type objectType, DateOnly existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        var value = serializer.Deserialize<string>(reader);
        return DateOnly.ParseExact(value ?? string.Empty, "yyyy-MM-dd", null, DateTimeStyles.None);
    }

    public override void WriteJson(JsonWriter writer, DateOnly value, JsonSerializer serializer)
    {
        writer.WriteValue(value.ToString("yyyy-MM-dd"));
    }

    public override bool CanRead => true;
    public override bool CanWrite => true;
}
