/*
 * Unit tests for the regex helpers on strings. Each helper has a pattern-string overload and a
 * Regex overload, and the tests check that both give the same results. They cover escapePattern
 * and RegexOptions, and the null and blank argument rules. They also cover extracting or replacing
 * text between delimiters, deleting or replacing whole matching lines, and merging blank-line
 * runs. The last tests check the generated patterns for number ranges, user handles, hex colours
 * and CSS values.
 */
using System.Text.RegularExpressions;
using Substantive.Algorithms.Text;
using Substantive.Algorithms.Text.WebContent;
using Substantive.CommandLines.AutoResearch;
using Xunit;

namespace Substantive.Tests;

public class RegexTests
{
    /// <summary>
    /// One shared instance feeds every Regex-overload call, so those calls must give the same
    /// results as the matching pattern-string calls.
    /// </summary>
    private static readonly Regex Digits = new(@"\d+");

    [Fact]
    public void MatchesAreFoundCountedAndSplitOn()
    {
        Assert.Equal(["1", "22", "333"], "a1b22c333".FindMatches(@"\d+"));
        Assert.Equal(["1", "22", "333"], "a1b22c333".FindMatches(Digits));
        Assert.True("a1b".IsMatch(@"\d"));
        Assert.False("ab".IsMatch(Digits));
        Assert.Equal(3, "a1b22c333".CountMatches(@"\d+"));
        Assert.Equal(3, "a1b22c333".CountMatches(Digits));
        // The text ends with a match, so splitting leaves a final empty string.
        Assert.Equal(["a", "b", "c", ""], "a1b22c333".SplitMatch(@"\d+"));
        Assert.Equal(["a", "b", "c", ""], "a1b22c333".SplitMatch(Digits));
    }

    [Fact]
    public void EscapePatternMakesMetacharactersLiteral()
    {
        // With escaping, "a." needs a literal dot, so "ab" fails. Without escaping, the dot
        // matches b.
        Assert.False("ab".IsMatch("a.", escapePattern: true));
        Assert.True("ab".IsMatch("a."));
        // Escaped, a+b matches only the literal text, so aab is not counted and one match remains.
        Assert.Equal(1, "a+b aab".CountMatches("a+b", escapePattern: true));
        Assert.Equal(["a", "b"], "a.b".SplitMatch(".", escapePattern: true));
        Assert.Equal(["a.b"], "xa.b aXb".FindMatches("a.b", escapePattern: true));
        Assert.Equal("x-y", "x.y".ReplaceMatches(".", "-", escapePattern: true));
    }

    [Fact]
    public void RegexOptionsArePassedOn()
    {
        Assert.True("ABC".IsMatch("abc", regexOptions: RegexOptions.IgnoreCase));
        Assert.Equal(2, "Ab ab".CountMatches("ab", regexOptions: RegexOptions.IgnoreCase));
        Assert.Equal(["a\nb"], "a\nb".FindMatches("a.b", regexOptions: RegexOptions.Singleline));
    }

    [Fact]
    public void ArgumentChecksOfTheSearchCalls()
    {
        // Null source or null pattern throws here.
        Assert.Throws<ArgumentNullException>(() => ((string)null!).IsMatch("a"));
        Assert.Throws<ArgumentNullException>(() => "a".IsMatch((string)null!));
        Assert.Throws<ArgumentNullException>(() => "a".CountMatches((Regex)null!));
        Assert.Throws<ArgumentNullException>(() => "a".SplitMatch((string)null!));
        Assert.Throws<ArgumentNullException>(() => "a".FindMatches((string)null!));
        // A blank source gives no matches before the pattern is looked at.
        Assert.Empty("  ".FindMatches((string)null!));
        // A null source with the Regex overload also gives no matches instead of throwing.
        Assert.Empty(((string)null!).FindMatches(Digits));
    }

    [Fact]
    public void SurroundedMatchesAreExtractedAndReplaced()
    {
        // Escaping treats the brackets as literal delimiters, and only the text between them is
        // returned.
        Assert.Equal(["a", "bb"], "x[a]y[bb]z".ExtractSurroundedMatches("[", "]", escapePattern: true));
        // Only the inner text is replaced, and the delimiters themselves stay in the result.
        Assert.Equal("x[Q]y[Q]z", "x[a]y[bb]z".ReplaceSurroundedMatches("[", "]", "Q", escapePattern: true));
        // Unescaped, the delimiters are regex fragments, so one call can accept either [ or ( as
        // the opener.
        Assert.Equal(["a", "b"], "x[a]y(b)z".ExtractSurroundedMatches(@"(\[|\()", @"[\])]"));
        Assert.Equal("x[Q]y(Q)z", "x[a]y(b)z".ReplaceSurroundedMatches(@"(\[|\()", @"[\])]", "Q"));
        // The alternation means a and " b+" are each replaced, spaces included, giving x1y1z.
        Assert.Equal("x1y1z", "xay bbz".ReplaceMatches(@"a| b+", "1"));
        Assert.Equal("x#y#z", "x1y22z".ReplaceMatches(Digits, "#"));
    }

    [Fact]
    public void GreedyMatchSpansToTheLastEnd()
    {
        // A greedy match runs from the first opener to the last closer, swallowing the ]y[ in
        // between.
        Assert.Equal(["a]y[bb"], "x[a]y[bb]z".ExtractSurroundedMatches(@"\[", @"\]", greedyMatch: true));
        Assert.Equal("<Q>", "<a><b>".ReplaceSurroundedMatches("<", ">", "Q", greedyMatch: true));
        Assert.Equal("<Q><Q>", "<a><b>".ReplaceSurroundedMatches("<", ">", "Q"));
    }

