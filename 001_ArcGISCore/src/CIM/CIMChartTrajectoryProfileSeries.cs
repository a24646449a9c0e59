/*
 * Holds the settings of a chart series built from trajectory data: a plot type, arrays of
 * variables, features and layers, time binning and aggregation options, URI strings and a null
 * policy. Each property setter stores its value and raises a change notification. XML, JSON and
 * binary readers and writers move the same fields to and from storage, and each one handles the
 * base class first, so inherited fields come before these. The binary pair is positional, so
 * Serialize and Deserialize must list fields in the same order. Readers assign fields directly, so
 * loading raises no change notifications.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Describes a list of trajectories.
	/// </summary>
	public class CIMChartTrajectoryProfileSeries : CIMChartSeries
	{
		/// <summary>
		/// Starts at -1 rather than a real size, and JSON Serialize passes the same -1 as this
		/// value's default, so the initializer and that call must be changed together.
		/// </summary>
		private double _timeIntervalSize = -1d;
		/// <summary>
		/// Months is the unit kept when XML input has no TimeIntervalUnits element, because
		/// ReadXmlElement assigns a field only when it meets that field's element.
		/// </summary>
		private esriTimeUnits _timeIntervalUnits = esriTimeUnits.esriTimeUnitsMonths;
		/// <summary>
		/// Defaults to true, and JSON Serialize passes true as the default for this flag, matching
		/// this initializer.
		/// </summary>
		private bool _verticalOrientation = true;

		#region XML Element Names 
		/// <summary>
		/// These element names also serve as the property names passed to RaisePropertyChanged, so
		/// renaming one changes both the stored element and the notification name.
		/// </summary>
		private const string _xml_element_PlotType = "PlotType"; // see ChartTrajectoryProfilePlotType
		private const string _xml_element_Variables = "Variables"; // see CIMChartTrajectoryProfileVariable
		private const string _xml_element_Features = "Features"; // see CIMChartTrajectoryProfileFeature
		private const string _xml_element_Layers = "Layers"; // see CIMChartTrajectoryProfileLayer
		private const string _xml_element_TimeIntervalSize = "TimeIntervalSize";
		private const string _xml_element_TimeIntervalUnits = "TimeIntervalUnits"; // see esriTimeUnits
		private const string _xml_element_TimeAggregationType = "TimeAggregationType"; // see ChartTimeAggregationType
		private const string _xml_element_TrimIncompleteTimeInterval = "TrimIncompleteTimeInterval";
		private const string _xml_element_DateTimeFormat = "DateTimeFormat";
		private const string _xml_element_AreaOfInterestURI = "AreaOfInterestURI";
		private const string _xml_element_VerticalOrientation = "VerticalOrientation";
		private const string _xml_element_TrajectoryIDsURI = "TrajectoryIDsURI";
		private const string _xml_element_NullPolicy = "NullPolicy"; // see ChartNullPolicy
		#endregion

		#region JSON Property Names 
		/// <summary>
		/// The JSON keys are camel-case and kept apart from the XML names, so Serialize and
		/// Deserialize must use the same constant for each field.
		/// </summary>
		private const string _json_property_plotType = "plotType"; // see ChartTrajectoryProfilePlotType
		private const string _json_property_variables = "variables"; // see CIMChartTrajectoryProfileVariable
		private const string _json_property_features = "features"; // see CIMChartTrajectoryProfileFeature
		private const string _json_property_layers = "layers"; // see CIMChartTrajectoryProfileLayer
		private const string _json_property_timeIntervalSize = "timeIntervalSize";
		private const string _json_property_timeIntervalUnits = "timeIntervalUnits"; // see esriTimeUnits
		private const string _json_property_timeAggregationType = "timeAggregationType"; // see ChartTimeAggregationType
		private const string _json_property_trimIncompleteTimeInterval = "trimIncompleteTimeInterval";
		private const string _json_property_dateTimeFormat = "dateTimeFormat";
		private const string _json_property_areaOfInterestURI = "areaOfInterestURI";
		private const string _json_property_verticalOrientation = "verticalOrientation";
		private const string _json_property_trajectoryIDsURI = "trajectoryIDsURI";
		private const string _json_property_nullPolicy = "nullPolicy"; // see ChartNullPolicy
		#endregion

		#region Member Variables
		/// <summary>
		/// Fields without initializers start at the language defaults: the zero value of each enum,
		/// null for arrays and strings, and false for the bool.
		/// </summary>
		private ChartTrajectoryProfilePlotType _plotType;
		private CIMChartTrajectoryProfileVariable[] _variables;
		private CIMChartTrajectoryProfileFeature[] _features;
		private CIMChartTrajectoryProfileLayer[] _layers;
		private ChartTimeAggregationType _timeAggregationType;
		private bool _trimIncompleteTimeInterval;
		private string _dateTimeFormat;
		private string _areaOfInterestURI;
		private string _trajectoryIDsURI;
		private ChartNullPolicy _nullPolicy;
		#endregion

		#region Public Properties
		/// <summary>
		/// The setter makes no comparison, so the notification is raised even when the new value
		/// equals the old one.
		/// </summary>
		public ChartTrajectoryProfilePlotType PlotType
		{
			get => _plotType;
			set
			{
				_plotType = value;
				RaisePropertyChanged(_xml_element_PlotType);
			}
		}

		/// <summary>
		/// The array is stored by reference, so later changes the caller makes to its elements are
		/// seen here and raise no notification.
		/// </summary>
		public CIMChartTrajectoryProfileVariable[] Variables
		{
			get => _variables;
			set
			{
				_variables = value;
				RaisePropertyChanged(_xml_element_Variables);
			}
		}

		public CIMChartTrajectoryProfileFeature[] Features
		{
			get => _features;
			set
			{
				_features = value;
				RaisePropertyChanged(_xml_element_Features);
			}
		}

		public CIMChartTrajectoryProfileLayer[] Layers
		{
			get => _layers;
			set
			{
				_layers = value;
				RaisePropertyChanged(_xml_element_Layers);
			}
		}

		public double TimeIntervalSize
		{
			get => _timeIntervalSize;
			set
			{
				_timeIntervalSize = value;
				RaisePropertyChanged(_xml_element_TimeIntervalSize);
			}
		}

		public esriTimeUnits TimeIntervalUnits
		{
			get => _timeIntervalUnits;
			set
			{
				_timeIntervalUnits = value;
				RaisePropertyChanged(_xml_element_TimeIntervalUnits);
			}
		}

		public ChartTimeAggregationType TimeAggregationType
		{
			get => _timeAggregationType;
			set
			{
				_timeAggregationType = value;
				RaisePropertyChanged(_xml_element_TimeAggregationType);
			}
		}

		public bool TrimIncompleteTimeInterval
		{
			get => _trimIncompleteTimeInterval;
			set
			{
				_trimIncompleteTimeInterval = value;
				RaisePropertyChanged(_xml_element_TrimIncompleteTimeInterval);
			}
		}

		public string DateTimeFormat
		{
			get => _dateTimeFormat;
			set
			{
				_dateTimeFormat = value;
				RaisePropertyChanged(_xml_element_DateTimeFormat);
			}
		}

		public string AreaOfInterestURI
		{
			get => _areaOfInterestURI;
			set
			{
				_areaOfInterestURI = value;
				RaisePropertyChanged(_xml_element_AreaOfInterestURI);
			}
		}

		public bool VerticalOrientation
		{
			get => _verticalOrientation;
			set
			{
				_verticalOrientation = value;
				RaisePropertyChanged(_xml_element_VerticalOrientation);
			}
		}

		public string TrajectoryIDsURI
		{
			get => _trajectoryIDsURI;
			set
			{
				_trajectoryIDsURI = value;
				RaisePropertyChanged(_xml_element_TrajectoryIDsURI);
			}
		}

		public ChartNullPolicy NullPolicy
		{
			get => _nullPolicy;
			set
			{
				_nullPolicy = value;
				RaisePropertyChanged(_xml_element_NullPolicy);
			}
		}
		#endregion

		#region Xml Serialization
		/// <summary>
		/// Returns true when this class or its base consumed the reader's current element, and
		/// false so the caller can deal with an element neither knows. Names are matched exactly
		/// and case-sensitively against reader.Name, so the order of elements in the input does not
		/// matter. An element that never appears leaves its field at its initializer; for example,
		/// VerticalOrientation stays true.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base gets the first claim, so an inherited element with the same name as one
			// below would never reach this class's checks.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_PlotType)
			{
				_plotType = reader.ReadBasicElement<ChartTrajectoryProfilePlotType>();
				return true;
			}

			if (reader.Name == _xml_element_Variables)
			{
				_variables = reader.ReadCIMArrayElement<CIMChartTrajectoryProfileVariable>();
				return true;
			}

			if (reader.Name == _xml_element_Features)
			{
				_features = reader.ReadCIMArrayElement<CIMChartTrajectoryProfileFeature>();
				return true;
			}

			if (reader.Name == _xml_element_Layers)
			{
				_layers = reader.ReadCIMArrayElement<CIMChartTrajectoryProfileLayer>();
				return true;
			}

			if (reader.Name == _xml_element_TimeIntervalSize)
			{
				_timeIntervalSize = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_TimeIntervalUnits)
			{
				_timeIntervalUnits = reader.ReadBasicElement<esriTimeUnits>();
				return true;
			}

			if (reader.Name == _xml_element_TimeAggregationType)
			{
				_timeAggregationType = reader.ReadBasicElement<ChartTimeAggregationType>();
				return true;
			}

			if (reader.Name == _xml_element_TrimIncompleteTimeInterval)
			{
				_trimIncompleteTimeInterval = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_DateTimeFormat)
			{
				_dateTimeFormat = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_AreaOfInterestURI)
			{
				_areaOfInterestURI = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_VerticalOrientation)
			{
				_verticalOrientation = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_TrajectoryIDsURI)
			{
				_trajectoryIDsURI = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_NullPolicy)
			{
				_nullPolicy = reader.ReadBasicElement<ChartNullPolicy>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the inherited elements first, then each field of this class in a fixed order,
		/// with no null checks made here on strings or arrays.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_PlotType, _plotType);
			writer.WriteArrayElement(_xml_element_Variables, _variables);
			writer.WriteArrayElement(_xml_element_Features, _features);
			writer.WriteArrayElement(_xml_element_Layers, _layers);
			writer.WriteElement(_xml_element_TimeIntervalSize, _timeIntervalSize);
			writer.WriteElement(_xml_element_TimeIntervalUnits, _timeIntervalUnits);
			writer.WriteElement(_xml_element_TimeAggregationType, _timeAggregationType);
			writer.WriteElement(_xml_element_TrimIncompleteTimeInterval, _trimIncompleteTimeInterval);
			writer.WriteElement(_xml_element_DateTimeFormat, _dateTimeFormat);
			writer.WriteElement(_xml_element_AreaOfInterestURI, _areaOfInterestURI);
			writer.WriteElement(_xml_element_VerticalOrientation, _verticalOrientation);
			writer.WriteElement(_xml_element_TrajectoryIDsURI, _trajectoryIDsURI);
			writer.WriteElement(_xml_element_NullPolicy, _nullPolicy);
		}
		#endregion

		#region Json Serialization
		/// <summary>
		/// Enums are stored by name through ToString, so renaming an enum member changes the JSON
		/// text, and Deserialize reads them back with TrySetEnumMember.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			//Serialize the base class.
			base.Serialize(jObject, settings);
			jObject[_json_property_plotType] = _plotType.ToString();
			jObject.AddCIMObjectArrayProperty(_json_property_variables, _variables, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_features, _features, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_layers, _layers, settings);
			// The third argument is the value's default. Here -1, and below false and true, match
			// the initializers of TimeIntervalSize, TrimIncompleteTimeInterval and
			// VerticalOrientation. The string calls pass true without settings, which selects
			// another overload of AddValueProperty.
			jObject.AddValueProperty(_json_property_timeIntervalSize, _timeIntervalSize, -1d, settings);
			jObject[_json_property_timeIntervalUnits] = _timeIntervalUnits.ToString();
			jObject[_json_property_timeAggregationType] = _timeAggregationType.ToString();
			jObject.AddValueProperty(_json_property_trimIncompleteTimeInterval, _trimIncompleteTimeInterval, false, settings);
			jObject.AddValueProperty(_json_property_dateTimeFormat, _dateTimeFormat, true);
			jObject.AddValueProperty(_json_property_areaOfInterestURI, _areaOfInterestURI, true);
			jObject.AddValueProperty(_json_property_verticalOrientation, _verticalOrientation, true, settings);
			jObject.AddValueProperty(_json_property_trajectoryIDsURI, _trajectoryIDsURI, true);
			jObject[_json_property_nullPolicy] = _nullPolicy.ToString();
		}

		/// <summary>
		/// Fills fields after the base class, one key at a time through the JsonUtils TrySet
		/// helpers. Fields are set directly, so no change notifications fire.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			//Deserialize the base class.
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetEnumMember(jObject, _json_property_plotType, ref _plotType);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_variables, ref _variables, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_features, ref _features, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_layers, ref _layers, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_timeIntervalSize, ref _timeIntervalSize);
			JsonUtils.TrySetEnumMember(jObject, _json_property_timeIntervalUnits, ref _timeIntervalUnits);
			JsonUtils.TrySetEnumMember(jObject, _json_property_timeAggregationType, ref _timeAggregationType);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_trimIncompleteTimeInterval, ref _trimIncompleteTimeInterval);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_dateTimeFormat, ref _dateTimeFormat);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_areaOfInterestURI, ref _areaOfInterestURI);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_verticalOrientation, ref _verticalOrientation);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_trajectoryIDsURI, ref _trajectoryIDsURI);
			JsonUtils.TrySetEnumMember(jObject, _json_property_nullPolicy, ref _nullPolicy);
		}

		/// <summary>
		/// Settings may be null, as the AllowNull attribute and the default value state, and
		/// parsing and object creation are left to JsonUtils.FromJson.
		/// </summary>
		public static CIMChartTrajectoryProfileSeries FromJson(string json, [System.Diagnostics.CodeAnalysis.AllowNull] JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartTrajectoryProfileSeries>(json, settings);
		}

		public override string ToJson([System.Diagnostics.CodeAnalysis.AllowNull] JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns the copy built by ProJsonUtils.Clone, typed as this class rather than the base.
		/// </summary>
		public CIMChartTrajectoryProfileSeries Clone()
		{
			return ProJsonUtils.Clone<CIMChartTrajectoryProfileSeries>(this);
		}
		#endregion

		#region Binary Serialization
		/// <summary>
		/// Reads fields in exactly the order Serialize writes them, with no names or markers, so
		/// one mismatch shifts every later read. No GUID is read here, so the stream must already
		/// be past the one Serialize writes when writeCLSID is true. Enums come back from raw Int32
		/// casts, so a number outside an enum's members is kept without error.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_plotType = (ChartTrajectoryProfilePlotType)reader.ReadInt32();			
			// The three arrays sit between the plot type and the time fields, and this placement
			// must match Serialize.
			BinaryUtil.ReadCIMObjectArray<CIMChartTrajectoryProfileVariable>(ref _variables, reader);
			BinaryUtil.ReadCIMObjectArray<CIMChartTrajectoryProfileFeature>(ref _features, reader);
			BinaryUtil.ReadCIMObjectArray<CIMChartTrajectoryProfileLayer>(ref _layers, reader);
			_timeIntervalSize = reader.ReadDouble();
			_timeIntervalUnits = (esriTimeUnits)reader.ReadInt32();
			_timeAggregationType = (ChartTimeAggregationType)reader.ReadInt32();			
			_trimIncompleteTimeInterval = BinaryUtil.ReadVariantBool(reader, true);
			// Strings are prefixed by their character count, the same StringSizeType the write
			// side uses.
			_dateTimeFormat = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_areaOfInterestURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_verticalOrientation = BinaryUtil.ReadVariantBool(reader, true);
			_trajectoryIDsURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_nullPolicy = (ChartNullPolicy)reader.ReadInt32();
		}

		/// <summary>
		/// The class GUID goes first only when writeCLSID is true, and false is then passed to the
		/// base, which follows the same writeCLSID rule. Enums are written as Int32 through
		/// Convert.ToInt32, the width Deserialize reads back.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			writer.Write(Convert.ToInt32(_plotType));			
			BinaryUtil.WriteCIMObjectArray(_variables, writer);
			BinaryUtil.WriteCIMObjectArray(_features, writer);
			BinaryUtil.WriteCIMObjectArray(_layers, writer);
			// BinaryWriter writes the double as eight bytes, matching ReadDouble in Deserialize.
			writer.Write(_timeIntervalSize);
			writer.Write(Convert.ToInt32(_timeIntervalUnits));
			writer.Write(Convert.ToInt32(_timeAggregationType));			
			BinaryUtil.WriteVariantBool(_trimIncompleteTimeInterval, writer);
			BinaryUtil.WriteString(_dateTimeFormat, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_areaOfInterestURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_verticalOrientation, writer);
			BinaryUtil.WriteString(_trajectoryIDsURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(Convert.ToInt32(_nullPolicy));
		}
		#endregion

		#region Constructor
		public CIMChartTrajectoryProfileSeries()
		{
		}
		#endregion

		#region Class ID
		/// <summary>
		/// The class identifier that Serialize writes ahead of the fields when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3704240112u, 56737, 17169, 171, 143, 56, 86, 66, 207, 35, 22);
		#endregion
	}
}
