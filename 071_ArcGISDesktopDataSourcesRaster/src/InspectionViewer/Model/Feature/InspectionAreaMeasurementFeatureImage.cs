/*
 * Models an area measurement drawn on an inspection image, built on the measurement base that
 * stores the value, unit and geometry. It fixes its feature type, label and sketch type, and takes
 * its symbol from the controller's shared area symbol.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature
{
	internal class InspectionAreaMeasurementFeatureImage : InspectionFeatureEntryMeasurementGeometryInfo
	{
		#region Properties
		internal override string MeasurementLabel => InspectionViewerResources.Area;

		internal override InspectionViewerSketchType MeasurementType { get; } = InspectionViewerSketchType.AreaMeasurement;
		#endregion Properties

		#region Constructors
		/// <summary>
		/// The no-argument constructor also sets the feature type, so an instance created without
		/// arguments still reports an area measurement.
		/// </summary>
		public InspectionAreaMeasurementFeatureImage() : base()
		{
			_featureType = InspectionFeatureType.AreaMeasurement;
		}

		public InspectionAreaMeasurementFeatureImage(IImageSourceInfo image, ArcGIS.Core.Geometry.Geometry geometry, GeometrySource geometrySource) : base(image, geometry, geometrySource)
		{
			_featureType = InspectionFeatureType.AreaMeasurement;
		}
		#endregion Constructors

		#region Methods
		internal override Task<CIMSymbolReference> SymbolAsync(CIMColor color = null, bool highlighed = false)
		{
			if (color != null)
			{
				// Cloning before recoloring leaves the controller's shared symbol untouched, and
				// only the copy gets the outline color.
				CIMSymbolReference symbol = InspectionController.Instance.InspectionMeasureAreaSymbol.Clone();
				if (symbol.Symbol is CIMPolygonSymbol polygonSymbol)
				{
					polygonSymbol.SetOutlineColor(color);
					return Task.FromResult(symbol);
				}
			}
			return Task.FromResult(InspectionController.Instance.InspectionMeasureAreaSymbol);
		}
		#endregion Methods
	}
}
