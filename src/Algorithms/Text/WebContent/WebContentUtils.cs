using System.Text.RegularExpressions;
using System.Web;

namespace Substantive.Algorithms.Text.WebContent;
/// <summary>
/// Provides utility methods for web content with Unicode support for international languages.
/// </summary>
/// <remarks>
/// This class provides static utility methods for processing web content including
/// hashtag extraction/removal with Unicode support, social media hashtag generation,
/// and other web content manipulation operations.
/// </remarks>
public static partial class WebContentUtils
{
    /// <summary>
    /// Returns the compiled regular expression for hashtag parsing and extraction with Unicode support.
    /// </summary>
    /// <returns>A pre-compiled regex object optimized for frequent use with Unicode categories.</returns>
    /// <remarks>
    /// This method creates the regular expression instance using the
    /// GeneratedRegex pattern for optimal performance and Unicode support.
    /// The regex pattern matches hashtags that start with # and followed by letters,
    /// numbers, underscore, hyphen, slash, and characters encoded as surrogate pairs.
    /// This supports international language characters and emoji.
    /// </remarks>
    [GeneratedRegex(@"(?<=^|\s)#(?!\d+$|#)[\p{L}\p{N}_\-\/\uD83C-\uDBFF\uDC00-\uDFFF]+",
        RegexOptions.Multiline, 100)]
    public static partial Regex HashtagRegex();

    /// <summary>
    /// Extracts all hashtags from a specified body of text, with support for Unicode and international languages.
    /// </summary>
    /// <param name="source">The string from which to extract hashtags.</param>
    /// <param name="removeSymbol">When true, the hash (#) prefix is removed from each hashtag.</param>
    /// <returns>A collection of string identifiers representing the texts matched as hashtags, supporting Unicode characters.</returns>
    /// <remarks>
    /// This method uses the HashtagRegex to find all valid hashtag patterns
    /// and returns them in a string collection.
    /// The Unicode category matching allows extraction of hashtags in any language, including CJK, Cyrillic, Arabic, and emoji.
    /// </remarks>
    public static ICollection<string> ExtractHashtags(this string source,
        bool removeSymbol = false)
    {
        // Handle null/empty/whitespace input
        if (string.IsNullOrWhiteSpace(source))
            return new List<string>();

        // Get all hashtags from the source and add them to a collection
        var hashtags = HashtagRegex().Matches(source);
        // Because of the lookbehind, a hashtag must start the line or follow whitespace, so "a#b"
        // is not matched.
        var results = new List<string>();
        foreach (Match tag in hashtags)
        {
            // Ignore any empty matches
            if (!tag.Success)
                continue;

            // If hash should be removed, do so before adding the 
            // string to the results collection
            if (removeSymbol)
                results.Add(tag.Value.Remove(0, 1));
            else
                results.Add(tag.Value);
        }

        return results;
    }

    /// <summary>
    /// Returns the compiled regular expression for social media hashtag parsing.
    /// </summary>
    /// <returns>A pre-compiled regex object optimized for frequent use with Unicode categories.</returns>
    /// <remarks>
    /// This method creates the regular expression instance using the
    /// GeneratedRegex pattern for optimal performance and Unicode category matching.
    /// The regex pattern matches social media style hashtags that start with # and followed by letters,
    /// numbers, or underscore, but rejects strings that are purely numeric (containing only numbers).
    /// </remarks>
    [GeneratedRegex(@"(?<=^|\s|#)#(?!\d+\b)(\w+)",
        RegexOptions.Multiline | RegexOptions.ExplicitCapture, 100)]
    public static partial Regex SocialMediaHashtagRegex();

    /// <summary>
    /// Extracts all social media style hashtags from a specified body of text.
    /// </summary>
    /// <param name="source">The string from which to extract social media hashtags.</param>
    /// <param name="removeSymbol">When true, the hash (#) prefix is removed from each hashtag.</param>
    /// <returns>A collection of string identifiers representing the texts matched as social media hashtags.</returns>
    /// <remarks>
    /// This method uses the SocialMediaHashtagRegex to find all valid social media
    /// hashtag patterns and returns them in a string collection.
    /// </remarks>
    public static ICollection<string> ExtractSocialMediaHashtags(this string source,
        bool removeSymbol = false)
    {
        // Handle null/empty/whitespace input
        if (string.IsNullOrWhiteSpace(source))
            return new List<string>();
        
        // Get all social media hashtags from the source and add them to a collection
        var hashtags = SocialMediaHashtagRegex().Matches(source);
        // SocialMediaHashtagRegex also allows a '#' before a tag, so in "##tag" the second '#'
        // starts a match, "#tag".
        var results = new List<string>();
        foreach (Match tag in hashtags)
        {
            // Ignore any empty matches
            if (!tag.Success)
                continue;

            // If hash should be removed, do so before adding the 
            // string to the results collection
            if (removeSymbol)
                results.Add(tag.Value.Remove(0, 1));
            else
                results.Add(tag.Value);
        }

        return results;
    }

    /// <summary>
    /// Removes all social media style hashtags from a specified source string.
    /// </summary>
    /// <param name="source">The string for which to remove social media hashtags.</param>
    /// <returns>The inputted source string, excluding all social media hashtags.</returns>
    public static string? RemoveSocialMediaHashtags(this string? source)
    {
        // Handle source using standard string tools
        if (string.IsNullOrEmpty(source))
            return source;

        // Only the tag is removed. The whitespace around it stays, so "a #b c" becomes "a  c".
        return SocialMediaHashtagRegex().Replace(source, string.Empty);
    }

