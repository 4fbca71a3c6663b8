/*
 * Each action builds a MongoDB filter, sort, projection or document from the request and returns
 * its rendered form instead of running it, so the configured naming and date formats show in the
 * response.
 */
using Melnoren.Serializations.Changes;
using Melnoren.Serializations.Changes.Models;

using Microsoft.AspNetCore.Mvc;

using MongoDB.Bson;
using MongoDB.Driver;

namespace Melnoren.Serializations.Example;

/// <summary>
/// No database: each action returns what it would send to or store in MongoDB.
/// </summary>
[ApiController]
[Route("orders")]
public class OrdersController : ControllerBase
{
    [HttpGet]
    public object Find(DateOnly date, TimeOnly time, string? name)
    {
        var filter = Builders<Order>.Filter;
        // All three definitions render through the registered conventions, so names come out
        // snake_case and the date and time values in their fixed text forms.
        return new
        {
            filter = (filter.Eq(x => x.OrderDate, date) & filter.Gte(x => x.PickupTime, time) & filter.StartWith(x => x.CustomerName, name!)).RenderToJsonString(),
            sort = Builders<Order>.Sort.Descending(x => x.CreatedAt).RenderToJsonString(),
            projection = Builders<Order>.Projection.Include(x => x.CustomerName).Include(x => x.OrderDate).Include(x => x.PickupTime).RenderToJsonString(),
        };
    }

    [HttpGet("{id}")]
    public IActionResult Get(string id)
    {
        // Text that does not parse as an ObjectId counts as empty, so it gets a 400 before any
        // filter is built.
        if (id.IsObjectIdEmpty())
        {
            return BadRequest();
        }
        return Ok(new { filter = Builders<Order>.Filter.Eq("_id", id.ToObjectId()).RenderToJsonString() });
    }

    [HttpPost]
    public BsonDocument Create(Order order) => order.ToBsonDocument();

    [HttpPost("changes")]
    public IEnumerable<ChangeModel> Changes(OrderChange change) => new ChangeComparable(change.Before, change.After).Compare();
}
