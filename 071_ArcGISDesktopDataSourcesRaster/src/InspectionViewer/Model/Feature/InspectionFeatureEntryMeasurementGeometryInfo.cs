/*
 * Adds a measured value and its unit to a drawn geometry and turns them into label text; the
 * concrete area, distance and height features supply the measurement label and sketch type. The
 * value and unit live in protected properties that Json.NET writes as m_val and m_unit, and
 * SetMeasurement assigns both together.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature
{
	internal abstract class InspectionFeatureEntryMeasurementGeometryInfo : InspectionFeatureEntryGeometryInfo
	{
		#region Members/Properties
		[JsonProperty("m_val")]
		protected double _measurement { get; set; }

		internal double Measurement => _measurement;

		[JsonProperty("m_unit")]
		protected string _unit { get; set; }

		internal string Unit => _unit;

		internal override bool HasLabel => true;

		/// <summary>
		/// Uses the "N" format in the current culture, so 1234.5 with unit "m" reads "1,234.50 m"
		/// under en-US.
		/// </summary>
		internal override string LabelText => Measurement.ToString("N") + " " + Unit;

		[JsonIgnore]
		internal abstract string MeasurementLabel { get; }

		[JsonIgnore]
		internal abstract InspectionViewerSketchType MeasurementType { get; }
		#endregion Members/Properties

		#region Constructors
		internal InspectionFeatureEntryMeasurementGeometryInfo()
		{
		}

		internal InspectionFeatureEntryMeasurementGeometryInfo(IImageSourceInfo image, Geometry geometry, GeometrySource geometrySource) : base(image, geometry, geometrySource)
		{
		}
		#endregion Constructors

		#region Methods
		internal void SetMeasurement(double measurement, string unit)
		{
			_measurement = measurement;
			_unit = unit;
		}
		#endregion Methods
	}
}
