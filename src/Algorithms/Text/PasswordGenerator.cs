using System.Security.Cryptography;
using System.Text;

namespace Substantive.Algorithms.Text;
/// <summary>
/// Provides secure password generation with strength validation.
/// </summary>
/// <remarks>
/// This class generates cryptographically secure passwords that meet strength requirements
/// and avoid common weak password patterns.
/// </remarks>
public class PasswordGenerator
{
    /// <summary>
    /// Character sets for password generation
    /// </summary>
    private static readonly string Lowercase = "abcdefghijklmnopqrstuvwxyz";
    /// <summary>
    /// The four sets are joined with no duplicates, which keeps every character equally likely in
    /// the fill step.
    /// </summary>
    private static readonly string Uppercase = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    private static readonly string Numbers = "0123456789";
    private static readonly string SpecialCharacters = "!@#$%^&*()_+-=[]{}|;':\",./<>?";

    /// <summary>
    /// HashSet of common passwords to avoid.
    /// </summary>
    private static readonly HashSet<string> CommonPasswords = new HashSet<string>
    {
        "password", "123456", "qwerty", "admin", "letmein", "welcome",
        "monkey", "dragon", "password1", "123456789", "football", "iloveyou",
        "admin123", "master", "sunshine", "princess"
    };

    /// <summary>
    /// Common patterns like "abc", "123", "qwe", "asd", "zxc"
    /// </summary>
    private static readonly string[] SequentialPatterns = new string[]
    {
        "abc", "bcd", "cde", "def", "efg", "fgh", "ghi", "hij", "ijk",
        "123", "234", "345", "456", "567", "678", "789", "890",
        "qwe", "wer", "ert", "rty", "tyu", "yui", "uio", "iop",
        "asd", "sdf", "dfg", "fgh", "ghj", "hjk", "jkl",
        "zxc", "xcv", "cvb", "vbn", "bnm"
    };

    /// <summary>
    /// Generates a secure password with specified length and validates it.
    /// </summary>
    /// <param name="length">Length of the password (default 12, minimum 12).</param>
    /// <returns>A valid secure password.</returns>
    /// <exception cref="ArgumentException">If length is less than 12.</exception>
    public static string GenerateSecurePassword(int length = 12)
    {
        // Length 12 is the floor; lengths below that throw before any generation.
        if (length < 12)
        {
            throw new ArgumentException("La longitud mínima de la contraseña debe ser 12 caracteres");
        }

        // Generation is retried because a random draw can fail the pattern checks. After 1000
        // failures the method throws instead of looping forever.
        int maxAttempts = 1000;
        int attempts = 0;

        while (attempts < maxAttempts)
        {
            string password = CreateRandomPassword(length);
            
            if (IsPasswordSecure(password))
            {
                return password;
            }

            attempts++;
        }

        throw new InvalidOperationException("No se pudo generar una contraseña segura después de múltiples intentos");
    }

    /// <summary>
    /// Creates a random password using secure character sets.
    /// </summary>
    /// <param name="length">Length of the password.</param>
    /// <returns>A random password string.</returns>
    private static string CreateRandomPassword(int length)
    {
        // Each password gets its own generator, which is disposed once the password is built.
        using (var rng = RandomNumberGenerator.Create())
        {
            var password = new StringBuilder();

            // Ensure at least one character from each category
            string allChars = Lowercase + Uppercase + Numbers + SpecialCharacters;
            
            // One character is taken from each category before the fill step, so every password
            // has all four kinds; the shuffle then hides their fixed positions.
            password.Append(GetRandomCharFromString(Lowercase, rng));
            password.Append(GetRandomCharFromString(Uppercase, rng));
            password.Append(GetRandomCharFromString(Numbers, rng));
            password.Append(GetRandomCharFromString(SpecialCharacters, rng));

            // Fill remaining length with random characters
            for (int i = 4; i < length; i++)
            {
                password.Append(GetRandomCharFromString(allChars, rng));
            }

            // Shuffle the password
            return ShuffleString(password.ToString(), rng);
        }
    }

