using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
	// The piece of the next gen timeline pane that TimelineModule calls (the pane's timeline URI and
	// CreatePane). The whole pane (ViewModels\TimelineNextGenViewModel.cs) is held; when it comes in,
	// this piece goes. Its pane (esri_intel_timeline_nextGen_paneView) is not declared until then, so
	// CreatePane gives null.
	internal partial class TimelineNextGenViewModel : ViewerPaneViewModel
	{
		public TimelineNextGenViewModel(CIMView cimView) : base(cimView)
		{
			if (cimView is CIMGenericView viewState && viewState.ViewProperties is not null
			    && viewState.ViewProperties.TryGetValue("Path", out var path))
				TimelineUri = path as string;
		}

		public string TimelineUri { get; set; }

		/// <summary>
		/// Create a new timeline next gen pane.
		/// </summary>
		public static TimelineNextGenViewModel CreatePane(string uri, string name)
		{
			if (string.IsNullOrEmpty(uri) && string.IsNullOrEmpty(name))
				return null;

			CIMGenericView cimView = new()
			{
				ViewType = "esri_intel_timeline_nextGen_paneView",
				ViewableObjectPath = uri,
				ViewProperties = new Dictionary<string, object>()
			};
			cimView.ViewProperties["Path"] = uri;
			cimView.ViewProperties["Name"] = name;

			return FrameworkApplication.Panes.Create("esri_intel_timeline_nextGen_paneView", cimView) as TimelineNextGenViewModel;
		}
	}
}
