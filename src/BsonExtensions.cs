/*
 * Sets up MongoDB serialization for the whole process and adds helpers for ObjectId parsing,
 * literal text-match filters and rendering definitions to JSON. UseMelnorenBson writes to static
 * state, BsonSerializer and ConventionRegistry, so it belongs at startup, before any class map or
 * serializer for these types is built. The StartWith, EndWith and Contains filters pass the text
 * through Regex.Escape so it matches literally, and turn null into an empty pattern that matches
 * any string; StartWith(x => x.Name, "a.b") gives the pattern ^a\.b. Rendering uses the same
 * global registry, so its output shows the names and formats those registrations produce.
 */
using Melnoren.Serializations.Conventions;
using Melnoren.Serializations.Serializers;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Conventions;
using MongoDB.Driver;

using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace Melnoren.Serializations;

public static class BsonExtensions
{
    /// <summary>
    /// A second call throws, since the registry accepts only one serializer per type.
    /// </summary>
    public static void UseMelnorenBson(this IServiceCollection services)
    {
        // 註冊轉換器
        BsonSerializer.RegisterSerializer(new BsonDateOnlySerializer());
        BsonSerializer.RegisterSerializer(new BsonTimeOnlySerializer());
        BsonSerializer.RegisterSerializer(new BsonDateTimeSerializer());

        // 設置 bson 慣例
        ConventionPack pack = new()
        {
            new SnakeCaseConvention()
        };

        // The filter t => true applies the convention to every class, but only to class maps built
        // after this call; a map built earlier keeps its element names.
        ConventionRegistry.Register(
            "snake_case",
            pack,
            t => true);
    }

    /// <summary>
    /// Text that does not parse gives ObjectId.Empty instead of an exception.
    /// </summary>
    public static ObjectId ToObjectId(this string value)
    {
        if (!ObjectId.TryParse(value, out var result))
        {
            return ObjectId.Empty;
        }
        return result;
    }
    /// <summary>
    /// Parse failure and the empty id itself both give true, since both end as ObjectId.Empty.
    /// </summary>
    public static bool IsObjectIdEmpty(this string value) => ToObjectId(value) == ObjectId.Empty;

    /// <summary>
    /// 以某字開始的字串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="builder"></param>
    /// <param name="field"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static FilterDefinition<T> StartWith<T>(this FilterDefinitionBuilder<T> builder, FieldDefinition<T> field, string value)
        => builder.Regex(field, new BsonRegularExpression($"^{Regex.Escape(value ?? "")}"));
    /// <summary>
    /// 以某字開始的字串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="builder"></param>
    /// <param name="field"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static FilterDefinition<T> StartWith<T>(this FilterDefinitionBuilder<T> builder, Expression<Func<T, object>> field, string value)
        => builder.Regex(field, new BsonRegularExpression($"^{Regex.Escape(value ?? "")}"));
    /// <summary>
    /// 結尾為某字的字串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="builder"></param>
    /// <param name="field"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static FilterDefinition<T> EndWith<T>(this FilterDefinitionBuilder<T> builder, FieldDefinition<T> field, string value)
        => builder.Regex(field, new BsonRegularExpression($"{Regex.Escape(value ?? "")}$"));
    /// <summary>
    /// 結尾為某字的字串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="builder"></param>
    /// <param name="field"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static FilterDefinition<T> EndWith<T>(this FilterDefinitionBuilder<T> builder, Expression<Func<T, object>> field, string value)
        => builder.Regex(field, new BsonRegularExpression($"{Regex.Escape(value ?? "")}$"));
    /// <summary>
    /// 包含某字的字串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="builder"></param>
    /// <param name="field"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static FilterDefinition<T> Contains<T>(this FilterDefinitionBuilder<T> builder, FieldDefinition<T> field, string value)
        => builder.Regex(field, new BsonRegularExpression(Regex.Escape(value ?? "")));
    /// <summary>
    /// 包含某字的字串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="builder"></param>
    /// <param name="field"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static FilterDefinition<T> Contains<T>(this FilterDefinitionBuilder<T> builder, Expression<Func<T, object>> field, string value)
        => builder.Regex(field, new BsonRegularExpression(Regex.Escape(value ?? "")));

    /// <summary>
    /// A null filter gives an empty string rather than an exception. T's serializer comes from the
    /// global registry, so field names and values render through the convention and serializers
    /// registered in UseMelnorenBson.
    /// </summary>
    public static string RenderToJsonString<T>(this FilterDefinition<T> filter)
    {
        if (filter is null)
        {
            return string.Empty;
        }
        var registry = BsonSerializer.SerializerRegistry;
        var serializer = registry.GetSerializer<T>();

        return filter.Render(serializer, registry).ToJson();
    }

    /// <summary>
    /// Same steps as for filters; an ascending sort on one field renders as that field name mapped
    /// to 1.
    /// </summary>
    public static string RenderToJsonString<T>(this SortDefinition<T> sort)
    {
        if (sort is null)
        {
            return string.Empty;
        }
        var registry = BsonSerializer.SerializerRegistry;
        var serializer = registry.GetSerializer<T>();

        return sort.Render(serializer, registry).ToJson();
    }

    /// <summary>
    /// Null also gives an empty string; projections render through the RenderArgs form of Render.
    /// </summary>
    public static string RenderToJsonString<T>(this ProjectionDefinition<T> projection)
    {
        if (projection is null)
        {
            return string.Empty;
        }
        var registry = BsonSerializer.SerializerRegistry;
        var serializer = registry.GetSerializer<T>();

        return projection.Render(new RenderArgs<T>(serializer, registry)).ToJson();
    }
}
