using System;
using System.ComponentModel;
using System.Globalization;

namespace Melnoren.Serializations.Converters;

/// <summary>
/// DateOnly 的型別轉換器，讓路由與查詢字串的綁定只接受 "yyyy-MM-dd"
/// </summary>
internal class TypeDateOnlyConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
        => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
    {
        // Same format as JsonDateOnlyConverter. Any other text throws a FormatException, which
        // MVC reports as an invalid value.
        return value is string text
            ? DateOnly.ParseExact(text, "yyyy-MM-dd", null, DateTimeStyles.None)
            : base.ConvertFrom(context, culture, value);
    }
}
