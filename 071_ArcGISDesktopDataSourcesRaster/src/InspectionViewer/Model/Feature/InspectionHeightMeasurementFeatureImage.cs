/*
 * Models a height measurement on an inspection image, built on the shared measurement base, and
 * sets its own feature type, label and sketch type. It draws with the controller's shared distance
 * line symbol, recolored on a clone when a color is given.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature
{
	internal class InspectionHeightMeasurementFeatureImage : InspectionFeatureEntryMeasurementGeometryInfo
	{
		#region Properties
		internal override string MeasurementLabel => InspectionViewerResources.Height;

		internal override InspectionViewerSketchType MeasurementType { get; } = InspectionViewerSketchType.HeightMeasurement;
		#endregion Properties

		#region Constructors
		public InspectionHeightMeasurementFeatureImage() : base()
		{
			_featureType = InspectionFeatureType.HeightMeasurement;
		}

		/// <summary>
		/// Both constructors set the feature type, so it holds no matter how the object is made.
		/// </summary>
		public InspectionHeightMeasurementFeatureImage(IImageSourceInfo image, ArcGIS.Core.Geometry.Geometry geometry, GeometrySource geomtrySource) : base(image, geometry, geomtrySource)
		{
			_featureType = InspectionFeatureType.HeightMeasurement;
		}
		#endregion Constructors

		#region Methods
		internal override Task<CIMSymbolReference> SymbolAsync(CIMColor color = null, bool highlighed = false)
		{
			if (color != null)
			{
				// Cloning keeps the shared symbol unchanged; without a color, or when the symbol
				// is not a line symbol, the shared one itself is returned.
				CIMSymbolReference symbol = InspectionController.Instance.InspectionMeasureDistanceSymbol.Clone();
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