    /// <summary>
    /// Returns the compiled regular expression for social media mention parsing and extraction.
    /// </summary>
    /// <returns>A pre-compiled regex object optimized for frequent use.</returns>
    /// <remarks>
    /// This method creates the regular expression instance using the
    /// GeneratedRegex pattern for optimal performance.
    /// The regex pattern matches social media style mentions that start with @ and followed by letters,
    /// numbers, underscore, or hyphen, optionally followed by a slash and a further name.
    /// </remarks>
    [GeneratedRegex(@"(?<=^|\s|@)@(?!@)[\p{L}\w-]+(?:/(?!\d)[\p{L}\w]+)?",
        RegexOptions.Multiline, 100)]
    public static partial Regex SocialMediaMentionRegex();

    /// <summary>
    /// Extracts all social media style mentions from a specified body of text.
    /// </summary>
    /// <param name="source">The string from which to extract social media mentions.</param>
    /// <param name="removeSymbol">When true, the at (@) prefix is removed from each mention.</param>
    /// <returns>A collection of string identifiers representing the texts matched as social media mentions.</returns>
    /// <remarks>
    /// This method uses the SocialMediaMentionRegex to find all valid social media
    /// mention patterns and returns them in a string collection.
    /// </remarks>
    public static ICollection<string> ExtractSocialMediaMentions(this string source,
        bool removeSymbol = false)
    {
        // Handle null/empty/whitespace input
        if (string.IsNullOrWhiteSpace(source))
            return new List<string>();
        
        // Get all social media mentions from the source and add them to a collection
        var mentions = SocialMediaMentionRegex().Matches(source);
        // The part after '/' cannot begin with a digit, so "@team/1" yields only "@team".
        var results = new List<string>();
        foreach (Match mention in mentions)
        {
            // Ignore any empty matches
            if (!mention.Success)
                continue;

            // If the at symbol should be removed, do so before adding the 
            // string to the results collection
            if (removeSymbol)
                results.Add(mention.Value.Remove(0, 1));
            else
                results.Add(mention.Value);
        }

        return results;
    }

    /// <summary>
    /// Removes all social media style mentions (@username) from a specified source string.
    /// </summary>
    /// <param name="source">The string for which to remove social media mentions.</param>
    /// <returns>The inputted source string, excluding all social media mentions.</returns>
    public static string? RemoveSocialMediaMentions(this string? source)
    {
        // Handle source using standard string tools
        if (string.IsNullOrEmpty(source))
            return source;

        // As with hashtag removal, the surrounding whitespace is left in place.
        return SocialMediaMentionRegex().Replace(source, string.Empty);
    }

    /// <summary>
    /// Returns the compiled regular expression for URL detection and extraction.
    /// </summary>
    /// <returns>A pre-compiled regex object optimized for frequent use.</returns>
    /// <remarks>
    /// This method creates the regular expression instance using the
    /// GeneratedRegex pattern for optimal performance.
    /// The regex pattern matches HTTP/HTTPS URLs in text content.
    /// </remarks>
    [GeneratedRegex(@"https?:\/\/[^\s/$.?#].[^\s]*",
        RegexOptions.Multiline, 100)]
    public static partial Regex UrlRegex();

    /// <summary>
    /// Converts URLs in the source string to clickable HTML anchor links.
    /// </summary>
    /// <param name="source">The string containing URLs to convert.</param>
    /// <returns>The source string with URLs converted to HTML anchor links.</returns>
    /// <remarks>
    /// This method identifies HTTP/HTTPS URLs in the input string and wraps them
    /// in HTML anchor tags for clickable links.
    /// </remarks>
    public static string? ConvertUrlsToHtmlLinks(this string? source)
    {
        // Handle source using standard string tools
        if (string.IsNullOrWhiteSpace(source))
        {
            return source;
        }

        // The pattern matches until the next whitespace, so trailing punctuation such as a closing
        // ')' or '.' becomes part of the link.
        return UrlRegex().Replace(source,
            match =>
            {
                // The matched text is HTML-encoded before it goes into both the attribute and the
                // link text, so quotes and angle brackets cannot break out of the href.
                string encoded = HttpUtility.HtmlEncode(match.Value);
                return $"<a href=\"{encoded}\" target=\"_blank\">{encoded}</a>";
            });
    }

    /// <summary>
    /// Removes all URLs from the source string.
    /// </summary>
    /// <param name="source">The string for which to remove URLs.</param>
    /// <returns>The source string with all URLs removed.</returns>
    public static string? RemoveUrls(this string? source)
    {
        // Handle source using standard string tools
        if (string.IsNullOrEmpty(source))
        {
            return source;
        }

        // Whitespace around a removed URL stays in place.
        return UrlRegex().Replace(source, string.Empty);
    }

    /// <summary>
    /// Extracts all URLs from the source string.
    /// </summary>
    /// <param name="source">The string from which to extract URLs.</param>
    /// <returns>A collection of URL strings found in the source.</returns>
    public static ICollection<string> ExtractUrls(this string? source)
    {
        // Handle null/empty input
        if (string.IsNullOrEmpty(source))
        {
            return new List<string>();
        }

        var matches = UrlRegex().Matches(source);
        var results = new List<string>();
        foreach (Match match in matches)
        {
            results.Add(match.Value);
        }

        return results;
    }
}
