/*
 * Unit tests for PasswordGenerator and PasswordValidator. They cover generated length and
 * character classes, and the rejection of lengths under twelve. Through PasswordStrength they
 * cover validity, score and level, each rule flag, and the score penalties for sequences and
 * repeats.
 */
using Substantive.Algorithms.Text;
using Xunit;

namespace Substantive.Tests;

public class PasswordTests
{
    [Fact]
    public void GeneratedPasswordHasAllKindsAndIsValid()
    {
        // A 16-character password must hold a lowercase letter, an uppercase letter, a digit and
        // one of the listed symbols, and must pass the validator.
        string password = PasswordGenerator.GenerateSecurePassword(16);

        Assert.Equal(16, password.Length);
        Assert.Contains(password, char.IsLower);
        Assert.Contains(password, char.IsUpper);
        Assert.Contains(password, char.IsDigit);
        Assert.Contains(password, c => "!@#$%^&*()_+-=[]{}|;':\",./<>?".Contains(c));
        Assert.True(PasswordValidator.ValidatePassword(password).IsValid);
        // Omitting the length gives twelve characters.
        Assert.Equal(12, PasswordGenerator.GenerateSecurePassword().Length);
    }

    [Theory]
    [InlineData(8)]
    [InlineData(11)]
    public void GenerationBelowTwelveCharactersThrows(int length) =>
        Assert.Throws<ArgumentException>(() => PasswordGenerator.GenerateSecurePassword(length));

    [Fact]
    public void PasswordsAreValidatedWithAStrengthLevel()
    {
        PasswordStrength common = PasswordValidator.ValidatePassword("password");
        Assert.False(common.IsValid);
        Assert.Equal(StrengthLevel.VeryWeak, common.Level);

        // A password can reach Strong on score and still be invalid, because a single broken rule
        // such as the triple repeats sets IsValid to false.
        PasswordStrength repeats = PasswordValidator.ValidatePassword("aaaBBB111!!!xyz");
        Assert.False(repeats.IsValid);
        Assert.False(repeats.HasNoRepeatingChars);
        Assert.Equal(StrengthLevel.Strong, repeats.Level);

        PasswordStrength good = PasswordValidator.ValidatePassword("bdfhjLNPRTV246!");
        Assert.True(good.IsValid);
        Assert.Equal(StrengthLevel.VeryStrong, good.Level);
    }

    /// <summary>
    /// Each pair sits just below and exactly on a boundary: 18 and 20, 38 and 40, 58 and 60, 78 and
    /// 80. So each level begins at a score of 20, 40, 60 or 80.
    /// </summary>
    [Theory]
    [InlineData("bdfh", 18, StrengthLevel.VeryWeak)]
    [InlineData("bdfhj", 20, StrengthLevel.Weak)]
    [InlineData("bdfhjlnprtvxzb", 38, StrengthLevel.Weak)]
    [InlineData("bdfhjlnprtvxzbd", 40, StrengthLevel.Medium)]
    [InlineData("bdfhjLNPRTV246", 58, StrengthLevel.Medium)]
    [InlineData("bdfhjLNPRTV2468", 60, StrengthLevel.Strong)]
    [InlineData("bdfhjLNPRTV24!", 78, StrengthLevel.Strong)]
    [InlineData("bdfhjLNPRTV246!", 80, StrengthLevel.VeryStrong)]
    public void EachLevelStartsAtItsScore(string password, int score, StrengthLevel level)
    {
        PasswordStrength strength = PasswordValidator.ValidatePassword(password);
        Assert.Equal(score, strength.Score);
        Assert.Equal(level, strength.Level);
    }

    /// <summary>
    /// Each input breaks one rule. It is either 11 characters long, has no uppercase, no lowercase,
    /// no digit or no symbol, contains the run QWE, or ends in three repeated characters.
    /// </summary>
    [Theory]
    [InlineData("bdfhjLNPR2!", "HasMinimumLength")]
    [InlineData("bdfhjlnprt24!", "HasUpperCase")]
    [InlineData("BDFHJLNPRT24!", "HasLowerCase")]
    [InlineData("bdfhjLNPRTvx!", "HasNumbers")]
    [InlineData("bdfhjLNPRT246", "HasSpecialChars")]
    [InlineData("bdfQWEjLNP24!", "HasNoCommonPatterns")]
    [InlineData("bdfhjLNPRT24!!!", "HasNoRepeatingChars")]
    public void EachBrokenRuleMakesThePasswordInvalid(string password, string rule)
    {
        PasswordStrength strength = PasswordValidator.ValidatePassword(password);
        Assert.False(strength.IsValid);
        // The rule name is looked up as a bool property of PasswordStrength by reflection, so each
        // InlineData string must match a property name exactly.
        Assert.False((bool)typeof(PasswordStrength).GetProperty(rule)!.GetValue(strength)!);
    }

    /// <summary>
    /// The first row scores 78. Starting with abc costs 20, giving 58, and starting with bbb costs
    /// 15, giving 63. Starting with aaabc carries both penalties, 20 plus 15, giving 43.
    /// </summary>
    [Theory]
    [InlineData("bdfhjLNPRT24!x", 78)]
    [InlineData("abchjLNPRT24!x", 58)]
    [InlineData("bbbhjLNPRT24!x", 63)]
    [InlineData("aaabcLNPRT24!x", 43)]
    public void PatternsAndRepeatsLowerTheScore(string password, int score) =>
        Assert.Equal(score, PasswordValidator.ValidatePassword(password).Score);
}
