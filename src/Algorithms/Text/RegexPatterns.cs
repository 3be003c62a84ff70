/*
 * Holds a source-generated regex for a lone number or a number range.
 */
namespace Substantive.Algorithms.Text;

using System.Text.RegularExpressions;
using static System.Text.RegularExpressions.RegexOptions;

public static partial class RegexPatterns
{
  /// <summary>
  /// Multiline makes ^ and $ bind per line, so "3" or "3-7" on its own line matches; 100 is the
  /// timeout in milliseconds.
  /// </summary>
  [GeneratedRegex(@"^\d+(-\d+)?$", Multiline, 100)]
  public static partial Regex PositiveNumberRangeRegex();
}
