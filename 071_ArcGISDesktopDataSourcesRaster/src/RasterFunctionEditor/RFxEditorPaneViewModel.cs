using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
	/// <summary>
	/// The raster function template editor's pane. It edits one template, named by its file path
	/// (an empty path opens a new template), and is tied to the map view active when it opened.
	/// </summary>
	internal class RFxEditorPaneViewModel : Pane
	{
		internal const string PaneID = "esri_datasourcesraster_RFxEditorPaneViewModel";

		private readonly string _templatePath;

		public RFxEditorPaneViewModel(string templatePath)
		{
			_templatePath = templatePath ?? string.Empty;
		}

		/// <summary>
		/// The map view whose layers the edited template can take as inputs, or null.
		/// </summary>
		internal MapView MapView { get; set; }

		/// <summary>
		/// The path of the edited template; empty for a new one.
		/// </summary>
		internal string TemplatePath => _templatePath;

		/// <summary>
		/// A template path, or an empty one for a new template.
		/// </summary>
		public static bool CanEdit(object o)
		{
			var path = o as string;
			return path != null && (path.Length == 0 || path.EndsWith(Constants.c_RFTExtension, StringComparison.OrdinalIgnoreCase));
		}

		public static RFxEditorPaneViewModel CreatePane(object o)
		{
			return FrameworkApplication.Panes.Create(PaneID, o) as RFxEditorPaneViewModel;
		}

		/// <summary>
		/// Whether this pane edits the template at <paramref name="o"/>; new templates are never
		/// matched, so each request for one opens its own pane.
		/// </summary>
		public bool IsEditing(object o)
		{
			var path = o as string;
			return !string.IsNullOrEmpty(path) && string.Equals(path, _templatePath, StringComparison.OrdinalIgnoreCase);
		}
	}
}
