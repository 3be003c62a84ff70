using System.Text.RegularExpressions;
using System.Web;

namespace Substantive.Algorithms.Text.WebContent;
/// <summary>
/// Provides utility methods for web tag and HTML processing.
/// </summary>
/// <remarks>
/// This class provides static utility methods for processing web tag content
/// including HTML tag removal and other web tag manipulation operations.
/// </remarks>
public static partial class WebTagUtils
{
    /// <summary>
    /// Returns the compiled regular expression for hex color parsing and extraction.
    /// </summary>
    /// <returns>A pre-compiled regex object optimized for frequent use.</returns>
    /// <remarks>
    /// This method creates the regular expression instance using the
    /// GeneratedRegex pattern for optimal performance.
    /// The regex pattern matches hex colors that start with # and have either exactly
    /// 3 or exactly 6 hex digits, rejecting colors with 4 or 5 digits.
    /// </remarks>
    [GeneratedRegex(@"^#(?:[0-9a-fA-F]{3}){1,2}$",
        RegexOptions.Multiline, 100)]
    public static partial Regex HexColorRegex();

    /// <summary>
    /// Returns the compiled regular expression for HTML tag parsing and extraction.
    /// </summary>
    /// <returns>A pre-compiled regex object optimized for frequent use.</returns>
    /// <remarks>
    /// This method creates the regular expression instance using the
    /// GeneratedRegex pattern for optimal performance.
    /// The regex pattern matches HTML tags and comments for removal.
    /// </remarks>
    [GeneratedRegex(@"<.*?>", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline, 100)]
    public static partial Regex HtmlTagRegex();

    /// <summary>
    /// Removes all HTML tags from the source string.
    /// </summary>
    /// <param name="source">The string for which to remove HTML tags.</param>
    /// <returns>The source string with all HTML tags removed.</returns>
    public static string? RemoveHtmlTags(this string? source)
    {
        // Handle source using standard string tools
        if (string.IsNullOrEmpty(source))
        {
            return source;
        }

        // The lazy ".*?" ends at the first '>', so a '>' inside an attribute value cuts the tag
        // short. A comment is removed only up to its first '>'.
        return HtmlTagRegex().Replace(source, string.Empty);
    }

    /// <summary>
    /// Sanitizes HTML content that may contain potentially malicious code.
    /// </summary>
    /// <param name="source">The string to process.</param>
    /// <returns>The processed string where the result is safe from malicious charachters.</returns>
    /// <remarks>
    /// This method encodes special characters that might have HTML/XML markup significance
    /// to prevent XSS (cross-site scripting) attacks.
    /// </remarks>
    public static string? SanitizeHtml(this string? source)
    {
        // Handle source using standard string tools
        if (string.IsNullOrEmpty(source))
        {
            // Everything is encoded rather than filtered, so markup stays visible as text instead
            // of being removed.
            return source;
        }

        // encode the input to make it safe from malicious code
        return HttpUtility.HtmlEncode(source);
    }

    // Regular expression: exact match for width values
    // ^ = start of line, $ = end of line
    // ^(auto|inherit|initial|unset|0|...)$ ensures the entire string is one of these values
    // | = OR operator
    // \d+(\.\d+)? matches numbers with optional decimal portion
    // (px|em|rem|%|...) matches length units
    [GeneratedRegex(@"^(auto|inherit|initial|unset|0|(\d+(\.\d+)?)(px|em|rem|%|vw|vh|vmin|vmax))$",
        RegexOptions.IgnoreCase | RegexOptions.Compiled, 100)]
    public static partial Regex CssWidthRegex();

