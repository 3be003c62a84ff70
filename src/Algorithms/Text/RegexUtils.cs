namespace Substantive.Algorithms.Text;

using System.Text;
using System.Text.RegularExpressions;
using Substantive.CommandLines.AutoResearch;
using static System.Text.RegularExpressions.RegexOptions;

public static partial class RegexUtils
{
  /// <summary>
  /// Used by every overload that takes a pattern string; a match running longer throws
  /// RegexMatchTimeoutException. Overloads taking a Regex use that object's own timeout.
  /// </summary>
  public static readonly TimeSpan DefaultRegexTimeout = TimeSpan.FromMilliseconds(100);

  /// <summary>
  /// Determines whether the string contains any matches to the pattern.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regexPattern">Pattern to look for.</param>
  /// <param name="escapePattern">Indicates whether regexPattern should be escaped.</param>
  /// <param name="regexOptions">Modifiers to the regex</param>
  /// <returns>True if the source contains a match for the pattern.</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when regexPattern is null.</exception>
  public static bool IsMatch(this string source, [System.Diagnostics.CodeAnalysis.StringSyntax("Regex")]string regexPattern, bool escapePattern = false, RegexOptions regexOptions = RegexOptions.None)
  {
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(regexPattern);
    
    // With escapePattern the pattern is literal: "a.b" then matches only "a.b", not "axb".
    if (escapePattern)
    {
      regexPattern = Regex.Escape(regexPattern);
    }

    return Regex.IsMatch(source, regexPattern, regexOptions, DefaultRegexTimeout);
  }

  /// <summary>
  /// Determines whether the string contains any matches to the already compiled regex.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regex">regex object</param>
  /// <returns>True if the source contains a match for the regex.</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when regex is null.</exception>
  public static bool IsMatch(this string source, Regex regex)
  {
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(regex);

    // The regex's own options and timeout apply; nothing from this class is added.
    return regex.IsMatch(source);
  }

  /// <summary>
  /// Retrieves a collection of all matching occurrences from source within pattern.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regexPattern">Pattern to look for.</param>
  /// <param name="escapePattern">Indicates whether regexPattern should be escaped.</param>
  /// <param name="regexOptions">Modifiers to the regex</param>
  /// <returns>A collection with all found matches of regexPattern in source.</returns>
  /// <exception cref="ArgumentNullException">Thrown when regexPattern is null.</exception>
  public static ICollection<string> FindMatches(this string source, [System.Diagnostics.CodeAnalysis.StringSyntax("Regex")]string regexPattern, bool escapePattern = false, RegexOptions regexOptions = RegexOptions.None)
  {
    // A null, empty or whitespace source returns an empty collection before regexPattern is
    // checked, so a null pattern throws only for non-blank input.
    if (string.IsNullOrWhiteSpace(source))
    {
      return [];
    }

    ArgumentNullException.ThrowIfNull(regexPattern);

    if (escapePattern)
    {
      regexPattern = Regex.Escape(regexPattern);
    }

    IEnumerable<Match> matchList = Regex.Matches(source, regexPattern, regexOptions, DefaultRegexTimeout)
                             .Where(i => i.Success);

    List<string> valueMatchList = [];

    // Matching is lazy and runs in this loop, so a timeout is thrown here.
    foreach (Match match in matchList)
    {
      valueMatchList.Add(match.Value);
    }

    return valueMatchList;
  }

  /// <summary>
  /// Retrieves a collection of all matching occurrences from source within regex.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regex">Already compiled regex object.</param>
  /// <returns>A collection with all found matches using regex in source.</returns>
  /// <exception cref="ArgumentNullException">Thrown when regex is null.</exception>
  public static ICollection<string> FindMatches(this string source, Regex regex)
  {
    // Same early return as the pattern overload: a blank source gives an empty collection without
    // checking regex for null.
    if (string.IsNullOrWhiteSpace(source))
    {
      return [];
    }

    ArgumentNullException.ThrowIfNull(regex);

    IEnumerable<Match> matchList = regex.Matches(source).Where(i => i.Success);

    List<string> valueMatchList = [];

    foreach (Match match in matchList)
    {
      valueMatchList.Add(match.Value);
    }

    return valueMatchList;
  }