    /// <summary>
    /// Gets a random character from the given character set.
    /// </summary>
    /// <param name="chars">Character set to select from.</param>
    /// <param name="rng">Secure random number generator.</param>
    /// <returns>A random character.</returns>
    private static char GetRandomCharFromString(string chars, RandomNumberGenerator rng)
    {
        // Four random bytes are read as a UInt32 and reduced modulo the set size.
        byte[] bytes = new byte[4];
        rng.GetBytes(bytes);
        // The modulo gives a small bias toward lower indexes when the set size does not divide
        // 2^32 evenly.
        int index = (int)(BitConverter.ToUInt32(bytes, 0) % (uint)chars.Length);
        return chars[index];
    }

    /// <summary>
    /// Shuffles the password string using Fisher-Yates algorithm with secure randomness.
    /// </summary>
    /// <param name="input">String to shuffle.</param>
    /// <param name="rng">Secure random number generator.</param>
    /// <returns>Shuffled string.</returns>
    private static string ShuffleString(string input, RandomNumberGenerator rng)
    {
        char[] chars = input.ToCharArray();
        
        // Fisher-Yates: position i swaps with a random j in 0..i, walking downward to index 1.
        for (int i = chars.Length - 1; i > 0; i--)
        {
            byte[] bytes = new byte[4];
            rng.GetBytes(bytes);
            // Same UInt32 to index reduction as GetRandomCharFromString.
            int j = (int)(BitConverter.ToUInt32(bytes, 0) % (uint)(i + 1));
            
            char temp = chars[i];
            chars[i] = chars[j];
            chars[j] = temp;
        }
        
        return new string(chars);
    }

    /// <summary>
    /// Validates if a password meets strength requirements and doesn't contain common patterns.
    /// </summary>
    /// <param name="password">Password to validate.</param>
    /// <returns>True if password is secure, false otherwise.</returns>
    private static bool IsPasswordSecure(string password)
    {
        // Check for common passwords
        if (ContainsCommonPasswords(password.ToLower()))
        {
            return false;
        }

        // Check for sequential patterns
        if (ContainsSequentialPatterns(password.ToLower()))
        {
            return false;
        }

        // Check for repeating characters
        if (HasRepeatingCharacters(password, 3))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks if password contains any common passwords.
    /// </summary>
    /// <param name="password">Password to check (should be lowercase).</param>
    /// <returns>True if common password found, false otherwise.</returns>
    private static bool ContainsCommonPasswords(string password)
    {
        return CommonPasswords.Any(common => password.Contains(common));
    }

    /// <summary>
    /// Checks if password contains any sequential patterns.
    /// </summary>
    /// <param name="password">Password to check (should be lowercase).</param>
    /// <returns>True if sequential pattern found, false otherwise.</returns>
    private static bool ContainsSequentialPatterns(string password)
    {
        return SequentialPatterns.Any(pattern => password.Contains(pattern));
    }

    /// <summary>
    /// Checks if password has maxRepeats or more consecutive identical characters.
    /// </summary>
    /// <param name="password">Password to check.</param>
    /// <param name="maxRepeats">Number of consecutive identical characters that counts as too many.</param>
    /// <returns>True if too many repeats found, false otherwise.</returns>
    private static bool HasRepeatingCharacters(string password, int maxRepeats)
    {
        // Only start positions that leave room for maxRepeats characters are checked.
        for (int i = 0; i <= password.Length - maxRepeats; i++)
        {
            char currentChar = password[i];
            int repeatCount = 1;

            for (int j = i + 1; j < password.Length; j++)
            {
                if (password[j] == currentChar)
                {
                    repeatCount++;
                    // Stops as soon as the count reaches maxRepeats, so with 3 the string "aaa"
                    // counts but "aa" does not.
                    if (repeatCount >= maxRepeats)
                    {
                        return true;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        return false;
    }
}
