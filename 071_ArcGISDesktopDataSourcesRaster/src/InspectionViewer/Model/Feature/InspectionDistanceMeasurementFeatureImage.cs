/*
 * Models a distance measurement on an inspection image, built on the shared measurement base. It
 * sets its own feature type and label, and on request returns a recolored copy of the controller's
 * shared distance line symbol.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature
{
	internal class InspectionDistanceMeasurementFeatureImage : InspectionFeatureEntryMeasurementGeometryInfo
	{
		#region Properties
		internal override string MeasurementLabel => InspectionViewerResources.Distance;

		internal override InspectionViewerSketchType MeasurementType { get; } = InspectionViewerSketchType.HeightMeasurement;
		#endregion Properties

		#region Constructors
		public InspectionDistanceMeasurementFeatureImage() : base()
		{
			_featureType = InspectionFeatureType.DistanceMeasurement;
		}

		public InspectionDistanceMeasurementFeatureImage(IImageSourceInfo image, Geometry geometry, GeometrySource geometrySource) : base(image, geometry, geometrySource)
		{
			_featureType = InspectionFeatureType.DistanceMeasurement;
		}
		#endregion Constructors

		#region Methods
		internal override Task<CIMSymbolReference> SymbolAsync(CIMColor color = null, bool highlighed = false)
		{
			// With no color the shared symbol is returned as is, not a copy, so callers must not
			// change it.
			if (color != null)
			{
				CIMSymbolReference symbol = InspectionController.Instance.InspectionMeasureDistanceSymbol.Clone();
				// If the shared symbol is not a line symbol, the colored clone is discarded and
				// the uncolored shared symbol is returned.
				if (symbol.Symbol is CIMLineSymbol lineSymbol)
				{
					lineSymbol.SetColor(color);
					return Task.FromResult(symbol);
				}
			}
			return Task.FromResult(InspectionController.Instance.InspectionMeasureDistanceSymbol);
		}
		#endregion Methods
	}
}