  /// <summary>
  /// Counts the number of occurrences of regexPattern within source.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regexPattern">Pattern to look for.</param>
  /// <param name="escapePattern">Indicates whether regexPattern should be escaped.</param>
  /// <param name="regexOptions">Modifiers to the regex</param>
  /// <returns>The number of occurrences of regexPattern found within source.</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when regexPattern is null.</exception>
  public static int CountMatches(this string source, [System.Diagnostics.CodeAnalysis.StringSyntax("Regex")]string regexPattern, bool escapePattern = false, RegexOptions regexOptions = RegexOptions.None)
  {
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(regexPattern);
    
    if (escapePattern)
    {
      regexPattern = Regex.Escape(regexPattern);
    }

    // Matches do not overlap and empty matches count: "aa" in "aaa" gives 1, and "a*" in "bb"
    // gives 3.
    return Regex.Matches(source, regexPattern, regexOptions, DefaultRegexTimeout)
                       .Where(i => i.Success)
                       .Count();
  }

  /// <summary>
  /// Counts the number of occurrences of regex within source.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regex">Already compiled regex object.</param>
  /// <returns>The number of occurrences of regex found within source.</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when regex is null.</exception>
  public static int CountMatches(this string source, Regex regex)
  {
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(regex);

    return regex.Matches(source)
                       .Where(i => i.Success)
                       .Count();
  }

  /// <summary>
  /// Replaces occurrences of regexPattern within source, with replacement.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regexPattern">Pattern to look for.</param>
  /// <param name="replacement">Replacement string.</param>
  /// <param name="escapePattern">Indicates whether regexPattern should be escaped.</param>
  /// <param name="regexOptions">Modifiers to the regex</param>
  /// <returns>With all occurrences of regexPattern replaced by replacement.</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when regexPattern is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when replacement is null.</exception>
  public static string ReplaceMatches(this string source, [System.Diagnostics.CodeAnalysis.StringSyntax("Regex")]string regexPattern, string replacement, bool escapePattern = false, RegexOptions regexOptions = RegexOptions.None)
  {
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(regexPattern);
    ArgumentNullException.ThrowIfNull(replacement);
    
    if (escapePattern)
    {
      regexPattern = Regex.Escape(regexPattern);
    }

    // Escaping covers only the pattern; "$1" or "$$" in replacement are still read as
    // substitutions.
    return Regex.Replace(source, regexPattern, replacement, regexOptions, DefaultRegexTimeout);
  }

  /// <summary>
  /// Replaces occurrences of regex within source, with replacement.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regex">Already compiled regex object.</param>
  /// <param name="replacement">Replacement string.</param>
  /// <returns>With all occurrences of regex replaced by replacement.</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when regex is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when replacement is null.</exception>
  public static string ReplaceMatches(this string source, Regex regex, string replacement)
  {
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(regex);
    ArgumentNullException.ThrowIfNull(replacement);

    return regex.Replace(source, replacement);
  }

  /// <summary>
  /// Splits source by the matches of regexPattern.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regexPattern">Pattern to look for.</param>
  /// <param name="escapePattern">Indicates whether regexPattern should be escaped.</param>
  /// <param name="regexOptions">Modifiers to the regex</param>
  /// <returns>Source separated by the matches of regexPattern</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when regexPattern is null.</exception>
  public static string[] SplitMatch(this string source, [System.Diagnostics.CodeAnalysis.StringSyntax("Regex")]string regexPattern, bool escapePattern = false, RegexOptions regexOptions = RegexOptions.None)
  {
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(regexPattern);

    if (escapePattern)
    {
      regexPattern = Regex.Escape(regexPattern);
    }

    // Adjacent separators give empty entries and captured groups are included: "a,,b" split on ","
    // gives "a", "", "b".
    return Regex.Split(source, regexPattern, regexOptions, DefaultRegexTimeout);
  }

