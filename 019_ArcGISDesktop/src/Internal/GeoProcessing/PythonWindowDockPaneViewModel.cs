using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	/// <summary>
	/// The Python window (its id esri_geoprocessing_pythonWindow): its command line, which other
	/// panes fill with a script to run (the model pane's Send To Python window).
	/// </summary>
	internal partial class PythonWindowDockPaneViewModel : DockPane
	{
		internal const string c_id = "esri_geoprocessing_pythonWindow";

		string _cmdText = string.Empty;
		/// <summary>The text on the command line.</summary>
		public string CmdText
		{
			get => _cmdText;
			set => SetProperty(ref _cmdText, value ?? string.Empty);
		}

		/// <summary>Puts the text on the command line in place of what was there (callable from any thread).</summary>
		internal void SetCmdText(string text)
		{
			CmdText = text;
		}
	}
}