    [Fact]
    public void ArgumentChecksOfTheReplaceCalls()
    {
        // An empty opening delimiter is rejected with ArgumentException. A null closer or
        // replacement is rejected with ArgumentNullException.
        Assert.Throws<ArgumentException>(() => "x".ExtractSurroundedMatches("", "]"));
        Assert.Throws<ArgumentNullException>(() => "x".ReplaceSurroundedMatches("[", null!, "Q"));
        Assert.Throws<ArgumentNullException>(() => "x".ReplaceSurroundedMatches("[", "]", null!));
        Assert.Throws<ArgumentNullException>(() => "x".ReplaceMatches("x", null!));
        Assert.Throws<ArgumentNullException>(() => ((string)null!).ReplaceMatches(Digits, ""));
    }

    [Fact]
    public void LinesAreDeletedReplacedAndBlankRunsMerged()
    {
        // The pattern is applied line by line, so ^ anchors at each line start.
        Assert.Equal("keep\nkeep2", "keep\n# drop\nkeep2".DeleteMatchLines("^#"));
        // The LineEnding argument sets the ending used when the kept lines are joined again.
        Assert.Equal("keep\r\nkeep2", "keep\r\n# drop\r\nkeep2".DeleteMatchLines(new Regex("^#"), LineEnding.CRLF));
        Assert.Equal("keep\n--\nkeep2", "keep\n# drop\nkeep2".ReplaceMatchLines("^#", "--"));
        // LF input can come back joined with CRLF when that ending is asked for.
        Assert.Equal("1\r\n--\r\n3", "1\n# x\n3".ReplaceMatchLines(new Regex("^#"), "--", LineEnding.CRLF));
        // Runs of blank lines, whether LF or CRLF, shrink to one blank line, and the output uses
        // LF by default.
        Assert.Equal("a\n\nb\n\nc", "a\n\n\n\nb\r\n\r\n\r\nc".MergeConsecutiveBlankLines());
        Assert.Equal("a\r\n\r\nb", "a\n\n\nb".MergeConsecutiveBlankLines(LineEnding.CRLF));
    }

    [Fact]
    public void LineEditsHonourEscapingAndTheirArgumentChecks()
    {
        // Escaped, "." matches only lines with a real dot, so only the 1.5 line goes.
        Assert.Equal("a\nb", "a\n1.5\nb".DeleteMatchLines(".", escapePattern: true));
        // Options reach the per-line match, so ^A$ matches the line a under IgnoreCase.
        Assert.Equal("-\nb", "a\nb".ReplaceMatchLines("^A$", "-", regexOptions: RegexOptions.IgnoreCase));
        // A blank source comes back unchanged.
        Assert.Equal("  ", "  ".DeleteMatchLines("x"));
        Assert.Throws<ArgumentException>(() => "a".DeleteMatchLines(""));
        Assert.Throws<ArgumentNullException>(() => "a".ReplaceMatchLines((string)null!, "x"));
        Assert.Throws<ArgumentNullException>(() => "a".DeleteMatchLines((Regex)null!));
    }

    /// <summary>
    /// A single number or two numbers joined by a dash pass. A leading dash or a missing upper
    /// bound fails.
    /// </summary>
    [Theory]
    [InlineData("10-20", true)]
    [InlineData("7", true)]
    [InlineData("-3", false)]
    [InlineData("1-", false)]
    public void PositiveNumberRanges(string input, bool expected) =>
        Assert.Equal(expected, RegexPatterns.PositiveNumberRangeRegex().IsMatch(input));

    /// <summary>
    /// Non-ASCII letters and a trailing hyphen or digit are accepted. A two-character handle, a
    /// leading underscore, whitespace or null is rejected, and null returns false instead of
    /// throwing.
    /// </summary>
    [Theory]
    [InlineData("user_1", true)]
    [InlineData("Łukasz-9", true)]
    [InlineData("ab", false)]
    [InlineData("_user", false)]
    [InlineData("   ", false)]
    [InlineData(null, false)]
    public void UserHandles(string? input, bool expected) =>
        Assert.Equal(expected, SubstantiveRegex.IsValidUserHandle(input!));

    [Fact]
    public void CssAndColourPatterns()
    {
        // Three or six hex digits match, while four do not.
        Assert.Matches(WebTagUtils.HexColorRegex(), "#fff");
        Assert.Matches(WebTagUtils.HexColorRegex(), "#A0b1C2");
        Assert.DoesNotMatch(WebTagUtils.HexColorRegex(), "#ffff");
        // Width accepts vw but not cm, while height accepts cm.
        Assert.Matches(WebTagUtils.CssWidthRegex(), "12.5vw");
        Assert.DoesNotMatch(WebTagUtils.CssWidthRegex(), "12cm");
        Assert.Matches(WebTagUtils.CssHeightRegex(), "12cm");
        // Size keywords such as x-large match font size, but auto does not.
        Assert.Matches(WebTagUtils.CssFontSizeRegex(), "x-large");
        Assert.DoesNotMatch(WebTagUtils.CssFontSizeRegex(), "auto");
        // Padding takes one to four values, so a fifth value fails.
        Assert.Matches(WebTagUtils.CssPaddingRegex(), "0 5px 1em 2%");
        Assert.DoesNotMatch(WebTagUtils.CssPaddingRegex(), "1px 2px 3px 4px 5px");
        // Margin allows auto, but a bare number without a unit fails.
        Assert.Matches(WebTagUtils.CssMarginRegex(), "auto 10px");
        Assert.DoesNotMatch(WebTagUtils.CssMarginRegex(), "10");
    }
}
