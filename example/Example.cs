#:project ../src/SearchQuery.csproj
#nullable enable

using System;
using System.Collections.Generic;
using ALBELOR.Sys;

// Prints each line of standard input whose tab-separated values hold every word of the arguments.
SearchQuery query = string.Join(' ', args);
while (Console.ReadLine() is { } line)
{
    if (query.Matches(new Line(line)))
    {
        Console.WriteLine(line);
    }
}

record Line(string Text) : ISearchable
{
    public IEnumerable<string> GetPropertyStrings() => Text.Split('\t');
}
