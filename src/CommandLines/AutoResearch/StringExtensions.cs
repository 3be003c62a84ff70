using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;

namespace Substantive.CommandLines.AutoResearch
{
    public static partial class StringExtensions
    {
        /// <summary>
        /// Matches a lone CR: one not preceded by LF and not followed by LF, so neither half of a
        /// CRLF pair nor the CR in an LF-CR pair is touched. Each regex has a 100 ms match timeout
        /// and throws RegexMatchTimeoutException if it runs over.
        /// </summary>
        [GeneratedRegex(@"(?<!\n)\r(?!\n)", RegexOptions.Multiline, 100)]
        private static partial Regex CRLineEnding();

        /// <summary>
        /// Matches a lone LF: one with no CR directly before or after it, so CRLF and LF-CR pairs
        /// are left alone.
        /// </summary>
        [GeneratedRegex(@"(?<!\r)\n(?!\r)", RegexOptions.Multiline, 100)]
        private static partial Regex LFLineEnding();

        /// <summary>
        /// Matches every CRLF pair, also where pairs follow one another, so "\r\n\r\n" gives two
        /// matches.
        /// </summary>
        [GeneratedRegex(@"\r\n", RegexOptions.Multiline, 100)]
        private static partial Regex CRLFLineEnding();

        /// <summary>
        /// Converts the LineEnding enum value to its corresponding line ending string.
        /// </summary>
        /// <example>
        /// <code>
        /// string lineEnding = LineEnding.LF.GetLineEndingCharacter();
        /// // Result: "\n"
        /// </code>
        /// </example>
        /// <param name="newLineEnding">The line ending to convert.</param>
        /// <returns>The line ending string, or Environment.NewLine for LineEnding.Auto.</returns>
        public static string GetLineEndingCharacter(this LineEnding newLineEnding)
        {
            // Auto, and any value not listed, falls back to Environment.NewLine, so the result
            // depends on the platform the tool runs on.
            return newLineEnding switch
            {
                LineEnding.CRLF => "\r\n",
                LineEnding.LF => "\n",
                LineEnding.CR => "\r",
                _ => System.Environment.NewLine,
            };
        }

        /// <summary>
        /// Normalizes the line endings in a string to use the specified canonical form.
        /// </summary>
        /// <example>
        /// <code>
        /// string normalized = "line1\r\nline2\rline3\n".NormalizeLineEndings(LineEnding.LF);
        /// // Result: "line1\nline2\nline3\n"
        /// </code>
        /// </example>
        /// <param name="source">The source string to normalize. Cannot be null.</param>
        /// <param name="newLineEnding">The canonical line ending format to use. Defaults to LineEnding.LF.</param>
        /// <returns>A string with consistent line endings.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when source is null.</exception>
        public static string NormalizeLineEndings(this string source, LineEnding newLineEnding = LineEnding.LF)
        {
            ArgumentNullException.ThrowIfNull(source);

            switch (newLineEnding)
            {
                // Order matters. Lone CRs become CRLF first. The LF pass then skips any LF
                // preceded by CR, so the LFs it has just added are not doubled. "a\rb\nc" becomes
                // "a\r\nb\r\nc".
                case LineEnding.CRLF:
                    source = CRLineEnding().Replace(source, LineEnding.CRLF.GetLineEndingCharacter());
                    source = LFLineEnding().Replace(source, LineEnding.CRLF.GetLineEndingCharacter());
                    break;
                // Lone CRs become LF before CRLF pairs are collapsed. The other way round, the LF
                // that a pair collapses to would join a CR before it into a new pair, which the
                // lone-CR pass skips. "a\r\r\nb" becomes "a\n\nb"; each pair becomes one LF.
                case LineEnding.LF:
                    source = CRLineEnding().Replace(source, LineEnding.LF.GetLineEndingCharacter());
                    source = CRLFLineEnding().Replace(source, LineEnding.LF.GetLineEndingCharacter());
                    break;
                // Likewise lone LFs become CR first: "a\r\n\nb" becomes "a\r\rb".
                case LineEnding.CR:
                    source = LFLineEnding().Replace(source, LineEnding.CR.GetLineEndingCharacter());
                    source = CRLFLineEnding().Replace(source, LineEnding.CR.GetLineEndingCharacter());
                    break;
                // All three passes run because the target is only known at run time, the lone-CR
                // pass first as for LF. When NewLine is LF, the LF pass rewrites LF to LF and
                // changes nothing. When it is CRLF, the LF pass skips the LFs that the earlier
                // passes produced, since each one now follows a CR.
                case LineEnding.Auto:
                default:
                    source = CRLineEnding().Replace(source, System.Environment.NewLine);
                    source = CRLFLineEnding().Replace(source, System.Environment.NewLine);
                    source = LFLineEnding().Replace(source, System.Environment.NewLine);
                    break;
            }

            return source;
        }

