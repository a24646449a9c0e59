/*
 * Holds the settings of a raster layer on top of CIMBaseLayer: its data connection, colorizer,
 * attribute table, time settings, range definitions, multidimensional selection, rendering rule
 * and custom colorizers. These sixteen fields move through three formats: XML, JSON and a binary
 * stream. In each format the base class is handled first, then this class's fields in a fixed
 * order, and in the binary format that order is the only thing tying a value to its field. The
 * public setters raise a property change named after the property, while every read path assigns
 * the fields directly. FromJson, ToJson and Clone hand the whole object to shared JSON utilities.
 */
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
	public class CIMRasterLayer : CIMBaseLayer
	{
		/// <summary>
		/// Element names for the XML form. ReadXmlElement and WriteXmlElements spell the same names
		/// inline, so renaming an element means changing it in both places and here.
		/// </summary>
		private const string _xml_element_DataConnection = "DataConnection";

		private const string _xml_element_Colorizer = "Colorizer";

		private const string _xml_element_AttributeTable = "AttributeTable";

		private const string _xml_element_TimeDisplayDefinition = "TimeDisplayDefinition";

		private const string _xml_element_TimeDimensionFields = "TimeDimensionFields";

		private const string _xml_element_TimeDefinition = "TimeDefinition";

		private const string _xml_element_AuxiliaryRasterProperties = "AuxiliaryRasterProperties";

		private const string _xml_element_AutoComputeStatsHistogram = "AutoComputeStatsHistogram";

		private const string _xml_element_RangeDefinitions = "RangeDefinitions";

		private const string _xml_element_ActiveRangeName = "ActiveRangeName";

		private const string _xml_element_ActiveVariables = "ActiveVariables";

		private const string _xml_element_MultidimensionalExtent = "MultidimensionalExtent";

		private const string _xml_element_ActiveSlice = "ActiveSlice";

		private const string _xml_element_RenderingRule = "RenderingRule";

		private const string _xml_element_ActiveCustomColorizer = "ActiveCustomColorizer";

		private const string _xml_element_CustomColorizers = "CustomColorizers";

		/// <summary>
		/// Property names for the JSON form, each the camel-case spelling of the matching XML
		/// element name. Serialize and Deserialize also spell them inline.
		/// </summary>
		private const string _json_property_dataConnection = "dataConnection";

		private const string _json_property_colorizer = "colorizer";

		private const string _json_property_attributeTable = "attributeTable";

		private const string _json_property_timeDisplayDefinition = "timeDisplayDefinition";

		private const string _json_property_timeDimensionFields = "timeDimensionFields";

		private const string _json_property_timeDefinition = "timeDefinition";

		private const string _json_property_auxiliaryRasterProperties = "auxiliaryRasterProperties";

		private const string _json_property_autoComputeStatsHistogram = "autoComputeStatsHistogram";

		private const string _json_property_rangeDefinitions = "rangeDefinitions";

		private const string _json_property_activeRangeName = "activeRangeName";

		private const string _json_property_activeVariables = "activeVariables";

		private const string _json_property_multidimensionalExtent = "multidimensionalExtent";

		private const string _json_property_activeSlice = "activeSlice";

		private const string _json_property_renderingRule = "renderingRule";

		private const string _json_property_activeCustomColorizer = "activeCustomColorizer";

		private const string _json_property_customColorizers = "customColorizers";

		/// <summary>
		/// Written as the leading GUID of the binary form when Serialize is called with writeCLSID
		/// true, ahead of the base class and own fields.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid("4469340F-26C5-43AF-854E-7AE560DF94B7");

		private CIMDataConnection _dataConnection;

		private CIMRasterColorizer _colorizer;

		private CIMRasterTable _attributeTable;

		private CIMTimeDisplayDefinition _timeDisplayDefinition;

		private CIMTimeDimensionDefinition _timeDimensionFields;

		private CIMTimeDataDefinition _timeDefinition;

		private CIMAuxiliaryRasterProperties _auxiliaryRasterProperties;

		/// <summary>
		/// Starts as false until it is set, loaded or read from a stream. The other reference
		/// fields start as null.
		/// </summary>
		private bool _autoComputeStatsHistogram;

		private CIMRangeDefinition[] _rangeDefinitions;

		private string _activeRangeName;

		private string[] _activeVariables;

		private CIMRasterMultidimensionalExtentDefinition _multidimensionalExtent;

		private CIMRasterMultidimensionalDisplayDefinition _activeSlice;

		private CIMRenderingRule _renderingRule;

		private string _activeCustomColorizer;

		private CIMRasterColorizer[] _customColorizers;

		/// <summary>
		/// Each setter stores the value and raises the change on every assignment, including when
		/// the new value equals the old one or is null.
		/// </summary>
		public CIMDataConnection DataConnection
		{
			get
			{
				return _dataConnection;
			}
			set
			{
				_dataConnection = value;
				RaisePropertyChanged("DataConnection");
			}
		}

		public CIMRasterColorizer Colorizer
		{
			get
			{
				return _colorizer;
			}
			set
			{
				_colorizer = value;
				RaisePropertyChanged("Colorizer");
			}
		}

		public CIMRasterTable AttributeTable
		{
			get
			{
				return _attributeTable;
			}
			set
			{
				_attributeTable = value;
				RaisePropertyChanged("AttributeTable");
			}
		}

		public CIMTimeDisplayDefinition TimeDisplayDefinition
		{
			get
			{
				return _timeDisplayDefinition;
			}
			set
			{
				_timeDisplayDefinition = value;
				RaisePropertyChanged("TimeDisplayDefinition");
			}
		}

		public CIMTimeDimensionDefinition TimeDimensionFields
		{
			get
			{
				return _timeDimensionFields;
			}
			set
			{
				_timeDimensionFields = value;
				RaisePropertyChanged("TimeDimensionFields");
			}
		}

		public CIMTimeDataDefinition TimeDefinition
		{
			get
			{
				return _timeDefinition;
			}
			set
			{
				_timeDefinition = value;
				RaisePropertyChanged("TimeDefinition");
			}
		}

		public CIMAuxiliaryRasterProperties AuxiliaryRasterProperties
		{
			get
			{
				return _auxiliaryRasterProperties;
			}
			set
			{
				_auxiliaryRasterProperties = value;
				RaisePropertyChanged("AuxiliaryRasterProperties");
			}
		}

		public bool AutoComputeStatsHistogram
		{
			get
			{
				return _autoComputeStatsHistogram;
			}
			set
			{
				_autoComputeStatsHistogram = value;
				RaisePropertyChanged("AutoComputeStatsHistogram");
			}
		}

		/// <summary>
		/// The setter keeps the caller's array reference as is. Changing an element of that array
		/// later raises no property change, because only reassigning the property does.
		/// </summary>
		public CIMRangeDefinition[] RangeDefinitions
		{
			get
			{
				return _rangeDefinitions;
			}
			set
			{
				_rangeDefinitions = value;
				RaisePropertyChanged("RangeDefinitions");
			}
		}

		public string ActiveRangeName
		{
			get
			{
				return _activeRangeName;
			}
			set
			{
				_activeRangeName = value;
				RaisePropertyChanged("ActiveRangeName");
			}
		}

		/// <summary>
		/// Plain strings rather than CIM objects, which is why each format uses its simple-array
		/// helpers for this field.
		/// </summary>
		public string[] ActiveVariables
		{
			get
			{
				return _activeVariables;
			}
			set
			{
				_activeVariables = value;
				RaisePropertyChanged("ActiveVariables");
			}
		}

		public CIMRasterMultidimensionalExtentDefinition MultidimensionalExtent
		{
			get
			{
				return _multidimensionalExtent;
			}
			set
			{
				_multidimensionalExtent = value;
				RaisePropertyChanged("MultidimensionalExtent");
			}
		}

		public CIMRasterMultidimensionalDisplayDefinition ActiveSlice
		{
			get
			{
				return _activeSlice;
			}
			set
			{
				_activeSlice = value;
				RaisePropertyChanged("ActiveSlice");
			}
		}

		public CIMRenderingRule RenderingRule
		{
			get
			{
				return _renderingRule;
			}
			set
			{
				_renderingRule = value;
				RaisePropertyChanged("RenderingRule");
			}
		}

		public string ActiveCustomColorizer
		{
			get
			{
				return _activeCustomColorizer;
			}
			set
			{
				_activeCustomColorizer = value;
				RaisePropertyChanged("ActiveCustomColorizer");
			}
		}

		/// <summary>
		/// Like RangeDefinitions, the array is stored by reference, so editing its elements in
		/// place goes unnoticed by change listeners.
		/// </summary>
		public CIMRasterColorizer[] CustomColorizers
		{
			get
			{
				return _customColorizers;
			}
			set
			{
				_customColorizers = value;
				RaisePropertyChanged("CustomColorizers");
			}
		}

		/// <summary>
		/// Returns true when the element under the reader belongs to this layer or its base, and
		/// false so the caller can deal with an element nobody claimed. The base class is asked
		/// first, so a name it recognises is never matched below. Fields are assigned directly, so
		/// loading XML raises no property-change notifications.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			// Each branch matches one element name exactly and is independent of the others, so
			// their order only matters for names the base class might also use.
			if (reader.Name == "DataConnection")
			{
				_dataConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name == "Colorizer")
			{
				_colorizer = reader.ReadCIMElement<CIMRasterColorizer>();
				return true;
			}
			if (reader.Name == "AttributeTable")
			{
				_attributeTable = reader.ReadCIMElement<CIMRasterTable>();
				return true;
			}
			if (reader.Name == "TimeDisplayDefinition")
			{
				_timeDisplayDefinition = reader.ReadCIMElement<CIMTimeDisplayDefinition>();
				return true;
			}
			if (reader.Name == "TimeDimensionFields")
			{
				_timeDimensionFields = reader.ReadCIMElement<CIMTimeDimensionDefinition>();
				return true;
			}
			if (reader.Name == "TimeDefinition")
			{
				_timeDefinition = reader.ReadCIMElement<CIMTimeDataDefinition>();
				return true;
			}
			if (reader.Name == "AuxiliaryRasterProperties")
			{
				_auxiliaryRasterProperties = reader.ReadCIMElement<CIMAuxiliaryRasterProperties>();
				return true;
			}
			if (reader.Name == "AutoComputeStatsHistogram")
			{
				// The flag and the two single strings are read as basic values. The other fields
				// are read as nested CIM elements or arrays.
				_autoComputeStatsHistogram = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == "RangeDefinitions")
			{
				// Multi-valued fields use array readers. ActiveVariables uses the simple-array
				// reader because its items are strings, not CIM objects.
				_rangeDefinitions = reader.ReadCIMArrayElement<CIMRangeDefinition>();
				return true;
			}
			if (reader.Name == "ActiveRangeName")
			{
				_activeRangeName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == "ActiveVariables")
			{
				_activeVariables = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == "MultidimensionalExtent")
			{
				_multidimensionalExtent = reader.ReadCIMElement<CIMRasterMultidimensionalExtentDefinition>();
				return true;
			}
			if (reader.Name == "ActiveSlice")
			{
				_activeSlice = reader.ReadCIMElement<CIMRasterMultidimensionalDisplayDefinition>();
				return true;
			}
			if (reader.Name == "RenderingRule")
			{
				_renderingRule = reader.ReadCIMElement<CIMRenderingRule>();
				return true;
			}
			if (reader.Name == "ActiveCustomColorizer")
			{
				_activeCustomColorizer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == "CustomColorizers")
			{
				_customColorizers = reader.ReadCIMArrayElement<CIMRasterColorizer>();
				return true;
			}
			// Unmatched names fall through to here, leaving every field unchanged.
			return false;
		}

		/// <summary>
		/// Writes the base class elements first, then this layer's sixteen elements in the order
		/// below. That is the order they appear in the output XML.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement("DataConnection", _dataConnection, false);
			writer.WriteElement("Colorizer", _colorizer, false);
			writer.WriteElement("AttributeTable", _attributeTable, false);
			writer.WriteElement("TimeDisplayDefinition", _timeDisplayDefinition, false);
			writer.WriteElement("TimeDimensionFields", _timeDimensionFields, false);
			writer.WriteElement("TimeDefinition", _timeDefinition, false);
			writer.WriteElement("AuxiliaryRasterProperties", _auxiliaryRasterProperties, false);
			// The boolean goes through the same WriteElement helper as the object fields.
			writer.WriteElement("AutoComputeStatsHistogram", _autoComputeStatsHistogram, false);
			// Arrays use WriteArrayElement. ActiveVariables shares it even though its items are
			// plain strings.
			writer.WriteArrayElement("RangeDefinitions", _rangeDefinitions, false);
			writer.WriteElement("ActiveRangeName", _activeRangeName, false);
			writer.WriteArrayElement("ActiveVariables", _activeVariables, false);
			writer.WriteElement("MultidimensionalExtent", _multidimensionalExtent, false);
			writer.WriteElement("ActiveSlice", _activeSlice, false);
			writer.WriteElement("RenderingRule", _renderingRule, false);
			writer.WriteElement("ActiveCustomColorizer", _activeCustomColorizer, false);
			writer.WriteArrayElement("CustomColorizers", _customColorizers, false);
		}

		/// <summary>
		/// Fills the given JObject with base properties first, then one property per field. Object
		/// fields go through AddCIMObjectProperty with the settings, arrays go through the array
		/// helpers, and the boolean and the two strings go through AddValueProperty.
		/// </summary>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty("dataConnection", _dataConnection, settings);
			jObject.AddCIMObjectProperty("colorizer", _colorizer, settings);
			jObject.AddCIMObjectProperty("attributeTable", _attributeTable, settings);
			jObject.AddCIMObjectProperty("timeDisplayDefinition", _timeDisplayDefinition, settings);
			jObject.AddCIMObjectProperty("timeDimensionFields", _timeDimensionFields, settings);
			jObject.AddCIMObjectProperty("timeDefinition", _timeDefinition, settings);
			jObject.AddCIMObjectProperty("auxiliaryRasterProperties", _auxiliaryRasterProperties, settings);
			// Only the boolean passes the serialization settings along with its value.
			jObject.AddValueProperty("autoComputeStatsHistogram", _autoComputeStatsHistogram, false, settings);
			jObject.AddCIMObjectArrayProperty("rangeDefinitions", _rangeDefinitions, settings);
			jObject.AddValueProperty("activeRangeName", _activeRangeName, true);
			jObject.AddSimpleArrayProperty("activeVariables", _activeVariables);
			jObject.AddCIMObjectProperty("multidimensionalExtent", _multidimensionalExtent, settings);
			jObject.AddCIMObjectProperty("activeSlice", _activeSlice, settings);
			jObject.AddCIMObjectProperty("renderingRule", _renderingRule, settings);
			jObject.AddValueProperty("activeCustomColorizer", _activeCustomColorizer, true);
			jObject.AddCIMObjectArrayProperty("customColorizers", _customColorizers, settings);
		}

		/// <summary>
		/// Reads the base properties first, then looks each field up by its JSON property name and
		/// writes straight into the backing field by ref. This bypasses the setters, so no property
		/// change is raised during deserialization.
		/// </summary>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember("dataConnection", ref _dataConnection, settings);
			jObject.TrySetCIMObjectMember("colorizer", ref _colorizer, settings);
			jObject.TrySetCIMObjectMember("attributeTable", ref _attributeTable, settings);
			jObject.TrySetCIMObjectMember("timeDisplayDefinition", ref _timeDisplayDefinition, settings);
			jObject.TrySetCIMObjectMember("timeDimensionFields", ref _timeDimensionFields, settings);
			jObject.TrySetCIMObjectMember("timeDefinition", ref _timeDefinition, settings);
			jObject.TrySetCIMObjectMember("auxiliaryRasterProperties", ref _auxiliaryRasterProperties, settings);
			// The boolean and the two strings use the simple-member helper, and ActiveVariables
			// uses the simple-array helper. The CIM objects and arrays take the deserialization
			// settings.
			jObject.TrySetSimpleMember("autoComputeStatsHistogram", ref _autoComputeStatsHistogram);
			jObject.TrySetCIMObjectArrayMember("rangeDefinitions", ref _rangeDefinitions, settings);
			jObject.TrySetSimpleMember("activeRangeName", ref _activeRangeName);
			jObject.TrySetSimpleArrayMember("activeVariables", ref _activeVariables);
			jObject.TrySetCIMObjectMember("multidimensionalExtent", ref _multidimensionalExtent, settings);
			jObject.TrySetCIMObjectMember("activeSlice", ref _activeSlice, settings);
			jObject.TrySetCIMObjectMember("renderingRule", ref _renderingRule, settings);
			jObject.TrySetSimpleMember("activeCustomColorizer", ref _activeCustomColorizer);
			jObject.TrySetCIMObjectArrayMember("customColorizers", ref _customColorizers, settings);
		}

		/// <summary>
		/// The settings argument is optional and passed through as null when omitted. Parsing and
		/// construction are left to JsonUtils.
		/// </summary>
		public static CIMRasterLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMRasterLayer>(json, settings);
		}

		/// <summary>
		/// Serialization is delegated to JsonUtils with this instance, which leads back to the
		/// Serialize override above for this class's properties.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// The copy is made by ProJsonUtils rather than field by field here, so it carries whatever
		/// that utility reproduces of all sixteen fields and the base class state.
		/// </summary>
		public CIMRasterLayer Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		/// <summary>
		/// Reads fields in exactly the sequence Serialize(BinaryWriter) writes them, after the base
		/// class data. The stream carries no names, so reading one field out of turn would misalign
		/// every field after it. Here the CLSID is not read, so the reader is expected to be
		/// positioned after it.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The "as" cast yields null rather than throwing when the stored object is of another
			// type. For example, a stream holding some other object in the colorizer slot leaves
			// _colorizer null.
			_dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
			_colorizer = BinaryUtil.ReadCIMObject(reader) as CIMRasterColorizer;
			_attributeTable = BinaryUtil.ReadCIMObject(reader) as CIMRasterTable;
			_timeDisplayDefinition = BinaryUtil.ReadCIMObject(reader) as CIMTimeDisplayDefinition;
			_timeDimensionFields = BinaryUtil.ReadCIMObject(reader) as CIMTimeDimensionDefinition;
			_timeDefinition = BinaryUtil.ReadCIMObject(reader) as CIMTimeDataDefinition;
			_auxiliaryRasterProperties = BinaryUtil.ReadCIMObject(reader) as CIMAuxiliaryRasterProperties;
			// The boolean is stored in the variant form written by WriteVariantBool in Serialize.
			_autoComputeStatsHistogram = BinaryUtil.ReadVariantBool(reader, true);
			// Arrays are filled through a ref parameter instead of a return value, unlike the
			// single objects above.
			BinaryUtil.ReadCIMObjectArray(ref _rangeDefinitions, reader);
			// Both single strings are read with a character-count length prefix, which must match
			// the CharacterCount size type used when writing.
			_activeRangeName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_activeVariables = BinaryUtil.ReadStringArray(reader);
			_multidimensionalExtent = BinaryUtil.ReadCIMObject(reader) as CIMRasterMultidimensionalExtentDefinition;
			_activeSlice = BinaryUtil.ReadCIMObject(reader) as CIMRasterMultidimensionalDisplayDefinition;
			_renderingRule = BinaryUtil.ReadCIMObject(reader) as CIMRenderingRule;
			_activeCustomColorizer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.ReadCIMObjectArray(ref _customColorizers, reader);
		}

		/// <summary>
		/// Writes this type's GUID only when writeCLSID is true, then the base class with
		/// writeCLSID false. For a top-level call the stream therefore holds one GUID, this
		/// class's, followed by the base fields and then the sixteen fields below.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CIMRasterLayer.CLSID, writer);
			}
			// Passing false here stops the base class from writing its own GUID in front of its
			// fields, which would push every later field out of place for Deserialize.
			base.Serialize(writer, writeCLSID: false);
			BinaryUtil.WriteCIMObject(_dataConnection, writer);
			BinaryUtil.WriteCIMObject(_colorizer, writer);
			BinaryUtil.WriteCIMObject(_attributeTable, writer);
			BinaryUtil.WriteCIMObject(_timeDisplayDefinition, writer);
			BinaryUtil.WriteCIMObject(_timeDimensionFields, writer);
			BinaryUtil.WriteCIMObject(_timeDefinition, writer);
			BinaryUtil.WriteCIMObject(_auxiliaryRasterProperties, writer);
			// The write order from here on must stay in step with Deserialize(BinaryReader).
			// Adding, removing or moving a field in one method means changing the other the same
			// way.
			BinaryUtil.WriteVariantBool(_autoComputeStatsHistogram, writer);
			BinaryUtil.WriteCIMObjectArray(_rangeDefinitions, writer);
			BinaryUtil.WriteString(_activeRangeName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteSimpleArray(_activeVariables, writer);
			BinaryUtil.WriteCIMObject(_multidimensionalExtent, writer);
			BinaryUtil.WriteCIMObject(_activeSlice, writer);
			BinaryUtil.WriteCIMObject(_renderingRule, writer);
			// Uses the same CharacterCount size type as the matching ReadString call, so the
			// length prefix is read back as a character count.
			BinaryUtil.WriteString(_activeCustomColorizer, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObjectArray(_customColorizers, writer);
		}

	}
}
