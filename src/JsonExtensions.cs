/*
 * Configures Newtonsoft.Json with the date, time, BsonDocument and ObjectId converters, camelCase
 * names and omitted nulls, either for MVC or as the process-wide default, and registers DateOnly
 * and TimeOnly type converters through TypeDescriptor. One private helper fills the settings for
 * both the MVC and the global path; the TypeDescriptor registrations affect the whole process.
 */
using Melnoren.Serializations.Converters;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using System;
using System.ComponentModel;

namespace Melnoren.Serializations;

public static class JsonExtensions
{
    /// <summary>
    /// Adds only the DateOnly type converter; the TimeOnly one comes from the MvcOptions overload.
    /// </summary>
    public static void UseMelnorenJson(this MvcNewtonsoftJsonOptions options)
    {
        options.SerializerSettings.UseMelnorenJson();
        // 修復 8 時間問題
        TypeDescriptor
            .AddAttributes(typeof(DateOnly), new TypeConverterAttribute(typeof(TypeDateOnlyConverter)));
    }

    /// <summary>
    /// 修復 8 時間問題(需安裝 ASP.NET CORE 以上的框架)
    /// </summary>
    /// <param name="options"></param>
    public static MvcOptions UseMelnorenJson(this MvcOptions options)
    {
        // 修復 8 時間問題
        TypeDescriptor
            .AddAttributes(typeof(DateOnly), new TypeConverterAttribute(typeof(TypeDateOnlyConverter)));
        // 修復 8 時間問題
        TypeDescriptor
            .AddAttributes(typeof(TimeOnly), new TypeConverterAttribute(typeof(TypeTimeOnlyConverter)));

        return options;
    }

    /// <summary>
    /// 使用 MelnorenJson 轉換器，確保所有的 JSON 序列化都使用自定義設置。
    /// </summary>
    /// <param name="services">服務集合。</param>
    public static void UseMelnorenJson(this IServiceCollection services)
    {
        // The factory runs whenever Newtonsoft builds a default serializer, so JsonConvert and
        // JObject.FromObject each get fresh settings with these converters.
        JsonConvert.DefaultSettings = () =>
        {
            return new JsonSerializerSettings().UseMelnorenJson();
        };
    }

    private static JsonSerializerSettings UseMelnorenJson(this JsonSerializerSettings settings)
    {
        settings.Converters.Add(new JsonDateTimeConverter());       // 修復 8 時間問題 -- DateTime 
        settings.Converters.Add(new JsonDateOnlyConverter());       // 修復 8 時間問題 -- DateOnly
        settings.Converters.Add(new JsonTimeOnlyConverter());       // 修復 8 時間問題 -- TimeOnly
        settings.Converters.Add(new JsonBsonDocumentConverter());   // 修復 8 時間問題 -- BsonDocument
        settings.Converters.Add(new JsonObjectIdConverter());   // 修復 8 時間問題 -- ObjectId
        // Default values such as 0 or false are still written, but null members are left out.
        settings.DefaultValueHandling = DefaultValueHandling.Include;
        settings.NullValueHandling = NullValueHandling.Ignore;
        settings.ContractResolver = GetContractResolver();

        return settings;
    }

    /// <summary>
    /// 框架屬性對應器
    /// </summary>
    /// <returns></returns>
    private static IContractResolver GetContractResolver()
    {
        // JSON names are camelCase, UserName becoming userName.
        return new DefaultContractResolver()
        {
            NamingStrategy = new CamelCaseNamingStrategy()
        };
    }
}