    /// <summary>
    /// Compiled regex for CSS height values, supporting:
    /// - Keywords (auto, inherit, initial, unset)
    /// - Zero (0)
    /// - Lengths (px, em, rem, %, vh, vw, etc.)
    /// </summary>
    /// <returns>A pre-compiled regex object optimized for frequent use.</returns>
    /// <remarks>
    /// This regex matches valid CSS height values:
    /// - Keywords that are commonly used for height in CSS
    /// - Zero value which is always valid
    /// - Length values with appropriate units for vertical dimensions
    /// </remarks>
    [GeneratedRegex(@"^(auto|inherit|initial|unset|0|(\d+(\.\d+)?)(px|em|rem|%|vh|vw|vmin|vmax|cm|mm|in|pt|pc))$",
        RegexOptions.IgnoreCase | RegexOptions.Compiled, 100)]
    public static partial Regex CssHeightRegex();

    /// <summary>
    /// Compiled regex for CSS font-size values, supporting:
    /// - Length values with units (px, em, rem, %, etc.)
    /// - Keywords (xx-small, x-small, small, medium, large, x-large, xx-large)
    /// - Relative size keywords (larger, smaller)
    /// </summary>
    /// <returns>A pre-compiled regex object optimized for frequent use.</returns>
    /// <remarks>
    /// This regex matches valid CSS font-size values:
    /// - Length values with appropriate units for typography
    /// - Keywords following CSS specification for text scaling
    /// - Relative size keywords that adjust relative to parent elements
    /// </remarks>
    [GeneratedRegex(@"^(?:(?:\d+(\.\d+)?(px|em|rem|%|pt|cm|mm|in|pc|ex|ch|vh|vw))|(xx-small|x-small|small|medium|large|x-large|xx-large)|(larger|smaller))$",
        RegexOptions.IgnoreCase | RegexOptions.Compiled, 100)]
    public static partial Regex CssFontSizeRegex();

    /// <summary>
    /// Compiled regex for CSS padding values, supporting:
    /// - Traditional values (auto, 0, etc.)
    /// - Traditional lengths (px, em, rem, %, vh, vw)
    /// - Shorthand notation with 1-4 values separated by spaces
    /// </summary>
    /// <returns>A pre-compiled regex object optimized for frequent use.</returns>
    /// <remarks>
    /// This regex matches valid CSS padding values including:
    /// - Single values (padding: 10px, padding: auto, padding: 0)
    /// - Two values (padding: 10px 20px, padding: auto 10px)
    /// - Three values (padding: 10px 20px 30px, padding: 0 5px 10px)
    /// - Four values (padding: 10px 20px 30px 40px, padding: auto 0 10px 20px)
    /// </remarks>
    [GeneratedRegex(@"^(auto|0|(\d+(\.\d+)?(px|em|rem|%|vh|vw)))(\s+(auto|0|(\d+(\.\d+)?(px|em|rem|%|vh|vw)))){0,3}$",
        RegexOptions.IgnoreCase | RegexOptions.Compiled, 100)]
    public static partial Regex CssPaddingRegex();

    /// <summary>
    /// Compiled regex for CSS margin values, supporting:
    /// - Traditional values (auto, 0, etc.)
    /// - Traditional lengths (px, em, rem, %, vh, vw)
    /// - Shorthand notation with 1-4 values separated by spaces
    /// </summary>
    /// <returns>A pre-compiled regex object optimized for frequent use.</returns>
    /// <remarks>
    /// This regex follows CSS box model specifications and matches valid CSS margin values.
    /// It reuses the same pattern as padding since margin and padding share the same syntax rules.
    ///
    /// Valid patterns include:
    /// - Single values (margin: 10px, margin: auto, margin: 0)
    /// - Two values (margin: 10px 20px, margin: auto 10px)
    /// - Three values (margin: 10px 20px 30px, margin: 0 5px 10px)
    /// - Four values (margin: 10px 20px 30px 40px, margin: auto 0 10px 20px)
    /// </remarks>
    [GeneratedRegex(@"^(auto|0|(\d+(\.\d+)?(px|em|rem|%|vh|vw)))(\s+(auto|0|(\d+(\.\d+)?(px|em|rem|%|vh|vw)))){0,3}$",
        RegexOptions.IgnoreCase | RegexOptions.Compiled, 100)]
    public static partial Regex CssMarginRegex();
}
