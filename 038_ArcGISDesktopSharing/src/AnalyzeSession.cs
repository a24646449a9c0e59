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

		// The performance analyzer draws the map in the view and records what each layer's drawing takes; its records come
		// back through the module into the performance results.
		internal async System.Threading.Tasks.Task StartAnalysisDrawingPerformance(int projectID, string mapURI, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor)
		{
			PerformanceAnalyzerResultsCollection.Clear();
			AnalyzeStatus = Resources.AnalyzingProgress;
			var info = new SharingInfo();
			info.Reset();
			info.map20CIMPath = mapURI ?? string.Empty;
			var view = SharingModule.MappingInternal.ActiveMapView as ArcGIS.Desktop.Internal.Mapping.View;
			info.viewerID = view != null ? view.ViewerID : 0;
			await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => SharingModule.AnalyzingSubService.Analyze(ref info, false, true), progressor);
			AnalyzeStatus = string.Empty;
		}

		public String AnalyzeStatus
		{
			get { return _analyzeStatus; }
			set { SetProperty(ref _analyzeStatus, value, () => AnalyzeStatus); }
		}
	}
}
