using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Properties used for Create Dimensional Profile Chart tool when Algorithm is LandTrendr.
	/// </summary>
	public class CIMChartDimensionalProfileLandTrendrArguments : CIMObject
	{
		#region Constructors

		/// <summary>
		/// Fields start at their initialisers: NaN for the four doubles, and null, 0 or false for
		/// the rest.
		/// </summary>
		public CIMChartDimensionalProfileLandTrendrArguments() { }

		#endregion

		#region XML Nodes

		/// <summary>
		/// These names are both the XML element names and the names passed to RaisePropertyChanged.
		/// Renaming one changes the stored format and the change notification together.
		/// </summary>
		private const string _xml_element_SnappingDate = "SnappingDate";
		private const string _xml_element_MaximumSegments = "MaximumSegments";
		private const string _xml_element_VertexCountOvershoot = "VertexCountOvershoot";
		private const string _xml_element_SpikeThreshold = "SpikeThreshold";
		private const string _xml_element_RecoveryThreshold = "RecoveryThreshold";
		private const string _xml_element_PreventOneYearRecovery = "PreventOneYearRecovery";
		private const string _xml_element_RecoveryIncreasingTrend = "RecoveryIncreasingTrend";
		private const string _xml_element_OutputOtherBands = "OutputOtherBands";
		private const string _xml_element_MinimumObservations = "MinimumObservations";
		private const string _xml_element_BestModelProportion = "BestModelProportion";
		private const string _xml_element_PValueThreshold = "PValueThreshold";

    /// <summary>
    /// The year for which the snapping band should be kept the same in all temporal segmentation images
    /// </summary>
		private string _snappingDate;

    /// <summary>
    /// The maximum number of segments to be fitted on the trajectory.
    /// </summary>
		private int _maximumSegments;

    /// <summary>
    /// The number of times to initially fit a trajectory prior to culling the number of vertices to satisfy the maximum segments parameter.The idea being that with more model fitting and culling steps, a better one can be chosen and a better final result is made.
    /// </summary>
		private int _vertexCountOvershoot;

		/// <summary>
		/// NaN marks the value as unset, and the JSON writer omits the property while it equals
		/// NaN. Loading JSON without the property leaves NaN in place rather than zero.
		/// </summary>
		private double _spikeThreshold = double.NaN;

		private double _recoveryThreshold = double.NaN;

    /// <summary>
    /// Whether to prevent LandTrendr from documenting years of recovery following the greatest magnitude loss year in the temporal segmentation images. All years of that segment will be documented as part of the loss year.
    /// </summary>
		private bool _preventOneYearRecovery;

    /// <summary>
    /// Whether or not recovery should be permitted to be increasing in value; it can be decreasing in value as well, so this is not an absolute value delta.
    /// </summary>
		private bool _recoveryIncreasingTrend;

    /// <summary>
    /// Whether to create temporal segmentation images for the individual values of the remaining R, G, B, NIR, SWIR1, SWIR2, and Thermal bands in addition to the ones for the index values.
    /// </summary>
		private bool _outputOtherBands;

    /// <summary>
    /// The minimum number of clear pixel observations per pixel required to run the tool.
    /// </summary>
		private int _minimumObservations;

		/// <summary>
		/// NaN marks the value as unset, and the JSON writer omits the property while it equals
		/// NaN.
		/// </summary>
		private double _bestModelProportion = double.NaN;

		private double _pValueThreshold = double.NaN;
		/// <summary>
		/// JSON names are camel case while the XML names are Pascal case. The two sets are
		/// independent and each must stay stable for stored data.
		/// </summary>
		private const string _json_property_snappingDate = "snappingDate";
		private const string _json_property_maximumSegments = "maximumSegments";
		private const string _json_property_vertexCountOvershoot = "vertexCountOvershoot";
		private const string _json_property_spikeThreshold = "spikeThreshold";
		private const string _json_property_recoveryThreshold = "recoveryThreshold";
		private const string _json_property_preventOneYearRecovery = "preventOneYearRecovery";
		private const string _json_property_recoveryIncreasingTrend = "recoveryIncreasingTrend";
		private const string _json_property_outputOtherBands = "outputOtherBands";
		private const string _json_property_minimumObservations = "minimumObservations";
		private const string _json_property_bestModelProportion = "bestModelProportion";
		private const string _json_property_pValueThreshold = "pValueThreshold";

		#endregion

		#region Public properties

    /// <summary>
    /// The year for which the snapping band should be kept the same in all temporal segmentation images
    /// </summary>
		public string SnappingDate
		{
			get { return _snappingDate; }
			set
			{
				// The value is stored as given, with no range or null check. Any string, including
				// null, is accepted and serialised.
				_snappingDate = value;
				RaisePropertyChanged(_xml_element_SnappingDate);
			}
		}

    /// <summary>
    /// The maximum number of segments to be fitted on the trajectory.
    /// </summary>
		public int MaximumSegments
		{
			get { return _maximumSegments; }
			set
			{
				// No bounds are enforced, so zero and negative counts are stored and serialised as
				// they are. The change is raised on every set, even when the value is unchanged.
				_maximumSegments = value;
				RaisePropertyChanged(_xml_element_MaximumSegments);
			}
		}

    /// <summary>
    /// The number of times to initially fit a trajectory prior to culling the number of vertices to satisfy the maximum segments parameter.The idea being that with more model fitting and culling steps, a better one can be chosen and a better final result is made.
    /// </summary>
		public int VertexCountOvershoot
		{
			get { return _vertexCountOvershoot; }
			set
			{
				_vertexCountOvershoot = value;
				RaisePropertyChanged(_xml_element_VertexCountOvershoot);
			}
		}

    /// <summary>
    /// The threshold, in units the same as the index of interest, to test for inclusion of spikes when LandTrendr is fitting a trajectory.
    /// </summary>
		public double SpikeThreshold
		{
			get { return _spikeThreshold; }
			set
			{
				_spikeThreshold = value;
				RaisePropertyChanged(_xml_element_SpikeThreshold);
			}
		}

    /// <summary>
    /// The threshold, expressed as a proportion of the index range, to test for early recovery of an index value.
    /// </summary>
		public double RecoveryThreshold
		{
			get { return _recoveryThreshold; }
			set
			{
				_recoveryThreshold = value;
				RaisePropertyChanged(_xml_element_RecoveryThreshold);
			}
		}

    /// <summary>
    /// Whether to prevent LandTrendr from documenting years of recovery following the greatest magnitude loss year in the temporal segmentation images. All years of that segment will be documented as part of the loss year.
    /// </summary>
		public bool PreventOneYearRecovery
		{
			get { return _preventOneYearRecovery; }
			set
			{
				_preventOneYearRecovery = value;
				RaisePropertyChanged(_xml_element_PreventOneYearRecovery);
			}
		}

    /// <summary>
    /// Whether or not recovery should be permitted to be increasing in value; it can be decreasing in value as well, so this is not an absolute value delta.
    /// </summary>
		public bool RecoveryIncreasingTrend
		{
			get { return _recoveryIncreasingTrend; }
			set
			{
				_recoveryIncreasingTrend = value;
				RaisePropertyChanged(_xml_element_RecoveryIncreasingTrend);
			}
		}

    /// <summary>
    /// Whether to create temporal segmentation images for the individual values of the remaining R, G, B, NIR, SWIR1, SWIR2, and Thermal bands in addition to the ones for the index values.
    /// </summary>
		public bool OutputOtherBands
		{
			get { return _outputOtherBands; }
			set
			{
				_outputOtherBands = value;
				RaisePropertyChanged(_xml_element_OutputOtherBands);
			}
		}

    /// <summary>
    /// The minimum number of clear pixel observations per pixel required to run the tool.
    /// </summary>
		public int MinimumObservations
		{
			get { return _minimumObservations; }
			set
			{
				_minimumObservations = value;
				RaisePropertyChanged(_xml_element_MinimumObservations);
			}
		}

		/// <summary>
		/// Defaults to NaN when never set or not present in JSON or XML.
		/// </summary>
		public double BestModelProportion
		{
			get { return _bestModelProportion; }
			set
			{
				_bestModelProportion = value;
				RaisePropertyChanged(_xml_element_BestModelProportion);
			}
		}

		/// <summary>
		/// Defaults to NaN when never set or not present in JSON or XML.
		/// </summary>
		public double PValueThreshold
		{
			get { return _pValueThreshold; }
			set
			{
				_pValueThreshold = value;
				RaisePropertyChanged(_xml_element_PValueThreshold);
			}
		}

		#endregion

		#region Overrides of CIMObject

    /// <summary>
		/// Creates custom XML nodes for this CIM object.
		/// </summary>
		/// <param name="reader">The xml stream writer.</param>
    /// <returns>True if this node was read from XML.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			// Names are compared exactly, so case and spelling must match the constants
			// WriteXmlElements uses.
			if (reader.Name == _xml_element_SnappingDate)
			{
				_snappingDate = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_MaximumSegments)
			{
				_maximumSegments = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_VertexCountOvershoot)
			{
				_vertexCountOvershoot = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_SpikeThreshold)
			{
				_spikeThreshold = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_RecoveryThreshold)
			{
				_recoveryThreshold = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_PreventOneYearRecovery)
			{
				_preventOneYearRecovery = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_RecoveryIncreasingTrend)
			{
				_recoveryIncreasingTrend = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_OutputOtherBands)
			{
				_outputOtherBands = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_MinimumObservations)
			{
				_minimumObservations = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_BestModelProportion)
			{
				_bestModelProportion = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_PValueThreshold)
			{
				_pValueThreshold = reader.ReadBasicElement<double>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes custom XML nodes for this CIM object.
		/// </summary>
		/// <param name="writer">The xml stream writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_SnappingDate, _snappingDate);
			writer.WriteElement(_xml_element_MaximumSegments, _maximumSegments);
			writer.WriteElement(_xml_element_VertexCountOvershoot, _vertexCountOvershoot);
			writer.WriteElement(_xml_element_SpikeThreshold, _spikeThreshold);
			writer.WriteElement(_xml_element_RecoveryThreshold, _recoveryThreshold);
			writer.WriteElement(_xml_element_PreventOneYearRecovery, _preventOneYearRecovery);
			writer.WriteElement(_xml_element_RecoveryIncreasingTrend, _recoveryIncreasingTrend);
			writer.WriteElement(_xml_element_OutputOtherBands, _outputOtherBands);
			writer.WriteElement(_xml_element_MinimumObservations, _minimumObservations);
			writer.WriteElement(_xml_element_BestModelProportion, _bestModelProportion);
			writer.WriteElement(_xml_element_PValueThreshold, _pValueThreshold);
		}

		/// <summary>
		/// Each value is compared with the default given beside it, which matches the field's
		/// initial value: 0, NaN or false. On that basis the settings can leave it out, so a reader
		/// must fall back to the same defaults. Changing a field initialiser without changing the
		/// default here makes a round trip change the value.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The string is passed with true instead of a default value, so its handling of null
			// or empty differs from the numeric fields.
			jObject.AddValueProperty(_json_property_snappingDate, _snappingDate, true);
			// With 0 as the default, an explicit zero cannot be told apart from an unset count
			// once omitted.
			jObject.AddValueProperty(_json_property_maximumSegments, _maximumSegments, 0, settings);
			jObject.AddValueProperty(_json_property_vertexCountOvershoot, _vertexCountOvershoot, 0, settings);
			jObject.AddValueProperty(_json_property_spikeThreshold, _spikeThreshold, double.NaN, settings);
			jObject.AddValueProperty(_json_property_recoveryThreshold, _recoveryThreshold, double.NaN, settings);
			jObject.AddValueProperty(_json_property_preventOneYearRecovery, _preventOneYearRecovery, false, settings);
			jObject.AddValueProperty(_json_property_recoveryIncreasingTrend, _recoveryIncreasingTrend, false, settings);
			jObject.AddValueProperty(_json_property_outputOtherBands, _outputOtherBands, false, settings);
			jObject.AddValueProperty(_json_property_minimumObservations, _minimumObservations, 0, settings);
			jObject.AddValueProperty(_json_property_bestModelProportion, _bestModelProportion, double.NaN, settings);
			jObject.AddValueProperty(_json_property_pValueThreshold, _pValueThreshold, double.NaN, settings);
		}

		/// <summary>
		/// A property missing from the JSON leaves the field at its current value, which is the
		/// initialiser on a new instance. The NaN fields therefore stay NaN and the others stay 0
		/// or false, matching what Serialize omitted.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_snappingDate, ref _snappingDate);
			jObject.TrySetSimpleMember(_json_property_maximumSegments, ref _maximumSegments);
			jObject.TrySetSimpleMember(_json_property_vertexCountOvershoot, ref _vertexCountOvershoot);
			jObject.TrySetSimpleMember(_json_property_spikeThreshold, ref _spikeThreshold);
			jObject.TrySetSimpleMember(_json_property_recoveryThreshold, ref _recoveryThreshold);
			jObject.TrySetSimpleMember(_json_property_preventOneYearRecovery, ref _preventOneYearRecovery);
			jObject.TrySetSimpleMember(_json_property_recoveryIncreasingTrend, ref _recoveryIncreasingTrend);
			jObject.TrySetSimpleMember(_json_property_outputOtherBands, ref _outputOtherBands);
			jObject.TrySetSimpleMember(_json_property_minimumObservations, ref _minimumObservations);
			jObject.TrySetSimpleMember(_json_property_bestModelProportion, ref _bestModelProportion);
			jObject.TrySetSimpleMember(_json_property_pValueThreshold, ref _pValueThreshold);
		}

    /// <summary>
		/// Creates the instance from json.
		/// </summary>
		/// <param name="json">The json.</param>
    /// <param name="settings">Specifies how to deserialize things that rely on external context.</param>
    /// <returns>The instance.</returns>
		public static CIMChartDimensionalProfileLandTrendrArguments FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMChartDimensionalProfileLandTrendrArguments>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep copy of this CIM object.
		/// </summary>
		public new CIMChartDimensionalProfileLandTrendrArguments Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Serialization

		/// <summary>
		/// Identifies this type in binary streams. Changing it makes previously written data
		/// unrecognisable as this type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x0063a5ed, 0x9340, 0x475b, 0x8f, 0x17, 0x70, 0x38, 0xef, 0xa9, 0xdf, 0x54);

		/// <summary>
		/// Binary reads must match Serialize field for field and in the same order, with no tags or
		/// lengths to resync on. Reordering, adding or removing a field in one method without the
		/// other shifts every later read and corrupts the object. The CLSID is not read here, so
		/// the caller must consume it first.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			_snappingDate = BinaryUtil.ReadString(reader);
			_maximumSegments = reader.ReadInt32();
			_vertexCountOvershoot = reader.ReadInt32();
			_spikeThreshold = reader.ReadDouble();
			_recoveryThreshold = reader.ReadDouble();
			// Booleans are stored as variant bools through BinaryUtil rather than BinaryWriter's
			// one-byte bool, and must be read back the same way.
			_preventOneYearRecovery = BinaryUtil.ReadVariantBool(reader);
			_recoveryIncreasingTrend = BinaryUtil.ReadVariantBool(reader);
			_outputOtherBands = BinaryUtil.ReadVariantBool(reader);
			_minimumObservations = reader.ReadInt32();
			_bestModelProportion = reader.ReadDouble();
			_pValueThreshold = reader.ReadDouble();
		}

		/// <summary>
		/// The CLSID goes first and only when writeCLSID is true. The base is then written with
		/// false so that a single GUID heads the stream for the most derived type. Field order here
		/// is the wire format read back by Deserialize.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			// Passing false keeps the base from writing its own CLSID between this type's GUID and
			// the base fields.
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_snappingDate, writer);
			writer.Write(_maximumSegments);
			writer.Write(_vertexCountOvershoot);
			writer.Write(_spikeThreshold);
			writer.Write(_recoveryThreshold);
			BinaryUtil.WriteVariantBool(_preventOneYearRecovery, writer);
			BinaryUtil.WriteVariantBool(_recoveryIncreasingTrend, writer);
			BinaryUtil.WriteVariantBool(_outputOtherBands, writer);
			writer.Write(_minimumObservations);
			writer.Write(_bestModelProportion);
			writer.Write(_pValueThreshold);
		}

		#endregion
	}
}
