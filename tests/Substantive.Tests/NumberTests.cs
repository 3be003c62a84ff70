/*
 * Unit tests for the number formatting extensions. They cover fixed decimals, currency, percentage
 * and fixed-point output. InCulture switches the thread's current culture around one call, so
 * tests that depend on the current culture give the same result on any machine. The tests show
 * that only FormatNumber ignores the current culture, and that an unknown culture name or negative
 * place count yields text instead of an exception.
 */
using System.Globalization;
using Substantive.Algorithms.Text.Numbers;
using Xunit;

namespace Substantive.Tests;

public class NumberTests
{
    /// <summary>
    /// The previous culture is restored in finally, so an exception inside format cannot leave a
    /// changed culture behind for later tests on the same thread.
    /// </summary>
    private static T InCulture<T>(string name, Func<T> format)
    {
        var previous = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(name);
        try { return format(); }
        finally { CultureInfo.CurrentCulture = previous; }
    }

    [Fact]
    public void NumbersAreFormatted()
    {
        // The value is rounded to three places: 3.14159 becomes 3.142.
        Assert.Equal("3.142", 3.14159.FormatNumber(3));
        Assert.Equal("£1,234.50", 1234.5m.FormatAsCurrency("en-GB"));
        Assert.Equal("$1,234.50", InCulture("en-US", () => 1234.5m.FormatAsCurrency()));
        // The extension form prints three decimals here while the static NumberExtensions call
        // below prints two, so the two calls are not interchangeable.
        Assert.Equal("12.500%", InCulture("en-US", () => 0.125.FormatAsPercentage()));
        Assert.Equal("12.50%", InCulture("en-US", () => NumberExtensions.FormatAsPercentage(0.125)));
        Assert.Equal("1.500", InCulture("en-US", () => NumberExtensions.FormatWithFixedPoint(1.5, 3)));
    }

    [Fact]
    public void OnlyFormatNumberIgnoresTheCurrentCulture()
    {
        // Under de-DE, FormatNumber still writes a dot, while FormatWithFixedPoint and
        // FormatAsPercentage use the German comma.
        Assert.Equal("1.50", InCulture("de-DE", () => 1.5.FormatNumber()));
        Assert.Equal("1,50", InCulture("de-DE", () => NumberExtensions.FormatWithFixedPoint(1.5, 2)));
        Assert.Equal("12,50 %", InCulture("de-DE", () => NumberExtensions.FormatAsPercentage(0.125)));
        Assert.Equal("1.234,50 €", 1234.5m.FormatAsCurrency("de-DE"));
        Assert.Equal("$7.00", 7.FormatAsCurrency("en-US"));
    }

    [Fact]
    public void UnknownCultureAndNegativePlacesDoNotThrow()
    {
        // An unknown culture name falls back to the generic currency sign ¤ without throwing.
        Assert.Equal("¤ 1.50", 1.5m.FormatAsCurrency("xx-QQ"));
        // A negative place count is not rejected, and the call returns the text F-1.
        Assert.Equal("F-1", 1.5.FormatNumber(-1));
    }
}