        /// <summary>
        /// Splits a string into an array of lines using any of the standard line endings (CRLF, LF, or CR) as delimiters.
        /// </summary>
        /// <example>
        /// <code>
        /// string[] lines = "line1\r\nline2\rline3\n".SplitLines();
        /// // Result: ["line1", "line2", "line3", ""]
        /// </code>
        /// </example>
        /// <param name="source">The source string to split. A null or empty string gives an empty array.</param>
        /// <param name="option">Options for the string splitting operation. Defaults to StringSplitOptions.None.</param>
        /// <returns>An array of strings, where each element corresponds to a line from the source string.</returns>
        public static string[] SplitLines(
            this string source,
            StringSplitOptions option = StringSplitOptions.None)
        {
            // Null is treated like empty here and returns no lines, so callers without their own
            // null check get "" back from JoinLines.
            if (string.IsNullOrEmpty(source)) return System.Array.Empty<string>();

            // CRLF is listed first so that "\r\n" counts as one break and not as CR and LF with an
            // empty line between them. A trailing line ending yields a trailing "" entry unless
            // empty entries are removed.
            return source.Split(new[] { LineEnding.CRLF.GetLineEndingCharacter(), LineEnding.LF.GetLineEndingCharacter(), LineEnding.CR.GetLineEndingCharacter() }, option);
        }

        /// <summary>
        /// Joins a collection of strings into a single string using the specified line ending separator.
        /// </summary>
        /// <example>
        /// <code>
        /// var lines = new[] { "line1", "line2", "line3" };
        /// string result = lines.JoinLines(LineEnding.CRLF);
        /// // Result: "line1\r\nline2\r\nline3"
        /// </code>
        /// </example>
        /// <param name="lines">The collection of strings to join. Cannot be null.</param>
        /// <param name="newLineEnding">The line ending separator to use between lines. Defaults to LineEnding.LF.</param>
        /// <returns>A single string with all lines joined by the specified line ending.</returns>
        public static string JoinLines(
            this IEnumerable<string> lines,
            LineEnding newLineEnding = LineEnding.LF)
        {
            ArgumentNullException.ThrowIfNull(lines);

            string lineEnding = GetLineEndingCharacter(newLineEnding);

            // An empty sequence gives "", and no line ending is added after the last line.
            return string.Join(lineEnding, lines);
        }

        /// <summary>
        /// Removes leading and trailing whitespace from each line in the string and normalizes line endings.
        /// </summary>
        /// <example>
        /// <code>
        /// string trimmed = "  line1  \r\n  line2  \n  line3  ".TrimLines();
        /// // Result: "line1\nline2\nline3"
        /// </code>
        /// </example>
        /// <param name="source">The source string to process.</param>
        /// <param name="newLineEnding">The line ending to use in the result. Defaults to LineEnding.LF.</param>
        /// <returns>A string where each line has been trimmed of leading and trailing whitespace.</returns>
        public static string TrimLines(this string source, LineEnding newLineEnding = LineEnding.LF)
        {
            // TrimEntries alone keeps whitespace-only lines as empty strings, so blank lines
            // survive, though emptied. A null source gives "" instead of throwing.
            var lines = source.SplitLines(StringSplitOptions.TrimEntries);

            return lines.JoinLines(newLineEnding);
        }
        /// <summary>
        /// Removes empty lines from the string while preserving content lines.
        /// </summary>
        /// <example>
        /// <code>
        /// string cleaned = "line1\n\nline2\n\nline3\n".RemoveEmptyLines();
        /// // Result: "line1\nline2\nline3"
        /// </code>
        /// </example>
        /// <param name="source">The source string to process. Cannot be null.</param>
        /// <param name="newLineEnding">The line ending to use in the result. Defaults to LineEnding.LF.</param>
        /// <returns>A string with empty lines removed but content lines and their original whitespace preserved.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when source is null.</exception>
        public static string RemoveEmptyLines(this string source, LineEnding newLineEnding = LineEnding.LF)
        {
            ArgumentNullException.ThrowIfNull(source);

            // Only zero-length lines are dropped. A line of spaces is kept as is.
            var lines = source.SplitLines(StringSplitOptions.RemoveEmptyEntries);

            return lines.JoinLines(newLineEnding);
        }

