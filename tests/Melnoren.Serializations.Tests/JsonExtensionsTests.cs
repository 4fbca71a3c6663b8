/*
 * Checks the JSON setup on services, MVC options and Newtonsoft options: camelCase names, ObjectId
 * as hex text, fixed date and time forms, BsonDocument as extended JSON, and binding that takes
 * only the fixed formats.
 */
using Microsoft.AspNetCore.Mvc;

using MongoDB.Bson;

using Newtonsoft.Json;

using System.ComponentModel;

namespace Melnoren.Serializations.Tests;

public class JsonExtensionsTests
{
    /// <summary>
    /// The expected output of Order.Sample, left open so each test can append or close it; the null
    /// Address and Extra are absent, so null members are not written.
    /// </summary>
    private const string SampleJson = "{\"id\":\"65a1b2c3d4e5f60718293a4b\",\"customerName\":\"Ann\",\"orderDate\":\"2024-01-05\","
        + "\"pickupTime\":\"13:07:09\",\"createdAt\":\"2024-01-05 13:07:09\",\"tags\":[\"a\"]";

    [Fact]
    public void UseMelnorenJson_OnServices_WritesAndReadsTheFixedForms()
    {
        var order = Order.Sample();
        order.Extra = new BsonDocument("n", 1);

        var json = JsonConvert.SerializeObject(order);

        // Extra is embedded as the document's canonical extended JSON text, with $numberInt for
        // the int.
        Assert.Equal(SampleJson + ",\"extra\":{ \"n\" : { \"$numberInt\" : \"1\" } }}", json);
        var back = JsonConvert.DeserializeObject<Order>(SampleJson + "}");
        Assert.Equal(SampleJson + "}", JsonConvert.SerializeObject(back));
    }

    [Fact]
    public void UseMelnorenJson_OnServices_ReadsMalformedIdsAsEmpty_AndRefusesOtherDateForms()
    {
        // A malformed id reads as ObjectId.Empty rather than failing, while a slash date or an ISO
        // date-time with T throws FormatException.
        Assert.Equal(ObjectId.Empty, JsonConvert.DeserializeObject<Order>("{\"id\":\"bad\"}")!.Id);
        Assert.Throws<FormatException>(() => JsonConvert.DeserializeObject<Order>("{\"orderDate\":\"2024/01/05\"}"));
        Assert.Throws<FormatException>(() => JsonConvert.DeserializeObject<Order>("{\"createdAt\":\"2024-01-05T13:07:09\"}"));
    }

    [Fact]
    public void UseMelnorenJson_OnMvcOptions_MakesBindingTakeOnlyTheFixedFormats()
    {
        // The converters take effect through TypeDescriptor for the whole process, so the test
        // looks them up there rather than on the options object.
        new MvcOptions().UseMelnorenJson();

        var date = TypeDescriptor.GetConverter(typeof(DateOnly));
        var time = TypeDescriptor.GetConverter(typeof(TimeOnly));
        Assert.True(date.CanConvertFrom(typeof(string)));
        Assert.Equal(new DateOnly(2024, 1, 5), date.ConvertFrom("2024-01-05"));
        Assert.Equal(new TimeOnly(13, 7, 9), time.ConvertFrom("13:07:09"));
        Assert.Throws<FormatException>(() => date.ConvertFrom("01/05/2024"));
        Assert.Throws<FormatException>(() => time.ConvertFrom("1:07 PM"));
    }

    [Fact]
    public void UseMelnorenJson_OnNewtonsoftOptions_AppliesTheSharedSettings()
    {
        var options = new MvcNewtonsoftJsonOptions();

        options.UseMelnorenJson();

        var writer = new StringWriter();
        JsonSerializer.Create(options.SerializerSettings).Serialize(writer, Order.Sample());
        Assert.Equal(SampleJson + "}", writer.ToString());
    }
}
