namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	/// <summary>
	/// Compiles a mask: the parsed pattern is wrapped in the capture that marks a whole match.
	/// </summary>
	internal static class MaskPattern
	{
		/// <summary>Returns the compiled code of a mask pattern.</summary>
		internal static MaskRegexCode Compile(string mask, CaseSensitivity caseSensitivity, char promptChar)
		{
			var root = new RegexNode((int)RegexNodeType.Capture, new MaskRegexParser().ParsePattern(mask, caseSensitivity));
			return new MaskRegexCompiler().Compile(root, promptChar, false);
		}

		/// <summary>Returns the text in the form the mask gives it when the whole text matches the mask or begins a
		/// match of it, or <c>null</c> when the mask can't take it; an empty text is always taken.</summary>
		internal static string Coerce(MaskRegexCode code, string text)
		{
			if (string.IsNullOrEmpty(text))
				return string.Empty;
			MaskMatchResult result = code.Match(text, false);
			return (result.IsMatch && (result.MatchedText.Length == text.Length)) ? result.MatchedText : null;
		}
	}
}
