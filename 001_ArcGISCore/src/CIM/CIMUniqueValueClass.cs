using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  ///<remarks>in general CIM lists of Class properties are stored as arrays, replacing System.Collections.Generic.List&lt;T&gt; with T[].</remarks>
  public class CIMUniqueValueClass : CIMObject
  {
    /// <summary>
    /// These names serve both as XML element tags and as property-change names raised by the
    /// setters.
    /// </summary>
    private const string _xml_element_Description = "Description";
    private const string _xml_element_Editable = "Editable";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_Patch = "Patch";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_Values = "Values";
    private const string _xml_element_Visible = "Visible";
    private const string _xml_element_AlternateSymbols = "AlternateSymbols";
    private const string _xml_element_CustomPatch = "CustomPatch";

    /// <summary>
    /// CIM GUID Class ID.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(1893496357, 30918, 16485, 168, 228, 136, 6, 35, 76, 163, 254);

    #region Fields
    public string Description
    {
      get { return _description; }
      set 
      {
        _description = value;
        RaisePropertyChanged(_xml_element_Description);
      }
    }

    public bool Editable
    {
      get { return _editable; }
      set 
      {
        _editable = value;
        RaisePropertyChanged(_xml_element_Editable);
      }
    }

    public string Label
    {
      get { return _label; }
      set 
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }

    public PatchShape Patch
    {
      get { return _patch; }
      set 
      {
        _patch = value;
        RaisePropertyChanged(_xml_element_Patch);
      }
    }

    public CIMSymbolReference Symbol
    {
      get { return _symbol; }
      set 
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }

    public CIMUniqueValue[] Values
    {
      get { return _values; }
      set 
      {
        _values = value;
        RaisePropertyChanged(_xml_element_Values);
      }
    }

    public bool Visible
    {
      get { return _visible; }
      set 
      {
        _visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }

    public CIMSymbolReference[] AlternateSymbols
    {
      get { return _alternateSymbols; }
      set 
      {
        _alternateSymbols = value;
        RaisePropertyChanged(_xml_element_AlternateSymbols);
      }
    }

    public CIMLegendPatch CustomPatch
    {
      get { return _customPatch; }
      set 
      {
        _customPatch = value;
        RaisePropertyChanged(_xml_element_CustomPatch);
      }
    }
    #endregion

    #region Xml Serialization
    /// <summary>
    /// Deserializes the specified element and attributes during deserialization
    /// </summary>
    /// <param name="reader">An <see cref="System.Xml.XmlReader" /> that reads from the string containing the CIM XML</param>
    /// <returns><b>true</b> if the reader node was processed, else <b>false</b></returns>
    /// <remarks>base method should be invoked first</remarks>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // read base element
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_Description) { _description = XmlReaderExtensions.ReadBasicElement<string>(reader); return true; }
      if (reader.Name == _xml_element_Editable) { _editable = XmlReaderExtensions.ReadBasicElement<bool>(reader); return true; }
      if (reader.Name == _xml_element_Label) { _label = XmlReaderExtensions.ReadBasicElement<string>(reader); return true; }
      if (reader.Name == _xml_element_Patch) { _patch = XmlReaderExtensions.ReadBasicElement<PatchShape>(reader); return true; }
      if (reader.Name == _xml_element_Symbol) { _symbol = XmlReaderExtensions.ReadCIMElement<CIMSymbolReference>(reader); return true; }
      if (reader.Name == _xml_element_Values) { _values = XmlReaderExtensions.ReadCIMArrayElement<CIMUniqueValue>(reader); return true; }
      if (reader.Name == _xml_element_Visible) { _visible = XmlReaderExtensions.ReadBasicElement<bool>(reader); return true; }
      if (reader.Name == _xml_element_AlternateSymbols) { _alternateSymbols = XmlReaderExtensions.ReadCIMArrayElement<CIMSymbolReference>(reader); return true; }
      if (reader.Name == _xml_element_CustomPatch) { _customPatch = XmlReaderExtensions.ReadCIMElement<CIMLegendPatch>(reader); return true; }

      return false;
    }

    /// <summary>
    /// Serializes the specified element and attributes during serialization
    /// </summary>
    /// <param name="writer">An <see cref="System.Xml.XmlWriter" /> that should be used to establish a valid serialization</param>
    /// <remarks>base method should be invoked first</remarks>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Description, _description);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Editable, _editable);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Label, _label);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Patch, _patch);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Symbol, _symbol);
      XmlWriterExtensions.WriteArrayElement(writer, _xml_element_Values, _values);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Visible, _visible);
      XmlWriterExtensions.WriteArrayElement(writer, _xml_element_AlternateSymbols, _alternateSymbols);
      XmlWriterExtensions.WriteElement(writer, _xml_element_CustomPatch, _customPatch);

    }
    #endregion Xml Serialization

    #region Json Serialization
    private const string _json_property_description = "description";
    private const string _json_property_editable = "editable";
    private const string _json_property_label = "label";
    private const string _json_property_patch = "patch";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_values = "values";
    private const string _json_property_visible = "visible";
    private const string _json_property_alternateSymbols = "alternateSymbols";
    private const string _json_property_customPatch = "customPatch";

    /// <summary>
    /// Initializes a new instance of the <see cref="CIMUniqueValueClass"/> class.
    /// </summary>
    public CIMUniqueValueClass() { }

    ///<summary>Serializes the specified element members during serialization</summary>
    ///<param name="jObject">A <see href="http://www.newtonsoft.com/json/help/html/CreatingJObject.htm">JSON object</see> that should be used to store CIM members</param>
    ///<param name="settings">Controls the serialization process</param>
    ///<remarks>base method should be invoked first</remarks> 
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_description, _description, true);
      // The false passed here is the default for Editable, so under the given settings an
      // uneditable class may be omitted from JSON.
      jObject.AddValueProperty(_json_property_editable, _editable, false, settings);
      jObject.AddValueProperty(_json_property_label, _label, true);
      // Patch is stored by enum name, so renaming a PatchShape member breaks reading existing
      // JSON.
      jObject[_json_property_patch] = _patch.ToString();
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_values, _values, settings);
      // Visible defaults to true here, matching the field initializer, so a missing visible
      // property reads back as true.
      jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_alternateSymbols, _alternateSymbols, settings);
      jObject.AddCIMObjectProperty(_json_property_customPatch, _customPatch, settings);
    }

    ///<summary>Deserializes the specified element members during deserialization</summary>
    ///<param name="jObject">A <see href="http://www.newtonsoft.com/json/help/html/CreatingJObject.htm">JSON object</see> that should be used to restore CIM members</param>
    ///<param name="settings">Controls the de-serialization process</param>
    ///<remarks>base method should be invoked first</remarks> 
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_description, ref _description);
      // When editable is absent the field keeps its default of false.
      jObject.TrySetSimpleMember(_json_property_editable, ref _editable);
      jObject.TrySetSimpleMember(_json_property_label, ref _label);
      jObject.TrySetEnumMember(_json_property_patch, ref _patch);
      jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_values, ref _values, settings);
      jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
      jObject.TrySetCIMObjectArrayMember(_json_property_alternateSymbols, ref _alternateSymbols, settings);
      jObject.TrySetCIMObjectMember(_json_property_customPatch, ref _customPatch, settings);
    }

    /// <summary>
    /// Deserialize a CIMUniqueValueClass csharp object from a JSON string
    /// </summary>
    /// <param name="json">A string containing the JSON representation of a CIMUniqueValueClass instance</param>
    /// <param name="settings">Controls the de-serialization process</param>
    public static CIMUniqueValueClass FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMUniqueValueClass>(json, settings);
    }

    /// <summary>
    /// Serialize a CIMUniqueValueClass csharp object to a JSON string
    /// </summary>
    /// <param name="settings">Controls the serialization process</param>
    /// <returns>A string containing the JSON representation of a CIMUniqueValueClass instance</returns> 
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone a CIMUniqueValueClass csharp object using Json serialization
    /// </summary>
    /// <returns>A deep copy of a CIMUniqueValueClass object</returns>
    public CIMUniqueValueClass Clone()
    {
      // Deep copy by JSON round trip; nested values, symbols and patch are all recreated.
      return ProJsonUtils.Clone<CIMUniqueValueClass>(this);
    }

    #endregion

    #region Binary Serialization
    /// <summary>
    /// Restore object state during deserialize
    /// </summary>
    /// <param name="reader">Deserialization reader</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Read order must match Serialize exactly; inserting or moving a field shifts every later
      // read.
      base.Deserialize(reader);
      _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Booleans use the variant-bool encoding, not BinaryWriter's single-byte bool, so both sides
      // must use BinaryUtil.
      _editable = BinaryUtil.ReadVariantBool(reader, true);
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Cast without a range check; an unknown integer yields an undefined PatchShape value.
      _patch = (PatchShape)reader.ReadInt32();
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      // Arrays are filled through a ref parameter instead of being returned like the other
      // members.
      BinaryUtil.ReadCIMObjectArray<CIMUniqueValue>(ref _values, reader);
      _visible = BinaryUtil.ReadVariantBool(reader, true);
      BinaryUtil.ReadCIMObjectArray<CIMSymbolReference>(ref _alternateSymbols, reader);
      // The "as" cast gives null if the stored object is not a CIMLegendPatch, rather than
      // throwing.
      _customPatch = BinaryUtil.ReadCIMObject(reader) as CIMLegendPatch;
    }

    /// <summary>
    /// Save object state during serialize
    /// </summary>
    /// <param name="writer">Serialization writer</param>
    /// <param name="writeCLSID">Write the CIM CLSID flag</param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the class id; base.Serialize receives false so just one
      // GUID is written.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_editable, writer);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(System.Convert.ToInt32(_patch));
      BinaryUtil.WriteCIMObject(_symbol, writer);
      BinaryUtil.WriteCIMObjectArray<CIMUniqueValue>(_values, writer);
      BinaryUtil.WriteVariantBool(_visible, writer);
      BinaryUtil.WriteCIMObjectArray<CIMSymbolReference>(_alternateSymbols, writer);
      BinaryUtil.WriteCIMObject(_customPatch, writer);
    }

    #endregion

    #region Private Members

    private string _description;
    private bool _editable;
    private string _label;
    private PatchShape _patch;
    private CIMSymbolReference _symbol;
    private CIMUniqueValue[] _values;
    /// <summary>
    /// Starts as true so a new class is shown, and this also serves as the value kept when JSON
    /// omits visible.
    /// </summary>
    private bool _visible = true;
    private CIMSymbolReference[] _alternateSymbols;
    private CIMLegendPatch _customPatch;

    #endregion
  }
}
