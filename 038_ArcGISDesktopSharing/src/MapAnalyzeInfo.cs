/*
 * Holds a map URI and viewer ID together with two child view models, one for drawing metrics and
 * one for analyzer results. Init records the identifiers, creates each child only while it is
 * still null, then calls each child's own Init.
 */
namespace ArcGIS.Desktop.Sharing
{
	internal class MapAnalyzeInfo : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
	{

        private string _mapURI;
		public string MapURI
		{
			get { return _mapURI; }
			set { SetProperty(ref _mapURI, value, () => MapURI); }
		}

        private int _viewerID;
		public int ViewerID
		{
			get { return _viewerID; }
            set { SetProperty(ref _viewerID, value, () => ViewerID); }
        }

		private AnalyzePerformanceDrawMetricsViewModel _drawingMetrics = null;
		public AnalyzePerformanceDrawMetricsViewModel DrawingMetrics
		{
			get
			{ return _drawingMetrics; }
			set { SetProperty(ref _drawingMetrics, value, () => DrawingMetrics); }
		}

        private AnalyzerResultsViewModel analyzerResults = null;
		public AnalyzerResultsViewModel AnalyzerResults
		{
			get
			{ return analyzerResults; }
			set { SetProperty(ref analyzerResults, value, () => AnalyzerResults); }
		}

		/// <summary>
		/// A repeated call keeps the existing child objects instead of replacing them, and reruns
		/// their Init with the new identifiers already set.
		/// </summary>
		public void Init(int viewerID, string mapURI)
		{
            this.ViewerID = viewerID;
			MapURI = mapURI;
			if (DrawingMetrics == null)
			{
				DrawingMetrics = new AnalyzePerformanceDrawMetricsViewModel();
			}

			if (AnalyzerResults == null)
			{
				AnalyzerResults = new AnalyzerResultsViewModel(true);
			}

			DrawingMetrics.Init();
			AnalyzerResults.Init();
		}
	}
}
