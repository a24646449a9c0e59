/*
 * Defines a CIM object that stores one link chart entity: four strings, two flags, nested drawing
 * and labeling objects, and an array of key field names. It can load and save that state as XML,
 * JSON or a binary stream. The private fields are the single store for all of it. The format
 * readers write straight into the fields, while the public property setters also raise a change
 * notification. XML reading finds each field by its element name, so the element order does not
 * matter there. The binary format has no names, so Deserialize must read the fields in exactly the
 * order Serialize writes them.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Defines the properties of entities which are of interest to the user but are not represented by the pre-existing features.
  /// </summary>
  public class CIMLinkChartEntity : CIMObject
  {
    #region CIM Implementation Methods
    /// <summary>
    /// CLSID for Binary Xml Serialization
    /// </summary>
    [CLSIDConstant("9ACFF4D0-3023-4955-813A-41220F1CAD78")]
    internal static Guid CLSID { get; } = new Guid(2597319888u, 12323, 18773, 129, 58, 65, 34, 15, 28, 173, 120);
    #endregion

    #region XML Constants
    /// <summary>
    /// These element names serve two purposes. The readers and writers use them as XML tags, and
    /// every setter passes them to RaisePropertyChanged as the property name. Renaming one
    /// therefore changes both the XML format and the name that change listeners receive.
    /// </summary>
    private const string _xml_element_ID = "ID";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_LayerURI = "LayerURI";
    private const string _xml_element_LabelFieldName = "LabelFieldName";
    private const string _xml_element_NonSpatial = "NonSpatial";
    private const string _xml_element_DrawingInfo = "DrawingInfo";
    private const string _xml_element_LabelingInfo = "LabelingInfo";
    private const string _xml_element_Expanded = "Expanded";
    private const string _xml_element_KeyFieldNames = "KeyFieldNames";
    #endregion

    #region XML Serialization
    //(CIMObject)
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element. If it consumes the element, the
      // method returns at once, so inherited elements are never matched against this class's
      // names.
      if (base.ReadXmlElement(reader))
        return true;

      // Each branch compares the current element name exactly, which is case-sensitive. On a match
      // it stores the parsed value in the backing field, not the property, so loading raises no
      // change notifications.
      if (reader.Name == _xml_element_ID)
      {
        _iD = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Name)
      {
        _name = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_LayerURI)
      {
        _layerURI = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_LabelFieldName)
      {
        _labelFieldName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_NonSpatial)
      {
        _nonSpatial = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }

      if (reader.Name == _xml_element_DrawingInfo)
      {
        _drawingInfo = XmlReaderExtensions.ReadCIMElement<CIMLinkChartNodeDrawingInfo>(reader);
        return true;
      }

      if (reader.Name == _xml_element_LabelingInfo)
      {
        _labelingInfo = XmlReaderExtensions.ReadCIMElement<CIMLinkChartNodeLabelingInfo>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Expanded)
      {
        _expanded = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }

      if (reader.Name == _xml_element_KeyFieldNames)
      {
        // KeyFieldNames is read as a simple string array, which matches WriteArrayElement in
        // WriteXmlElements.
        _keyFieldNames = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
        return true;
      }

      // Returning false reports that neither the base class nor this class recognised the element.
      return false;
    }

    //(CIMObject)
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // The base elements are written first, then this class's elements in a fixed order.
      // ReadXmlElement matches elements by name, so reading does not depend on that order.
      base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ID, _iD, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_LayerURI, _layerURI, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_LabelFieldName, _labelFieldName, false);
      XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_NonSpatial, _nonSpatial, false);
      XmlWriterExtensions.WriteElement<CIMLinkChartNodeDrawingInfo>(writer, _xml_element_DrawingInfo, _drawingInfo, false);
      XmlWriterExtensions.WriteElement<CIMLinkChartNodeLabelingInfo>(writer, _xml_element_LabelingInfo, _labelingInfo, false);
      XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_Expanded, _expanded, false);
      XmlWriterExtensions.WriteArrayElement<string>(writer, _xml_element_KeyFieldNames, _keyFieldNames, false);
    }
    #endregion

    #region JSON Constants
    /// <summary>
    /// The JSON property names are camelCase and differ from the XML names. For example, "iD" is
    /// used here while the XML element is "ID", so the two constant sets cannot be swapped for each
    /// other.
    /// </summary>
    private const string _json_property_iD = "iD";
    private const string _json_property_name = "name";
    private const string _json_property_layerURI = "layerURI";
    private const string _json_property_labelFieldName = "labelFieldName";
    private const string _json_property_nonSpatial = "nonSpatial";
    private const string _json_property_drawingInfo = "drawingInfo";
    private const string _json_property_labelingInfo = "labelingInfo";
    private const string _json_property_expanded = "expanded";
    private const string _json_property_keyFieldNames = "keyFieldNames";
    #endregion

    #region JSON Serialization
    //(JsonSerializableBase)
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_iD, _iD, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_name, _name, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_layerURI, _layerURI, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_labelFieldName, _labelFieldName, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_nonSpatial, _nonSpatial, false, settings);
      // The drawing and labeling objects are nested CIM objects. They are added through
      // AddCIMObjectProperty with the same settings, not as plain values.
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_drawingInfo, _drawingInfo, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_labelingInfo, _labelingInfo, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_expanded, _expanded, false, settings);
      SharedJObjectExtensions.AddSimpleArrayProperty<string>(jObject, _json_property_keyFieldNames, _keyFieldNames);
    }

    //(JsonSerializableBase)
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each field is passed by ref, so the helper writes straight into the backing field. Like
      // the XML path, this skips the setters and raises no notifications.
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_iD, ref _iD);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_name, ref _name);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_layerURI, ref _layerURI);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_labelFieldName, ref _labelFieldName);
      JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_nonSpatial, ref _nonSpatial);
      JsonUtils.TrySetCIMObjectMember<CIMLinkChartNodeDrawingInfo>(jObject, _json_property_drawingInfo, ref _drawingInfo, settings);
      JsonUtils.TrySetCIMObjectMember<CIMLinkChartNodeLabelingInfo>(jObject, _json_property_labelingInfo, ref _labelingInfo, settings);
      JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_expanded, ref _expanded);
      JsonUtils.TrySetSimpleArrayMember<string>(jObject, _json_property_keyFieldNames, ref _keyFieldNames);
    }

    /// <summary>
    /// Creates a new <see cref="CIMLinkChartEntity"/> instance, populating it with data from a JSON string.
    /// </summary>
    /// <param name="json"></param>
    /// <param name="settings"></param>
    /// <returns>A new <see cref="CIMLinkChartEntity"/> instance populated from the JSON string.</returns>
    /// <exception cref="ArgumentNullException">Argument 'json' cannot be null.</exception>
    /// <exception cref="ArgumentException">Argument 'json' does not contain a valid JSON string.</exception>
    /// <exception cref="JsonObjectMissingClassDiscriminatorException">Thrown if the JSON does not contain a 'type' member
    /// which should provide a fully-qualified class name for use by ArcGIS.Desktop on how to interpret the data.</exception>
    /// <exception cref="JsonSerializationException"></exception>
    /// <exception cref="TypeNotFoundException"></exception>"
    public static CIMLinkChartEntity FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // All parsing and type handling is delegated to JsonUtils, with the target type fixed as
      // CIMLinkChartEntity.
      return JsonUtils.FromJson<CIMLinkChartEntity>(json, settings);
    }

    //(JsonSerializableBase)
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Passes this instance to JsonUtils, which can call the Serialize override above when it
      // builds the JSON.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a clone of this instance by roundtripping it through JSON.  This is used to create the initial state of
    /// instances used in ArcGIS.Desktop.  Implementations which include non-InstanceProperties might need to override.
    /// </summary>
    /// <returns>A new instance containing the same state data as this instance.</returns>
    public CIMLinkChartEntity Clone() { return ProJsonUtils.Clone<CIMLinkChartEntity>(this); }
    #endregion

    #region Default Constructor
    /// <summary>
    /// Leaves every field at its language default. The strings, the nested objects and the
    /// KeyFieldNames array start as null, and NonSpatial and Expanded start as false.
    /// </summary>
    public CIMLinkChartEntity() { }
    #endregion

    #region CIM Accesors 
    /// <summary>
    /// Backing field for ID. The XML, JSON and binary readers assign it directly.
    /// </summary>
    private string _iD;
    /// <summary>
    /// The entity ID
    /// </summary>
    public string ID
    {
      get { return _iD; }
      set
      {
        _iD = value;
        // The notification is raised on every assignment, even when the value is unchanged. For
        // example, setting ID to its current value still raises "ID".
        RaisePropertyChanged(_xml_element_ID);
      }
    }

    private string _name;
    /// <summary>
    /// The entity name
    /// </summary>
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    private string _layerURI;
    /// <summary>
    /// The layer data source URI
    /// </summary>
    public string LayerURI
    {
      get { return _layerURI; }
      set
      {
        _layerURI = value;
        RaisePropertyChanged(_xml_element_LayerURI);
      }
    }

    private string _labelFieldName;
    /// <summary>
    /// The label field name
    /// </summary>
    public string LabelFieldName
    {
      get { return _labelFieldName; }
      set
      {
        _labelFieldName = value;
        RaisePropertyChanged(_xml_element_LabelFieldName);
      }
    }

    /// <summary>
    /// Starts as false. It stays false after a JSON load that does not assign it.
    /// </summary>
    private bool _nonSpatial;
    /// <summary>
    /// Non spatial
    /// </summary>
    public bool NonSpatial
    {
      get { return _nonSpatial; }
      set
      {
        _nonSpatial = value;
        RaisePropertyChanged(_xml_element_NonSpatial);
      }
    }

    /// <summary>
    /// The setter does no validation, so it accepts null or any instance.
    /// </summary>
    private CIMLinkChartNodeDrawingInfo _drawingInfo;
    public CIMLinkChartNodeDrawingInfo DrawingInfo
    {
      get { return _drawingInfo; }
      set
      {
        _drawingInfo = value;
        RaisePropertyChanged(_xml_element_DrawingInfo);
      }
    }

    private CIMLinkChartNodeLabelingInfo _labelingInfo;
    public CIMLinkChartNodeLabelingInfo LabelingInfo
    {
      get { return _labelingInfo; }
      set
      {
        _labelingInfo = value;
        RaisePropertyChanged(_xml_element_LabelingInfo);
      }
    }

    private bool _expanded;
    /// <summary>
    /// Expanded
    /// </summary>
    public bool Expanded
    {
      get { return _expanded; }
      set
      {
        _expanded = value;
        RaisePropertyChanged(_xml_element_Expanded);
      }
    }

    /// <summary>
    /// The setter keeps the caller's array reference and makes no copy. Later changes to that
    /// array's elements appear in this object without raising any notification.
    /// </summary>
    private string[] _keyFieldNames;
    /// <summary>
    /// The key field names
    /// </summary>
    public string[] KeyFieldNames
    {
      get { return _keyFieldNames; }
      set
      {
        _keyFieldNames = value;
        RaisePropertyChanged(_xml_element_KeyFieldNames);
      }
    }
    #endregion

    #region Binary Serialization
    /// <summary>
    /// The stream is read in lockstep with Serialize: base data first, then the four strings,
    /// NonSpatial, drawing info, labeling info, Expanded and finally the key field names. Adding or
    /// reordering a field on one side only shifts every later read.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _iD = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _layerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _labelFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _nonSpatial = BinaryUtil.ReadVariantBool(reader, true);
      // The cast uses as, so a stored object of another type leaves the field null instead of
      // throwing.
      _drawingInfo = BinaryUtil.ReadCIMObject(reader) as CIMLinkChartNodeDrawingInfo;
      _labelingInfo = BinaryUtil.ReadCIMObject(reader) as CIMLinkChartNodeLabelingInfo;
      _expanded = BinaryUtil.ReadVariantBool(reader, true);
      _keyFieldNames = BinaryUtil.ReadStringArray(reader);
    }

    /// <summary>
    /// writeCLSID decides whether the class GUID goes in front of the data. The base call passes
    /// false, so the stream holds one GUID, this class's, followed by the base fields and then this
    /// class's fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Deserialize reads no GUID. A stream written with writeCLSID set to true therefore has the
      // GUID consumed before Deserialize runs.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // Each string is written with a character-count size type, and Deserialize reads it back
      // with the same size type.
      BinaryUtil.WriteString(_iD, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_layerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_labelFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_nonSpatial, writer);
      BinaryUtil.WriteCIMObject(_drawingInfo, writer);
      BinaryUtil.WriteCIMObject(_labelingInfo, writer);
      BinaryUtil.WriteVariantBool(_expanded, writer);
      // The key field names are written last. This pairs by position with the ReadStringArray call
      // at the end of Deserialize, even though the two helpers have different names.
      BinaryUtil.WriteSimpleArray(_keyFieldNames, writer);
    }
    #endregion
  }
}