  /// <summary>
  /// Splits source by the matches of regex.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regex">Already compiled regex object.</param>
  /// <returns>Source separated by the matches of regex</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when regex is null.</exception>
  public static string[] SplitMatch(this string source, Regex regex)
  {
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(regex);

    return regex.Split(source);
  }

  /// <summary>
  /// Retrieves a collection of all matching occurrences from source within pattern surrounded by start and end pattern.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="startRegexPattern">Pattern to look for at the start of list.</param>
  /// <param name="endRegexPattern">Pattern to look for at the end of list.</param>
  /// <param name="greedyMatch">Indicates if greedy or lazy matching.</param>
  /// <param name="escapePattern">Indicates whether the start and end patterns should be escaped.</param>
  /// <param name="regexOptions">Modifiers to the regex</param>
  /// <returns>A collection with all found matches of regexPattern in source.</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when startRegexPattern is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when endRegexPattern is null.</exception>
  public static ICollection<string> ExtractSurroundedMatches(this string source, string startRegexPattern, string endRegexPattern, bool greedyMatch = false, bool escapePattern = false, RegexOptions regexOptions = RegexOptions.None)
  {
    ArgumentNullException.ThrowIfNull(source);
    // An empty start or end pattern throws ArgumentException, just as a null one throws
    // ArgumentNullException.
    ArgumentException.ThrowIfNullOrEmpty(startRegexPattern);
    ArgumentException.ThrowIfNullOrEmpty(endRegexPattern);

    if (escapePattern)
    {
      startRegexPattern = Regex.Escape(startRegexPattern);
      endRegexPattern = Regex.Escape(endRegexPattern);
    }

    // Lazy stops at the first end: with start "\[" and end "\]", "[a][b]" yields "a" and "b",
    // while greedy yields "a][b". Without Singleline, '.' does not cross '\n'.
    string matchPattern = greedyMatch ? @"(?<content>.*)" : @"(?<content>.*?)";
    // The parts are joined without grouping, so a top-level '|' in the start or end pattern splits
    // the whole composite.
    string compositePattern = startRegexPattern + matchPattern + endRegexPattern;
    MatchCollection matchList = Regex.Matches(source, compositePattern, regexOptions, DefaultRegexTimeout);
    List<string> valueMatchList = [];
    foreach (Match match in matchList)
    {
      if (match.Groups.Count > 1)
      {
        // Only the text between the delimiters is returned, never the delimiters.
        valueMatchList.Add(match.Groups["content"].Value);
      }
    }

    return valueMatchList;
  }

  /// <summary>
  /// Replaces occurrences of regexPattern within source surrounded by start and end pattern, with replacement.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="startRegexPattern">Pattern to look for at the start of list.</param>
  /// <param name="endRegexPattern">Pattern to look for at the end of list</param>
  /// <param name="replacement">Replacement string.</param>
  /// <param name="greedyMatch">Indicates if greedy or lazy matching.</param>
  /// <param name="escapePattern">Indicates whether the start and end patterns should be escaped.</param>
  /// <param name="regexOptions">Modifiers to the regex</param>
  /// <returns>With all occurrences of regexPattern replaced by replacement.</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when startRegexPattern is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when endRegexPattern is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when replacement is null.</exception>
  public static string ReplaceSurroundedMatches(this string source, string startRegexPattern, string endRegexPattern, string replacement, bool greedyMatch = false, bool escapePattern = false, RegexOptions regexOptions = RegexOptions.None)
  {
    ArgumentNullException.ThrowIfNull(source);
    ArgumentException.ThrowIfNullOrEmpty(startRegexPattern);
    ArgumentException.ThrowIfNullOrEmpty(endRegexPattern);
    ArgumentNullException.ThrowIfNull(replacement);

    if (escapePattern)
    {
      startRegexPattern = Regex.Escape(startRegexPattern);
      endRegexPattern = Regex.Escape(endRegexPattern);
    }

    string matchPattern = greedyMatch ? @"(.*)" : @"(.*?)";
    // Start and end are captured and written back around the replacement, so only the middle
    // changes: start "<b>", end "</b>", replacement "y" turns "<b>x</b>" into "<b>y</b>". The
    // grouping also keeps a '|' inside either pattern contained.
    string compositePattern = $"(?<start>{startRegexPattern}){matchPattern}(?<end>{endRegexPattern})";
    // The evaluator inserts replacement literally, so "$1" is not substituted here, unlike in
    // ReplaceMatches.
    return Regex.Replace(source,
                         compositePattern,
                         (Match match) => match.Groups["start"].Value + replacement + match.Groups["end"].Value,
                         regexOptions,
                         DefaultRegexTimeout);
  }

