namespace Substantive.Algorithms.Text;

using System.Text.RegularExpressions;
using Substantive.CommandLines.AutoResearch;
using static System.Text.RegularExpressions.RegexOptions;
using static Substantive.Algorithms.Text.RegexUtils;

/// <summary>
/// A set of tools for manipulating markdown text.
/// </summary>
public static partial class MarkdownUtils
{
  /// <summary>
  /// Group 1 holds one to six '#' and group 2 the heading text; Multiline lets '^' anchor at every
  /// line. A run of seven '#' never matches, since the seventh is not whitespace.
  /// </summary>
  [GeneratedRegex(@"^(#{1,6})\s+(.*)", Multiline, 100)]
  public static partial Regex MarkdownHeadingRegex();

  /// <summary>
  /// Regex pattern to match markdown code block and inline code.
  /// </summary>
  /// <remarks>
  /// (`{3}[\s\S]*?`{3}) - Matches any code blocks.
  /// (`{1}[^`]*`{1}) - Matches any inline code.
  /// </remarks>
  [GeneratedRegex(@"(`{3}[\s\S]*?`{3})|(`{1}[^`]*`{1})", Multiline, 100)]
  public static partial Regex MarkdownCodeBlockRegex();

  /// <summary>
  /// Regex pattern to match markdown bold text and its contents.
  /// </summary>
  /// <remarks>
  ///  (\*\*|__) - Matches the start delimiter (** or __), and group 1 captures it for later reference.
  ///  (.*?) - Captures the arbitrary sequence of bold characters (non-greedy), and group 2 captures it for later reference.
  ///  \1 - Matches whatever group 1 captured above, which is consistent with our start delimiter.
  /// </remarks>
  [GeneratedRegex(@"(\*\*|__)(.*?)\1", Multiline, 100)]
  public static partial Regex MarkdownBoldTextRegex();

  /// <summary>
  /// Regex pattern to match markdown italic text and its contents.
  /// </summary>
  /// <remarks>
  ///  (\*|_) - Matches the start delimiter (* or _), and group 1 captures it for later reference.
  ///  (.*?) - Captures the arbitrary sequence of italic characters (non-greedy), and group 2 captures it for later reference.
  ///  \1 - Matches whatever group 1 captured above, which is consistent with our start delimiter.
  /// </remarks>
  [GeneratedRegex(@"(\*|_)(.*?)\1", Multiline, 100)]
  public static partial Regex MarkdownItalicTextRegex();

  /// <summary>
  /// Regex pattern to match markdown strikethrough text and its contents.
  /// </summary>
  /// <remarks>
  ///  (~~) - Matches the start delimiter (~~), and group 1 captures it for later reference.
  ///  (.*?) - Captures the arbitrary sequence of characters to strikethrough (non-greedy), and group 2 captures it for later reference.
  ///  \1 - Matches whatever group 1 captured above, which is consistent with our start delimiter.
  /// </remarks>
  [GeneratedRegex(@"(~~)(.*?)\1", Multiline, 100)]
  private static partial Regex MarkdownStrikeThroughTextRegex();

  /// <summary>
  /// The optional '!' lets images match too; the lazy parts keep two links on one line as separate
  /// matches.
  /// </summary>
  [GeneratedRegex(@"(!?\[.*?\]\(.*?\))", Multiline, 100)]
  public static partial Regex MarkdownLinkAndImageRegex();

  [GeneratedRegex(@"^\s*([-*+])\s+.+$", Multiline, 100)]
  public static partial Regex MarkdownUnorderedListRegex();

  [GeneratedRegex(@"^\d+\.\s+.+", Multiline, 100)]
  public static partial Regex MarkdownOrderedListRegex();

  /// <summary>
  /// Not anchored to the line start, so a checkbox in the middle of a line matches as well.
  /// </summary>
  [GeneratedRegex(@"- \[[ xX]\] ?", Multiline, 100)]
  public static partial Regex MarkdownCheckboxRegex();

  /// <summary>
  /// Adds one '#' per heading, e.g. "## Title" becomes "### Title"; level-6 headings are left as
  /// they are. The rebuilt heading always has a single space after the hashes.
  /// </summary>
  public static string IncreaseMarkdownHeadersLevel(string markdownText)
  {
    return MarkdownHeadingRegex().Replace(markdownText, match =>
    {
      string headingPrefix = match.Groups[1].Value;
      string headingText = match.Groups[2].Value;
      if (headingPrefix.Length < 6)
      {
        string newHeaders = new('#', headingPrefix.Length + 1);
        return $"{newHeaders} {headingText}";
      }
      else
      {
        return match.Value;
      }
    });
  }

  /// <summary>
  /// Removes one '#' per heading, e.g. "### Title" becomes "## Title"; level-1 headings stay
  /// unchanged.
  /// </summary>
  public static string DecreaseMarkdownHeadersLevel(string markdownText)
  {
    return MarkdownHeadingRegex().Replace(markdownText, match =>
    {
      string headingPrefix = match.Groups[1].Value;
      string headingText = match.Groups[2].Value;
      if (headingPrefix.Length > 1)
      {
        string newHeaders = new('#', headingPrefix.Length - 1);
        return $"{newHeaders} {headingText}";
      }
      else
      {
        return match.Value;
      }
    });
  }

