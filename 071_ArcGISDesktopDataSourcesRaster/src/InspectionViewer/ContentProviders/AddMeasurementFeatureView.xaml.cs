/*
 * Hosts the measurement variant of the add-feature panel: the view only loads its XAML, and its
 * view model reacts to sketched measurement geometry by first calculating the measurement and then
 * drawing the sketch.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Creation.Feature;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders;

internal partial class AddMeasurementFeatureView : UserControl
{
	public AddMeasurementFeatureView()
	{
		InitializeComponent();
	}
}

internal class AddMeasurementFeatureViewModel : InspectionFeatureViewModel
{
	protected override async Task OnUserAddAsync(IImageSourceInfo image, InspectionFeatureEntryGeometryInfo feature)
	{
		// Other feature kinds and measurements without geometry are ignored, and the calculation
		// is awaited before the draw so the two never overlap.
		if (feature is InspectionFeatureEntryMeasurementGeometryInfo measurementFeature && measurementFeature?.Geometry != null)
		{
			await InspectionController.Instance.CalculateMeasurementForInspectionGeometryAsync(image, measurementFeature);
			await DrawUserSketchInspectionGraphicAsync(image, measurementFeature);
		}
	}

	protected override IReadOnlyList<string> ValidToolContextIds { get; } = InspectionFeatureCreationInfo.FeatureCreationInfos.Where(x => x is AddMeasurementFeatureCreationInfo).Select(y => y.ToolContextID).ToList();
}
