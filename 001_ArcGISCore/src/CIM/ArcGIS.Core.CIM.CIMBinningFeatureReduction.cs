/*
 * Holds the settings for binning point features into aggregated bins (threshold mode, scale and
 * feature-count limits, minimum bin size, visualization, spatial reference, fixed level, bin type
 * and a client-side flag) and carries them through XML, JSON and binary forms. Each setter stores
 * the value and raises a change notification keyed by the property's XML element name. In every
 * format the reader and writer run the base class first and then handle this class's fields, so
 * inherited data always comes before these fields. The binary reader and writer walk the same nine
 * fields in the same order, and that order is the stored layout.
 */
using System;
using ArcGIS.Core.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using ArcGIS.Core.Internal.CIM;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>Type that holds a Point Binning Feature Reduction for the input data set.</summary>
	public class CIMBinningFeatureReduction : CIMAggregationFeatureReduction
	{
		#region XML serialization constants

		/// <summary>
		/// Element names double as the keys passed to RaisePropertyChanged, so renaming one changes
		/// both the XML tag and the change-notification name.
		/// </summary>
		private const string _xml_element_ThresholdType = "ThresholdType";
		private const string _xml_element_MaximumScale = "MaximumScale";
		private const string _xml_element_FeatureCount = "FeatureCount";
		private const string _xml_element_MinimumBinSize = "MinimumBinSize";
		private const string _xml_element_Visualization = "Visualization";
		private const string _xml_element_SpatialReference = "SpatialReference";
		private const string _xml_element_FixedLevel = "FixedLevel";
		private const string _xml_element_BinType = "BinType";
		private const string _xml_element_ClientSideBinning = "ClientSideBinning";

		#endregion

		#region JSON serialization constants

		/// <summary>
		/// JSON keys are the camel-case counterparts of the XML names; the XML and JSON paths are
		/// separate, so a new field has to be added to both.
		/// </summary>
		private const string _json_property_thresholdType = "thresholdType";
		private const string _json_property_maximumScale = "maximumScale";
		private const string _json_property_featureCount = "featureCount";
		private const string _json_property_minimumBinSize = "minimumBinSize";
		private const string _json_property_visualization = "visualization";
		private const string _json_property_spatialReference = "spatialReference";
		private const string _json_property_fixedLevel = "fixedLevel";
		private const string _json_property_binType = "binType";
		private const string _json_property_clientSideBinning = "clientSideBinning";

		#endregion

		/// <see cref="CIMObject.CLSID"/>
		internal static System.Guid CLSID { get; } = new System.Guid("{1579204C-4B8F-4674-AEEC-90F2376200A8}");

		/// <summary>
		/// No initializer, so ThresholdType starts at the enum's zero value.
		/// </summary>
		private BinsToPointsThresholdType _thresholdType;
		/// <summary>
		/// Initializers are the defaults for a new instance and also what survives XML input that
		/// lacks the element, since ReadXmlElement assigns only on a matching name; Serialize
		/// repeats 500000, 10000, 16 and -1 as literals, so changing a default here means changing
		/// it there too.
		/// </summary>
		private double _maximumScale = 500000d;
		private int _featureCount = 10000;
		private double _minimumBinSize = 16d;
		/// <summary>
		/// Starts null and nothing here creates one, so code reading Visualization must allow for
		/// null.
		/// </summary>
		private CIMBinningVisualization _visualization;
		private SpatialReference _spatialReference;
		private int _fixedLevel = -1;
		/// <summary>
		/// Defaults to false, the same value passed as the JSON default in Serialize.
		/// </summary>
		private bool _clientSideBinning;

		#region Public Properties

		/// <summary>Thresholds at which the Binning Feature Reduction is enabled</summary>
		public BinsToPointsThresholdType ThresholdType
		{
			get { return _thresholdType; }
			set
			{
				_thresholdType = value;
				this.RaisePropertyChanged(_xml_element_ThresholdType);
			}
		}

		/// <summary>A view scale at which points will not be identified as candidates for features reduction, when the Threshold Type is Scale</summary>
		public double MaximumScale
		{
			get { return _maximumScale; }
			set
			{
				_maximumScale = value;
				this.RaisePropertyChanged(_xml_element_MaximumScale);
			}
		}

		/// <summary>A total number of features rendered at which points will not be identified as candidates for features reduction, when the Threshold Type is Feature Count</summary>
		public int FeatureCount
		{
			get { return _featureCount; }
			set
			{
				_featureCount = value;
				this.RaisePropertyChanged(_xml_element_FeatureCount);
			}
		}

		/// <summary>
		/// min size to make bins in screen pixels to prevent crazy small bins on client side 
		/// </summary>
		public double MinimumBinSize
		{
			get { return _minimumBinSize; }
			set
			{
				_minimumBinSize = value;
				this.RaisePropertyChanged(_xml_element_MinimumBinSize);
			}
		}

		/// <summary>Type that holds a Point Binning Feature Reduction Visualization information.</summary>
		public CIMBinningVisualization Visualization
		{
			get { return _visualization; }
			set
			{
				_visualization = value;
				this.RaisePropertyChanged(_xml_element_Visualization);
			}
		}

		/// <summary>The spatial reference used for the bin geometry.&lt;BR&gt;&lt;BR&gt; The spatial reference of the binning fleature reduction. If null, binning will be performed in the native SR of the geodatabase feature class.</summary>
		public SpatialReference SpatialReference
		{
			get { return _spatialReference; }
			set
			{
				_spatialReference = value;
				this.RaisePropertyChanged(_xml_element_SpatialReference);
			}
		}

		/// <summary>fixed level number; -1 if not using a fixed level </summary>
		public int FixedLevel
		{
			get { return _fixedLevel; }
			set
			{
				_fixedLevel = value;
				this.RaisePropertyChanged(_xml_element_FixedLevel);
			}
		}

		/// <summary>
		/// Bin Type used for aggregation
		/// </summary>
		public esriFeatureBinType BinType
		{
			get { return _binType; }
			set
			{
				_binType = value;
				this.RaisePropertyChanged(_xml_element_BinType);
			}
		}
		/// <summary>
		/// Declared after its property, which has no effect on when it is initialized; the default
		/// esriFeatureBinTypeGeohexFlat is kept when XML input has no BinType element.
		/// </summary>
		private esriFeatureBinType _binType = esriFeatureBinType.esriFeatureBinTypeGeohexFlat;


		/// <summary>
		/// Property that indicates that client-side binning is preferred.
		/// </summary>
		public bool ClientSideBinning
		{
			get { return _clientSideBinning; }
			set
			{
				_clientSideBinning = value;
				this.RaisePropertyChanged(_xml_element_ClientSideBinning);
			}
		}

		#endregion

		#region Public methods (serialization)

		/// <exclude />
		protected override bool ReadXmlElement(XmlReader reader)
		{
			#region Sanity checks

			// The base gets the first look at every element, and only names it rejects reach the
			// checks below, so an element name the base accepts is never matched here.
			if (base.ReadXmlElement(reader))
			{
				// Base class has read the element and advanced the reader.
				return true;
			}

			#endregion

			#region Deserialize properties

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

			if (reader.Name == _xml_element_Visualization)
			{
				// The nested visualization is read with the CIM-element helper, while the spatial
				// reference below uses the geometry helper.
				_visualization = reader.ReadCIMElement<CIMBinningVisualization>();
				return true;
			}

			if (reader.Name == _xml_element_SpatialReference)
			{
				_spatialReference = reader.ReadGeometryElement<SpatialReference>();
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

			if (reader.Name == _xml_element_ClientSideBinning)
			{
				_clientSideBinning = reader.ReadBasicElement<bool>();
				return true;
			}

			#endregion

			#region Unknown state

			// False tells the caller that neither this class nor its bases recognized the element,
			// leaving its handling to the caller.
			return false;

			#endregion
		}

		/// <exclude />
		protected override void WriteXmlElements(XmlWriter writer)
		{
			#region Serialize properties

			// Base elements are written first, then this class's fields in declaration order.
			base.WriteXmlElements(writer);

			writer.WriteElement<BinsToPointsThresholdType>(_xml_element_ThresholdType, _thresholdType, false);
			writer.WriteElement<double>(_xml_element_MaximumScale, _maximumScale, false);
			writer.WriteElement<int>(_xml_element_FeatureCount, _featureCount, false);
			writer.WriteElement<double>(_xml_element_MinimumBinSize, _minimumBinSize, false);
			writer.WriteElement<CIMBinningVisualization>(_xml_element_Visualization, _visualization, false);
			// The spatial reference goes through the geometry writer rather than WriteElement, the
			// counterpart of ReadGeometryElement on input.
			writer.WriteGeometryElement<SpatialReference>(_xml_element_SpatialReference, _spatialReference, false);
			writer.WriteElement<int>(_xml_element_FixedLevel, _fixedLevel, false);
			writer.WriteElement<esriFeatureBinType>(_xml_element_BinType, _binType, false);
			writer.WriteElement<bool>(_xml_element_ClientSideBinning, _clientSideBinning, false);

			#endregion
		}

		/// <exclude />
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Both enums are stored by member name and emitted on every call; the numeric and bool
			// fields instead pass their defaults and the settings to AddValueProperty.
			jObject[_json_property_thresholdType] = _thresholdType.ToString();
			jObject.AddValueProperty(_json_property_maximumScale, _maximumScale, 500000d, settings);
			jObject.AddValueProperty(_json_property_featureCount, _featureCount, 10000, settings);
			jObject.AddValueProperty(_json_property_minimumBinSize, _minimumBinSize, 16d, settings);
			jObject.AddCIMObjectProperty(_json_property_visualization, _visualization, settings);
			// The spatial reference is added as an external object rather than a CIM object,
			// matching ProJsonUtils.TrySetExternalObjectMember in Deserialize.
			jObject.AddExternalObjectProperty(_json_property_spatialReference, _spatialReference, settings);
			jObject.AddValueProperty(_json_property_fixedLevel, _fixedLevel, -1, settings);
			jObject[_json_property_binType] = _binType.ToString();
			jObject.AddValueProperty(_json_property_clientSideBinning, _clientSideBinning, false, settings);
		}

		/// <exclude />
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Enum members are parsed back by name, the counterpart of the ToString calls in
			// Serialize.
			jObject.TrySetEnumMember<BinsToPointsThresholdType>(_json_property_thresholdType, ref _thresholdType);
			jObject.TrySetSimpleMember(_json_property_maximumScale, ref _maximumScale);
			jObject.TrySetSimpleMember(_json_property_featureCount, ref _featureCount);
			jObject.TrySetSimpleMember(_json_property_minimumBinSize, ref _minimumBinSize);
			jObject.TrySetCIMObjectMember<CIMBinningVisualization>(_json_property_visualization, ref _visualization, settings);
			ProJsonUtils.TrySetExternalObjectMember<SpatialReference>(jObject, _json_property_spatialReference, ref _spatialReference);
			jObject.TrySetSimpleMember(_json_property_fixedLevel, ref _fixedLevel);
			jObject.TrySetEnumMember<esriFeatureBinType>(_json_property_binType, ref _binType);
			jObject.TrySetSimpleMember(_json_property_clientSideBinning, ref _clientSideBinning);
		}

		/// <exclude />
		public static new CIMBinningFeatureReduction FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Declared with new to hide the inherited static FromJson and return this concrete
			// type, so callers need no cast.
			return JsonUtils.FromJson<CIMBinningFeatureReduction>(json, settings);
		}

		/// <exclude />
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <exclude />
		public CIMBinningFeatureReduction Clone()
		{
			// Returns the copy typed as CIMBinningFeatureReduction.
			return ProJsonUtils.Clone<CIMBinningFeatureReduction>(this);
		}

		/// <exclude />
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// Reads in exactly the order Serialize writes: base data, threshold type, scale,
			// count, bin size, visualization, spatial reference, fixed level, bin type,
			// client-side flag. No GUID is read here, so the stream must already be past any CLSID
			// that Serialize wrote.
			base.Deserialize(reader);
			// Enums are stored as their underlying Int32, so renumbering BinsToPointsThresholdType
			// or esriFeatureBinType changes how stored data decodes.
			_thresholdType = (BinsToPointsThresholdType)reader.ReadInt32();
			_maximumScale = reader.ReadDouble();
			_featureCount = reader.ReadInt32();
			_minimumBinSize = reader.ReadDouble();
			// The as cast yields null rather than throwing when the stored object is not a
			// CIMBinningVisualization.
			_visualization = BinaryUtil.ReadCIMObject(reader) as CIMBinningVisualization;
			_spatialReference = BinaryUtil.ReadSpatialReference(reader);
			_fixedLevel = reader.ReadInt32();
			_binType = (esriFeatureBinType)reader.ReadInt32();
			_clientSideBinning = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <exclude />
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID comes before the record only when the caller asks for it, and the base is
			// always told not to write one, so at most this class's GUID comes before the data.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, writeCLSID: false);
			writer.Write(Convert.ToInt32(_thresholdType));
			writer.Write(_maximumScale);
			writer.Write(_featureCount);
			writer.Write(_minimumBinSize);
			BinaryUtil.WriteCIMObject(_visualization, writer);
			BinaryUtil.WriteSpatialReference(_spatialReference, writer);
			writer.Write(_fixedLevel);
			writer.Write(Convert.ToInt32(_binType));
			BinaryUtil.WriteVariantBool(_clientSideBinning, writer);
		}

		#endregion
	}
}
