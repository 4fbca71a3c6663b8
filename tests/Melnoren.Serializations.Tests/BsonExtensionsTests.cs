/*
 * Checks the process-wide BSON setup: snake_case element names, fixed text forms for dates and
 * times, a round trip back to Order, ObjectId parsing, anchored and escaped regex filters, and
 * rendering of filters, sorts and projections, with null definitions giving an empty string.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Driver;

namespace Melnoren.Serializations.Tests;

public class BsonExtensionsTests
{
    [Fact]
    public void UseMelnorenBson_StoresSnakeCaseNamesAndFixedFormats_AndReadsThemBack()
    {
        var document = Order.Sample().ToBsonDocument();

        Assert.Equal("Ann", document["customer_name"]);
        Assert.Equal("2024-01-05", document["order_date"]);
        Assert.Equal("13:07:09", document["pickup_time"]);
        Assert.Equal("2024-01-05 13:07:09", document["created_at"]);
        // Reading the document and writing it again must give the same document, so every fixed
        // text form parses back to the value it came from.
        Assert.Equal(document, BsonSerializer.Deserialize<Order>(document).ToBsonDocument());
    }

    [Fact]
    public void UseMelnorenBson_ReadsNativeDates_AndRefusesOtherDateText()
    {
        var document = Order.Sample().ToBsonDocument();
        // A native BSON date, rather than the fixed text form, is still accepted for created_at.
        document["created_at"] = new BsonDateTime(new DateTime(2020, 2, 3, 4, 5, 6, DateTimeKind.Utc));

        var order = BsonSerializer.Deserialize<Order>(document);
        // The stored 04:05:06 UTC comes back as local time, 12:05:06 in the UTC+8 zone set at
        // start-up, and is written again in the fixed text form.
        Assert.Equal(new DateTime(2020, 2, 3, 12, 5, 6), order.CreatedAt);
        Assert.Equal("2020-02-03 12:05:06", order.ToBsonDocument()["created_at"]);

        // Date text in any other layout is not accepted and makes deserialization throw.
        document["order_date"] = "2024/01/05";
        Assert.Throws<FormatException>(() => BsonSerializer.Deserialize<Order>(document));
    }

    [Fact]
    public void ToObjectId_ParsesValidIds_AndGivesEmptyForMalformedOnes()
    {
        Assert.Equal(ObjectId.Parse("65a1b2c3d4e5f60718293a4b"), "65a1b2c3d4e5f60718293a4b".ToObjectId());
        Assert.False("65a1b2c3d4e5f60718293a4b".IsObjectIdEmpty());
        Assert.Equal(ObjectId.Empty, "not-an-id".ToObjectId());
        Assert.True("not-an-id".IsObjectIdEmpty());
    }

    [Fact]
    public void RegexFilters_AnchorTheValue_AndEscapeRegexCharacters()
    {
        var filter = Builders<Order>.Filter;

        // The value is regex-escaped, so the dot in "a.b" matches only a literal dot; StartWith
        // anchors with ^, EndWith with $, and Contains adds no anchor.
        Assert.Equal("{ \"customer_name\" : /^a\\.b/ }", filter.StartWith("customer_name", "a.b").RenderToJsonString());
        Assert.Equal("{ \"customer_name\" : /^An/ }", filter.StartWith(x => x.CustomerName!, "An").RenderToJsonString());
        Assert.Equal("{ \"customer_name\" : /a\\+\\(b\\)$/ }", filter.EndWith("customer_name", "a+(b)").RenderToJsonString());
        Assert.Equal("{ \"customer_name\" : /nn$/ }", filter.EndWith(x => x.CustomerName!, "nn").RenderToJsonString());
        Assert.Equal("{ \"customer_name\" : /a\\*/ }", filter.Contains("customer_name", "a*").RenderToJsonString());
        Assert.Equal("{ \"customer_name\" : /n/ }", filter.Contains(x => x.CustomerName!, "n").RenderToJsonString());
    }

    [Fact]
    public void RenderToJsonString_UsesConventionAndDateSerializers_AndGivesEmptyForNull()
    {
        var filter = Builders<Order>.Filter.Eq(x => x.OrderDate, new DateOnly(2024, 1, 5))
            & Builders<Order>.Filter.Gte(x => x.PickupTime, new TimeOnly(13, 7, 9));
        var sort = Builders<Order>.Sort.Descending(x => x.CreatedAt);

        Assert.Equal("{ \"order_date\" : \"2024-01-05\", \"pickup_time\" : { \"$gte\" : \"13:07:09\" } }", filter.RenderToJsonString());
        Assert.Equal("{ \"created_at\" : -1 }", sort.RenderToJsonString());
        // A null definition renders as an empty string instead of throwing.
        Assert.Equal("", ((FilterDefinition<Order>)null!).RenderToJsonString());
        Assert.Equal("", ((SortDefinition<Order>)null!).RenderToJsonString());
        Assert.Equal("", ((ProjectionDefinition<Order>)null!).RenderToJsonString());
    }

    [Fact]
    public void RenderToJsonString_RendersProjections()
    {
        var projection = Builders<Order>.Projection;

        Assert.Equal("{ \"customer_name\" : 1 }", projection.Include(x => x.CustomerName).RenderToJsonString());
        Assert.Equal("{ \"_id\" : 0 }", projection.Exclude("_id").RenderToJsonString());
    }
}
