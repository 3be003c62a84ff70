/*
 * Unit tests that pin down the line helpers on strings. Line endings are normalized, split and
 * joined, and the LineEnding choices map to their characters, with Auto following the platform
 * newline. The tests also cover how null input is handled, how lines are trimmed or dropped, and
 * how tabs are expanded. Each test builds its input inline and compares against a literal expected
 * string, so the helpers must be pure functions of their arguments.
 */
using Substantive.CommandLines.AutoResearch;
using Xunit;

namespace Substantive.Tests;

public class LineTests
{
    [Fact]
    public void LineEndingsAreNormalizedSplitAndJoined()
    {
        // A CRLF, a lone CR and a lone LF each count as one break, so all three become a single
        // LF.
        Assert.Equal("line1\nline2\nline3\n", "line1\r\nline2\rline3\n".NormalizeLineEndings(LineEnding.LF));
        // The trailing LF yields a final empty element, so four items come back for three lines of
        // text.
        Assert.Equal(["line1", "line2", "line3", ""], "line1\r\nline2\rline3\n".SplitLines());
        // Joining puts the ending only between items, never after the last one.
        Assert.Equal("line1\r\nline2\r\nline3", new[] { "line1", "line2", "line3" }.JoinLines(LineEnding.CRLF));
    }

    [Fact]
    public void ConsecutiveAndMixedEndingsAreAllNormalized()
    {
        // Each CRLF is one break, so two CRLFs give exactly two LFs and not four.
        Assert.Equal("a\n\nb", "a\r\n\r\nb".NormalizeLineEndings(LineEnding.LF));
        Assert.Equal("a\r\rb\r\rc", "a\n\nb\r\n\r\nc".NormalizeLineEndings(LineEnding.CR));
        string nl = Environment.NewLine;
        Assert.Equal($"a{nl}{nl}b", "a\r\n\r\nb".NormalizeLineEndings(LineEnding.Auto));
        // CR followed by CRLF is read as two breaks, a lone CR and then a CRLF pair.
        Assert.Equal("a\n\nb", "a\r\r\nb".NormalizeLineEndings(LineEnding.LF));
        Assert.Equal("a\r\rb", "a\r\n\nb".NormalizeLineEndings(LineEnding.CR));
        // Mixed runs such as CRLF then LF, or CR then CRLF, each give two CRLF pairs.
        Assert.Equal("a\r\n\r\nb\r\n\r\nc", "a\r\n\nb\r\r\nc".NormalizeLineEndings(LineEnding.CRLF));
        // An LF-CR pair is left alone.
        Assert.Equal("a\n\rb", "a\n\rb".NormalizeLineEndings(LineEnding.LF));
    }

    [Theory]
    [InlineData(LineEnding.CRLF, "\r\n", "a\r\nb\r\nc")]
    [InlineData(LineEnding.LF, "\n", "a\nb\nc")]
    [InlineData(LineEnding.CR, "\r", "a\rb\rc")]
    public void EachLineEndingChoiceGivesItsCharacters(LineEnding ending, string character, string normalized)
    {
        // The first column is the raw text of the ending, and the last is what "a\rb\nc" becomes
        // under it.
        Assert.Equal(character, ending.GetLineEndingCharacter());
        Assert.Equal(normalized, "a\rb\nc".NormalizeLineEndings(ending));
        Assert.Equal(normalized, new[] { "a", "b", "c" }.JoinLines(ending));
    }

    [Fact]
    public void AutoFollowsThePlatformNewLine()
    {
        Assert.Equal(Environment.NewLine, LineEnding.Auto.GetLineEndingCharacter());
        Assert.Equal($"a{Environment.NewLine}b", "a\rb".NormalizeLineEndings(LineEnding.Auto));
    }

    [Fact]
    public void NullInputsThrowOrGiveNothingAsDocumented()
    {
        // The helpers split into three groups. Some throw on null, SplitLines returns an empty
        // sequence, TrimLines returns an empty string, and NormalizeWhitespace passes null back.
        Assert.Throws<ArgumentNullException>(() => ((string)null!).NormalizeLineEndings());
        Assert.Throws<ArgumentNullException>(() => ((IEnumerable<string>)null!).JoinLines());
        Assert.Throws<ArgumentNullException>(() => ((string)null!).RemoveEmptyLines());
        Assert.Throws<ArgumentNullException>(() => ((string)null!).NormalizeMultilines());
        Assert.Empty(((string)null!).SplitLines());
        Assert.Equal("", ((string)null!).TrimLines());
        Assert.Null(((string)null!).NormalizeWhitespace());
    }

    [Fact]
    public void LinesAreCleanedUp()
    {
        // NormalizeMultilines trims each line, drops blank lines and joins the rest with LF, even
        // when the input used CRLF.
        Assert.Equal("line1\nline2", "  line1  \r\n\r\n  line2  ".NormalizeMultilines());
        // TrimLines takes the output ending as an argument, so LF and CRLF input both come back
        // joined with CRLF.
        Assert.Equal("line1\r\nline2\r\nline3", "  line1  \r\n  line2  \n  line3  ".TrimLines(LineEnding.CRLF));
        // The trailing LF's empty last line is dropped too, so no ending follows line3.
        Assert.Equal("line1\nline2\nline3", "line1\n\nline2\n\nline3\n".RemoveEmptyLines());
        // Inner runs of spaces, tabs and line breaks collapse to one space. The two spaces at each
        // end stay, so no trim is done.
        Assert.Equal("  a b c  ", "  a \t b\r\nc  ".NormalizeWhitespace());
        // Each tab becomes exactly four spaces, with no alignment to tab stops.
        Assert.Equal("Hello    World    Test", "Hello\tWorld\tTest".ConvertTabsToSpaces(4));
    }

    [Fact]
    public void BlankLinesAreKeptDroppedOrEmptiedByRule()
    {
        // RemoveEmptyLines keeps a line of spaces; NormalizeMultilines drops it; TrimLines empties it.
        Assert.Equal("a\n  \nb", "a\n  \n\nb".RemoveEmptyLines());
        Assert.Equal("a\nb", "a\n  \n\nb".NormalizeMultilines());
        Assert.Equal("a\n\n\nb", "a\n  \n\nb".TrimLines());
    }

    [Fact]
    public void TabsBecomeAFixedRunOfSpaces()
    {
        // A width of zero deletes each tab, while a negative width is rejected.
        Assert.Equal("ab", "a\tb".ConvertTabsToSpaces(0));
        Assert.Throws<ArgumentOutOfRangeException>(() => "a\tb".ConvertTabsToSpaces(-1));
        Assert.Throws<ArgumentNullException>(() => ((string)null!).ConvertTabsToSpaces());
    }
}