  /// <summary>
  /// The level is lost: "## Intro" and "# Intro" both become "**Intro**".
  /// </summary>
  public static string ConvertHeadersToBold(string markdownText)
  {
    return MarkdownHeadingRegex().Replace(markdownText, match =>
    {
      string headingContent = match.Groups[2].Value;
      return $"**{headingContent}**";
    });
  }

  /// <summary>
  /// Null or empty input is returned as is. A single defined format goes to its own case; any
  /// combination of flags falls through to the default case.
  /// </summary>
  public static string RemoveMarkdownFormats(string markdownText, MarkdownTextFormat markdownFormats)
  {
    if (string.IsNullOrEmpty(markdownText))
    {
      return markdownText;
    }

    switch (markdownFormats)
    {
      case (MarkdownTextFormat.None): { break; }
      case (MarkdownTextFormat.Bold):
        {
          // "$2" keeps only the inner text, so "**a**" becomes "a".
          markdownText = MarkdownBoldTextRegex().Replace(markdownText, "$2");
          break;
        }
      case (MarkdownTextFormat.Italic):
        {
          markdownText = MarkdownItalicTextRegex().Replace(markdownText, "$2");
          break;
        }
      case (MarkdownTextFormat.Strikethrough):
        {
          markdownText = MarkdownStrikeThroughTextRegex().Replace(markdownText, "$2");
          break;
        }
      case (MarkdownTextFormat.Highlight):
        {
          break;
        }
      case (MarkdownTextFormat.InlineCode):
        {
          // Keeps the code text; at least one character is required, so an empty pair "``" is left
          // alone.
          markdownText = Regex.Replace(markdownText, @"`(.+?)`", "$1");
          break;
        }
      case (MarkdownTextFormat.CodeBlock):
        {
          // Unlike InlineCode, this drops the code together with its contents.
          markdownText = MarkdownCodeBlockRegex().Replace(markdownText, string.Empty);
          break;
        }
      case (MarkdownTextFormat.Blockquote):
        {
          // A run of '>' and the whitespace around it go, so ">> quote" becomes "quote".
          markdownText = Regex.Replace(markdownText, @"^\s*>+\s*", string.Empty, Multiline);
          break;
        }
      case (MarkdownTextFormat.Heading1):
      case (MarkdownTextFormat.Heading2):
      case (MarkdownTextFormat.Heading3):
      case (MarkdownTextFormat.Heading4):
      case (MarkdownTextFormat.Heading5):
      case (MarkdownTextFormat.Heading6):
        {
          break;
        }
      case (MarkdownTextFormat.AllHeadings):
        {
          // Heading lines become empty, Trim drops those at the ends, and each "\n\n" becomes "\n"
          // in a single pass, so four newlines leave two. E.g. "# A\n\nText" becomes "Text".
          markdownText = MarkdownHeadingRegex()
                        .Replace(markdownText, string.Empty)
                        .Trim()
                        .Replace("\n\n", "\n", StringComparison.Ordinal);
          break;
        }
      case (MarkdownTextFormat.LinkAndImage):
        {
          markdownText = MarkdownLinkAndImageRegex().Replace(markdownText, match =>
          {
            string matchedContent = match.Value;
            // The regex guarantees a '[' before a ']', so the range is valid; "![alt](a.png)"
            // yields "alt".
            int startIndex = matchedContent.IndexOf('[') + 1;
            int endIndex = matchedContent.IndexOf(']');

            return matchedContent[startIndex..endIndex];
          });
          break;
        }
      case (MarkdownTextFormat.OrderedList):
        {
          // Only unindented "12. " prefixes are removed; the item text remains.
          markdownText = Regex.Replace(markdownText, @"^\d+\.\s+", string.Empty, Multiline);
          break;
        }
      case (MarkdownTextFormat.UnorderedList):
        {
          // The marker must start the line and be followed by exactly one space, so indented items
          // are not matched.
          markdownText = Regex.Replace(markdownText, @"^[\*\-\+] (.+)$", "$1", Multiline);
          break;
        }
      case (MarkdownTextFormat.Checkbox):
        {
          markdownText = MarkdownCheckboxRegex().Replace(markdownText, string.Empty);
          break;
        }
      case (MarkdownTextFormat.All):
        {
          break;
        }
      default:
        {
          // A combination of flags is removed one defined format at a time, in the enum's order.
          foreach (MarkdownTextFormat format in Enum.GetValues<MarkdownTextFormat>())
          {
            if (markdownFormats.HasFlag(format))
            {
              markdownText = RemoveMarkdownFormats(markdownText, format);
            }
          }
          break;
        }
    }

    return markdownText;
  }
}
