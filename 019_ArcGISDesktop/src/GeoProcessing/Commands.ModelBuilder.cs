using System;
using System.Linq;
using System.Threading.Tasks;

using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>The model builder's commands that open a process's tool for editing.</summary>
	internal partial class Commands
	{
		/// <summary>
		/// Opens the tool at the path for editing by its type (as the engine's tool information gives
		/// it): a model in its model pane, the open one for that model if there is one.
		/// </summary>
		internal static Task OnEditToolInternal(string toolPath, string toolType)
		{
			if (toolType != "model" || string.IsNullOrEmpty(toolPath))
				return Task.CompletedTask;
			var pane = FrameworkApplication.Panes.Find("esri_geoprocessing_modelBuilderPane").OfType<ModelBuilderPaneViewModel>()
				.FirstOrDefault(it => string.Equals(it.GetPath(), toolPath, StringComparison.OrdinalIgnoreCase))
				?? ModelBuilderPaneViewModel.CreatePane(toolPath, "", false);
			pane?.Activate();
			return Task.CompletedTask;
		}
	}
}
