/*
 * Holds the settings of a binning feature reduction and moves them to and from XML. Each setting
 * lives in a private field behind a property whose setter stores the value and then raises a
 * change notification named with the same string constant used as the XML element name.
 * ReadXmlElement is handed one element at a time, offers it to the base class first, then fills
 * the matching field directly, so loading raises no notifications. WriteXmlElements writes the
 * base elements and then every field in a fixed order, and FromXml and ToXml hand the work to
 * generic helpers typed to this class.
 */
using ArcGIS.Core.CIM;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public  class CIMBinningFeatureReduction : CIMFeatureReduction
  {
		#region XmlNodeConstants
		/// <summary>
		/// Each constant serves twice: as the XML element name when reading and writing, and as the
		/// name passed to RaisePropertyChanged, so renaming one changes both the stored format and
		/// the notification.
		/// </summary>
		const string _xml_element_ThresholdType = "ThresholdType";
		const string _xml_element_MaximumScale = "MaximumScale";
		const string _xml_element_FeatureCount = "FeatureCount";
		const string _xml_element_MinimumBinSize = "MinimumBinSize";
		const string _xml_element_Fields = "Fields";
		const string _xml_element_Visualization = "Visualization";
		const string _xml_element_SpatialReference = "SpatialReference";
		const string _xml_element_FixedLevel = "FixedLevel";
		const string _xml_element_BinType = "BinType";
		#endregion
		private BinsToPointsThresholdType _thresholdType;
		public BinsToPointsThresholdType ThresholdType
		{
			get { return _thresholdType; }
			set
			{
				_thresholdType = value;
				RaisePropertyChanged(_xml_element_ThresholdType);
			}
		}
		/// <summary>
		/// Fields start at these defaults, and an element absent from the XML leaves its default in
		/// place; for example MaximumScale stays 500000 if no MaximumScale element is read.
		/// </summary>
		private double _maximumScale = 500000d;
		public double MaximumScale
		{
			get { return _maximumScale; }
			set
			{
				_maximumScale = value;
				RaisePropertyChanged(_xml_element_MaximumScale);
			}
		}
		private int _featureCount = 1000;
		public int FeatureCount
		{
			get { return _featureCount; }
			set
			{
				_featureCount = value;
				RaisePropertyChanged(_xml_element_FeatureCount);
			}
		}
		private double _minimumBinSize = 16d;
		public double MinimumBinSize
		{
			get { return _minimumBinSize; }
			set
			{
				_minimumBinSize = value;
				RaisePropertyChanged(_xml_element_MinimumBinSize);
			}
		}
		private CIMAggregateField[] _fields;
		public CIMAggregateField[] Fields
		{
			get { return _fields; }
			set
			{
				_fields = value;
				RaisePropertyChanged(_xml_element_Fields);
			}
		}
		private CIMBinningVisualization _visualization;
		public CIMBinningVisualization Visualization
		{
			get { return _visualization; }
			set
			{
				_visualization = value;
				RaisePropertyChanged(_xml_element_Visualization);
			}
		}
		private ArcGIS.Core.Geometry.SpatialReference _spatialReference;
		public ArcGIS.Core.Geometry.SpatialReference SpatialReference
		{
			get { return _spatialReference; }
			set
			{
				_spatialReference = value;
				RaisePropertyChanged(_xml_element_SpatialReference);
			}
		}
		private int _fixedLevel = -1;
		public int FixedLevel
		{
			get { return _fixedLevel; }
			set
			{
				_fixedLevel = value;
				RaisePropertyChanged(_xml_element_FixedLevel);
			}
		}
		private esriFeatureBinType _binType = esriFeatureBinType.esriFeatureBinTypeGeohexFlat;
		public esriFeatureBinType BinType
		{
			get { return _binType; }
			set
			{
				_binType = value;
				RaisePropertyChanged(_xml_element_BinType);
			}
		}
		#region Xml Deserialization
		/// <summary>
		/// Returns true when the element was consumed. The base class is asked first, so an element
		/// name it knows never reaches the checks below, and a false return leaves the caller to
		/// deal with an unknown element.
		/// </summary>
		protected  override bool ReadXmlElement(XmlReader reader)
		{
      if (base.ReadXmlElement(reader))
        return true;

			if (reader.Name == _xml_element_ThresholdType)
			{
				_thresholdType = reader.ReadBasicElement<BinsToPointsThresholdType>();
				return true;
			}
			if (reader.Name == _xml_element_MaximumScale)
			{
				_maximumScale = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_FeatureCount)
			{
				_featureCount = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_MinimumBinSize)
			{
				_minimumBinSize = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Fields)
			{
				_fields = reader.ReadCIMArrayElement<CIMAggregateField>();
				return true;
			}
			if (reader.Name == _xml_element_Visualization)
			{
				_visualization = reader.ReadCIMElement<CIMBinningVisualization>();
				return true;
			}
			if (reader.Name == _xml_element_SpatialReference)
			{
				_spatialReference = reader.ReadGeometryElement<ArcGIS.Core.Geometry.SpatialReference>();
				return true;
			}
			if (reader.Name == _xml_element_FixedLevel)
			{
				_fixedLevel = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_BinType)
			{
				_binType = reader.ReadBasicElement<esriFeatureBinType>();
				return true;
			}
			return false;
		}
		#endregion
		#region Xml Serialization
		/// <summary>
		/// Base elements are written first; because ReadXmlElement matches elements by name, the
		/// reading side does not depend on the order of these calls.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_ThresholdType, _thresholdType);
			writer.WriteElement(_xml_element_MaximumScale, _maximumScale);
			writer.WriteElement(_xml_element_FeatureCount, _featureCount);
			writer.WriteElement(_xml_element_MinimumBinSize, _minimumBinSize);
			writer.WriteArrayElement(_xml_element_Fields, _fields);
			writer.WriteElement(_xml_element_Visualization, _visualization);
			writer.WriteGeometryElement(_xml_element_SpatialReference, _spatialReference);
			writer.WriteElement(_xml_element_FixedLevel, _fixedLevel);
			writer.WriteElement(_xml_element_BinType, _binType);
		}
		/// <summary>
		/// The new modifier hides the base class's static FromXml, so parsing through this type
		/// returns this type.
		/// </summary>
		public static new CIMBinningFeatureReduction FromXml(string xml)
		{
			return xml.FromXml<CIMBinningFeatureReduction>();
		}
		public override string ToXml()
		{
			return this.ToXml<CIMBinningFeatureReduction>();
		}
		#endregion
	}
}
