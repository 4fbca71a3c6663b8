using System.Text.RegularExpressions;

namespace Melnoren.Commons;

internal static class StringExtensions
{
    /// <summary>
    /// Turns a member name into its snake_case element name, for example "CustomerName" into
    /// "customer_name". A run of capitals stays one word: "URLPath" gives "url_path".
    /// </summary>
    public static string ToSnakeCase(this string value)
        => Regex.Replace(value, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", "_").ToLowerInvariant();
}
