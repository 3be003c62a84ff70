/*
 * Unit tests for StringExtensions. They cover the insertion helpers Surround, Prepend and Append,
 * under each StringComparison, and Truncate with its length and word-boundary rules. They also
 * cover the case converters, sorting by length, and {{key}} placeholder replacement and
 * extraction, including their argument checks.
 */
using Substantive.Algorithms.Text;
using Xunit;

namespace Substantive.Tests;

public class StringTests
{
    [Fact]
    public void StringsAreSurroundedPrependedAppendedAndTruncated()
    {
        // Every occurrence of the search text is wrapped, not only the first.
        Assert.Equal("a [b] c [b]", "a b c b".Surround("b", "[", "]"));
        Assert.Equal("a >b c", "a b c".Prepend("b", ">"));
        Assert.Equal("a b< c", "a b c".Append("b", "<"));
        // With the word flag, the cut falls at the last space that fits, so nine characters give
        // Hello and the ellipsis.
        Assert.Equal("Hello…", "Hello World".Truncate(9, true));
    }

    [Theory]
    [InlineData(StringComparison.Ordinal, "[a.b] A.B aXb")]
    [InlineData(StringComparison.OrdinalIgnoreCase, "[a.b] [A.B] aXb")]
    [InlineData(StringComparison.CurrentCultureIgnoreCase, "[a.b] [A.B] aXb")]
    [InlineData(StringComparison.InvariantCultureIgnoreCase, "[a.b] [A.B] aXb")]
    public void IgnoreCaseKeepsEachCasingAndSearchTextIsLiteral(StringComparison comparison, string expected)
    {
        // Case-insensitive comparisons wrap A.B as written, keeping its casing. The dot is
        // literal, so aXb is never matched under any comparison.
        Assert.Equal(expected, "a.b A.B aXb".Surround("a.b", "[", "]", comparison));
        // Prepend and Append expectations come from the same string with the unused bracket
        // removed.
        Assert.Equal(expected.Replace("]", ""), "a.b A.B aXb".Prepend("a.b", "[", comparison));
        Assert.Equal(expected.Replace("[", ""), "a.b A.B aXb".Append("a.b", "]", comparison));
    }

    [Fact]
    public void EmptyArgumentsLeaveTheSourceAsIs()
    {
        // A null source is returned as null. An empty search text or empty insertion leaves the
        // source unchanged.
        Assert.Null(((string?)null).Surround("a", "[", "]"));
        Assert.Equal("abc", "abc".Surround("", "[", "]"));
        Assert.Equal("abc", "abc".Prepend("b", ""));
        Assert.Equal("abc", "abc".Append("b", ""));
    }

    [Fact]
    public void TruncationRules()
    {
        // The limit counts the suffix, so eight characters plus the ellipsis give exactly nine.
        Assert.Equal("Hello Wo…", "Hello World".Truncate(9));
        // With no space inside the limit, the word mode falls back to a hard cut.
        Assert.Equal("Helloooo…", "Helloooooooo".Truncate(9, true));
        Assert.Equal("Hello World", "Hello World".Truncate(11));
        // Five characters plus the three-dot suffix make the limit of eight.
        Assert.Equal("Hello...", "Hello World".Truncate(8, suffix: "..."));
        // When the limit is shorter than the suffix, the suffix alone comes back, even though it
        // is longer than the limit.
        Assert.Equal("...", "Hello World".Truncate(2, suffix: "..."));
        Assert.Equal("", "".Truncate(0));
        Assert.Throws<ArgumentOutOfRangeException>(() => "a".Truncate(-1));
        Assert.Throws<ArgumentNullException>(() => ((string?)null).Truncate(3));
    }

    [Fact]
    public void CaseIsChangedAndStringsSortedByLength()
    {
        // Each word gets an upper first letter and lower rest, so hELLO becomes Hello.
        Assert.Equal("Hello World", StringExtensions.ToTitleCase("hELLO WORLD"));
        // Space, hyphen and underscore all split words, and the first word is lowercased.
        Assert.Equal("helloBigWorldFoo", StringExtensions.ToCamelCase("Hello big-world_foo"));
        // The list is ordered by ascending length.
        Assert.Equal(["b", "ccc", "aaaa"], new List<string> { "aaaa", "b", "ccc" }.SortByLength());
    }

    [Fact]
    public void CaseRulesForSeparatorsAndNull()
    {
        // Leading, trailing and repeated separators add nothing. A string of separators alone
        // gives an empty result.
        Assert.Equal("aBC", StringExtensions.ToCamelCase("--a__b  c-"));
        Assert.Equal("", StringExtensions.ToCamelCase(" -_"));
        Assert.Throws<ArgumentNullException>(() => StringExtensions.ToCamelCase(null));
        Assert.Throws<ArgumentNullException>(() => StringExtensions.ToTitleCase(null));
        Assert.Throws<ArgumentNullException>(() => ((List<string>)null!).SortByLength());
    }

    [Fact]
    public void PlaceholdersAreReplacedAndExtracted()
    {
        var values = new Dictionary<string, string> { ["name"] = "Ann", ["amt"] = "$0.50" };
        Assert.Equal("Hi Ann, you owe $0.50", StringExtensions.ReplacePlaceholders("Hi {{name}}, you owe {{amt}}", values));
        // Keys come back in order of first appearance. Name, differing only in case from name,
        // does not appear a second time, and a key containing a space is not taken.
        Assert.Equal(["name", "amt"], StringExtensions.ExtractPlaceholders("Hi {{name}}, {{amt}} {{Name}} {{not key}}"));
    }

    [Fact]
    public void PlaceholderValuesAreCopiedAsWritten()
    {
        var values = new Dictionary<string, string> { ["a"] = "$$ $1 ${x} $&" };
        // Dollar sequences in a value are copied literally, not read as substitution tokens, and a
        // placeholder with no value stays in place.
        Assert.Equal("[$$ $1 ${x} $&] {{b}}", StringExtensions.ReplacePlaceholders("[{{a}}] {{b}}", values));
    }

    [Fact]
    public void TemplateArgumentChecks()
    {
        // xUnit's Assert.Throws checks the exact type, so an empty template and a null template
        // must raise plain ArgumentException, while a null value map raises ArgumentNullException.
        Assert.Throws<ArgumentException>(() => StringExtensions.ReplacePlaceholders("", []));
        Assert.Throws<ArgumentNullException>(() => StringExtensions.ReplacePlaceholders("{{a}}", null!));
        Assert.Throws<ArgumentException>(() => StringExtensions.ExtractPlaceholders(null!));
    }
}
