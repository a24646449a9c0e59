/*
 * View model for adding ordinary, non-measurement inspection features: it accepts only the tool
 * context ids of creation infos that are not measurement ones, cancels when all inspection
 * features are deleted, and draws a finished user sketch on the image when a feature is supplied.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Creation.Feature;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders;

internal class AddInspectionFeatureViewModel : InspectionFeatureViewModel
{
	/// <summary>
	/// Built once per instance from the shared creation-info list, and used by
	/// HandleToggleFreehandAsync to tell whether the active sketch tool is one of this panel's
	/// tools.
	/// </summary>
	protected override IReadOnlyList<string> ValidToolContextIds { get; } = InspectionFeatureCreationInfo.FeatureCreationInfos.Where((AddFeatureCreationInfo x) => !(x is AddMeasurementFeatureCreationInfo)).Select((AddFeatureCreationInfo y) => y.ToolContextID).ToList();

	protected override Task HandleInspectionViewerEventAsync(InspectionViewerEventArgs args)
	{
		if (args != null && args.Hint == InpsectionViewerEventHint.AllInspectionFeaturesDeleted)
		{
			return Cancel();
		}
		return base.HandleInspectionViewerEventAsync(args);
	}

	/// <summary>
	/// A null feature means nothing was sketched, so the call completes without drawing.
	/// </summary>
	protected override Task OnUserAddAsync(IImageSourceInfo image, InspectionFeatureEntryGeometryInfo feature)
	{
		if (feature != null)
		{
			return DrawUserSketchInspectionGraphicAsync(image, feature);
		}
		return Task.CompletedTask;
	}
}
