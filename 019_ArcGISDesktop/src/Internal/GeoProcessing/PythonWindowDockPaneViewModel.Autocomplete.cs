namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	internal partial class PythonWindowDockPaneViewModel
	{
		/// <summary>
		/// Puts the candidate chosen in the autocomplete popup on the command line: the text from
		/// the candidate's start offset (counted back from the cursor, which is the end of the line)
		/// is replaced with the candidate's insertion text.
		/// </summary>
		internal void OnAutocompleteSelection(AutocompleteCandidate candidate)
		{
			if (candidate == null)
				return;
			string text = CmdText;
			int start = System.Math.Max(0, text.Length - System.Math.Max(0, candidate.StartFromOffset));
			CmdText = text.Substring(0, start) + candidate.get_insertion_text();
		}
	}
}
