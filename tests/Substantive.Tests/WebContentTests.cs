/*
 * Unit tests for the web content helpers. They cover extracting and removing hashtags, mentions
 * and URLs, turning URLs into HTML anchors, stripping tags and comments, and encoding HTML. Two
 * hashtag readers are checked: a stricter social-media one that rejects all-digit tags and a
 * looser one. The tests also show that blank or null input gives an empty sequence, null or the
 * input back instead of throwing.
 */
using Substantive.Algorithms.Text.WebContent;
using Xunit;

namespace Substantive.Tests;

public class WebContentTests
{
    [Fact]
    public void HashtagsAndMentionsAreExtractedAndRemoved()
    {
        // A doubled hash still gives #tag, an all-digit tag is skipped, and digits and underscores
        // may follow a letter.
        Assert.Equal(["#hello", "#tag", "#ok_1"], "Hi #hello ##tag #123 #ok_1".ExtractSocialMediaHashtags());
        // The looser reader takes non-Latin letters and slashes, but not a hash that directly
        // follows a letter, as in y#z.
        Assert.Equal(["#日本", "#a/b"], "x #日本 #a/b y#z".ExtractHashtags());
        // Only the tag is removed, so the spaces on both sides remain and leave a double space.
        Assert.Equal("a  c", "a #b c".RemoveSocialMediaHashtags());
        Assert.Equal(["@ann", "@team/dev"], "hi @ann and @team/dev".ExtractSocialMediaMentions());
        Assert.Equal("hi  and ", "hi @ann and @team/dev".RemoveSocialMediaMentions());
    }

    [Fact]
    public void NumericSocialMediaHashtagsAreRejected()
    {
        // A tag made of digits alone is rejected, but one that merely starts with digits is kept.
        // The trailing dot in #7. does not save it.
        Assert.Equal(["#news"], "#2024 is here #news".ExtractSocialMediaHashtags());
        Assert.Equal(["#123abc"], "#123abc #7.".ExtractSocialMediaHashtags());
        // Removal skips the rejected numeric tag as well, so #2024 stays in the text.
        Assert.Equal("#2024 is here ", "#2024 is here #news".RemoveSocialMediaHashtags());
    }

    [Fact]
    public void SymbolRemovalAndMentionRules()
    {
        Assert.Equal(["hello"], "#hello".ExtractSocialMediaHashtags(removeSymbol: true));
        Assert.Equal(["hello"], "#hello".ExtractHashtags(removeSymbol: true));
        Assert.Equal(["ann"], "@ann".ExtractSocialMediaMentions(removeSymbol: true));
        // The /1 after team is not kept, a@b is skipped because the @ follows a letter, and @@bob
        // yields @bob.
        Assert.Equal(["@team", "@bob"], "@team/1 a@b @@bob".ExtractSocialMediaMentions());
    }

    [Fact]
    public void BlankInputsGiveNothing()
    {
        Assert.Empty(" ".ExtractHashtags());
        Assert.Empty(((string)null!).ExtractSocialMediaHashtags());
        Assert.Empty(" ".ExtractSocialMediaMentions());
        Assert.Empty(((string?)null).ExtractUrls());
        Assert.Null(((string?)null).RemoveSocialMediaHashtags());
        Assert.Null(((string?)null).RemoveSocialMediaMentions());
        // A blank text is returned unchanged.
        Assert.Equal(" ", " ".ConvertUrlsToHtmlLinks());
        Assert.Null(((string?)null).RemoveUrls());
    }

    [Fact]
    public void UrlsAreLinkedRemovedAndExtracted()
    {
        // Each URL becomes an anchor opening in a new tab, with the URL itself as the link text.
        Assert.Equal("see <a href=\"https://a.com/x\" target=\"_blank\">https://a.com/x</a> ok", "see https://a.com/x ok".ConvertUrlsToHtmlLinks());
        // Both URLs are removed, but their surrounding spaces stay, including the trailing one.
        Assert.Equal("see  ok ", "see https://a.com/x ok http://b.org".RemoveUrls());
        // Only http and https addresses are extracted, so the ftp address is left out.
        Assert.Equal(["https://a.com/x", "http://b.org"], "see https://a.com/x ok http://b.org ftp://c.d".ExtractUrls());
    }

    [Fact]
    public void LinkedUrlsAreHtmlEncoded()
    {
        // Quotes and angle brackets in the URL are HTML-encoded in both the href and the link
        // text.
        Assert.Equal("<a href=\"http://a.b/?q=&quot;&lt;x&quot;\" target=\"_blank\">http://a.b/?q=&quot;&lt;x&quot;</a>",
            "http://a.b/?q=\"<x\"".ConvertUrlsToHtmlLinks());
    }

    [Fact]
    public void HtmlIsStrippedOrEncoded()
    {
        Assert.Equal("Hi there", "<p>Hi <b>there</b></p>".RemoveHtmlTags());
        // Tags whose attributes span a newline, and comments over several lines, are removed
        // whole.
        Assert.Equal("Hi!", "<p class=\"a\"\n id=\"b\">Hi</p><!-- a\nb -->!".RemoveHtmlTags());
        // Angle brackets, the apostrophe and the ampersand are all encoded, and the apostrophe
        // becomes &#39;.
        Assert.Equal("&lt;script&gt;alert(&#39;x&#39;)&lt;/script&gt; &amp;", "<script>alert('x')</script> &".SanitizeHtml());
        Assert.Null(((string?)null).RemoveHtmlTags());
        Assert.Equal("", "".SanitizeHtml());
    }
}
