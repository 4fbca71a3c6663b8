/*
 * Order and its optional Address are the example app's document shape; OrderChange pairs two
 * snapshots of an order so the changes endpoint can compare them.
 */
using MongoDB.Bson;

namespace Melnoren.Serializations.Example;

public class Order
{
    public ObjectId Id { get; set; }
    public string CustomerName { get; set; } = string.Empty;
    public DateOnly OrderDate { get; set; }
    public TimeOnly PickupTime { get; set; }
    public DateTime CreatedAt { get; set; }
    public Address? Address { get; set; }
    public List<string> Tags { get; set; } = new();
}

public class Address
{
    public string City { get; set; } = string.Empty;
}

public record OrderChange(Order Before, Order After);
