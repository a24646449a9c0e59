using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A class break for class break renderers.
  /// </summary>
  public class CIMClassBreak : CIMObject
  {
    /// <summary>
    /// Indicates whether or not this class break is a critical break.
    /// </summary>
    public bool CriticalBreak
    {
      get { return _criticalBreak; }
      set { _criticalBreak = value; RaisePropertyChanged(_xml_element_CriticalBreak); }
    }

    /// <summary>
    /// The description of the class break.
    /// </summary>
    public string Description
    {
      get { return _description; }
      set { _description = value; RaisePropertyChanged(_xml_element_Description); }
    }

    /// <summary>
    /// The label of the class break.
    /// </summary>
    public string Label
    {
      get { return _label; }
      set { _label = value; RaisePropertyChanged(_xml_element_Label); }
    }

    /// <summary>
    /// The patch shape to used to show the symbol in the legend.  Value determines the patch size used.
    /// </summary>
    public PatchShape Patch
    {
      get { return _patch; }
      set { _patch = value; RaisePropertyChanged(_xml_element_Patch); }
    }

    /// <summary>
    /// Symbol reference for this class break.
    /// </summary>
    public CIMSymbolReference Symbol
    {
      get { return _symbol; }
      set { _symbol = value; RaisePropertyChanged(_xml_element_Symbol); }
    }

    /// <summary>
    /// The upper bound of this class break.
    /// </summary>
    public double UpperBound
    {
      get { return _upperBound; }
      set { _upperBound = value; RaisePropertyChanged(_xml_element_UpperBound); }
    }

    /// <summary>
    /// An array of alternate symbols that have been selected to show the alternate states of the renderer in the legend and other UI uses.
    /// </summary>
    public CIMSymbolReference[] AlternateSymbols
    {
      get { return _alternateSymbols; }
      set { _alternateSymbols = value; RaisePropertyChanged(_xml_element_AlternateSymbols); }
    }

    /// <summary>
    /// Custom patch used to show the symbol in the legend.
    /// </summary>
    public CIMLegendPatch CustomPatch
    {
      get { return _customPatch; }
      set { _customPatch = value; RaisePropertyChanged(_xml_element_CustomPatch); }
    }

    /// <summary>
    /// Read a CIM XML element.
    /// </summary>
    /// <param name="reader">The XML reader.</param>
    /// <returns>True if the reader consumes an element that the CIM object owns, otherwise, false.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets first claim on every element, so an element name it owns is never
      // matched by the checks below.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_CriticalBreak)
      {
        _criticalBreak = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Patch)
      {
        _patch = reader.ReadBasicElement<PatchShape>();
        return true;
      }
      if (reader.Name == _xml_element_Symbol)
      {
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_UpperBound)
      {
        _upperBound = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_AlternateSymbols)
      {
        _alternateSymbols = reader.ReadCIMArrayElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_CustomPatch)
      {
        _customPatch = reader.ReadCIMElement<CIMLegendPatch>();
        return true;
      }
      // Returning false tells the caller this element belongs to no level of the hierarchy; how it
      // is then skipped is decided by the caller.
      return false;
    }

    /// <summary>
    /// Write CIM XML elements.
    /// </summary>
    /// <param name="writer">The XML writer.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written first, so the XML for the class break always starts with the
      // elements the base class owns.
      base.WriteXmlElements(writer);
      // Each element is written with the same false flag; how a null member such as Description or
      // Symbol is then emitted is decided by WriteElement.
      writer.WriteElement(_xml_element_CriticalBreak, _criticalBreak, false);
      writer.WriteElement(_xml_element_Description, _description, false);
      writer.WriteElement(_xml_element_Label, _label, false);
      writer.WriteElement(_xml_element_Patch, _patch, false);
      writer.WriteElement(_xml_element_Symbol, _symbol, false);
      writer.WriteElement(_xml_element_UpperBound, _upperBound, false);
      writer.WriteArrayElement(_xml_element_AlternateSymbols, _alternateSymbols, false);
      writer.WriteElement(_xml_element_CustomPatch, _customPatch, false);

    }

    #region XML element names

    private const string _xml_element_CriticalBreak = "CriticalBreak";
    private const string _xml_element_Description = "Description";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_Patch = "Patch";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_UpperBound = "UpperBound";
    private const string _xml_element_AlternateSymbols = "AlternateSymbols";
    private const string _xml_element_CustomPatch = "CustomPatch";

    #endregion XML element names

    private bool _criticalBreak = false;
    private string _description = null;
    private string _label = null;
    /// <summary>
    /// This field has no explicit initializer, so a new instance holds the enum's zero value until
    /// Patch is set or read.
    /// </summary>
    private PatchShape _patch;
    private CIMSymbolReference _symbol = null;
    private double _upperBound = 0;
    private CIMSymbolReference[] _alternateSymbols = null;
    private CIMLegendPatch _customPatch = null;

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The value false is passed as the default for criticalBreak, which lets the helper leave it
      // out when it is unchanged.
      jObject.AddValueProperty(_json_property_criticalBreak, _criticalBreak, false, settings);
      jObject.AddValueProperty(_json_property_description, _description, true);
      jObject.AddValueProperty(_json_property_label, _label, true);
      // The patch is always written by enum name, even at its default, so an enum member that is
      // renamed will no longer match data already saved.
      jObject[_json_property_patch] = _patch.ToString();
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
      // The value 0 is passed as the default for upperBound, which lets the helper drop a zero
      // bound; on read, the field then keeps its initial value of 0.
      jObject.AddValueProperty(_json_property_upperBound, _upperBound, 0, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_alternateSymbols, _alternateSymbols, settings);
      jObject.AddCIMObjectProperty(_json_property_customPatch, _customPatch, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each TrySet call leaves its field unchanged when the property is absent, so a missing key
      // keeps the field initializer's value.
      jObject.TrySetSimpleMember<bool>(_json_property_criticalBreak, ref _criticalBreak);
      jObject.TrySetSimpleMember<string>(_json_property_description, ref _description);
      jObject.TrySetSimpleMember<string>(_json_property_label, ref _label);
      jObject.TrySetEnumMember<PatchShape>(_json_property_patch, ref _patch);
      jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_symbol, ref _symbol, settings);
      jObject.TrySetSimpleMember<double>(_json_property_upperBound, ref _upperBound);
      jObject.TrySetCIMObjectArrayMember<CIMSymbolReference>(_json_property_alternateSymbols, ref _alternateSymbols, settings);
      jObject.TrySetCIMObjectMember<CIMLegendPatch>(_json_property_customPatch, ref _customPatch, settings);
    }

    #region JSON property names

    private const string _json_property_criticalBreak = "criticalBreak";
    private const string _json_property_description = "description";
    private const string _json_property_label = "label";
    private const string _json_property_patch = "patch";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_upperBound = "upperBound";
    private const string _json_property_alternateSymbols = "alternateSymbols";
    private const string _json_property_customPatch = "customPatch";

    #endregion JSON property names

    /// <summary>
    /// Deserialize a CIM object from JSON.
    /// </summary>
    /// <param name="json">The JSON string.</param>
    /// <param name="settings">The serialization settings.</param>
    /// <returns>The CIM object.</returns>
    public static CIMClassBreak FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMClassBreak>(json, settings);
    }

    /// <summary>
    /// Serialize a CIM object as JSON.
    /// </summary>
    /// <param name="settings">The serialization settings.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a deep clone of this object.
    /// </summary>
    /// <returns>A new object which is a deep copy of this instance.</returns>
    public CIMClassBreak Clone()
    {
      // The clone goes through the JSON helper, so only members that Serialize writes are copied
      // into the new instance.
      return ProJsonUtils.Clone<CIMClassBreak>(this);
    }

    /// <summary>
    /// Binary fields are read in a fixed order with no names, so this sequence has to match
    /// Serialize exactly, one field at a time.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // The true argument is a default for the variant-bool reader; a stored criticalBreak of
      // false is still read as written.
      _criticalBreak = reader.ReadVariantBool(true);
      _description = reader.ReadString(Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _label = reader.ReadString(Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // The int is cast without any range check, so a value outside PatchShape is kept as it is.
      _patch = (PatchShape)reader.ReadInt32();
      // A stored object that is not a CIMSymbolReference becomes null through the as cast, with no
      // exception.
      _symbol = reader.ReadCIMObject() as CIMSymbolReference;
      _upperBound = reader.ReadDouble();
      Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _alternateSymbols, reader);
      _customPatch = reader.ReadCIMObject() as CIMLegendPatch;
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only at the top level; base.Serialize is called with false so the
      // same GUID is not written a second time.
      if (writeCLSID)
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);


      // The write order here mirrors Deserialize field for field; inserting a field in one method
      // and not the other shifts every later field in the stream.
      Internal.CIM.BinaryUtil.WriteVariantBool(_criticalBreak, writer);
      Internal.CIM.BinaryUtil.WriteString(_description, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteString(_label, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      writer.Write((int)_patch);
      Internal.CIM.BinaryUtil.WriteCIMObject(_symbol, writer);
      writer.Write(_upperBound);
      Internal.CIM.BinaryUtil.WriteCIMObjectArray(_alternateSymbols, writer);
      Internal.CIM.BinaryUtil.WriteCIMObject(_customPatch, writer);
    }

    /// <summary>
    /// This GUID identifies the type in the binary stream, so changing it stops existing streams
    /// from mapping back to this class.
    /// </summary>
    internal static System.Guid CLSID { get; }
       = new System.Guid(96996028, (ushort)36392, (ushort)17175, (byte)144, (byte)2, (byte)218, (byte)92, (byte)56, (byte)203, (byte)3, (byte)104);
  }
}
