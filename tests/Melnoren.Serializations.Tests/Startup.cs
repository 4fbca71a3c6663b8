using Melnoren.Serializations;

using Microsoft.Extensions.DependencyInjection;

using MongoDB.Bson;

using System.Runtime.CompilerServices;

namespace Melnoren.Serializations.Tests;

/// <summary>
/// The registrations are process-wide, so they run once for the whole test run, as an app's
/// start-up does, before any class map is built. The tests run in UTC+8, so a mix-up of UTC and
/// local time shows.
/// </summary>
internal static class Startup
{
    [ModuleInitializer]
    internal static void Register()
    {
        Environment.SetEnvironmentVariable("TZ", "Asia/Taipei");
        TimeZoneInfo.ClearCachedData();
        var services = new ServiceCollection();
        services.UseMelnorenBson();
        services.UseMelnorenJson();
    }
}

public class Order
{
    public ObjectId Id { get; set; }
    public string? CustomerName { get; set; }
    public DateOnly OrderDate { get; set; }
    public TimeOnly PickupTime { get; set; }
    public DateTime CreatedAt { get; set; }
    public Address? Address { get; set; }
    public List<string> Tags { get; set; } = new();
    public BsonDocument? Extra { get; set; }

    public static Order Sample() => new()
    {
        Id = ObjectId.Parse("65a1b2c3d4e5f60718293a4b"),
        CustomerName = "Ann",
        OrderDate = new DateOnly(2024, 1, 5),
        PickupTime = new TimeOnly(13, 7, 9),
        CreatedAt = new DateTime(2024, 1, 5, 13, 7, 9),
        Tags = new() { "a" },
    };
}

public class Address
{
    public string? City { get; set; }
}
