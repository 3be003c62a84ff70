namespace Substantive.CommandLines.AutoResearch;

public enum LineEnding {

	/// <summary>
	/// Auto has value 0, so it is the default when unset.
	/// </summary>
	Auto,

	/// <summary>Force CRLF (\r\n).</summary>
	CRLF,

	/// <summary>Force LF (\n).</summary>
	LF,

	/// <summary>Force CR (\r).</summary>
	CR,

}
