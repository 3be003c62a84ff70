namespace Substantive.Algorithms.Text;

/// <summary>
/// Defines the strength levels for password security.
/// Strength levels, from weakest to strongest.
/// </summary>
/// <remarks>
/// Declared order gives values 0 to 4, so numeric comparisons follow strength order.
/// </remarks>
public enum StrengthLevel
{
    /// <summary>
    /// Password does not meet minimum requirements (score below 20)
    /// </summary>
    VeryWeak,

    /// <summary>
    /// Password meets minimum requirements (score 20-40)
    /// </summary>
    Weak,

    /// <summary>
    /// Password meets good requirements (score 40-60)
    /// </summary>
    Medium,

    /// <summary>
    /// Password meets strong requirements (score 60-80)
    /// </summary>
    Strong,

    /// <summary>
    /// Password meets very strong requirements (score 80-100)
    /// </summary>
    VeryStrong
}
