/*
 * Holds the display, time, filter, popup, selection and rendering settings of one map-service
 * sublayer, and converts them to and from XML elements, a JSON object and a binary stream. Each of
 * the three formats calls the base class first and then handles this class's nineteen fields in
 * one fixed order, so base data always comes before these fields. Property setters store the value
 * and raise a change notification keyed by the XML element name. Every deserializer writes the
 * backing fields directly, so loading raises no notifications. The binary writer and reader must
 * list the fields in the same order, because the stream carries no field names.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>A sub layer from a map service.</summary>
	public class CIMServiceSubLayer : CIMSubLayerBase
	{
		#region Xml Serialization stuff

		/// <summary>
		/// Each name is used twice: as the XML element tag when reading and writing, and as the
		/// property name that the matching setter passes to RaisePropertyChanged.
		/// </summary>
		private const string _xml_element_ShowLabels = "ShowLabels";
		private const string _xml_element_ScaleSymbols = "ScaleSymbols";
		private const string _xml_element_DefinitionExpression = "DefinitionExpression";
		private const string _xml_element_SourceID = "SourceID";
		private const string _xml_element_UseTime = "UseTime";
		private const string _xml_element_DrawTimeCumulative = "DrawTimeCumulative";
		private const string _xml_element_TimeOffset = "TimeOffset";
		private const string _xml_element_TimeOffsetUnits = "TimeOffsetUnits";
		private const string _xml_element_LayerDefinition = "LayerDefinition";
		private const string _xml_element_PopupInfo = "PopupInfo";
		private const string _xml_element_ShowPopups = "ShowPopups";
		private const string _xml_element_FloorAwareTableProperties = "FloorAwareTableProperties";
		private const string _xml_element_URI = "URI";
		private const string _xml_element_DefinitionExpressionName = "DefinitionExpressionName";
		private const string _xml_element_DefinitionFilterChoices = "DefinitionFilterChoices";
		private const string _xml_element_SelectionSetURI = "SelectionSetURI";
		private const string _xml_element_Selectable = "Selectable";
		private const string _xml_element_Renderer = "Renderer";
		private const string _xml_element_Transparency = "Transparency";

		#endregion
		#region JSON Deserialization stuff

		/// <summary>
		/// These are the exact JSON keys read and written for each field; a document has to use
		/// these spellings, including "uRI", for its values to be picked up.
		/// </summary>
		private const string _json_property_showLabels = "showLabels";
		private const string _json_property_scaleSymbols = "scaleSymbols";
		private const string _json_property_definitionExpression = "definitionExpression";
		private const string _json_property_sourceID = "sourceID";
		private const string _json_property_useTime = "useTime";
		private const string _json_property_drawTimeCumulative = "drawTimeCumulative";
		private const string _json_property_timeOffset = "timeOffset";
		private const string _json_property_timeOffsetUnits = "timeOffsetUnits";
		private const string _json_property_layerDefinition = "layerDefinition";
		private const string _json_property_popupInfo = "popupInfo";
		private const string _json_property_showPopups = "showPopups";
		private const string _json_property_floorAwareTableProperties = "floorAwareTableProperties";
		private const string _json_property_uRI = "uRI";
		private const string _json_property_definitionExpressionName = "definitionExpressionName";
		private const string _json_property_definitionFilterChoices = "definitionFilterChoices";
		private const string _json_property_selectionSetURI = "selectionSetURI";
		private const string _json_property_selectable = "selectable";
		private const string _json_property_renderer = "renderer";
		private const string _json_property_transparency = "transparency";

		#endregion

		/// <summary>
		/// These initializers are what a new instance holds. They are also what an XML read leaves
		/// in place for an element that never appears, because ReadXmlElement is only called for
		/// elements that are present. The binary reader overwrites every field. _showPopups is the
		/// only bool that starts as true.
		/// </summary>
		private bool _showLabels = false;
		private bool _scaleSymbols = false;
		private string _definitionExpression = null;
		private string _sourceID = null;
		private bool _useTime = false;
		private bool _drawTimeCumulative = false;
		private double _timeOffset = 0.0;
		/// <summary>
		/// This field has no initializer, so it starts at the enum's zero value; the JSON writer
		/// emits it even when it was never set.
		/// </summary>
		private esriTimeUnits _timeOffsetUnits;
		private string _layerDefinition = null;
		private CIMPopupInfo _popupInfo = null;
		private bool _showPopups = true;
		private CIMFloorAwareTableProperties _floorAwareTableProperties = null;
		private string _uRI = null;
		private string _definitionExpressionName = null;
		/// <summary>
		/// The setter and each reader store this array reference as given, and it may be null.
		/// </summary>
		private CIMDefinitionFilter[] _definitionFilterChoices = null;
		private string _selectionSetURI = null;
		private bool _selectable = false;
		private CIMRenderer _renderer = null;
		private double _transparency = 0.0;

		/// <summary>True if the layer is drawn with labels.</summary>
		public bool ShowLabels
		{
			get { return _showLabels; }
			// Every setter here has the same shape: assign the field, then notify with the XML
			// element name. There is no equality check, so assigning the current value again still
			// raises a notification.
			set { _showLabels = value; RaisePropertyChanged(_xml_element_ShowLabels); }
		}

		/// <summary>True if the layer is drawn with symbols scaled-with map scale.</summary>
		public bool ScaleSymbols
		{
			get { return _scaleSymbols; }
			set { _scaleSymbols = value; RaisePropertyChanged(_xml_element_ScaleSymbols); }
		}

		/// <summary>Layer's definition expression.</summary>
		public string DefinitionExpression
		{
			get { return _definitionExpression; }
			set { _definitionExpression = value; RaisePropertyChanged(_xml_element_DefinitionExpression); }
		}

		/// <summary>Unique name for the sublayer.</summary>
		public string SourceID
		{
			get { return _sourceID; }
			set { _sourceID = value; RaisePropertyChanged(_xml_element_SourceID); }
		}

		/// <summary>True if the layer is drawn with time enabled.</summary>
		public bool UseTime
		{
			get { return _useTime; }
			set { _useTime = value; RaisePropertyChanged(_xml_element_UseTime); }
		}

		/// <summary>True if the layer is drawn cumulatively with time.</summary>
		public bool DrawTimeCumulative
		{
			get { return _drawTimeCumulative; }
			set { _drawTimeCumulative = value; RaisePropertyChanged(_xml_element_DrawTimeCumulative); }
		}

		/// <summary>The time offset value.</summary>
		public double TimeOffset
		{
			get { return _timeOffset; }
			set { _timeOffset = value; RaisePropertyChanged(_xml_element_TimeOffset); }
		}

		/// <summary>Units of the time offset value.</summary>
		public esriTimeUnits TimeOffsetUnits
		{
			get { return _timeOffsetUnits; }
			set { _timeOffsetUnits = value; RaisePropertyChanged(_xml_element_TimeOffsetUnits); }
		}

		/// <summary>The layer definition.</summary>
		public string LayerDefinition
		{
			get { return _layerDefinition; }
			set { _layerDefinition = value; RaisePropertyChanged(_xml_element_LayerDefinition); }
		}

		/// <summary>A <see cref="CIMPopupInfo" /> object for the sublayer.</summary>
		public CIMPopupInfo PopupInfo
		{
			get { return _popupInfo; }
			set { _popupInfo = value; RaisePropertyChanged(_xml_element_PopupInfo); }
		}

		/// <summary>True if pop-ups are shown.</summary>
		public bool ShowPopups
		{
			get { return _showPopups; }
			set { _showPopups = value; RaisePropertyChanged(_xml_element_ShowPopups); }
		}

		/// <summary>A <see cref="CIMFloorAwareTableProperties" /> object.</summary>
		public CIMFloorAwareTableProperties FloorAwareTableProperties
		{
			get { return _floorAwareTableProperties; }
			set { _floorAwareTableProperties = value; RaisePropertyChanged(_xml_element_FloorAwareTableProperties); }
		}

		/// <summary>URI for uniquely identifying the map service and view it is derived from.</summary>
		public string URI
		{
			get { return _uRI; }
			set { _uRI = value; RaisePropertyChanged(_xml_element_URI); }
		}

		/// <summary>Name of the layer's definition expression.</summary>
		public string DefinitionExpressionName
		{
			get { return _definitionExpressionName; }
			set { _definitionExpressionName = value; RaisePropertyChanged(_xml_element_DefinitionExpressionName); }
		}

		/// <summary>Filters for the sublayer.</summary>
		public CIMDefinitionFilter[] DefinitionFilterChoices
		{
			get { return _definitionFilterChoices; }
			set { _definitionFilterChoices = value; RaisePropertyChanged(_xml_element_DefinitionFilterChoices); }
		}

		/// <summary>Path to the selection set for the sublayer.</summary>
		public string SelectionSetURI
		{
			get { return _selectionSetURI; }
			set { _selectionSetURI = value; RaisePropertyChanged(_xml_element_SelectionSetURI); }
		}

		/// <summary>True if the layer is selectable.</summary>
		public bool Selectable
		{
			get { return _selectable; }
			set { _selectable = value; RaisePropertyChanged(_xml_element_Selectable); }
		}

		/// <summary>One of the <see cref="CIMRenderer" /> subtypes.</summary>
		public CIMRenderer Renderer
		{
			get { return _renderer; }
			set { _renderer = value; RaisePropertyChanged(_xml_element_Renderer); }
		}

		/// <summary>The layer transparency as a percentage number.</summary>
		public double Transparency
		{
			get { return _transparency; }
			set { _transparency = value; RaisePropertyChanged(_xml_element_Transparency); }
		}

		#region Xml Overrides

		/// <summary>Deserialize this instance from XML.</summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element. Only if it declines are this
			// class's names compared, one after another, against the current element.
			if (base.ReadXmlElement(reader)) return true;

			// Each matching branch reads the whole element into the field and returns true,
			// telling the caller that the element was consumed.
			if (reader.Name == _xml_element_ShowLabels)
			{
				_showLabels = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleSymbols)
			{
				_scaleSymbols = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_DefinitionExpression)
			{
				_definitionExpression = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_SourceID)
			{
				_sourceID = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_UseTime)
			{
				_useTime = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_DrawTimeCumulative)
			{
				_drawTimeCumulative = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_TimeOffset)
			{
				_timeOffset = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_TimeOffsetUnits)
			{
				// The enum goes through the same basic-element reader as the primitive values.
				_timeOffsetUnits = reader.ReadBasicElement<esriTimeUnits>();
				return true;
			}
			if (reader.Name == _xml_element_LayerDefinition)
			{
				_layerDefinition = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_PopupInfo)
			{
				// Nested CIM objects use ReadCIMElement; the filter array below uses
				// ReadCIMArrayElement.
				_popupInfo = reader.ReadCIMElement<CIMPopupInfo>();
				return true;
			}
			if (reader.Name == _xml_element_ShowPopups)
			{
				_showPopups = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_FloorAwareTableProperties)
			{
				_floorAwareTableProperties = reader.ReadCIMElement<CIMFloorAwareTableProperties>();
				return true;
			}
			if (reader.Name == _xml_element_URI)
			{
				_uRI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DefinitionExpressionName)
			{
				_definitionExpressionName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DefinitionFilterChoices)
			{
				_definitionFilterChoices = reader.ReadCIMArrayElement<CIMDefinitionFilter>();
				return true;
			}
			if (reader.Name == _xml_element_SelectionSetURI)
			{
				_selectionSetURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Selectable)
			{
				_selectable = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Renderer)
			{
				_renderer = reader.ReadCIMElement<CIMRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_Transparency)
			{
				_transparency = reader.ReadBasicElement<double>();
				return true;
			}
			
			// An unrecognized name returns false and leaves the element to the caller; this method
			// throws nothing for unknown content.
			return false;
		}

		/// <summary>Serialize this instance to XML.</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// The base elements are written first. The order of the calls below matches
			// ReadXmlElement's checks, although reading dispatches by name and does not depend on
			// that order.
			base.WriteXmlElements(writer);

			writer.WriteElement<bool>(_xml_element_ShowLabels, _showLabels, false);
			writer.WriteElement<bool>(_xml_element_ScaleSymbols, _scaleSymbols, false);
			writer.WriteElement<string>(_xml_element_DefinitionExpression, _definitionExpression, false);
			writer.WriteElement<string>(_xml_element_SourceID, _sourceID, false);
			writer.WriteElement<bool>(_xml_element_UseTime, _useTime, false);
			writer.WriteElement<bool>(_xml_element_DrawTimeCumulative, _drawTimeCumulative, false);
			writer.WriteElement<double>(_xml_element_TimeOffset, _timeOffset, false);
			writer.WriteElement<esriTimeUnits>(_xml_element_TimeOffsetUnits, _timeOffsetUnits, false);
			writer.WriteElement<string>(_xml_element_LayerDefinition, _layerDefinition, false);
			writer.WriteElement<CIMPopupInfo>(_xml_element_PopupInfo, _popupInfo, false);
			writer.WriteElement<bool>(_xml_element_ShowPopups, _showPopups, false);
			writer.WriteElement<CIMFloorAwareTableProperties>(_xml_element_FloorAwareTableProperties, _floorAwareTableProperties, false);
			writer.WriteElement<string>(_xml_element_URI, _uRI, false);
			writer.WriteElement<string>(_xml_element_DefinitionExpressionName, _definitionExpressionName, false);
			writer.WriteArrayElement<CIMDefinitionFilter>(_xml_element_DefinitionFilterChoices, _definitionFilterChoices, false);
			writer.WriteElement<string>(_xml_element_SelectionSetURI, _selectionSetURI, false);
			writer.WriteElement<bool>(_xml_element_Selectable, _selectable, false);
			writer.WriteElement<CIMRenderer>(_xml_element_Renderer, _renderer, false);
			writer.WriteElement<double>(_xml_element_Transparency, _transparency, false);
		}

		#endregion

		#region JSON Serialization / Deserialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_showLabels, _showLabels, false, settings);
			jObject.AddValueProperty(_json_property_scaleSymbols, _scaleSymbols, false, settings);
			// The string fields pass true as the third argument. The value fields instead pass a
			// value equal to their field initializer: false, 0.0, and true for showPopups.
			jObject.AddValueProperty(_json_property_definitionExpression, _definitionExpression, true);
			jObject.AddValueProperty(_json_property_sourceID, _sourceID, true);
			jObject.AddValueProperty(_json_property_useTime, _useTime, false, settings);
			jObject.AddValueProperty(_json_property_drawTimeCumulative, _drawTimeCumulative, false, settings);
			jObject.AddValueProperty(_json_property_timeOffset, _timeOffset, 0.0, settings);
			// This key is assigned unconditionally, so it is always present. It holds the enum's
			// name from ToString, or the number as text if the value is not a defined member.
			jObject[_json_property_timeOffsetUnits] = _timeOffsetUnits.ToString();
			jObject.AddValueProperty(_json_property_layerDefinition, _layerDefinition, true);
			// Nested objects and the filter array are given the settings, so the same options
			// apply to their own serialization.
			jObject.AddCIMObjectProperty(_json_property_popupInfo, _popupInfo, settings);
			jObject.AddValueProperty(_json_property_showPopups, _showPopups, true, settings);
			jObject.AddCIMObjectProperty(_json_property_floorAwareTableProperties, _floorAwareTableProperties, settings);
			jObject.AddValueProperty(_json_property_uRI, _uRI, true);
			jObject.AddValueProperty(_json_property_definitionExpressionName, _definitionExpressionName, true);
			jObject.AddCIMObjectArrayProperty(_json_property_definitionFilterChoices, _definitionFilterChoices, settings);
			jObject.AddValueProperty(_json_property_selectionSetURI, _selectionSetURI, true);
			jObject.AddValueProperty(_json_property_selectable, _selectable, false, settings);
			jObject.AddCIMObjectProperty(_json_property_renderer, _renderer, settings);
			jObject.AddValueProperty(_json_property_transparency, _transparency, 0.0, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each key is read by reference into the backing field, bypassing the setters, so no
			// change notifications fire while loading.
			jObject.TrySetSimpleMember(_json_property_showLabels, ref _showLabels);
			jObject.TrySetSimpleMember(_json_property_scaleSymbols, ref _scaleSymbols);
			jObject.TrySetSimpleMember(_json_property_definitionExpression, ref _definitionExpression);
			jObject.TrySetSimpleMember(_json_property_sourceID, ref _sourceID);
			jObject.TrySetSimpleMember(_json_property_useTime, ref _useTime);
			jObject.TrySetSimpleMember(_json_property_drawTimeCumulative, ref _drawTimeCumulative);
			jObject.TrySetSimpleMember(_json_property_timeOffset, ref _timeOffset);
			// The enum has its own helper because the writer stores it as a name string rather
			// than as a plain value.
			jObject.TrySetEnumMember<esriTimeUnits>(_json_property_timeOffsetUnits, ref _timeOffsetUnits);
			jObject.TrySetSimpleMember(_json_property_layerDefinition, ref _layerDefinition);
			jObject.TrySetCIMObjectMember<CIMPopupInfo>(_json_property_popupInfo, ref _popupInfo, settings);
			jObject.TrySetSimpleMember(_json_property_showPopups, ref _showPopups);
			jObject.TrySetCIMObjectMember<CIMFloorAwareTableProperties>(_json_property_floorAwareTableProperties, ref _floorAwareTableProperties, settings);
			jObject.TrySetSimpleMember(_json_property_uRI, ref _uRI);
			jObject.TrySetSimpleMember(_json_property_definitionExpressionName, ref _definitionExpressionName);
			jObject.TrySetCIMObjectArrayMember<CIMDefinitionFilter>(_json_property_definitionFilterChoices, ref _definitionFilterChoices, settings);
			jObject.TrySetSimpleMember(_json_property_selectionSetURI, ref _selectionSetURI);
			jObject.TrySetSimpleMember(_json_property_selectable, ref _selectable);
			jObject.TrySetCIMObjectMember<CIMRenderer>(_json_property_renderer, ref _renderer, settings);
			jObject.TrySetSimpleMember(_json_property_transparency, ref _transparency);
		}
		/// <summary>Create a new instance of <see cref="CIMServiceSubLayer" /> from JSON.</summary>
		public static CIMServiceSubLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Static entry point that hands the text and optional settings to the generic FromJson
			// extension, typed to this class.
			return json.FromJson<CIMServiceSubLayer>(settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Typed wrapper over the generic Clone extension, so callers get a CIMServiceSubLayer
		/// without a cast.
		/// </summary>
		public CIMServiceSubLayer Clone()
		{
			return this.Clone<CIMServiceSubLayer>();
		}

		#endregion

		#region Binary Serialization

		/// <summary>
		/// Identifies this type at the head of its binary record. The expression body builds a new
		/// Guid from the same constant text on every access.
		/// </summary>
		internal static System.Guid CLSID => new System.Guid("136264a1-59ed-477a-9fe5-c4341aedd3db");

		/// <summary>
		/// Reads the fields in exactly the order Serialize writes them, after the base fields. It
		/// does not read the CLSID, so the caller must already have consumed that identifier before
		/// calling.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_showLabels = reader.ReadVariantBool(true);
			_scaleSymbols = reader.ReadVariantBool(true);
			_definitionExpression = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_sourceID = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_useTime = reader.ReadVariantBool(true);
			_drawTimeCumulative = reader.ReadVariantBool(true);
			_timeOffset = reader.ReadDouble();
			// The raw Int32 is cast without a range check, so a number outside the enum's defined
			// members is kept unchanged.
			_timeOffsetUnits = (esriTimeUnits)reader.ReadInt32();
			_layerDefinition = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// The "as" cast yields null instead of throwing when the object read is of another
			// type. The same holds for the two other object fields below.
			_popupInfo = reader.ReadCIMObject() as CIMPopupInfo;
			_showPopups = reader.ReadVariantBool(true);
			_floorAwareTableProperties = reader.ReadCIMObject() as CIMFloorAwareTableProperties;
			_uRI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_definitionExpressionName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// The array is filled through the ref parameter rather than returned.
			BinaryUtil.ReadCIMObjectArray<CIMDefinitionFilter>(ref _definitionFilterChoices, reader);
			_selectionSetURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_selectable = reader.ReadVariantBool(true);
			_renderer = reader.ReadCIMObject() as CIMRenderer;
			_transparency = reader.ReadDouble();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is written only when the caller asks for it. The base class is called with
			// false, so a record starts with this subtype's identifier alone and not one per
			// inheritance level.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteVariantBool(_showLabels, writer);
			BinaryUtil.WriteVariantBool(_scaleSymbols, writer);
			BinaryUtil.WriteString(_definitionExpression, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_sourceID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_useTime, writer);
			BinaryUtil.WriteVariantBool(_drawTimeCumulative, writer);
			// BinaryWriter writes a double as its raw 8 bytes, matching ReadDouble in Deserialize.
			writer.Write(this._timeOffset);
			// The enum is stored as its Int32 value, which Deserialize casts back.
			writer.Write((int)_timeOffsetUnits);
			BinaryUtil.WriteString(_layerDefinition, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_popupInfo, writer);
			BinaryUtil.WriteVariantBool(_showPopups, writer);
			BinaryUtil.WriteCIMObject(_floorAwareTableProperties, writer);
			BinaryUtil.WriteString(_uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_definitionExpressionName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObjectArray<CIMDefinitionFilter>(this._definitionFilterChoices, writer);
			BinaryUtil.WriteString(_selectionSetURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_selectable, writer);
			BinaryUtil.WriteCIMObject(_renderer, writer);
			// This is the last field. A new field must be added at the same position here and in
			// Deserialize, or every later field would be read from the wrong bytes.
			writer.Write(this._transparency);
		}
		#endregion
	} // class
} // namespace
