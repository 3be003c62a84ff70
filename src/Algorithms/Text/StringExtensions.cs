using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Substantive.Algorithms.Text;

/// <summary>
/// Provides extension methods for string manipulation.
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// Wraps occurrences of a search string within the source string with specified prefix and suffix strings.
    /// </summary>
    /// <param name="source">The source string to search within.</param>
    /// <param name="searchString">The substring to wrap.</param>
    /// <param name="prefix">The string to add before each occurrence.</param>
    /// <param name="suffix">The string to add after each occurrence.</param>
    /// <param name="comparisonType">The string comparison type to use for matching. Default is Ordinal.</param>
    /// <returns>The modified string with wrapped occurrences.</returns>
    public static string Surround(this string? source, string searchString, string prefix, string suffix, StringComparison comparisonType = StringComparison.Ordinal)
    {
        // Handle null/empty source
        if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(searchString))
        {
            // Returns the input unchanged, so a null source comes back as null despite the
            // non-nullable return type, and an empty search string is never treated as matching
            // everywhere.
            return source!;
        }
        else if (comparisonType == StringComparison.InvariantCultureIgnoreCase)
        {
            // The search text is escaped so characters such as '.' or '*' match literally instead
            // of acting as regex syntax.
            var pattern = Regex.Escape(searchString);
            // The replacement is built from match.Value, so each occurrence keeps its own casing;
            // "ABC" wrapped with "[" and "]" stays "[ABC]" even when "abc" was searched.
            return Regex.Replace(
                source,
                pattern,
                match => prefix + match.Value + suffix,
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
                RegexUtils.DefaultRegexTimeout);
        }
        else if (comparisonType == StringComparison.CurrentCultureIgnoreCase || 
                 comparisonType == StringComparison.OrdinalIgnoreCase)
        {
            // Ordinal and current-culture ignore-case both go through the same regex path, which
            // has no CultureInvariant option and so follows the regex engine's case rules rather
            // than string comparison rules.
            var pattern = Regex.Escape(searchString);
            // A match that runs past the 100 ms timeout throws RegexMatchTimeoutException instead
            // of returning a partial result.
            return Regex.Replace(
                source,
                pattern,
                match => prefix + match.Value + suffix,
                RegexOptions.IgnoreCase,
                RegexUtils.DefaultRegexTimeout);
        }
        else
        {
            // Use string.Replace with custom comparison
            return source.Replace(searchString, prefix + searchString + suffix, comparisonType);
        }
    }

    /// <summary>
    /// Prepends a specified prefix string before all occurrences of a search string within the source string.
    /// </summary>
    /// <param name="source">The string representing the source on which to perform the operation.</param>
    /// <param name="searchString">The string representing the substring that will have a prefix added before it.</param>
    /// <param name="prefix">The string representing the prefix to insert before each occurrence of the search string.</param>
    /// <param name="comparisonType">The string comparison type to use for matching. Default is Ordinal.</param>
    /// <returns>A new string with the prefix added before each occurrence of the search string.</returns>
    public static string Prepend(this string? source, string searchString, string prefix, StringComparison comparisonType = StringComparison.Ordinal)
    {
        // Handle null/empty inputs
        if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(searchString) || string.IsNullOrEmpty(prefix))
        {
            // An empty prefix would change nothing, so the source is returned as is; a null source
            // comes back as null.
            return source!;
        }
        else if (comparisonType == StringComparison.InvariantCultureIgnoreCase)
        {
            // Escaping keeps regex metacharacters in the search text literal.
            var pattern = Regex.Escape(searchString);
            // The prefix is placed before match.Value, so the original casing of each occurrence
            // is kept.
            return Regex.Replace(
                source,
                pattern,
                match => prefix + match.Value,
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
                RegexUtils.DefaultRegexTimeout);
        }
        else if (comparisonType == StringComparison.CurrentCultureIgnoreCase || 
                 comparisonType == StringComparison.OrdinalIgnoreCase)
        {
            // Same regex path as the invariant case, without CultureInvariant.
            var pattern = Regex.Escape(searchString);
            return Regex.Replace(
                source,
                pattern,
                match => prefix + match.Value,
                RegexOptions.IgnoreCase,
                RegexUtils.DefaultRegexTimeout);
        }
        else
        {
            // Use string.Replace with custom comparison
            return source.Replace(searchString, prefix + searchString, comparisonType);
        }
    }

    /// <summary>
    /// Appends a specified suffix string after all occurrences of a search string within the source string.
    /// </summary>
    /// <param name="source">The string representing the source on which to perform the operation.</param>
    /// <param name="searchString">The string representing the substring that will have a suffix added after it.</param>
    /// <param name="suffix">The string representing the suffix to insert after each occurrence of the search string.</param>
    /// <param name="comparisonType">The string comparison type to use for matching. Default is Ordinal.</param>
    /// <returns>A new string with the suffix added after each occurrence of the search string.</returns>
    public static string Append(this string? source, string searchString, string suffix, StringComparison comparisonType = StringComparison.Ordinal)
    {
        // Handle null/empty inputs
        if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(searchString) || string.IsNullOrEmpty(suffix))
        {
            // An empty suffix would change nothing, so the source is returned as is; a null source
            // comes back as null.
            return source!;
        }
        else if (comparisonType == StringComparison.InvariantCultureIgnoreCase)
        {
            // Escaping keeps regex metacharacters in the search text literal.
            var pattern = Regex.Escape(searchString);
            // The suffix is placed after match.Value, so the original casing of each occurrence is
            // kept.
            return Regex.Replace(
                source,
                pattern,
                match => match.Value + suffix,
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
                RegexUtils.DefaultRegexTimeout);
        }
        else if (comparisonType == StringComparison.CurrentCultureIgnoreCase || 
                 comparisonType == StringComparison.OrdinalIgnoreCase)
        {
            // Same regex path as the invariant case, without CultureInvariant.
            var pattern = Regex.Escape(searchString);
            return Regex.Replace(
                source,
                pattern,
                match => match.Value + suffix,
                RegexOptions.IgnoreCase,
                RegexUtils.DefaultRegexTimeout);
        }
        else
        {
            // Use string.Replace with custom comparison
            return source.Replace(searchString, searchString + suffix, comparisonType);
        }
    }

    /// <summary>
    /// Truncates a string to a maximum length, optionally breaking on word boundaries
    /// and appending a suffix like ellipsis.
    /// </summary>
    /// <param name="source">The source string to truncate.</param>
    /// <param name="maxLength">The maximum length of the resulting string, including suffix.</param>
    /// <param name="breakword">When true, truncation will occur on a word boundary.</param>
    /// <param name="suffix">The suffix to append if truncation occurs. Defaults to ellipsis (…).</param>
    /// <returns>The truncated string with suffix if needed, or the original string if within max length.</returns>
    /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when maxLength is negative.</exception>
    /// <remarks>
    /// This method truncates strings to a specified maximum length. By default, the suffix
    /// "…" (Unicode ellipsis) is applied when truncation occurs. The truncation point is
    /// adjusted so the final string (including suffix) does not exceed maxLength.
    /// 
    /// When breakword is false, truncation occurs at exactly maxLength - suffix.Length.
    /// When breakword is true, truncation occurs at the last space within the allowed range,
    /// preventing word fragmentation.
    /// 
    /// The maxLength parameter represents the total length, including the suffix.
    /// For example, "Hello World" truncated to maxLength 9 with breakword enabled and the default suffix
    /// produces "Hello…" (5 characters + 1 ellipsis = 6 total).
    /// </remarks>
    public static string Truncate(this string? source, int maxLength, bool breakword = false, string suffix = "…")
    {
        ArgumentNullException.ThrowIfNull(source);

        if (maxLength < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(maxLength), "Maximum length must be non-negative.");
        }

        // After the null check this only catches the empty string.
        if (string.IsNullOrEmpty(source))
        {
            return string.Empty;
        }

        // A string that already fits is returned without the suffix.
        if (source.Length <= maxLength)
        {
            return source;
        }

        // Room left for text once the suffix is counted; with maxLength 9 and "…" that is 8.
        int cutoff = maxLength - suffix.Length;

        // When the suffix alone fills or exceeds maxLength, only the suffix is returned, so the
        // result can be longer than maxLength; with maxLength 2 and suffix "..." the result is
        // "...".
        if (cutoff <= 0)
        {
            return suffix.Length > 0 ? suffix : string.Empty;
        }

        int breakIndex;
        
        if (breakword)
        {
            // Searches backward from index cutoff, so a space sitting exactly at the cutoff
            // counts. For "Hello World" with cutoff 8, the space at 5 gives "Hello…".
            int lastSpace = source.LastIndexOf(' ', cutoff);
            // With no space in range, the word is cut at the plain cutoff.
            breakIndex = lastSpace > -1 ? lastSpace : cutoff;
        }
        else
        {
            breakIndex = cutoff;
        }

        // The space at breakIndex is dropped, because the span ends just before it.
        return string.Concat(source.AsSpan(0, breakIndex), suffix.AsSpan());
    }

    /// <summary>
    /// Converts a string to title case.
    /// </summary>
    /// <param name="source">The source string to convert.</param>
    /// <returns>The title cased string.</returns>
    /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
    /// <remarks>
    /// This method converts the first letter of each word to uppercase and the rest
    /// to lowercase. It uses the invariant culture's TextInfo for conversion.
    /// </remarks>
    public static string ToTitleCase(string? source)
    {
        ArgumentNullException.ThrowIfNull(source);

        // Lowering everything first matters because TextInfo.ToTitleCase leaves all-uppercase
        // words as they are; without it "HELLO" would stay "HELLO".
        var textInfo = CultureInfo.InvariantCulture.TextInfo;
        return textInfo.ToTitleCase(source.ToLower(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts a string to camel case format.
    /// </summary>
    /// <param name="source">The source string to convert.</param>
    /// <returns>The camel cased string.</returns>
    /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
    /// <remarks>
    /// This method converts a string to camel case, where the first word is lowercase
    /// and subsequent words are title cased (first letter uppercase, rest lowercase).
    /// Words are separated by spaces, hyphens, or underscores.
    /// </remarks>
    public static string ToCamelCase(string? source)
    {
        ArgumentNullException.ThrowIfNull(source);

        // RemoveEmptyEntries means runs of separators such as "a--b" produce no empty words, so
        // word[0] below always exists.
        string[] words = source.Split([' ', '-', '_'], StringSplitOptions.RemoveEmptyEntries);
        
        if (words.Length == 0)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();
        
        // First word is lowercase
        sb.Append(words[0].ToLower(CultureInfo.InvariantCulture));

        // Subsequent words are title cased
        for (int i = 1; i < words.Length; i++)
        {
            string word = words[i];
            sb.Append(char.ToUpper(word[0], CultureInfo.InvariantCulture));
            // A single-letter word gives an empty Substring here, which is allowed.
            sb.Append(word.Substring(1).ToLower(CultureInfo.InvariantCulture));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Replaces placeholders in a template string with values from a dictionary.
    /// </summary>
    /// <param name="template">The template string containing placeholders in {{key}} format.</param>
    /// <param name="values">Dictionary containing key-value pairs for replacement.</param>
    /// <returns>The template string with all matched placeholders replaced.</returns>
    /// <exception cref="ArgumentException">Thrown when template is null or empty.</exception>
    /// <exception cref="ArgumentNullException">Thrown when values dictionary is null.</exception>
    public static string ReplacePlaceholders(string template, Dictionary<string, string> values)
    {
        if (string.IsNullOrEmpty(template))
        {
            throw new ArgumentException("Template cannot be null or empty.", nameof(template));
        }
        
        if (values == null)
        {
            throw new ArgumentNullException(nameof(values), "Values dictionary cannot be null.");
        }

        // Iterate through dictionary and replace each {{key}} with corresponding value
        foreach (var kvp in values)
        {
            // Only the key is escaped. Braces next to a non-number are read as literal text by the
            // regex, so "{{name}}" matches those exact characters.
            string pattern = @"{{" + Regex.Escape(kvp.Key) + @"}}";
            // The value is returned by an evaluator, so "$1" or "$$" inside a value is copied as is.
            // Replacements run one after another, so a value containing "{{otherKey}}" can be
            // replaced by a later entry.
            template = Regex.Replace(template, pattern, _ => kvp.Value);
        }

        return template;
    }

    /// <summary>
    /// Extracts placeholder keys from a template string.
    /// </summary>
    /// <param name="template">The template string to scan for placeholders.</param>
    /// <returns>A list of unique placeholder keys found in the template.</returns>
    /// <exception cref="ArgumentException">Thrown when template is null or empty.</exception>
    public static List<string> ExtractPlaceholders(string template)
    {
        // Handle null/empty template
        if (string.IsNullOrEmpty(template))
        {
            throw new ArgumentException("Template cannot be null or empty.", nameof(template));
        }

        MatchCollection matches = Regex.Matches(template, @"\{\{(\w+)\}\}");
        // Keys that differ only in case are merged. The first spelling seen is the one kept, and
        // list order follows the HashSet's order.
        var uniqueKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        
        foreach (Match match in matches)
        {
            // The pattern has one capture group, so this condition always holds for a successful
            // match.
            if (match.Groups.Count > 1)
            {
                uniqueKeys.Add(match.Groups[1].Value);
            }
        }

        return new List<string>(uniqueKeys);
    }

    /// <summary>
    /// Sorts a list of strings by their length in ascending order.
    /// </summary>
    /// <param name="source">The list of strings to sort.</param>
    /// <returns>A new sorted list where strings are ordered by length ascending.</returns>
    /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
    public static List<string> SortByLength(this List<string> source)
    {
        // Handle null source
        ArgumentNullException.ThrowIfNull(source);

        // Use LINQ OrderBy to sort by string length
        return source.OrderBy(s => s.Length).ToList();
    }
}
