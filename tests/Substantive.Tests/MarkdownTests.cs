/*
 * Unit tests for MarkdownUtils. They cover shifting heading levels up or down within the
 * one-to-six range, and turning headings into bold. They also cover RemoveMarkdownFormats, which
 * strips the marks chosen by MarkdownTextFormat flags and leaves the text inside the marks. Some
 * flag values remove nothing, and null or empty text is passed back unchanged.
 */
using Substantive.Algorithms.Text;
using Xunit;

namespace Substantive.Tests;

public class MarkdownTests
{
    [Fact]
    public void HeadingsAreRaisedLoweredAndMadeBold()
    {
        // The level is capped at six, so a level-6 heading stays as it is while level 1 becomes
        // level 2.
        Assert.Equal("## A\n###### F", MarkdownUtils.IncreaseMarkdownHeadersLevel("# A\n###### F"));
        // The level never drops below one, so # A is kept and ###### F loses one hash.
        Assert.Equal("# A\n##### F", MarkdownUtils.DecreaseMarkdownHeadersLevel("# A\n###### F"));
        // A heading of any level becomes its text wrapped in double asterisks, and non-heading
        // lines are untouched.
        Assert.Equal("**A**\ntext\n**F**", MarkdownUtils.ConvertHeadersToBold("# A\ntext\n###### F"));
    }

    [Fact]
    public void OnlyHeadingsWithASpaceAfterTheirHashesChange()
    {
        // #tag has no space after the hash, and seven hashes exceed the six levels, so neither
        // line counts as a heading.
        Assert.Equal("#tag\n####### seven", MarkdownUtils.IncreaseMarkdownHeadersLevel("#tag\n####### seven"));
    }

    [Fact]
    public void FormatsAreRemovedOneAtATime()
    {
        // Bold covers both the ** and __ spellings, and single-mark italic is left in place.
        Assert.Equal("b *i*", MarkdownUtils.RemoveMarkdownFormats("**b** *i*", MarkdownTextFormat.Bold));
        Assert.Equal("b _i_", MarkdownUtils.RemoveMarkdownFormats("__b__ _i_", MarkdownTextFormat.Bold));
        // Flags combine with |, so bold and italic marks go while the strikethrough marks remain.
        Assert.Equal("b i ~~s~~", MarkdownUtils.RemoveMarkdownFormats("**b** *i* ~~s~~", MarkdownTextFormat.Bold | MarkdownTextFormat.Italic));
    }

    [Theory]
    [InlineData(MarkdownTextFormat.Italic, "*i* and _j_", "i and j")]
    [InlineData(MarkdownTextFormat.Strikethrough, "~~s~~ **b**", "s **b**")]
    [InlineData(MarkdownTextFormat.InlineCode, "run `ls` now", "run ls now")]
    [InlineData(MarkdownTextFormat.CodeBlock, "a```\ncode\n```b", "ab")]
    [InlineData(MarkdownTextFormat.Blockquote, "> quoted\n>> deeper", "quoted\ndeeper")]
    [InlineData(MarkdownTextFormat.AllHeadings, "# A\ntext\n## B\nmore", "text\nmore")]
    [InlineData(MarkdownTextFormat.LinkAndImage, "see [site](http://a.b) ![pic](p.png)", "see site pic")]
    [InlineData(MarkdownTextFormat.OrderedList, "1. one\n22. two", "one\ntwo")]
    [InlineData(MarkdownTextFormat.UnorderedList, "- one\n* two\n+ three", "one\ntwo\nthree")]
    [InlineData(MarkdownTextFormat.Checkbox, "- [ ] todo\n- [x] done", "todo\ndone")]
    public void EachFormatRemovesItsOwnMarks(MarkdownTextFormat format, string input, string expected) =>
        Assert.Equal(expected, MarkdownUtils.RemoveMarkdownFormats(input, format));

    /// <summary>
    /// None, Highlight, Heading1 and All each leave this input unchanged, including its heading,
    /// bold and highlight marks.
    /// </summary>
    [Theory]
    [InlineData(MarkdownTextFormat.None)]
    [InlineData(MarkdownTextFormat.Highlight)]
    [InlineData(MarkdownTextFormat.Heading1)]
    [InlineData(MarkdownTextFormat.All)]
    public void FormatsWithoutARuleLeaveTheText(MarkdownTextFormat format) =>
        Assert.Equal("# **b** ==h==", MarkdownUtils.RemoveMarkdownFormats("# **b** ==h==", format));

    [Fact]
    public void EmptyTextIsReturnedAsIs()
    {
        // Null comes back as null and empty as empty, with no exception.
        Assert.Null(MarkdownUtils.RemoveMarkdownFormats(null!, MarkdownTextFormat.Bold));
        Assert.Equal("", MarkdownUtils.RemoveMarkdownFormats("", MarkdownTextFormat.Bold));
    }
}
