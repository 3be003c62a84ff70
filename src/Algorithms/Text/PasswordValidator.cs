using System.Text.RegularExpressions;

namespace Substantive.Algorithms.Text;
/// <summary>
/// Provides password validation with detailed strength feedback.
/// </summary>
/// <remarks>
/// This class validates passwords against strength requirements and provides
/// human-readable feedback about which requirements are not met.
/// </remarks>
public class PasswordValidator
{
    /// <summary>
    /// Validates a password and returns detailed strength information.
    /// </summary>
    /// <param name="password">Password to validate.</param>
    /// <returns>PasswordStrength object with validation results.</returns>
    public static PasswordStrength ValidatePassword(string password)
    {
        var strength = new PasswordStrength();

        // Check minimum length
        strength.HasMinimumLength = password.Length >= 12;

        // Check for uppercase
        strength.HasUpperCase = password.Any(char.IsUpper);

        // Check for lowercase
        strength.HasLowerCase = password.Any(char.IsLower);

        // Check for numbers
        strength.HasNumbers = password.Any(char.IsDigit);

        // Check for special characters
        strength.HasSpecialChars = password.Any(c => "!@#$%^&*()_+-=[]{}|;':\",./<>?".Contains(c));

        // Calculate score
        strength.Score = CalculateStrengthScore(password);

        // Determine strength level
        strength.Level = GetStrengthLevel(strength.Score);

        // Check for common patterns
        strength.HasNoCommonPatterns = !ContainsCommonPatterns(password);

        // Check for excessive repeating characters
        strength.HasNoRepeatingChars = !HasExcessiveRepeatingChars(password);

        // Overall validity
        strength.IsValid = strength.HasMinimumLength &&
                          strength.HasUpperCase &&
                          strength.HasLowerCase &&
                          strength.HasNumbers &&
                          strength.HasSpecialChars &&
                          strength.HasNoCommonPatterns &&
                          strength.HasNoRepeatingChars;

        return strength;
    }

    /// <summary>
    /// Calculates the strength score for a password (0-100).
    /// </summary>
    /// <param name="password">Password to evaluate.</param>
    /// <returns>Strength score from 0 to 100.</returns>
    private static int CalculateStrengthScore(string password)
    {
        int score = 0;

        // Base score from length
        score += Math.Min(password.Length * 2, 50);

        // Character diversity bonuses
        if (password.Any(char.IsLower))
            score += 10;

        if (password.Any(char.IsUpper))
            score += 10;

        if (password.Any(char.IsDigit))
            score += 10;

        // Adds 15 for a listed special character. The regex further down checks the same set, so
        // such a password gets both bonuses, 20 in total.
        if (password.Any(c => "!@#$%^&*()_+-=[]{}|;':\",./<>?".Contains(c)))
            score += 15;

        // Extra bonus for length beyond 16
        if (password.Length > 16)
            score += 10;

        // Additional bonus for special character patterns
        if (Regex.IsMatch(password, @"[!@#$%^&*()_+\-=\[\]{}|;':\\\"",./<>?]"))
            score += 5;

        // Penalty for common patterns
        if (ContainsCommonPatterns(password))
            score -= 20;

        // Penalty for repeating characters
        if (HasExcessiveRepeatingChars(password))
            score -= 15;

        // Ensure score stays within 0-100 range
        return Math.Max(0, Math.Min(100, score));
    }

    /// <summary>
    /// Determines the strength level based on score.
    /// </summary>
    /// <param name="score">Password strength score.</param>
    /// <returns>StrengthLevel enum value.</returns>
    private static StrengthLevel GetStrengthLevel(int score)
    {
        // Arms are tested from the top down, so each lower bound is inclusive; a score of 60 is
        // Strong and 59 is Medium.
        return score switch
        {
            >= 80 => StrengthLevel.VeryStrong,
            >= 60 => StrengthLevel.Strong,
            >= 40 => StrengthLevel.Medium,
            >= 20 => StrengthLevel.Weak,
            _ => StrengthLevel.VeryWeak
        };
    }

    /// <summary>
    /// Checks if password contains common weak patterns.
    /// </summary>
    /// <param name="password">Password to check.</param>
    /// <returns>True if common patterns found, false otherwise.</returns>
    private static bool ContainsCommonPatterns(string password)
    {
        // This is a shorter list than PasswordGenerator's, so the two classes can disagree about
        // the same password.
        string[] commonSequences = new[] { "123", "abc", "qwe", "password", "admin" };
        return commonSequences.Any(pattern =>
            password.ToLower().Contains(pattern));
    }

    /// <summary>
    /// Checks if password has excessive repeating characters.
    /// </summary>
    /// <param name="password">Password to check.</param>
    /// <returns>True if excessive repeating chars found, false otherwise.</returns>
    private static bool HasExcessiveRepeatingChars(string password)
    {
        // A character followed by two or more copies of itself, so three or more in a row match.
        return Regex.IsMatch(password, @"(.)\1{2,}");
    }
}

/// <summary>
/// Contains password strength information and validation results.
/// </summary>
public class PasswordStrength
{
    /// <summary>
    /// Gets or sets whether the password has minimum length.
    /// </summary>
    public bool HasMinimumLength { get; set; }

    /// <summary>
    /// Gets or sets whether the password has uppercase letters.
    /// </summary>
    public bool HasUpperCase { get; set; }

    /// <summary>
    /// Gets or sets whether the password has lowercase letters.
    /// </summary>
    public bool HasLowerCase { get; set; }

    /// <summary>
    /// Gets or sets whether the password has numbers.
    /// </summary>
    public bool HasNumbers { get; set; }

    /// <summary>
    /// Gets or sets whether the password has special characters.
    /// </summary>
    public bool HasSpecialChars { get; set; }

    /// <summary>
    /// Gets or sets whether the password has no common patterns.
    /// </summary>
    public bool HasNoCommonPatterns { get; set; }

    /// <summary>
    /// Gets or sets whether the password has no excessive repeating characters.
    /// </summary>
    public bool HasNoRepeatingChars { get; set; }

    /// <summary>
    /// Gets or sets whether the password is overall valid.
    /// </summary>
    public bool IsValid { get; set; }

    /// <summary>
    /// Gets or sets the password strength score (0-100).
    /// </summary>
    public int Score { get; set; }

    /// <summary>
    /// Gets or sets the strength level of the password.
    /// </summary>
    public StrengthLevel Level { get; set; }
}