  /// <summary>
  /// Two or more line breaks in a row; "\r\n" counts as one break because it is tried first.
  /// </summary>
  [GeneratedRegex(@"(\r\n|\r|\n){2,}", Multiline, 100)]
  public static partial Regex MultipleBlankLinesRegex();

  /// <summary>
  /// Each run of two or more breaks becomes exactly two in the chosen ending, leaving at most one
  /// blank line. Single breaks keep their original style. "a\r\n\r\n\r\nb" with LF gives "a\n\nb".
  /// </summary>
  public static string MergeConsecutiveBlankLines(this string source, LineEnding newLineEnding = LineEnding.LF)
  {
    if (string.IsNullOrEmpty(source))
    {
      return source;
    }

    string lineEndingCharacter = newLineEnding.GetLineEndingCharacter();
    return MultipleBlankLinesRegex().Replace(source, $"{lineEndingCharacter}{lineEndingCharacter}");
  }

  /// <summary>
  /// Deletes all lines within source that match the provided regex pattern.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regexPattern">Pattern to look for.</param>
  /// <param name="escapePattern">Indicates whether regexPattern should be escaped.</param>
  /// <param name="regexOptions">Modifiers to the regex</param>
  /// <param name="newLineEnding">The line ending to use in the returned string.</param>
  /// <returns>With lines matching regexPattern removed.</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when regexPattern is null.</exception>
  public static string DeleteMatchLines(this string source, [System.Diagnostics.CodeAnalysis.StringSyntax("Regex")]string regexPattern, bool escapePattern = false, RegexOptions regexOptions = RegexOptions.None, LineEnding newLineEnding = LineEnding.LF)
  {
    ArgumentNullException.ThrowIfNull(source);
    ArgumentException.ThrowIfNullOrEmpty(regexPattern);

    // Whitespace-only input is returned untouched, with its original line breaks.
    if (string.IsNullOrWhiteSpace(source))
    {
      return source;
    }

    // Kept lines are rejoined with newLineEnding, so the original line endings are not preserved.
    string[] lines = source.SplitLines();
    if (escapePattern)
    {
      regexPattern = Regex.Escape(regexPattern);
    }

    // Built once and reused for every line.
    var matchRegex = new Regex(regexPattern, regexOptions, DefaultRegexTimeout);
    var builder = new StringBuilder();

    foreach (string line in lines)
    {
      if (!matchRegex.IsMatch(line))
      {
        builder.Append($"{line}{newLineEnding.GetLineEndingCharacter()}");
      }
    }

    // Drops the final separator: deleting "b" from lines "a", "b", "c" with LF gives "a\nc". If
    // every line is deleted, the result is empty.
    return builder.Length == 0 ? string.Empty : builder.ToString(0, builder.Length - newLineEnding.GetLineEndingCharacter().Length);
  }

