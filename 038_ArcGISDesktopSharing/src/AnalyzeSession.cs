using System;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Sharing.Properties;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// The analyzer's results of one sharing session: the records that the sharing engine adds and updates
	/// (through the sharing module) and the performance analyzer's records, with the analyze status that the
	/// analyzer results pane shows.
	/// </summary>
	internal class AnalyzeSession : PropertyChangedBase
	{
		private string _analyzeStatus = Resources.NotAnalyzed;

		public ObservableCollection<AnalyzeResult> AnalyzerResultsCollection { get; } = new ObservableCollection<AnalyzeResult>();

		public ObservableCollection<AnalyzeResult> PerformanceAnalyzerResultsCollection { get; } = new ObservableCollection<AnalyzeResult>();

		public String AnalyzeStatus
		{
			get { return _analyzeStatus; }
			set { SetProperty(ref _analyzeStatus, value, () => AnalyzeStatus); }
		}
	}
}
