using System.Globalization;
using System.Numerics;

namespace Substantive.Algorithms.Text.Numbers;

/// <summary>
/// Extension methods for formatting numeric values as strings.
/// </summary>
/// <remarks>
/// Provides formatting methods for currency, percentage, and other numeric representations.
/// </remarks>
public static class NumberExtensions
{
    /// <summary>
    /// Formats a number using the specified number of decimal places with fixed-point notation.
    /// </summary>
    /// <typeparam name="T">The numeric type (must implement INumber).</typeparam>
    /// <param name="number">The number to format.</param>
    /// <param name="decimalPlaces">Number of decimal places to display. Default is 2.</param>
    /// <returns>A fixed-point string representation of the number.</returns>
    public static string FormatNumber<T>(this T number, int decimalPlaces = 2)
        where T : INumber<T>
    {
        // With the invariant culture the decimal separator is always '.'. A negative decimalPlaces
        // gives format strings such as "F-1", which throw FormatException.
        string format = "F" + decimalPlaces.ToString();
        return number.ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Formats a number as currency using the current culture's currency symbol.
    /// </summary>
    /// <typeparam name="T">The numeric type (must implement INumber).</typeparam>
    /// <param name="number">The number to format as currency.</param>
    /// <returns>A currency string representation of the number.</returns>
    public static string FormatAsCurrency<T>(this T number)
        where T : INumber<T> => number.ToString("C", CultureInfo.CurrentCulture);

    /// <summary>
    /// Formats a number as currency using the specified culture.
    /// </summary>
    /// <typeparam name="T">The numeric type (must implement INumber).</typeparam>
    /// <param name="number">The number to format as currency.</param>
    /// <param name="culture">The culture string to use (e.g., "en-US", "en-GB", "fr-FR"). Default is "en-US".</param>
    /// <returns>A currency string representation of the number in the specified culture.</returns>
    public static string FormatAsCurrency<T>(this T number, string culture = "en-US")
        where T : INumber<T>
    {
        // An unknown culture name throws CultureNotFoundException.
        var cultureInfo = new CultureInfo(culture);
        return number.ToString("C", cultureInfo);
    }

    /// <summary>
    /// Formats a number as a percentage using the current culture's percentage format.
    /// </summary>
    /// <typeparam name="T">The numeric type (must implement INumber).</typeparam>
    /// <param name="number">The number to format as a percentage.</param>
    /// <returns>A percentage string representation of the number.</returns>
    public static string FormatAsPercentage<T>(this T number)
        where T : INumber<T> => number.ToString("P", CultureInfo.CurrentCulture);

    /// <summary>
    /// Formats a number as a percentage with two decimal places.
    /// </summary>
    /// <param name="number">The number to format as a percentage.</param>
    /// <returns>A percentage string with two decimal places.</returns>
    public static string FormatAsPercentage(double number)
    {
        // The "P" format multiplies by 100, so 0.125 gives 12.50 % in the current culture's style.
        return number.ToString("P2");
    }

    /// <summary>
    /// Formats a number as fixed-point with the specified number of decimal places.
    /// </summary>
    /// <param name="number">The number to format.</param>
    /// <param name="decimalPlaces">The number of decimal places.</param>
    /// <returns>A fixed-point string representation.</returns>
    public static string FormatWithFixedPoint(double number, int decimalPlaces)
    {
        // Uses the current culture, so the decimal separator differs from FormatNumber, which
        // always uses the invariant culture.
        return number.ToString($"F{decimalPlaces}");
    }
}