  /// <summary>
  /// Deletes all lines within source that match the provided regex.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regex">Already compiled regex object.</param>
  /// <param name="newLineEnding">The line ending to use in the returned string.</param>
  /// <returns>With lines matching regex removed.</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when regex is null.</exception>
  public static string DeleteMatchLines(this string source, Regex regex, LineEnding newLineEnding = LineEnding.LF)
  {
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(regex);

    // Same blank-input shortcut as the pattern overload.
    if (string.IsNullOrWhiteSpace(source))
    {
      return source;
    }

    string[] lines = source.SplitLines();
    var builder = new StringBuilder();

    foreach (string line in lines)
    {
      if (!regex.IsMatch(line))
      {
        builder.Append($"{line}{newLineEnding.GetLineEndingCharacter()}");
      }
    }

    // Same trimming of the final separator as the pattern overload.
    return builder.Length == 0 ? string.Empty : builder.ToString(0, builder.Length - newLineEnding.GetLineEndingCharacter().Length);
  }

  /// <summary>
  /// Replaces each line within source that matches regexPattern with replacement.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regexPattern">Pattern to look for.</param>
  /// <param name="replacement">Replacement string.</param>
  /// <param name="escapePattern">Indicates whether regexPattern should be escaped.</param>
  /// <param name="regexOptions">Modifiers to the regex</param>
  /// <param name="newLineEnding">The line ending to use in the returned string.</param>
  /// <returns>With all lines matching regexPattern replaced by replacement.</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when regexPattern is null.</exception>
  public static string ReplaceMatchLines(this string source, [System.Diagnostics.CodeAnalysis.StringSyntax("Regex")]string regexPattern, string replacement, bool escapePattern = false, RegexOptions regexOptions = RegexOptions.None, LineEnding newLineEnding = LineEnding.LF)
  {
    // Unlike DeleteMatchLines, there is no blank-input shortcut, and an empty pattern matches
    // every line, so every line is replaced.
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(regexPattern);

    string[] lines = source.SplitLines();
    if (escapePattern)
    {
      regexPattern = Regex.Escape(regexPattern);
    }

    var matchRegex = new Regex(regexPattern, regexOptions, DefaultRegexTimeout);
    var builder = new StringBuilder();

    foreach (string line in lines)
    {
      if (!matchRegex.IsMatch(line))
      {
        builder.Append($"{line}{newLineEnding.GetLineEndingCharacter()}");
      }
      else
      {
        // The whole line is replaced by replacement taken literally; no group substitutions are
        // applied.
        builder.Append($"{replacement}{newLineEnding.GetLineEndingCharacter()}");
      }
    }

    // The final separator is removed, so the output has no trailing line ending.
    return builder.Length == 0 ? string.Empty : builder.ToString(0, builder.Length - newLineEnding.GetLineEndingCharacter().Length);
  }

  /// <summary>
  /// Replaces each line within source that matches regex with replacement.
  /// </summary>
  /// <param name="source">string object</param>
  /// <param name="regex">Already compiled regex object.</param>
  /// <param name="replacement">Replacement string.</param>
  /// <param name="newLineEnding">The line ending to use in the returned string.</param>
  /// <returns>With all lines matching regex replaced by replacement.</returns>
  /// <exception cref="ArgumentNullException">Thrown when source is null.</exception>
  /// <exception cref="ArgumentNullException">Thrown when regex is null.</exception>
  public static string ReplaceMatchLines(this string source, Regex regex, string replacement, LineEnding newLineEnding = LineEnding.LF)
  {
    // Same behaviour as the pattern overload, but with the regex's own options and timeout.
    ArgumentNullException.ThrowIfNull(source);
    ArgumentNullException.ThrowIfNull(regex);

    string[] lines = source.SplitLines();
    var builder = new StringBuilder();

    foreach (string line in lines)
    {
      if (!regex.IsMatch(line))
      {
        builder.Append($"{line}{newLineEnding.GetLineEndingCharacter()}");
      }
      else
      {
        builder.Append($"{replacement}{newLineEnding.GetLineEndingCharacter()}");
      }
    }

    return builder.Length == 0 ? string.Empty : builder.ToString(0, builder.Length - newLineEnding.GetLineEndingCharacter().Length);
  }
}
