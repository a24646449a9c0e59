/*
 * Describes one variable of a voxel dataset: its name, description, data type, precision, and a
 * signature string with a version number, plus the filters, renderer and isosurfaces attached to
 * it. The renderer slot accepts any CIMVoxelRenderer subtype and is stored as a nested CIM object
 * in every format. Each property wraps a backing field and raises a change notice under its XML
 * element name. The XML, JSON and binary paths each handle the base class first and then set the
 * fields directly, without notices. The two enum fields are stored as member names in JSON but as
 * integers in binary, so both the names and the numbers must stay stable.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM Voxel Variable Profile class.
  /// </summary>
  public class CIMVoxelVariableProfile : CIMObject
  {
    #region Fields & Properties

    // XML element names
    const string _xml_element_Variable = "Variable";
    /// <summary>
    /// These names are used both as XML tags and as the names sent by RaisePropertyChanged.
    /// Renaming one changes the stored tag and also what listeners see.
    /// </summary>
    const string _xml_element_Description = "Description";
    const string _xml_element_DataType = "DataType";
    const string _xml_element_Filters = "Filters";
    const string _xml_element_Renderer = "Renderer";
    const string _xml_element_Precision = "Precision";
    const string _xml_element_Signature = "Signature";
    const string _xml_element_SignatureVersion = "SignatureVersion";
    const string _xml_element_Isosurfaces = "Isosurfaces";

    // Backing Field
    private string _variable;
    // Properties
    public string Variable
    {
      get { return _variable; }
      set { _variable = value; RaisePropertyChanged(_xml_element_Variable); }
    }

    // Backing Field
    private string _description;
    // Properties
    public string Description
    {
      get { return _description; }
      set { _description = value; RaisePropertyChanged(_xml_element_Description); }
    }

    // Backing Field
    private VoxelVariableDataType _dataType;
    // Properties
    public VoxelVariableDataType DataType
    {
      get { return _dataType; }
      set { _dataType = value; RaisePropertyChanged(_xml_element_DataType); }
    }

    // Backing Field
    private CIMVoxelFilter[] _filters;
    // Properties
    public CIMVoxelFilter[] Filters
    {
      get { return _filters; }
      // The filter array is stored by reference. Editing its elements in place raises no notice;
      // only assigning a new array does.
      set { _filters = value; RaisePropertyChanged(_xml_element_Filters); }
    }

    // Backing Field
    private CIMVoxelRenderer _renderer;
    // Properties
    public CIMVoxelRenderer Renderer
    {
      get { return _renderer; }
      // Any subtype of CIMVoxelRenderer may be assigned here, for example the unique-value
      // renderer.
      set { _renderer = value; RaisePropertyChanged(_xml_element_Renderer); }
    }

    // Backing Field
    private VoxelVariablePrecision _precision;
    // Properties
    public VoxelVariablePrecision Precision
    {
      get { return _precision; }
      set { _precision = value; RaisePropertyChanged(_xml_element_Precision); }
    }

    // Backing Field
    private string _signature;
    // Properties
    public string Signature
    {
      get { return _signature; }
      set { _signature = value; RaisePropertyChanged(_xml_element_Signature); }
    }

    // Backing Field
    private int _signatureVersion;
    // Properties
    public int SignatureVersion
    {
      get { return _signatureVersion; }
      set { _signatureVersion = value; RaisePropertyChanged(_xml_element_SignatureVersion); }
    }

    // Backing Field
    private CIMIsosurface[] _isosurfaces;
    // Properties
    public CIMIsosurface[] Isosurfaces
    {
      get { return _isosurfaces; }
      set { _isosurfaces = value; RaisePropertyChanged(_xml_element_Isosurfaces); }
    }
    #endregion
    #region Overrides
    /// <summary>
    /// Implement to read the object's custom XML elements.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns>Returns true on success otherwise false.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element. Names are matched here only when it
      // declines, and false is returned if none match.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Variable)
      {
        _variable = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DataType)
      {
        // The enum is read from the element text by ReadBasicElement, while JSON stores the member
        // name and binary stores the number.
        _dataType = reader.ReadBasicElement<VoxelVariableDataType>();
        return true;
      }
      if (reader.Name == _xml_element_Filters)
      {
        _filters = reader.ReadCIMArrayElement<CIMVoxelFilter>();
        return true;
      }
      if (reader.Name == _xml_element_Renderer)
      {
        // The element is read as the base renderer type, and the field keeps whatever object
        // ReadCIMElement returns.
        _renderer = reader.ReadCIMElement<CIMVoxelRenderer>();
        return true;
      }
      if (reader.Name == _xml_element_Precision)
      {
        _precision = reader.ReadBasicElement<VoxelVariablePrecision>();
        return true;
      }
      if (reader.Name == _xml_element_Signature)
      {
        _signature = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_SignatureVersion)
      {
        _signatureVersion = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_Isosurfaces)
      {
        _isosurfaces = reader.ReadCIMArrayElement<CIMIsosurface>();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Implement to write the object's custom XML elements.
    /// </summary>
    /// <param name="writer"></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first and then this type's in fixed order. Reading matches by
      // name, so it accepts any order.
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Variable, _variable, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Description, _description, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_DataType, _dataType, false);
      XmlWriterExtensions.WriteArrayElement(writer, _xml_element_Filters, _filters, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Renderer, _renderer, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Precision, _precision, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Signature, _signature, false);
      XmlWriterExtensions.WriteElement(writer, _xml_element_SignatureVersion, _signatureVersion, false);
      XmlWriterExtensions.WriteArrayElement(writer, _xml_element_Isosurfaces, _isosurfaces, false);
    }
    #endregion
    #region JSON
    /// <summary>
    /// The camel-case JSON keys are kept apart from the XML names. A rename in one set breaks only
    /// data in that format.
    /// </summary>
    const string _json_property_variable = "variable";
    const string _json_property_description = "description";
    const string _json_property_dataType = "dataType";
    const string _json_property_filters = "filters";
    const string _json_property_renderer = "renderer";
    const string _json_property_precision = "precision";
    const string _json_property_signature = "signature";
    const string _json_property_signatureVersion = "signatureVersion";
    const string _json_property_isosurfaces = "isosurfaces";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_variable, Variable);
      jObject.AddValueProperty(_json_property_description, Description);
      // DataType and Precision are written as enum member names through ToString and read back by
      // TrySetEnumMember. Renaming an enum member therefore changes the JSON, while the binary
      // form depends only on the numeric values.
      jObject[_json_property_dataType] = DataType.ToString();
      jObject.AddCIMObjectArrayProperty(_json_property_filters, Filters, settings);
      jObject.AddCIMObjectProperty(_json_property_renderer, Renderer, settings);
      jObject[_json_property_precision] = Precision.ToString();
      jObject.AddValueProperty(_json_property_signature, Signature);
      // SignatureVersion is the only property here that passes settings and a default value (0) to
      // AddValueProperty.
      jObject.AddValueProperty(_json_property_signatureVersion, SignatureVersion, settings: settings, defaultValue: 0);
      jObject.AddCIMObjectArrayProperty(_json_property_isosurfaces, Isosurfaces, settings);
    }
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Every field is set by ref, which bypasses the setters, so loading raises no change
      // notices.
      jObject.TrySetSimpleMember(_json_property_variable, ref _variable);
      jObject.TrySetSimpleMember(_json_property_description, ref _description);
      // The enum member name stored by Serialize is handed back to TrySetEnumMember to rebuild the
      // field.
      jObject.TrySetEnumMember(_json_property_dataType, ref _dataType);
      jObject.TrySetCIMObjectArrayMember(_json_property_filters, ref _filters, settings);
      jObject.TrySetCIMObjectMember(_json_property_renderer, ref _renderer, settings);
      jObject.TrySetEnumMember(_json_property_precision, ref _precision);
      jObject.TrySetSimpleMember(_json_property_signature, ref _signature);
      jObject.TrySetSimpleMember(_json_property_signatureVersion, ref _signatureVersion);
      jObject.TrySetCIMObjectArrayMember(_json_property_isosurfaces, ref _isosurfaces, settings);
    }
    /// <summary>
    /// Convert the serialized JSON string back into a CIM object.
    /// </summary>
    /// <param name="json">The serialized JSON string.</param>
    /// <param name="settings">The deserialization settings.</param>
    /// <returns>A new instance of the object with the stored CIM property values.</returns>
    public static CIMVoxelVariableProfile FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVoxelVariableProfile>(json, settings);
    }
    /// <summary>
    /// Serialize this CIM object to a JSON string.
    /// </summary>
    /// <param name="settings">The serialization settings.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion
    /// <summary>
    /// Deep clones this instance using JSON serialization.
    /// </summary>
    /// <returns>A deep, independent copy of this instance</returns>
    public CIMVoxelVariableProfile Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #region Binary
    /// <summary>
    /// This is the type's identifier in the binary format, written before the fields when
    /// writeCLSID is true. Changing it changes every stream written from then on.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("2F62AE2E-7608-4097-87A3-91B74E9E011B");



    /// <summary>
    /// This reads no CLSID, so any identifier written by Serialize must already be consumed. Reads
    /// must follow Serialize's order exactly: base, variable, description, data type, filters,
    /// renderer, precision, signature, version, isosurfaces.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _variable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The cast accepts any 32-bit value, even one the enum does not define. Renumbering enum
      // members changes the meaning of stored data.
      _dataType = (VoxelVariableDataType)reader.ReadInt32();
      BinaryUtil.ReadCIMObjectArray(ref _filters, reader);
      // The as-cast yields null when the stored object is not a voxel renderer.
      _renderer = BinaryUtil.ReadCIMObject(reader) as CIMVoxelRenderer;
      _precision = (VoxelVariablePrecision)reader.ReadInt32();
      _signature = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The version is read back as a raw four-byte integer, matching writer.Write(int) in
      // Serialize.
      _signatureVersion = reader.ReadInt32();
      BinaryUtil.ReadCIMObjectArray(ref _isosurfaces, reader);
    }
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier is written only on request. The base is called with false, so it is not
      // asked to write its own identifier.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_variable, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Convert.ToInt32 gives the enum's numeric value, which mirrors the int cast in Deserialize.
      // The same applies to Precision below.
      writer.Write(Convert.ToInt32(_dataType));
      BinaryUtil.WriteCIMObjectArray(_filters, writer);
      BinaryUtil.WriteCIMObject(_renderer, writer);
      writer.Write(Convert.ToInt32(_precision));
      BinaryUtil.WriteString(_signature, writer, BinaryUtil.StringSizeType.CharacterCount);
      // BinaryWriter writes the integer as four little-endian bytes, which Deserialize reads back
      // with ReadInt32.
      writer.Write(_signatureVersion);
      BinaryUtil.WriteCIMObjectArray(_isosurfaces, writer);
    }
    #endregion
  }
}
