/*
 * Runs a demo over one text, either the first argument or a built-in sample. It prints the text
 * with blank lines dropped and whitespace collapsed, and lists its hashtags, mentions and URLs. It
 * then generates a 16-character password and prints its strength level.
 */
using Substantive.Algorithms.Text;
using Substantive.Algorithms.Text.WebContent;
using Substantive.CommandLines.AutoResearch;

string text = args.Length > 0
    ? args[0]
    : "  Hello @ann,\r\n\r\n  the   notes are at https://example.com/notes #news #2024  \r\n";

Console.WriteLine("Normalized:");
Console.WriteLine(text.NormalizeMultilines().NormalizeWhitespace());
Console.WriteLine($"Hashtags: {string.Join(", ", text.ExtractSocialMediaHashtags())}");
Console.WriteLine($"Mentions: {string.Join(", ", text.ExtractSocialMediaMentions())}");
Console.WriteLine($"URLs: {string.Join(", ", text.ExtractUrls())}");

string password = PasswordGenerator.GenerateSecurePassword(16);
Console.WriteLine($"Password: {password} ({PasswordValidator.ValidatePassword(password).Level})");
