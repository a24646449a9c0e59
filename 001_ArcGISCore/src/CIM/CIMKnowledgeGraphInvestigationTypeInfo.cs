/*
 * Holds the settings for one investigation type (its type name, popup, symbol reference, display
 * expression and per-property infos) and moves them between object fields and three formats: XML,
 * JSON and a binary stream. Each public setter stores the value and raises a change notification
 * keyed by the matching XML element name, while every reader assigns fields directly. Each
 * format's writer first hands off to the base class and then emits the five members in one fixed
 * order, and the binary reader must consume exactly that order. FromJson, ToJson and Clone
 * delegate to shared JSON helpers.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A Knowledge Graph Investigation Type Info.
  /// </summary>
  public class CIMKnowledgeGraphInvestigationTypeInfo : CIMObject
  {
    /// <summary>
    /// Element names double as the names passed to RaisePropertyChanged, so renaming one changes
    /// both the XML tag and the change-notification name.
    /// </summary>
    private const string _xml_element_TypeName = "TypeName";
    private const string _xml_element_PopupInfo = "PopupInfo";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_DisplayExpressionInfo = "DisplayExpressionInfo";
    private const string _xml_element_PropertyInfos = "PropertyInfos";

    /// <summary>
    /// Lower-camel-case keys used only by the JSON Serialize and Deserialize overrides; if one is
    /// changed, JSON that uses the existing key is no longer matched.
    /// </summary>
    private const string _json_property_typeName = "typeName";
    private const string _json_property_popupInfo = "popupInfo";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_displayExpressionInfo = "displayExpressionInfo";
    private const string _json_property_propertyInfos = "propertyInfos";

    private string _typeName;
    private CIMPopupInfo _popupInfo;
    private CIMSymbolReference _symbol;
    private CIMExpressionInfo _displayExpressionInfo;
    private CIMKnowledgeGraphTypePropertyInfo[] _propertyInfos;

    /// <summary>
    /// Identifies this type in the binary stream; Serialize writes it ahead of the fields when
    /// writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("2C254E2B-BEB2-4F92-A20B-523956373963");

    #region Properties

    /// <summary>
    /// The type name.
    /// </summary>
    public string TypeName
    {
      get => _typeName;
      set
      {
        _typeName = value;
        RaisePropertyChanged(_xml_element_TypeName);
      }
    }

    /// <summary>
    /// Popup info.
    /// </summary>
    public CIMPopupInfo PopupInfo
    {
      get => _popupInfo;
      set
      {
        _popupInfo = value;
        RaisePropertyChanged(_xml_element_PopupInfo);
      }
    }

    /// <summary>
    /// Symbol.
    /// </summary>
    public CIMSymbolReference Symbol
    {
      get => _symbol;
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }

    /// <summary>
    /// Display expression info.
    /// </summary>
    public CIMExpressionInfo DisplayExpressionInfo
    {
      get => _displayExpressionInfo;
      set
      {
        _displayExpressionInfo = value;
        RaisePropertyChanged(_xml_element_DisplayExpressionInfo);
      }
    }

    /// <summary>
    /// Property info array.
    /// </summary>
    public CIMKnowledgeGraphTypePropertyInfo[] PropertyInfos
    {
      get => _propertyInfos;
      set
      {
        _propertyInfos = value;
        RaisePropertyChanged(_xml_element_PropertyInfos);
      }
    }

    #endregion

    #region IXMLSerializable

    /// <summary>
    /// Read the xml element.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at each element, and only names it rejects fall
      // through to this type's five checks.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_TypeName)
      {
        // Fields are assigned directly rather than through the setters, so reading XML raises no
        // property-changed notifications.
        _typeName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_PopupInfo)
      {
        _popupInfo = reader.ReadCIMElement<CIMPopupInfo>();
        return true;
      }

      if (reader.Name == _xml_element_Symbol)
      {
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_DisplayExpressionInfo)
      {
        _displayExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
        return true;
      }

      if (reader.Name == _xml_element_PropertyInfos)
      {
        _propertyInfos = reader.ReadCIMArrayElement<CIMKnowledgeGraphTypePropertyInfo>();
        return true;
      }

      // False tells the caller the element belongs to neither this type nor its base.
      return false;
    }

    /// <summary>
    /// Write xml elements.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written before this type's. The order of the five elements that follow
      // does not matter to ReadXmlElement, because it matches by name.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_TypeName, _typeName);
      writer.WriteElement(_xml_element_PopupInfo, _popupInfo);
      writer.WriteElement(_xml_element_Symbol, _symbol);
      writer.WriteElement(_xml_element_DisplayExpressionInfo, _displayExpressionInfo);
      writer.WriteArrayElement(_xml_element_PropertyInfos, _propertyInfos);
    }

    #endregion

    #region IJSONSerializable

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_typeName, _typeName);
      jObject.AddCIMObjectProperty(_json_property_popupInfo, _popupInfo, settings);
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
      jObject.AddCIMObjectProperty(_json_property_displayExpressionInfo, _displayExpressionInfo, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_propertyInfos, _propertyInfos, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each member is looked up by its JSON key, and the helpers take the field by ref so they
      // can write into it in place.
      jObject.TrySetSimpleMember(_json_property_typeName, ref _typeName);
      jObject.TrySetCIMObjectMember(_json_property_popupInfo, ref _popupInfo, settings);
      jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_displayExpressionInfo, ref _displayExpressionInfo, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_propertyInfos, ref _propertyInfos, settings);
    }

    #endregion

    #region Binary

    /// <summary>
    /// Reads no class GUID, so the stream must already be past the CLSID. Fields must come in
    /// exactly the order Serialize writes them: base data, type name, popup, symbol, display
    /// expression, then property infos.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _typeName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The as cast leaves the field null when the object read is not a CIMPopupInfo, rather than
      // throwing.
      _popupInfo = BinaryUtil.ReadCIMObject(reader) as CIMPopupInfo;
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _displayExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
      // The array is filled through a ref parameter rather than returned.
      BinaryUtil.ReadCIMObjectArray(ref _propertyInfos, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID; the base call below passes false so a single GUID
      // precedes the data.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      // The string gets a character-count size prefix, the same CharacterCount mode the reader
      // uses.
      BinaryUtil.WriteString(_typeName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_popupInfo, writer);
      BinaryUtil.WriteCIMObject(_symbol, writer);
      BinaryUtil.WriteCIMObject(_displayExpressionInfo, writer);
      BinaryUtil.WriteCIMObjectArray(_propertyInfos, writer);
    }

    #endregion

    #region JSON

    /// <summary>
    /// Convert JSON into <seealso cref="CIMKnowledgeGraphInvestigationTypeInfo"/> object.
    /// </summary>
    /// <param name="json">JSON String.</param>
    /// <param name="settings">See <seealso cref="JsonDeserializationSettings"/> for default settings.</param>
    public static CIMKnowledgeGraphInvestigationTypeInfo FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Delegates parsing to JsonUtils, passing a null settings argument through unchanged for the
      // helper to handle.
      return JsonUtils.FromJson<CIMKnowledgeGraphInvestigationTypeInfo>(json, settings);
    }

    /// <summary>
    /// See <strong>ToJson(JsonSerializationSettings)</strong>, using default serialization settings.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

      public CIMKnowledgeGraphInvestigationTypeInfo Clone()
      {
        return ProJsonUtils.Clone<CIMKnowledgeGraphInvestigationTypeInfo>(this);
      }

    #endregion
  }
}
