using System;
using System.ComponentModel;
using System.Globalization;

namespace Melnoren.Serializations.Converters;

/// <summary>
/// TimeOnly 的型別轉換器，讓路由與查詢字串的綁定只接受 "HH:mm:ss"
/// </summary>
internal class TypeTimeOnlyConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
        => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
    {
        // Same format as JsonTimeOnlyConverter. Any other text throws a FormatException.
        return value is string text
            ? TimeOnly.ParseExact(text, "HH:mm:ss", null, DateTimeStyles.None)
            : base.ConvertFrom(context, culture, value);
    }
}
