namespace Substantive.Algorithms.Text;

/// <summary>
///   Strength levels, from weakest to strongest.
/// </summary>
public enum StrengthLevel {

	/// <summary>
	/// Declared order gives values 0 to 4, so numeric comparisons follow strength order.
	/// </summary>
	VeryWeak,
	Weak,
	Medium,
	Strong,
	VeryStrong,

}
