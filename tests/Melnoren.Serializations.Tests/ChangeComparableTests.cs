/*
 * Checks that ChangeComparable reports one entry per changed path, nested paths dot-joined in
 * camelCase, each old and new value wrapped in a value field, and no entries for equal orders.
 */
using Melnoren.Serializations.Changes;

namespace Melnoren.Serializations.Tests;

public class ChangeComparableTests
{
    [Fact]
    public void Compare_ListsEachChangedPathWithWrappedOldAndNewValues()
    {
        var before = Order.Sample();
        before.CustomerName = null;
        before.Address = new Address { City = "Taipei" };
        var after = Order.Sample();
        after.CustomerName = "Bob";
        after.Address = new Address { City = "Tainan" };
        after.Tags.Add("b");

        var changes = new ChangeComparable(before, after).Compare();

        // The assertion fixes this order of paths; a null old name is kept as value null, and the
        // tag change is reported as the whole list rather than per item.
        Assert.Equal(new[]
        {
            "address.city { \"value\" : \"Taipei\" } { \"value\" : \"Tainan\" }",
            "tags { \"value\" : [\"a\"] } { \"value\" : [\"a\", \"b\"] }",
            "customerName { \"value\" : null } { \"value\" : \"Bob\" }",
        }, changes.Select(x => $"{x.Path} {x.PrevState} {x.CurState}"));
    }

    [Fact]
    public void Compare_GivesNoChangeForEqualObjects()
    {
        Assert.Empty(new ChangeComparable(Order.Sample(), Order.Sample()).Compare());
    }
}
