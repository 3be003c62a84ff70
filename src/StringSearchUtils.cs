/*
 * Extension that reports whether a string contains any of several substrings under a chosen
 * comparison.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

internal static class StringSearchUtils
{
    public static bool ContainsAny([NotNull] this string value, StringComparison comparisonType, params string[] compareValues)
    {
        ArgumentNullException.ThrowIfNull(value);
        // Null entries are skipped, and an empty array returns false.
        return compareValues.Any(compareValue => compareValue is not null && value.Contains(compareValue, comparisonType));
    }
}
