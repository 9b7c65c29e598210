/*
 * Checks SearchQuery with xUnit facts: how text becomes parts, how a query matches an ISearchable,
 * a selector's strings or a plain list, and how culture and compare options change matching.
 */
#nullable enable

using System.Collections.Generic;
using System.Globalization;
using ALBELOR.Sys;
using Xunit;

namespace ALBELOR.Sys.Tests;

public class SearchQueryTests
{
    /// <summary>
    /// Wraps fixed strings so Matches can be tried on an ISearchable.
    /// </summary>
    private sealed record Item(params string[] Values) : ISearchable
    {
        public IEnumerable<string> GetPropertyStrings() => Values;
    }

    [Fact]
    public void MakesQueryFromText()
    {
        // Only spaces split the text, so the tab stays inside the second part and runs of spaces
        // add no empty parts.
        Assert.Equal(["a", "b\tc"], SearchQuery.FromString("  a   b\tc ").Parts);
        SearchQuery implicitQuery = "x y";
        Assert.Equal(["x", "y"], implicitQuery.Parts);
        Assert.Same(SearchQuery.Empty, SearchQuery.FromString(null!));
        Assert.Same(SearchQuery.Empty, SearchQuery.FromString(" \t "));
        Assert.True(SearchQuery.Empty.IsEmpty);
    }

    [Fact]
    public void MatchesSearchable()
    {
        SearchQuery query = "red";
        Assert.True(query.Matches(new Item("Red apple")));
        Assert.False(query.Matches(new Item("Green pear")));
        Assert.False(query.Matches((ISearchable?)null));
    }

    [Fact]
    public void MatchesThroughSelector()
    {
        SearchQuery query = "pear";
        Assert.True(query.Matches(42, n => ["pear", n.ToString()]));
        Assert.False(query.Matches(42, n => [n.ToString()]));
    }

    [Fact]
    public void MatchesList()
    {
        SearchQuery query = "app red";
        // Each word may match inside a different value, and case is ignored.
        Assert.True(query.Matches(["big Red", "apple"]));
        Assert.False(query.Matches(["apple", "green"]));
    }

    [Fact]
    public void ListRules()
    {
        Assert.True(SearchQuery.FromString("b a").Matches(["xa", "bx"]));
        Assert.True(SearchQuery.FromString("a").Matches([null!, " ", "a"]));
        // The lone tab becomes its own part, yet a tab value does not satisfy it.
        Assert.False(SearchQuery.FromString("a \t").Matches(["a", "\t"]));
        // A null list fails even for the empty query, while any non-null list, even empty, passes.
        Assert.False(SearchQuery.Empty.Matches((IEnumerable<string>?)null));
        Assert.True(SearchQuery.Empty.Matches(["x"]));
        Assert.True(SearchQuery.Empty.Matches([]));
    }

    [Fact]
    public void CultureAndCompareOptions()
    {
        SearchQuery cafe = "cafe";
        Assert.True(cafe.Matches(["Café"]));
        // By default the accent is ignored, but CompareOptions.None makes it count.
        Assert.False(cafe.Matches(["Café"], CompareOptions.None));
        SearchQuery i = "i";
        Assert.True(i.Matches(["ISTANBUL"]));
        // Under tr-TR, "i" does not match capital "I", since Turkish pairs i with a dotted
        // capital.
        Assert.False(i.Matches(["ISTANBUL"], new CultureInfo("tr-TR")));
    }
}
