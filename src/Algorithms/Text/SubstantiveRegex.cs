/*
 * Validates a user handle: 3 to 30 letters, digits, underscores or hyphens, starting with a letter
 * or digit.
 */
namespace Substantive.Algorithms.Text;

using System.Text.RegularExpressions;

public static partial class SubstantiveRegex
{
  [GeneratedRegex(@"^[\p{L}\p{N}][\p{L}\p{N}_-]{2,29}$", RegexOptions.Compiled, 100)]
  private static partial Regex UserHandleRegex();
  public static bool IsValidUserHandle(string userHandle)
  {
    // Null, empty or blank input returns false before the regex runs.
    if (string.IsNullOrWhiteSpace(userHandle))
    {
      return false;
    }

    return UserHandleRegex().IsMatch(userHandle);
  }
}
