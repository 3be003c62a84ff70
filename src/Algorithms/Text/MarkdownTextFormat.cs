/*
 * Markdown formatting kinds as a flags enum: each member is its own bit, so a set of formats is
 * combined with bitwise OR and tested with AND or HasFlag.
 */
namespace Substantive.Algorithms.Text;

using System;
using System.ComponentModel.DataAnnotations;

[Flags]
public enum MarkdownTextFormat {
	/// <summary>
	/// Zero means no format; note that HasFlag(None) is true for every value.
	/// </summary>
	[Display( Name = "None" )]             None             = 0,
	[Display( Name = "Bold" )]             Bold             = 1 << 0,
	[Display( Name = "Italic" )]           Italic           = 1 << 1,
	[Display( Name = "Strikethrough" )]    Strikethrough    = 1 << 2,
	[Display( Name = "Highlight" )]        Highlight        = 1 << 3,
	[Display( Name = "Inline Code" )]      InlineCode       = 1 << 4,
	[Display( Name = "Code Block" )]       CodeBlock        = 1 << 5,
	[Display( Name = "Blockquote" )]       Blockquote       = 1 << 6,
	[Display( Name = "Heading 1" )]        Heading1         = 1 << 7,
	[Display( Name = "Heading 2" )]        Heading2         = 1 << 8,
	[Display( Name = "Heading 3" )]        Heading3         = 1 << 9,
	[Display( Name = "Heading 4" )]        Heading4         = 1 << 10,
	[Display( Name = "Heading 5" )]        Heading5         = 1 << 11,
	[Display( Name = "Heading 6" )]        Heading6         = 1 << 12,
	[Display( Name = "Link and Image" )]   LinkAndImage     = 1 << 13,
	[Display( Name = "Ordered List" )]     OrderedList      = 1 << 14,
	[Display( Name = "Unordered List" )]   UnorderedList    = 1 << 15,
	[Display( Name = "Checkbox" )]         Checkbox         = 1 << 16,
	/// <summary>
	/// Covers bits 7 through 12, so its value is 8192 minus 128, which is 8064.
	/// </summary>
	[Display( Name = "All Headings" )]     AllHeadings      = Heading1 | Heading2 | Heading3 | Heading4 | Heading5 | Heading6,
	/// <summary>
	/// Includes only bold, italic, strikethrough and the six headings (1+2+4+8064 = 8071), not
	/// highlight, code, quotes, links, lists or checkboxes.
	/// </summary>
	All = Bold | Italic | Strikethrough | AllHeadings,
}
