/*
 * Checks UriUtils: a query string built from an object, with one pair per collection item and
 * dotted names for nested members; a relative URI that keeps its query and gains a leading slash;
 * and escaping of an SMS body.
 */
namespace Jalnovik.Blazor.WebEmbedded.Tests;

public class UriUtilsTests
{
    [Fact]
    public void QueryObjectGivesOnePairPerCollectionItem()
    {
        var query = new { Tags = new[] { "a", "b" }, Ids = new List<int> { 1, 2 }, Paging = new { Size = 20 } }.ToQueryString();

        Assert.Equal("Tags=a&Tags=b&Ids=1&Ids=2&Paging.Size=20", query);
    }

    [Fact]
    public void RelativeUriKeepsTheQueryItAlreadyCarries()
    {
        Assert.Equal("/users?page=2&size=20", "users?page=2".CreateRelativeUri(new { size = 20 }).ToString());
    }

    [Fact]
    public void SmsBodyIsEscaped()
    {
        Assert.Equal("sms:123;?&body=Tom%20%26%20Jerry%20%231%20100%25", UriUtils.CreateSmsUri("Tom & Jerry #1 100%", "123"));
    }
}
