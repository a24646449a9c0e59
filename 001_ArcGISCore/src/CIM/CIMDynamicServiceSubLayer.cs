/*
 * Holds the settings of one dynamic service sub-layer and converts them to and from XML and JSON.
 * These settings are label and symbol-scaling flags, a definition expression, a source ID, time
 * flags with an offset and its units, style name, layer definition string, pop-up settings and
 * floor-aware table properties. Public properties wrap private fields and raise a change
 * notification named after the XML element on every set. The XML pair (ReadXmlElement,
 * WriteXmlElements) and the JSON pair (Serialize, Deserialize) each handle base members first and
 * then the same thirteen fields, reading and writing the fields directly rather than through the
 * properties. PopupInfo and FloorAwareTableProperties are nested CIM objects; TimeOffsetUnits is
 * an enum; the rest are simple values.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  public class CIMDynamicServiceSubLayer : CIMSubLayerBase
  {
    private const string _xml_element_ShowLabels = "ShowLabels";
    private const string _xml_element_ScaleSymbols = "ScaleSymbols";
    private const string _xml_element_DefinitionExpression = "DefinitionExpression";
    private const string _xml_element_SourceID = "SourceID";
    private const string _xml_element_UseTime = "UseTime";
    private const string _xml_element_DrawTimeCumulative = "DrawTimeCumulative";
    private const string _xml_element_TimeOffset = "TimeOffset";
    private const string _xml_element_TimeOffsetUnits = "TimeOffsetUnits";
    private const string _xml_element_StyleName = "StyleName";
    private const string _xml_element_LayerDefinition = "LayerDefinition";
    private const string _xml_element_PopupInfo = "PopupInfo";
    private const string _xml_element_ShowPopups = "ShowPopups";
    private const string _xml_element_FloorAwareTableProperties = "FloorAwareTableProperties";

    /// <summary>
    /// JSON names differ from the XML element names only by a lower-case first letter, e.g.
    /// SourceID becomes sourceID.
    /// </summary>
    private const string _json_property_showLabels = "showLabels";
    private const string _json_property_scaleSymbols = "scaleSymbols";
    private const string _json_property_definitionExpression = "definitionExpression";
    private const string _json_property_sourceID = "sourceID";
    private const string _json_property_useTime = "useTime";
    private const string _json_property_drawTimeCumulative = "drawTimeCumulative";
    private const string _json_property_timeOffset = "timeOffset";
    private const string _json_property_timeOffsetUnits = "timeOffsetUnits";
    private const string _json_property_styleName = "styleName";
    private const string _json_property_layerDefinition = "layerDefinition";
    private const string _json_property_popupInfo = "popupInfo";
    private const string _json_property_showPopups = "showPopups";
    private const string _json_property_floorAwareTableProperties = "floorAwareTableProperties";

    /// <summary>
    /// Fields start at the language defaults except _showPopups, which starts true; because each
    /// reader only assigns a field when its element or property is handled, anything not written
    /// keeps these starting values.
    /// </summary>
    private bool _showLabels;
    private bool _scaleSymbols;
    private string _definitionExpression;
    private string _sourceID;
    private bool _useTime;
    private bool _drawTimeCumulative;
    /// <summary>
    /// _timeOffset is a bare number whose unit lives in _timeOffsetUnits; nothing here ties the two
    /// together or converts between units, and each is read and written on its own.
    /// </summary>
    private double _timeOffset;
    private esriTimeUnits _timeOffsetUnits;
    private string _styleName;
    private string _layerDefinition;
    private CIMPopupInfo _popupInfo;
    private bool _showPopups = true;
    private CIMFloorAwareTableProperties _floorAwareTableProperties;

    public bool ShowLabels
    {
      get
      {
        return _showLabels;
      }
      set
      {
        _showLabels = value;
        RaisePropertyChanged(_xml_element_ShowLabels);
      }
    }

    public bool ScaleSymbols
    {
      get
      {
        return _scaleSymbols;
      }
      set
      {
        _scaleSymbols = value;
        RaisePropertyChanged(_xml_element_ScaleSymbols);
      }
    }

    public string DefinitionExpression
    {
      get
      {
        return _definitionExpression;
      }
      set
      {
        _definitionExpression = value;
        RaisePropertyChanged(_xml_element_DefinitionExpression);
      }
    }

    public string SourceID
    {
      get
      {
        return _sourceID;
      }
      set
      {
        _sourceID = value;
        RaisePropertyChanged(_xml_element_SourceID);
      }
    }

    public bool UseTime
    {
      get
      {
        return _useTime;
      }
      set
      {
        _useTime = value;
        RaisePropertyChanged(_xml_element_UseTime);
      }
    }

    public bool DrawTimeCumulative
    {
      get
      {
        return _drawTimeCumulative;
      }
      set
      {
        _drawTimeCumulative = value;
        RaisePropertyChanged(_xml_element_DrawTimeCumulative);
      }
    }

    public double TimeOffset
    {
      get
      {
        return _timeOffset;
      }
      set
      {
        _timeOffset = value;
        RaisePropertyChanged(_xml_element_TimeOffset);
      }
    }

    public esriTimeUnits TimeOffsetUnits
    {
      get
      {
        return _timeOffsetUnits;
      }
      set
      {
        _timeOffsetUnits = value;
        RaisePropertyChanged(_xml_element_TimeOffsetUnits);
      }
    }

    public string StyleName
    {
      get
      {
        return _styleName;
      }
      set
      {
        _styleName = value;
        RaisePropertyChanged(_xml_element_StyleName);
      }
    }

    public string LayerDefinition
    {
      get
      {
        return _layerDefinition;
      }
      set
      {
        _layerDefinition = value;
        RaisePropertyChanged(_xml_element_LayerDefinition);
      }
    }

    public CIMPopupInfo PopupInfo
    {
      get
      {
        return _popupInfo;
      }
      set
      {
        _popupInfo = value;
        RaisePropertyChanged(_xml_element_PopupInfo);
      }
    }

    /// <summary>
    /// Unlike the other booleans in this class, this one starts true, and that same true is what
    /// Serialize passes as its third argument.
    /// </summary>
    public bool ShowPopups
    {
      get
      {
        return _showPopups;
      }
      set
      {
        _showPopups = value;
        RaisePropertyChanged(_xml_element_ShowPopups);
      }
    }

    public CIMFloorAwareTableProperties FloorAwareTableProperties
    {
      get
      {
        return _floorAwareTableProperties;
      }
      set
      {
        _floorAwareTableProperties = value;
        RaisePropertyChanged(_xml_element_FloorAwareTableProperties);
      }
    }

    /// <summary>
    /// Tries the base class first and returns at once if it consumed the element. Otherwise
    /// reader.Name is compared by ordinal, case-sensitive string equality against each element name
    /// in turn; the first match reads one value into its field and returns true, and a name
    /// matching none returns false to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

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
        // The enum goes through the same generic basic reader as the primitives, whereas the JSON
        // side uses a dedicated enum helper.
        _timeOffsetUnits = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }

      if (reader.Name == _xml_element_StyleName)
      {
        _styleName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_LayerDefinition)
      {
        _layerDefinition = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_PopupInfo)
      {
        // PopupInfo and FloorAwareTableProperties are nested CIM objects, so they use the CIM
        // element reader instead of the basic one.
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

      return false;
    }

    /// <summary>
    /// Emits base elements, then all thirteen fields in declaration order through WriteElement,
    /// including the enum and the two nested objects; ReadXmlElement dispatches by name, not
    /// position.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ShowLabels, _showLabels);
      writer.WriteElement(_xml_element_ScaleSymbols, _scaleSymbols);
      writer.WriteElement(_xml_element_DefinitionExpression, _definitionExpression);
      writer.WriteElement(_xml_element_SourceID, _sourceID);
      writer.WriteElement(_xml_element_UseTime, _useTime);
      writer.WriteElement(_xml_element_DrawTimeCumulative, _drawTimeCumulative);
      writer.WriteElement(_xml_element_TimeOffset, _timeOffset);
      writer.WriteElement(_xml_element_TimeOffsetUnits, _timeOffsetUnits);
      writer.WriteElement(_xml_element_StyleName, _styleName);
      writer.WriteElement(_xml_element_LayerDefinition, _layerDefinition);
      writer.WriteElement(_xml_element_PopupInfo, _popupInfo);
      writer.WriteElement(_xml_element_ShowPopups, _showPopups);
      writer.WriteElement(_xml_element_FloorAwareTableProperties, _floorAwareTableProperties);
    }

    /// <summary>
    /// The generic helper is given this type, so the XML text is turned into a
    /// CIMDynamicServiceSubLayer.
    /// </summary>
    public static CIMDynamicServiceSubLayer FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMDynamicServiceSubLayer>(xml);
    }

    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }

    /// <summary>
    /// Base properties are added to the JObject first, then this class's own under their camelCase
    /// names.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
        JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Each boolean and the offset pass the field's initial value as a third argument (false,
      // 0.0, or true for showPopups); strings and nested objects pass none.
      jObject.AddValueProperty(_json_property_showLabels, _showLabels, false);
      jObject.AddValueProperty(_json_property_scaleSymbols, _scaleSymbols, false);
      jObject.AddValueProperty(_json_property_definitionExpression, _definitionExpression);
      jObject.AddValueProperty(_json_property_sourceID, _sourceID);
      jObject.AddValueProperty(_json_property_useTime, _useTime, false);
      jObject.AddValueProperty(_json_property_drawTimeCumulative, _drawTimeCumulative, false);
      jObject.AddValueProperty(_json_property_timeOffset, _timeOffset, 0.0);
      // timeOffsetUnits skips the AddValueProperty helpers and is assigned through the JObject
      // indexer as the enum's ToString text, so it is set on every call, even at its default. For
      // a defined member that text is the member name; a value outside the enum's members comes
      // out as digits.
      jObject[_json_property_timeOffsetUnits] = _timeOffsetUnits.ToString();
      jObject.AddValueProperty(_json_property_styleName, _styleName);
      jObject.AddValueProperty(_json_property_layerDefinition, _layerDefinition);
      jObject.AddCIMObjectProperty(_json_property_popupInfo, _popupInfo, settings);
      jObject.AddValueProperty(_json_property_showPopups, _showPopups, true);
      jObject.AddCIMObjectProperty(_json_property_floorAwareTableProperties, _floorAwareTableProperties, settings);
    }

    /// <summary>
    /// Reads base members first, then passes each field by ref to a TrySet helper, which writes it
    /// directly with no change notification; a field the helper does not write keeps its current
    /// value, which for a new object is its initializer, such as true for _showPopups.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
        JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_showLabels, ref _showLabels);
      jObject.TrySetSimpleMember(_json_property_scaleSymbols, ref _scaleSymbols);
      jObject.TrySetSimpleMember(_json_property_definitionExpression, ref _definitionExpression);
      jObject.TrySetSimpleMember(_json_property_sourceID, ref _sourceID);
      jObject.TrySetSimpleMember(_json_property_useTime, ref _useTime);
      jObject.TrySetSimpleMember(_json_property_drawTimeCumulative, ref _drawTimeCumulative);
      jObject.TrySetSimpleMember(_json_property_timeOffset, ref _timeOffset);
      // Serialize stores this field as text; here it is read back with the enum-specific helper
      // rather than TrySetSimpleMember.
      jObject.TrySetEnumMember(_json_property_timeOffsetUnits, ref _timeOffsetUnits);
      jObject.TrySetSimpleMember(_json_property_styleName, ref _styleName);
      jObject.TrySetSimpleMember(_json_property_layerDefinition, ref _layerDefinition);
      // Nested objects receive the settings so they are deserialized with the same options as this
      // sub-layer.
      jObject.TrySetCIMObjectMember(_json_property_popupInfo, ref _popupInfo, settings);
      jObject.TrySetSimpleMember(_json_property_showPopups, ref _showPopups);
      jObject.TrySetCIMObjectMember(_json_property_floorAwareTableProperties, ref _floorAwareTableProperties, settings);
    }

    /// <summary>
    /// Deserialize a JSON string to CIM object.
    /// </summary>
    /// <param name="json">The JSON string.</param>
    /// <param name="settings">The deserialization settings.</param>
    /// <returns>
    /// The object built from its JSON represenation.
    /// </returns>
    public static CIMDynamicServiceSubLayer FromJson(string json,
        JsonDeserializationSettings settings = default)
    {
      // Hands the JSON text and settings to the generic helper typed to this class; when settings
      // is omitted it is the default value of its type.
      return JsonUtils.FromJson<CIMDynamicServiceSubLayer>(json, settings);
    }

    /// <summary>
    /// Serialize a CIM object to JSON string.
    /// </summary>
    /// <param name="settings">The serialization setting.</param>
    /// <returns>
    /// The JSON representation of the CIM object.
    /// </returns>
    public override string ToJson(JsonSerializationSettings settings = default)
    {
      // Passes this instance and the settings to the shared helper, which produces the text
      // through the Serialize override above.
      return JsonUtils.ToJson(this, settings);
    }
  }
}
