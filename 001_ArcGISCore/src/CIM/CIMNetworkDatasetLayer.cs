/*
 * Holds a network dataset layer's settings and converts them to and from XML, JSON and a binary
 * stream. The settings are a data connection, two network attribute names, a list of restriction
 * attribute names, a travel mode context, a boolean flag and a group of renderer objects. Each
 * public property stores into a private field and raises a change notification carrying its own
 * name. Each of the three format pairs first hands the work to CIMBaseLayer, then handles this
 * class's eighteen members in one shared order. Every read path assigns the fields directly, so
 * loading a layer raises no property notifications.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Each member here takes part in several places at once: its constants, field and property, an
	/// XML read branch and write call, a JSON write and read, and a binary write and read at
	/// matching positions. Adding or removing one member means touching all of these.
	/// </summary>
	public class CIMNetworkDatasetLayer : CIMBaseLayer
	{
		/// <summary>
		/// Element names are compared with reader.Name in ReadXmlElement and passed to the writer
		/// in WriteXmlElements. C# string equality is ordinal and case-sensitive, so an element
		/// spelled with other casing falls through to the final return false.
		/// </summary>
		private const string _xml_element_DataConnection = "DataConnection";

		private const string _xml_element_DirtyAreaRenderer = "DirtyAreaRenderer";

		private const string _xml_element_DisplayNetworkAttribute = "DisplayNetworkAttribute";

		private const string _xml_element_EdgeRenderer = "EdgeRenderer";

		private const string _xml_element_JunctionRenderer = "JunctionRenderer";

		private const string _xml_element_MissingElementRenderer = "MissingElementRenderer";

		private const string _xml_element_NetworkSourceDisplayFilters = "NetworkSourceDisplayFilters";

		private const string _xml_element_OneWayRenderer = "OneWayRenderer";

		private const string _xml_element_RestrictionNetworkAttributes = "RestrictionNetworkAttributes";

		private const string _xml_element_RestrictionRenderer = "RestrictionRenderer";

		private const string _xml_element_SystemJunctionRenderer = "SystemJunctionRenderer";

		private const string _xml_element_TrafficNetworkAttribute = "TrafficNetworkAttribute";

		private const string _xml_element_TrafficRenderer = "TrafficRenderer";

		private const string _xml_element_TraversableRenderer = "TraversableRenderer";

		private const string _xml_element_TurnRenderer = "TurnRenderer";

		private const string _xml_element_TravelModeContext = "TravelModeContext";

		private const string _xml_element_RestrictionStatusRenderers = "RestrictionStatusRenderers";

		private const string _xml_element_ClassifyRestrictionsByPreferenceLevel = "ClassifyRestrictionsByPreferenceLevel";

		/// <summary>
		/// These are the JSON key names. Both JSON methods below spell the same keys again as
		/// string literals, so a key renamed only here has no effect on what is written or read.
		/// </summary>
		private const string _json_property_dataConnection = "dataConnection";

		private const string _json_property_dirtyAreaRenderer = "dirtyAreaRenderer";

		private const string _json_property_displayNetworkAttribute = "displayNetworkAttribute";

		private const string _json_property_edgeRenderer = "edgeRenderer";

		private const string _json_property_junctionRenderer = "junctionRenderer";

		private const string _json_property_missingElementRenderer = "missingElementRenderer";

		private const string _json_property_networkSourceDisplayFilters = "networkSourceDisplayFilters";

		private const string _json_property_oneWayRenderer = "oneWayRenderer";

		private const string _json_property_restrictionNetworkAttributes = "restrictionNetworkAttributes";

		private const string _json_property_restrictionRenderer = "restrictionRenderer";

		private const string _json_property_systemJunctionRenderer = "systemJunctionRenderer";

		private const string _json_property_trafficNetworkAttribute = "trafficNetworkAttribute";

		private const string _json_property_trafficRenderer = "trafficRenderer";

		private const string _json_property_traversableRenderer = "traversableRenderer";

		private const string _json_property_turnRenderer = "turnRenderer";

		private const string _json_property_travelModeContext = "travelModeContext";

		private const string _json_property_restrictionStatusRenderers = "restrictionStatusRenderers";

		private const string _json_property_classifyRestrictionsByPreferenceLevel = "classifyRestrictionsByPreferenceLevel";

		/// <summary>
		/// The new modifier hides the CIMBaseLayer member of the same name. The binary Serialize
		/// below therefore writes this class's identifier, not the base's. The initializer creates
		/// the Guid once for the type.
		/// </summary>
		internal new static Guid CLSID { get; } = new Guid(1966044390, 24990, 19927, 182, 7, 133, 27, 94, 13, 36, 120);

		/// <summary>
		/// Every read path assigns these backing fields directly and bypasses the setters, which is
		/// why deserialization raises no change notifications.
		/// </summary>
		private CIMDataConnection _dataConnection;

		private CIMNetworkDatasetSimpleRenderer _dirtyAreaRenderer;

		private string _displayNetworkAttribute;

		private CIMNetworkDatasetSimpleRenderer _edgeRenderer;

		private CIMNetworkDatasetSimpleRenderer _junctionRenderer;

		/// <summary>
		/// Three renderer types appear among the fields: CIMNetworkDatasetSimpleRenderer,
		/// CIMNetworkDatasetElementCompositeRenderer and CIMNetworkDatasetTrafficRenderer. Each XML
		/// read and binary cast below names the type of the field it fills.
		/// </summary>
		private CIMNetworkDatasetElementCompositeRenderer _missingElementRenderer;

		/// <summary>
		/// The array fields keep whatever reference is assigned, and a null array stays null.
		/// </summary>
		private CIMNetworkSourceDisplayFilter[] _networkSourceDisplayFilters;

		private CIMNetworkDatasetElementCompositeRenderer _oneWayRenderer;

		private string[] _restrictionNetworkAttributes;

		private CIMNetworkDatasetElementCompositeRenderer _restrictionRenderer;

		private CIMNetworkDatasetSimpleRenderer _systemJunctionRenderer;

		private string _trafficNetworkAttribute;

		private CIMNetworkDatasetTrafficRenderer _trafficRenderer;

		private CIMNetworkDatasetElementCompositeRenderer _traversableRenderer;

		private CIMNetworkDatasetSimpleRenderer _turnRenderer;

		private CIMNetworkTravelModeDefinitionContext _travelModeContext;

		private CIMRestrictionStatusRenderer[] _restrictionStatusRenderers;

		/// <summary>
		/// This field stays false until a setter or one of the read paths assigns it.
		/// </summary>
		private bool _classifyRestrictionsByPreferenceLevel;

		/// <summary>
		/// None of the setters compares old and new values. Assigning the same connection again
		/// still raises the notification.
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

		public CIMNetworkDatasetSimpleRenderer DirtyAreaRenderer
		{
			get
			{
				return _dirtyAreaRenderer;
			}
			set
			{
				_dirtyAreaRenderer = value;
				RaisePropertyChanged("DirtyAreaRenderer");
			}
		}

		public string DisplayNetworkAttribute
		{
			get
			{
				return _displayNetworkAttribute;
			}
			set
			{
				_displayNetworkAttribute = value;
				RaisePropertyChanged("DisplayNetworkAttribute");
			}
		}

		public CIMNetworkDatasetSimpleRenderer EdgeRenderer
		{
			get
			{
				return _edgeRenderer;
			}
			set
			{
				_edgeRenderer = value;
				RaisePropertyChanged("EdgeRenderer");
			}
		}

		public CIMNetworkDatasetSimpleRenderer JunctionRenderer
		{
			get
			{
				return _junctionRenderer;
			}
			set
			{
				_junctionRenderer = value;
				RaisePropertyChanged("JunctionRenderer");
			}
		}

		public CIMNetworkDatasetElementCompositeRenderer MissingElementRenderer
		{
			get
			{
				return _missingElementRenderer;
			}
			set
			{
				_missingElementRenderer = value;
				RaisePropertyChanged("MissingElementRenderer");
			}
		}

		/// <summary>
		/// The getter returns the stored array itself. Changing its elements in place alters the
		/// layer and raises no notification; only assigning a whole array through the setter raises
		/// one.
		/// </summary>
		public CIMNetworkSourceDisplayFilter[] NetworkSourceDisplayFilters
		{
			get
			{
				return _networkSourceDisplayFilters;
			}
			set
			{
				_networkSourceDisplayFilters = value;
				RaisePropertyChanged("NetworkSourceDisplayFilters");
			}
		}

		public CIMNetworkDatasetElementCompositeRenderer OneWayRenderer
		{
			get
			{
				return _oneWayRenderer;
			}
			set
			{
				_oneWayRenderer = value;
				RaisePropertyChanged("OneWayRenderer");
			}
		}

		/// <summary>
		/// The same holds here: editing individual names inside the returned array goes unnotified.
		/// </summary>
		public string[] RestrictionNetworkAttributes
		{
			get
			{
				return _restrictionNetworkAttributes;
			}
			set
			{
				_restrictionNetworkAttributes = value;
				RaisePropertyChanged("RestrictionNetworkAttributes");
			}
		}

		public CIMNetworkDatasetElementCompositeRenderer RestrictionRenderer
		{
			get
			{
				return _restrictionRenderer;
			}
			set
			{
				_restrictionRenderer = value;
				RaisePropertyChanged("RestrictionRenderer");
			}
		}

		public CIMNetworkDatasetSimpleRenderer SystemJunctionRenderer
		{
			get
			{
				return _systemJunctionRenderer;
			}
			set
			{
				_systemJunctionRenderer = value;
				RaisePropertyChanged("SystemJunctionRenderer");
			}
		}

		public string TrafficNetworkAttribute
		{
			get
			{
				return _trafficNetworkAttribute;
			}
			set
			{
				_trafficNetworkAttribute = value;
				RaisePropertyChanged("TrafficNetworkAttribute");
			}
		}

		public CIMNetworkDatasetTrafficRenderer TrafficRenderer
		{
			get
			{
				return _trafficRenderer;
			}
			set
			{
				_trafficRenderer = value;
				RaisePropertyChanged("TrafficRenderer");
			}
		}

		public CIMNetworkDatasetElementCompositeRenderer TraversableRenderer
		{
			get
			{
				return _traversableRenderer;
			}
			set
			{
				_traversableRenderer = value;
				RaisePropertyChanged("TraversableRenderer");
			}
		}

		public CIMNetworkDatasetSimpleRenderer TurnRenderer
		{
			get
			{
				return _turnRenderer;
			}
			set
			{
				_turnRenderer = value;
				RaisePropertyChanged("TurnRenderer");
			}
		}

		public CIMNetworkTravelModeDefinitionContext TravelModeContext
		{
			get
			{
				return _travelModeContext;
			}
			set
			{
				_travelModeContext = value;
				RaisePropertyChanged("TravelModeContext");
			}
		}

		/// <summary>
		/// Like NetworkSourceDisplayFilters, this array is stored by reference and may be null.
		/// </summary>
		public CIMRestrictionStatusRenderer[] RestrictionStatusRenderers
		{
			get
			{
				return _restrictionStatusRenderers;
			}
			set
			{
				_restrictionStatusRenderers = value;
				RaisePropertyChanged("RestrictionStatusRenderers");
			}
		}

		/// <summary>
		/// This is the only value-type member. It cannot be null, so every format writes a concrete
		/// true or false for it.
		/// </summary>
		public bool ClassifyRestrictionsByPreferenceLevel
		{
			get
			{
				return _classifyRestrictionsByPreferenceLevel;
			}
			set
			{
				_classifyRestrictionsByPreferenceLevel = value;
				RaisePropertyChanged("ClassifyRestrictionsByPreferenceLevel");
			}
		}

		/// <summary>
		/// Receives the reader positioned on one child element. The base class gets the first
		/// chance, so if it consumes a name, none of the branches below see it. Returns true when
		/// the element was read into a field, and false when the name matches nothing, which leaves
		/// the element to the caller.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_DataConnection)
			{
				_dataConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name == _xml_element_DirtyAreaRenderer)
			{
				_dirtyAreaRenderer = reader.ReadCIMElement<CIMNetworkDatasetSimpleRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_DisplayNetworkAttribute)
			{
				// Plain strings are read with ReadBasicElement<string>, while CIM objects use
				// ReadCIMElement typed to the field they fill.
				_displayNetworkAttribute = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_EdgeRenderer)
			{
				_edgeRenderer = reader.ReadCIMElement<CIMNetworkDatasetSimpleRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_JunctionRenderer)
			{
				_junctionRenderer = reader.ReadCIMElement<CIMNetworkDatasetSimpleRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_MissingElementRenderer)
			{
				_missingElementRenderer = reader.ReadCIMElement<CIMNetworkDatasetElementCompositeRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_NetworkSourceDisplayFilters)
			{
				// Arrays of CIM objects use ReadCIMArrayElement. The string list under
				// RestrictionNetworkAttributes uses ReadCIMSimpleArrayElement instead, so the
				// reader call has to fit the element type stored.
				_networkSourceDisplayFilters = reader.ReadCIMArrayElement<CIMNetworkSourceDisplayFilter>();
				return true;
			}
			if (reader.Name == _xml_element_OneWayRenderer)
			{
				_oneWayRenderer = reader.ReadCIMElement<CIMNetworkDatasetElementCompositeRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_RestrictionNetworkAttributes)
			{
				_restrictionNetworkAttributes = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_RestrictionRenderer)
			{
				_restrictionRenderer = reader.ReadCIMElement<CIMNetworkDatasetElementCompositeRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_SystemJunctionRenderer)
			{
				_systemJunctionRenderer = reader.ReadCIMElement<CIMNetworkDatasetSimpleRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_TrafficNetworkAttribute)
			{
				_trafficNetworkAttribute = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_TrafficRenderer)
			{
				_trafficRenderer = reader.ReadCIMElement<CIMNetworkDatasetTrafficRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_TraversableRenderer)
			{
				_traversableRenderer = reader.ReadCIMElement<CIMNetworkDatasetElementCompositeRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_TurnRenderer)
			{
				_turnRenderer = reader.ReadCIMElement<CIMNetworkDatasetSimpleRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_TravelModeContext)
			{
				_travelModeContext = reader.ReadCIMElement<CIMNetworkTravelModeDefinitionContext>();
				return true;
			}
			if (reader.Name == _xml_element_RestrictionStatusRenderers)
			{
				_restrictionStatusRenderers = reader.ReadCIMArrayElement<CIMRestrictionStatusRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_ClassifyRestrictionsByPreferenceLevel)
			{
				// The boolean is read through ReadBasicElement<bool>, the same helper used for the
				// two strings.
				_classifyRestrictionsByPreferenceLevel = reader.ReadBasicElement<bool>();
				return true;
			}
			// An unrecognised name reaches this line without touching any field.
			return false;
		}

		/// <summary>
		/// Base elements go out first, then this class's members in the same order the read method
		/// tests them. Every call passes false as its last argument. The two arrays go through
		/// WriteArrayElement, and everything else, strings and the boolean included, goes through
		/// WriteElement.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_DataConnection, _dataConnection, false);
			writer.WriteElement(_xml_element_DirtyAreaRenderer, _dirtyAreaRenderer, false);
			writer.WriteElement(_xml_element_DisplayNetworkAttribute, _displayNetworkAttribute, false);
			writer.WriteElement(_xml_element_EdgeRenderer, _edgeRenderer, false);
			writer.WriteElement(_xml_element_JunctionRenderer, _junctionRenderer, false);
			writer.WriteElement(_xml_element_MissingElementRenderer, _missingElementRenderer, false);
			writer.WriteArrayElement(_xml_element_NetworkSourceDisplayFilters, _networkSourceDisplayFilters, false);
			writer.WriteElement(_xml_element_OneWayRenderer, _oneWayRenderer, false);
			writer.WriteArrayElement(_xml_element_RestrictionNetworkAttributes, _restrictionNetworkAttributes, false);
			writer.WriteElement(_xml_element_RestrictionRenderer, _restrictionRenderer, false);
			writer.WriteElement(_xml_element_SystemJunctionRenderer, _systemJunctionRenderer, false);
			writer.WriteElement(_xml_element_TrafficNetworkAttribute, _trafficNetworkAttribute, false);
			writer.WriteElement(_xml_element_TrafficRenderer, _trafficRenderer, false);
			writer.WriteElement(_xml_element_TraversableRenderer, _traversableRenderer, false);
			writer.WriteElement(_xml_element_TurnRenderer, _turnRenderer, false);
			writer.WriteElement(_xml_element_TravelModeContext, _travelModeContext, false);
			writer.WriteArrayElement(_xml_element_RestrictionStatusRenderers, _restrictionStatusRenderers, false);
			writer.WriteElement(_xml_element_ClassifyRestrictionsByPreferenceLevel, _classifyRestrictionsByPreferenceLevel, false);
		}

		/// <summary>
		/// Adds the base properties to the same JObject, then one property per member under the
		/// literal keys. CIM objects and arrays pass settings on so their own serialization gets
		/// them too. The string list uses AddSimpleArrayProperty, which takes no settings.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty("dataConnection", _dataConnection, settings);
			jObject.AddCIMObjectProperty("dirtyAreaRenderer", _dirtyAreaRenderer, settings);
			// Both string members call AddValueProperty with true as the third argument. The
			// boolean at the end uses a different overload that takes a default of false plus
			// settings.
			jObject.AddValueProperty("displayNetworkAttribute", _displayNetworkAttribute, true);
			jObject.AddCIMObjectProperty("edgeRenderer", _edgeRenderer, settings);
			jObject.AddCIMObjectProperty("junctionRenderer", _junctionRenderer, settings);
			jObject.AddCIMObjectProperty("missingElementRenderer", _missingElementRenderer, settings);
			jObject.AddCIMObjectArrayProperty("networkSourceDisplayFilters", _networkSourceDisplayFilters, settings);
			jObject.AddCIMObjectProperty("oneWayRenderer", _oneWayRenderer, settings);
			jObject.AddSimpleArrayProperty("restrictionNetworkAttributes", _restrictionNetworkAttributes);
			jObject.AddCIMObjectProperty("restrictionRenderer", _restrictionRenderer, settings);
			jObject.AddCIMObjectProperty("systemJunctionRenderer", _systemJunctionRenderer, settings);
			jObject.AddValueProperty("trafficNetworkAttribute", _trafficNetworkAttribute, true);
			jObject.AddCIMObjectProperty("trafficRenderer", _trafficRenderer, settings);
			jObject.AddCIMObjectProperty("traversableRenderer", _traversableRenderer, settings);
			jObject.AddCIMObjectProperty("turnRenderer", _turnRenderer, settings);
			jObject.AddCIMObjectProperty("travelModeContext", _travelModeContext, settings);
			jObject.AddCIMObjectArrayProperty("restrictionStatusRenderers", _restrictionStatusRenderers, settings);
			// The default is passed as a nullable bool, new bool?(false), while the value itself
			// is the plain field.
			jObject.AddValueProperty("classifyRestrictionsByPreferenceLevel", _classifyRestrictionsByPreferenceLevel, new bool?(false), settings);
		}

		/// <summary>
		/// Restores base members first, then looks up each member under the same literal key
		/// Serialize wrote and passes its field by ref. CIM objects and arrays receive settings.
		/// The two strings, the string list and the boolean go through the simple-member helpers,
		/// which take none. The order matches Serialize, but for JSON each member is found by key,
		/// not by position.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, "dataConnection", ref _dataConnection, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, "dirtyAreaRenderer", ref _dirtyAreaRenderer, settings);
			JsonUtils.TrySetSimpleMember(jObject, "displayNetworkAttribute", ref _displayNetworkAttribute);
			JsonUtils.TrySetCIMObjectMember(jObject, "edgeRenderer", ref _edgeRenderer, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, "junctionRenderer", ref _junctionRenderer, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, "missingElementRenderer", ref _missingElementRenderer, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, "networkSourceDisplayFilters", ref _networkSourceDisplayFilters, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, "oneWayRenderer", ref _oneWayRenderer, settings);
			JsonUtils.TrySetSimpleArrayMember(jObject, "restrictionNetworkAttributes", ref _restrictionNetworkAttributes);
			JsonUtils.TrySetCIMObjectMember(jObject, "restrictionRenderer", ref _restrictionRenderer, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, "systemJunctionRenderer", ref _systemJunctionRenderer, settings);
			JsonUtils.TrySetSimpleMember(jObject, "trafficNetworkAttribute", ref _trafficNetworkAttribute);
			JsonUtils.TrySetCIMObjectMember(jObject, "trafficRenderer", ref _trafficRenderer, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, "traversableRenderer", ref _traversableRenderer, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, "turnRenderer", ref _turnRenderer, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, "travelModeContext", ref _travelModeContext, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, "restrictionStatusRenderers", ref _restrictionStatusRenderers, settings);
			JsonUtils.TrySetSimpleMember(jObject, "classifyRestrictionsByPreferenceLevel", ref _classifyRestrictionsByPreferenceLevel);
		}

		/// <summary>
		/// This is a static entry point. Settings may be left null and are handed unchanged to
		/// JsonUtils.FromJson, which is typed to return this class, so callers need no cast.
		/// </summary>
		public static CIMNetworkDatasetLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMNetworkDatasetLayer>(json, settings);
		}

		/// <summary>
		/// Overrides the base ToJson so JsonUtils receives this instance with its runtime type and
		/// the optional settings.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Declared as returning CIMNetworkDatasetLayer, so callers get the concrete type back
		/// without a cast.
		/// </summary>
		public CIMNetworkDatasetLayer Clone()
		{
			return ProJsonUtils.Clone<CIMNetworkDatasetLayer>(this);
		}

		/// <summary>
		/// Reads no identifier, so the stream must already be past any Guid that Serialize writes
		/// when writeCLSID is true. The order of reads here is the stream layout and has to match
		/// Serialize item for item. Reading a single item out of order misaligns every member after
		/// it.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The as cast turns an object of an unexpected type into null instead of throwing. A
			// type mismatch in the stream therefore shows up as a null field, not an exception.
			_dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
			_dirtyAreaRenderer = BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetSimpleRenderer;
			// Strings are read with CharacterCount as the size type, matching WriteString in
			// Serialize; the two sides must agree on it.
			_displayNetworkAttribute = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_edgeRenderer = BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetSimpleRenderer;
			_junctionRenderer = BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetSimpleRenderer;
			_missingElementRenderer = BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetElementCompositeRenderer;
			// Object arrays are filled through a ref parameter, unlike the single objects, which
			// are returned and cast.
			BinaryUtil.ReadCIMObjectArray(ref _networkSourceDisplayFilters, reader);
			_oneWayRenderer = BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetElementCompositeRenderer;
			// The string list has its own reader, ReadStringArray, paired with WriteSimpleArray on
			// the writing side.
			_restrictionNetworkAttributes = BinaryUtil.ReadStringArray(reader);
			_restrictionRenderer = BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetElementCompositeRenderer;
			_systemJunctionRenderer = BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetSimpleRenderer;
			_trafficNetworkAttribute = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_trafficRenderer = BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetTrafficRenderer;
			_traversableRenderer = BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetElementCompositeRenderer;
			_turnRenderer = BinaryUtil.ReadCIMObject(reader) as CIMNetworkDatasetSimpleRenderer;
			_travelModeContext = BinaryUtil.ReadCIMObject(reader) as CIMNetworkTravelModeDefinitionContext;
			BinaryUtil.ReadCIMObjectArray(ref _restrictionStatusRenderers, reader);
			// The flag is read as a variant bool and paired with WriteVariantBool in Serialize. It
			// is the last item this class reads from the stream.
			_classifyRestrictionsByPreferenceLevel = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// The Guid is written only when writeCLSID is true. The base call always passes false so
		/// the base adds no identifier of its own. With the default argument the stream holds one
		/// Guid, then the base fields, then this class's eighteen items in member order.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, writeCLSID: false);
			// Single objects use WriteCIMObject and are read back with ReadCIMObject plus a cast
			// to the field type.
			BinaryUtil.WriteCIMObject(_dataConnection, writer);
			BinaryUtil.WriteCIMObject(_dirtyAreaRenderer, writer);
			BinaryUtil.WriteString(_displayNetworkAttribute, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_edgeRenderer, writer);
			BinaryUtil.WriteCIMObject(_junctionRenderer, writer);
			BinaryUtil.WriteCIMObject(_missingElementRenderer, writer);
			// Object arrays use WriteCIMObjectArray, mirrored by ReadCIMObjectArray into the same
			// field.
			BinaryUtil.WriteCIMObjectArray(_networkSourceDisplayFilters, writer);
			BinaryUtil.WriteCIMObject(_oneWayRenderer, writer);
			// The string list uses WriteSimpleArray, not WriteCIMObjectArray, and is read back
			// with ReadStringArray.
			BinaryUtil.WriteSimpleArray(_restrictionNetworkAttributes, writer);
			BinaryUtil.WriteCIMObject(_restrictionRenderer, writer);
			BinaryUtil.WriteCIMObject(_systemJunctionRenderer, writer);
			// The second string uses the same CharacterCount size type as the first, so both are
			// read back the same way.
			BinaryUtil.WriteString(_trafficNetworkAttribute, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_trafficRenderer, writer);
			BinaryUtil.WriteCIMObject(_traversableRenderer, writer);
			BinaryUtil.WriteCIMObject(_turnRenderer, writer);
			BinaryUtil.WriteCIMObject(_travelModeContext, writer);
			BinaryUtil.WriteCIMObjectArray(_restrictionStatusRenderers, writer);
			// The flag is written last, matching the last read in the binary Deserialize above.
			BinaryUtil.WriteVariantBool(_classifyRestrictionsByPreferenceLevel, writer);
		}
	}
}
