/*
 * Turns free text into space-separated search terms and tests whether a set of property strings
 * contains every term. Each Matches overload collects the strings, from an ISearchable, a selector
 * delegate or a plain sequence, and hands them to the sequence overload, which does the work.
 * Comparison is culture-aware: it uses the invariant culture and ignores case and diacritics
 * unless the caller says otherwise.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ALBELOR.Sys;

public interface ISearchable
{
    IEnumerable<string> GetPropertyStrings();
}

public class SearchQuery
{
    public static SearchQuery Empty { get; } = new();

    public bool IsEmpty { get; }

    public string Query { get; }

    public string[] Parts { get; }

    private SearchQuery()
    {
        IsEmpty = true;
        Query = string.Empty;
        Parts = [];
    }

    private SearchQuery(string query)
    {
        Query = query;
        // Splits only on the space character, so "red  car" gives ["red","car"], while tabs stay
        // inside a term.
        Parts = query.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    }

    public static SearchQuery FromString(string query)
    {
        // Blank input, including null, becomes the shared Empty instance, which is the only route
        // to IsEmpty being true.
        if (string.IsNullOrWhiteSpace(query))
        {
            return Empty;
        }
        return new(query);
    }

    #region Matches

    public bool Matches(ISearchable? obj) =>
        Matches(obj?.GetPropertyStrings(), (CultureInfo?)null, null);

    public bool Matches(ISearchable? obj, CompareOptions? compareOptions = null) =>
        Matches(obj?.GetPropertyStrings(), (CultureInfo?)null, compareOptions);

    public bool Matches(ISearchable? obj, CultureInfo? culture = null, CompareOptions? compareOptions = null) =>
        Matches(obj?.GetPropertyStrings(), culture, compareOptions);

    public bool Matches<T>(T? obj, Func<T?, IEnumerable<string>?> getPropertyStrings) =>
        Matches(getPropertyStrings(obj), (CultureInfo?)null, null);

    public bool Matches<T>(T? obj, Func<T?, IEnumerable<string>?> getPropertyStrings, CompareOptions? compareOptions = null) =>
        Matches(getPropertyStrings(obj), (CultureInfo?)null, compareOptions);

    public bool Matches<T>(T? obj, Func<T?, IEnumerable<string>?> getPropertyStrings, CultureInfo? culture = null, CompareOptions? compareOptions = null) =>
        Matches(getPropertyStrings(obj), culture, compareOptions);


    public bool Matches(IEnumerable<string>? propertyStrings) =>
        Matches(propertyStrings, (CultureInfo?)null, null);

    public bool Matches(IEnumerable<string>? propertyStrings, CompareOptions compareOptions) =>
        Matches(propertyStrings, (CultureInfo?)null, compareOptions);

    public bool Matches(IEnumerable<string>? propertyStrings, CultureInfo? culture = null, CompareOptions? compareOptions = null)
    {
        if (propertyStrings is null) return false;
        // An empty query matches any non-null sequence, even one with no strings.
        if (IsEmpty) return true;

        // Materialised once because it is scanned again for every term.
        var strings = propertyStrings.Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();

        // Each term may match a different string: "red car" matches ["Red bike","old car"].
        return Parts.All(p => strings.Any(s => CustomContains(s, p, culture, compareOptions)));
    }

    #endregion

    /// <summary>
    /// By default "cafe" finds "Café". Terms are never empty, since the split discards them.
    /// </summary>
    private static bool CustomContains(string source, string value, CultureInfo? culture = null, CompareOptions? compareOptions = null) =>
        (culture ?? CultureInfo.InvariantCulture).CompareInfo.IndexOf(source, value, compareOptions ?? CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) != -1;

    /// <summary>
    /// Null or whitespace strings convert to Empty.
    /// </summary>
    public static implicit operator SearchQuery(string query) => FromString(query);
}
