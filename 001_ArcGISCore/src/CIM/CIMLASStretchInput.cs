/*
 * Holds the settings of a LAS stretch (color ramp, min/max bounds, gamma, percent clips, standard
 * deviation parameter, statistics source, attribute, classes and histogram) and converts them to
 * and from XML, JSON and a binary stream. Each public setter stores its value and raises a change
 * notification named by the matching XML element constant. The readers write the backing fields
 * directly, so loading raises no notifications. The XML, JSON and binary paths handle the same
 * seventeen fields in the same order, and the binary reader and writer must stay in step field by
 * field.
 */
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;
using System;
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
	public class CIMLASStretchInput : CIMObject
	{
		/// <summary>
		/// XML element names. The property setters reuse these strings as the names in their change
		/// notifications, so renaming one changes both the XML tag and the notified property name.
		/// </summary>
		private const string _xml_element_ColorRamp = "ColorRamp";
		private const string _xml_element_StretchMax = "StretchMax";
		private const string _xml_element_StretchMin = "StretchMin";
		private const string _xml_element_GammaValue = "GammaValue";
		private const string _xml_element_Invert = "Invert";
		private const string _xml_element_Lookup = "Lookup";
		private const string _xml_element_MaxPercent = "MaxPercent";
		private const string _xml_element_MinPercent = "MinPercent";
		private const string _xml_element_NumberFormat = "NumberFormat";
		private const string _xml_element_StandardDeviationParam = "StandardDeviationParam";
		private const string _xml_element_StatsType = "StatsType";
		private const string _xml_element_StretchAttribute = "StretchAttribute";
		private const string _xml_element_StretchClasses = "StretchClasses";
		private const string _xml_element_StretchStats = "StretchStats";
		private const string _xml_element_StretchType = "StretchType";
		private const string _xml_element_UseCustomStretchMinMax = "UseCustomStretchMinMax";
		private const string _xml_element_UseGammaStretch = "UseGammaStretch";
		/// <summary>
		/// JSON property names, the camel-cased forms of the XML names; only the JSON Serialize and
		/// Deserialize methods use them.
		/// </summary>
		private const string _json_property_colorRamp = "colorRamp";
		private const string _json_property_stretchMax = "stretchMax";
		private const string _json_property_stretchMin = "stretchMin";
		private const string _json_property_gammaValue = "gammaValue";
		private const string _json_property_invert = "invert";
		private const string _json_property_lookup = "lookup";
		private const string _json_property_maxPercent = "maxPercent";
		private const string _json_property_minPercent = "minPercent";
		private const string _json_property_numberFormat = "numberFormat";
		private const string _json_property_standardDeviationParam = "standardDeviationParam";
		private const string _json_property_statsType = "statsType";
		private const string _json_property_stretchAttribute = "stretchAttribute";
		private const string _json_property_stretchClasses = "stretchClasses";
		private const string _json_property_stretchStats = "stretchStats";
		private const string _json_property_stretchType = "stretchType";
		private const string _json_property_useCustomStretchMinMax = "useCustomStretchMinMax";
		private const string _json_property_useGammaStretch = "useGammaStretch";
		/// <summary>
		/// Backing fields. The non-zero initial values are the defaults for a new instance: 1 for
		/// StretchMax and GammaValue, 2 for both percents and the standard deviation parameter, and
		/// Dataset for StatsType. They match the defaultValue arguments passed in the JSON
		/// Serialize.
		/// </summary>
		private CIMColorRamp _colorRamp;
		private double _stretchMax = 1d;
		private double _stretchMin;
		private double _gammaValue = 1d;
		private bool _invert;
		private int[] _lookup;
		private double _maxPercent = 2d;
		private double _minPercent = 2d;
		private CIMNumberFormat _numberFormat;
		private double _standardDeviationParam = 2d;
		private LASStretchStatsType _statsType = LASStretchStatsType.Dataset;
		private LASStretchAttribute _stretchAttribute;
		private CIMLASStretchClass[] _stretchClasses;
		private StatsHistogram _stretchStats;
		private LASStretchType _stretchType;
		private bool _useCustomStretchMinMax;
		private bool _useGammaStretch;
		/// <summary>
		/// Like every property below, this setter raises the notification even when the new value
		/// equals the old one, because it never compares them.
		/// </summary>
		public CIMColorRamp ColorRamp
		{
			get
			{
				return _colorRamp;
			}
			set
			{
				_colorRamp = value;
				RaisePropertyChanged(_xml_element_ColorRamp);
			}
		}
		public double StretchMax
		{
			get
			{
				return _stretchMax;
			}
			set
			{
				_stretchMax = value;
				RaisePropertyChanged(_xml_element_StretchMax);
			}
		}
		public double StretchMin
		{
			get
			{
				return _stretchMin;
			}
			set
			{
				_stretchMin = value;
				RaisePropertyChanged(_xml_element_StretchMin);
			}
		}
		public double GammaValue
		{
			get
			{
				return _gammaValue;
			}
			set
			{
				_gammaValue = value;
				RaisePropertyChanged(_xml_element_GammaValue);
			}
		}
		public bool Invert
		{
			get
			{
				return _invert;
			}
			set
			{
				_invert = value;
				RaisePropertyChanged(_xml_element_Invert);
			}
		}
		/// <summary>
		/// The array reference is stored as given and returned as is, so later changes to its
		/// elements raise no notification.
		/// </summary>
		public int[] Lookup
		{
			get
			{
				return _lookup;
			}
			set
			{
				_lookup = value;
				RaisePropertyChanged(_xml_element_Lookup);
			}
		}
		public double MaxPercent
		{
			get
			{
				return _maxPercent;
			}
			set
			{
				_maxPercent = value;
				RaisePropertyChanged(_xml_element_MaxPercent);
			}
		}
		public double MinPercent
		{
			get
			{
				return _minPercent;
			}
			set
			{
				_minPercent = value;
				RaisePropertyChanged(_xml_element_MinPercent);
			}
		}
		public CIMNumberFormat NumberFormat
		{
			get
			{
				return _numberFormat;
			}
			set
			{
				_numberFormat = value;
				RaisePropertyChanged(_xml_element_NumberFormat);
			}
		}
		public double StandardDeviationParam
		{
			get
			{
				return _standardDeviationParam;
			}
			set
			{
				_standardDeviationParam = value;
				RaisePropertyChanged(_xml_element_StandardDeviationParam);
			}
		}
		public LASStretchStatsType StatsType
		{
			get
			{
				return _statsType;
			}
			set
			{
				_statsType = value;
				RaisePropertyChanged(_xml_element_StatsType);
			}
		}
		public LASStretchAttribute StretchAttribute
		{
			get
			{
				return _stretchAttribute;
			}
			set
			{
				_stretchAttribute = value;
				RaisePropertyChanged(_xml_element_StretchAttribute);
			}
		}
		/// <summary>
		/// As with Lookup, the array itself is kept, so replacing an element inside it does not
		/// raise a notification; only assigning a new array does.
		/// </summary>
		public CIMLASStretchClass[] StretchClasses
		{
			get
			{
				return _stretchClasses;
			}
			set
			{
				_stretchClasses = value;
				RaisePropertyChanged(_xml_element_StretchClasses);
			}
		}
		public StatsHistogram StretchStats
		{
			get
			{
				return _stretchStats;
			}
			set
			{
				_stretchStats = value;
				RaisePropertyChanged(_xml_element_StretchStats);
			}
		}
		public LASStretchType StretchType
		{
			get
			{
				return _stretchType;
			}
			set
			{
				_stretchType = value;
				RaisePropertyChanged(_xml_element_StretchType);
			}
		}
		public bool UseCustomStretchMinMax
		{
			get
			{
				return _useCustomStretchMinMax;
			}
			set
			{
				_useCustomStretchMinMax = value;
				RaisePropertyChanged(_xml_element_UseCustomStretchMinMax);
			}
		}
		public bool UseGammaStretch
		{
			get
			{
				return _useGammaStretch;
			}
			set
			{
				_useGammaStretch = value;
				RaisePropertyChanged(_xml_element_UseGammaStretch);
			}
		}
		/// <summary>
		/// Returns true when the current element was consumed. The base class gets the first
		/// chance, then the element name is compared with each known name in turn. An unknown name
		/// returns false and leaves that element to the caller. Values are stored straight into the
		/// fields, bypassing the setters and their notifications.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_ColorRamp)
			{
				_colorRamp = reader.ReadCIMElement<CIMColorRamp>();
				return true;
			}
			if (reader.Name == _xml_element_StretchMax)
			{
				_stretchMax = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_StretchMin)
			{
				_stretchMin = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_GammaValue)
			{
				_gammaValue = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Invert)
			{
				_invert = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Lookup)
			{
				_lookup = reader.ReadCIMSimpleArrayElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_MaxPercent)
			{
				_maxPercent = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MinPercent)
			{
				_minPercent = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_NumberFormat)
			{
				_numberFormat = reader.ReadCIMElement<CIMNumberFormat>();
				return true;
			}
			if (reader.Name == _xml_element_StandardDeviationParam)
			{
				_standardDeviationParam = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_StatsType)
			{
				_statsType = reader.ReadBasicElement<LASStretchStatsType>();
				return true;
			}
			if (reader.Name == _xml_element_StretchAttribute)
			{
				_stretchAttribute = reader.ReadBasicElement<LASStretchAttribute>();
				return true;
			}
			if (reader.Name == _xml_element_StretchClasses)
			{
				_stretchClasses = reader.ReadCIMArrayElement<CIMLASStretchClass>();
				return true;
			}
			if (reader.Name == _xml_element_StretchStats)
			{
				// StretchStats goes through the external-element reader, while ColorRamp and
				// NumberFormat use the CIM-element reader.
				_stretchStats = reader.ReadExternalElement<StatsHistogram>();
				return true;
			}
			if (reader.Name == _xml_element_StretchType)
			{
				_stretchType = reader.ReadBasicElement<LASStretchType>();
				return true;
			}
			if (reader.Name == _xml_element_UseCustomStretchMinMax)
			{
				_useCustomStretchMinMax = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_UseGammaStretch)
			{
				_useGammaStretch = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Writes the base elements first, then every field in a fixed order, including null
		/// objects and arrays, which are handed to the writer helpers as they are. The two arrays
		/// use WriteArrayElement instead of WriteElement.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
			writer.WriteElement(_xml_element_StretchMax, _stretchMax);
			writer.WriteElement(_xml_element_StretchMin, _stretchMin);
			writer.WriteElement(_xml_element_GammaValue, _gammaValue);
			writer.WriteElement(_xml_element_Invert, _invert);
			writer.WriteArrayElement(_xml_element_Lookup, _lookup);
			writer.WriteElement(_xml_element_MaxPercent, _maxPercent);
			writer.WriteElement(_xml_element_MinPercent, _minPercent);
			writer.WriteElement(_xml_element_NumberFormat, _numberFormat);
			writer.WriteElement(_xml_element_StandardDeviationParam, _standardDeviationParam);
			writer.WriteElement(_xml_element_StatsType, _statsType);
			writer.WriteElement(_xml_element_StretchAttribute, _stretchAttribute);
			writer.WriteArrayElement(_xml_element_StretchClasses, _stretchClasses);
			writer.WriteElement(_xml_element_StretchStats, _stretchStats);
			writer.WriteElement(_xml_element_StretchType, _stretchType);
			writer.WriteElement(_xml_element_UseCustomStretchMinMax, _useCustomStretchMinMax);
			writer.WriteElement(_xml_element_UseGammaStretch, _useGammaStretch);
		}
		/// <summary>
		/// Each value property passes the field's initial value as defaultValue along with the
		/// settings, so the defaults here must change together with the field initializers. The
		/// Lookup array call takes no settings argument.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
			jObject.AddValueProperty(_json_property_stretchMax, _stretchMax, defaultValue: 1d, settings);
			jObject.AddValueProperty(_json_property_stretchMin, _stretchMin, defaultValue: 0d, settings);
			jObject.AddValueProperty(_json_property_gammaValue, _gammaValue, defaultValue: 1d, settings);
			jObject.AddValueProperty(_json_property_invert, _invert, defaultValue: false, settings);
			jObject.AddSimpleArrayProperty(_json_property_lookup, _lookup);
			jObject.AddValueProperty(_json_property_maxPercent, _maxPercent, defaultValue: 2d, settings);
			jObject.AddValueProperty(_json_property_minPercent, _minPercent, defaultValue: 2d, settings);
			jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
			jObject.AddValueProperty(_json_property_standardDeviationParam, _standardDeviationParam, defaultValue: 2d, settings);
			// The three enum values are assigned directly by their ToString names. Unlike the
			// value properties, they are set on every call whatever their value.
			jObject[_json_property_statsType] = _statsType.ToString();
			jObject[_json_property_stretchAttribute] = _stretchAttribute.ToString();
			jObject.AddCIMObjectArrayProperty(_json_property_stretchClasses, _stretchClasses, settings);
			jObject.AddCIMObjectProperty(_json_property_stretchStats, _stretchStats, settings);
			jObject[_json_property_stretchType] = _stretchType.ToString();
			jObject.AddValueProperty(_json_property_useCustomStretchMinMax, _useCustomStretchMinMax, defaultValue: false, settings);
			jObject.AddValueProperty(_json_property_useGammaStretch, _useGammaStretch, defaultValue: false, settings);
		}
		/// <summary>
		/// Each TrySet call takes its field by reference, so what happens for a missing or
		/// mismatched key depends on those helpers. The initializer defaults apply to a freshly
		/// built instance. Enums are read back by name, matching the ToString form written by
		/// Serialize.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
			jObject.TrySetSimpleMember(_json_property_stretchMax, ref _stretchMax);
			jObject.TrySetSimpleMember(_json_property_stretchMin, ref _stretchMin);
			jObject.TrySetSimpleMember(_json_property_gammaValue, ref _gammaValue);
			jObject.TrySetSimpleMember(_json_property_invert, ref _invert);
			jObject.TrySetSimpleArrayMember(_json_property_lookup, ref _lookup);
			jObject.TrySetSimpleMember(_json_property_maxPercent, ref _maxPercent);
			jObject.TrySetSimpleMember(_json_property_minPercent, ref _minPercent);
			jObject.TrySetCIMObjectMember(_json_property_numberFormat, ref _numberFormat, settings);
			jObject.TrySetSimpleMember(_json_property_standardDeviationParam, ref _standardDeviationParam);
			jObject.TrySetEnumMember(_json_property_statsType, ref _statsType);
			jObject.TrySetEnumMember(_json_property_stretchAttribute, ref _stretchAttribute);
			jObject.TrySetCIMObjectArrayMember(_json_property_stretchClasses, ref _stretchClasses, settings);
			jObject.TrySetCIMObjectMember(_json_property_stretchStats, ref _stretchStats, settings);
			jObject.TrySetEnumMember(_json_property_stretchType, ref _stretchType);
			jObject.TrySetSimpleMember(_json_property_useCustomStretchMinMax, ref _useCustomStretchMinMax);
			jObject.TrySetSimpleMember(_json_property_useGammaStretch, ref _useGammaStretch);
		}
		/// <summary>
		/// Delegates to the shared JSON helper for this type; settings may be omitted and is then
		/// passed on as null.
		/// </summary>
		public static CIMLASStretchInput FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLASStretchInput>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Returns the copy produced by ProJsonUtils.Clone typed as this class.
		/// </summary>
		public CIMLASStretchInput Clone()
		{
			return ProJsonUtils.Clone<CIMLASStretchInput>(this);
		}
		/// <summary>
		/// Identifies this type in the binary format. Serialize(BinaryWriter) writes it ahead of
		/// the fields when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3315049537u, 65209, 19340, 177, 236, 30, 180, 140, 106, 97, 15);
		/// <summary>
		/// Reads the base fields, then this type's fields in exactly the order
		/// Serialize(BinaryWriter) writes them; it reads no GUID itself. Doubles are read as eight
		/// bytes each and enums as 32-bit integers cast to the enum type. Inserting or reordering a
		/// field here without the same change in the writer shifts every later value.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The as cast leaves the field null when the object read is of another type, instead
			// of throwing.
			_colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			_stretchMax = reader.ReadDouble();
			_stretchMin = reader.ReadDouble();
			_gammaValue = reader.ReadDouble();
			// Booleans use the variant-bool helpers on both sides, not BinaryReader.ReadBoolean,
			// so the byte layout follows those helpers. The same helper and argument are used for
			// all three flags.
			_invert = BinaryUtil.ReadVariantBool(reader, true);
			_lookup = BinaryUtil.ReadIntArray(reader);
			_maxPercent = reader.ReadDouble();
			_minPercent = reader.ReadDouble();
			_numberFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
			_standardDeviationParam = reader.ReadDouble();
			_statsType = (LASStretchStatsType)reader.ReadInt32();
			_stretchAttribute = (LASStretchAttribute)reader.ReadInt32();
			// This array is filled through a ref argument rather than assigned from a return value
			// as Lookup is.
			BinaryUtil.ReadCIMObjectArray(ref _stretchClasses, reader);
			_stretchStats = BinaryUtil.ReadCIMObject(reader) as StatsHistogram;
			_stretchType = (LASStretchType)reader.ReadInt32();
			_useCustomStretchMinMax = BinaryUtil.ReadVariantBool(reader, true);
			_useGammaStretch = BinaryUtil.ReadVariantBool(reader, true);
		}
		/// <summary>
		/// The CLSID is written at most once, because the base call always passes writeCLSID as
		/// false. For example, Serialize(writer) writes the GUID, then the base fields, then these
		/// seventeen fields, while Serialize(writer, false) writes the same bytes without the GUID.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, writeCLSID: false);
			BinaryUtil.WriteCIMObject(_colorRamp, writer);
			writer.Write(_stretchMax);
			writer.Write(_stretchMin);
			writer.Write(_gammaValue);
			BinaryUtil.WriteVariantBool(_invert, writer);
			BinaryUtil.WriteSimpleArray(_lookup, writer);
			writer.Write(_maxPercent);
			writer.Write(_minPercent);
			BinaryUtil.WriteCIMObject(_numberFormat, writer);
			writer.Write(_standardDeviationParam);
			// Enums are written through Convert.ToInt32 to match the ReadInt32 casts in
			// Deserialize.
			writer.Write(Convert.ToInt32(_statsType));
			writer.Write(Convert.ToInt32(_stretchAttribute));
			BinaryUtil.WriteCIMObjectArray(_stretchClasses, writer);
			BinaryUtil.WriteCIMObject(_stretchStats, writer);
			writer.Write(Convert.ToInt32(_stretchType));
			BinaryUtil.WriteVariantBool(_useCustomStretchMinMax, writer);
			BinaryUtil.WriteVariantBool(_useGammaStretch, writer);
		}
	}
}