        /// <summary>
        /// Normalizes multiline text by removing empty lines, trimming whitespace from each line, and normalizing line endings.
        /// This combines RemoveEmptyLines(), TrimLines(), and NormalizeLineEndings() operations in a single call.
        /// </summary>
        /// <param name="source">The source string to normalize.</param>
        /// <param name="newLineEnding">The line ending to use in the result. Defaults to LineEnding.LF.</param>
        /// <returns>A normalized string where empty lines are removed, each line is trimmed, and line endings are consistent.</returns>
        /// <example>
        /// <code>
        /// string normalized = "  line1  \r\n\r\n  line2  \r\n  \r\n  line3  ".NormalizeMultilines();
        /// // Result: "line1\nline2\nline3"
        /// </code>
        /// </example>
        public static string NormalizeMultilines(this string source, LineEnding newLineEnding = LineEnding.LF)
        {
            ArgumentNullException.ThrowIfNull(source);

            // Trimming happens before the emptiness check, so whitespace-only lines are dropped
            // too, unlike RemoveEmptyLines.
            var lines = source.SplitLines(StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

            return lines.JoinLines(newLineEnding);
        }

        /// <summary>
        /// The lookarounds require non-whitespace on both sides, so leading and trailing whitespace
        /// is kept. \s also matches CR and LF, so lines are merged. "  a \t b\r\nc  " becomes "  a
        /// b c  ".
        /// </summary>
        [GeneratedRegex(@"(?<=\S)\s+(?=\S)", RegexOptions.Multiline, 100)]
        public static partial Regex SpaceBetweenWordRegex();

        public static string NormalizeWhitespace(this string source)
        {
            // Null and empty are returned unchanged rather than throwing.
            if (string.IsNullOrEmpty(source))
                return source;

            return SpaceBetweenWordRegex().Replace(source, " ");
        }

        /// <summary>
        /// Converts all tab characters in a string to spaces using the specified number of spaces per tab.
        /// </summary>
        /// <example>
        /// <code>
        /// string withTabs = "Hello\tWorld\tTest";
        /// string withSpaces = withTabs.ConvertTabsToSpaces(4);
        /// // Result: "Hello    World    Test"
        /// </code>
        /// </example>
        /// <param name="source">The source string to convert. Cannot be null.</param>
        /// <param name="spacesPerTab">The number of spaces to replace each tab with. Must be zero or greater. Defaults to 4.</param>
        /// <returns>A new string with all tabs replaced by spaces according to the specified count.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when source is null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when spacesPerTab is negative.</exception>
        public static string ConvertTabsToSpaces(this string source, int spacesPerTab = 4)
        {
            ArgumentNullException.ThrowIfNull(source);

            if (spacesPerTab < 0)
                throw new ArgumentOutOfRangeException(nameof(spacesPerTab), "Number of spaces per tab must be non-negative.");

            // Every tab becomes the same fixed run of spaces, whatever its column. A count of 0
            // simply deletes tabs.
            string spaces = new string(' ', spacesPerTab);

            return source.Replace("\t", spaces, StringComparison.OrdinalIgnoreCase);
        }
    }
}
