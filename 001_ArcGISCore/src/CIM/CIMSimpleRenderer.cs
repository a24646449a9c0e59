/*
 * Holds the settings of a renderer that draws every feature with one symbol reference, plus legend
 * patch choices, sample size, visual variables and alternate symbols, and moves them through XML,
 * JSON and binary forms. In each format the base CIMRenderer's data is handled first and this
 * class's fields after it. XML reading dispatches on the element name and returns false for names
 * it does not know. Binary reading and writing depend on a fixed field order that differs from the
 * XML and JSON order. Every property setter raises a change notification under the property's
 * name.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
  ///<summary>This renderer renders all features the same way.</summary>
  public class CIMSimpleRenderer : CIMRenderer
  {
    #region Constructors
    #endregion

    #region XML
    private const string _xml_element_SampleSize = "SampleSize";
    private const string _xml_element_VisualVariables = "VisualVariables";
    private const string _xml_element_Description = "Description";
    private const string _xml_element_Label = "Label";
    private const string _xml_element_Patch = "Patch";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_AlternateSymbols = "AlternateSymbols";
    private const string _xml_element_CustomPatch = "CustomPatch";

    /// <summary>
    /// XmlReader based deserialization.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets first chance at each element, so a name it consumes never reaches the
      // comparisons below; those comparisons use string equality and are case-sensitive.
      if (base.ReadXmlElement(reader))
        return true;
      else if (reader.Name == _xml_element_SampleSize)
      {
        _sampleSize = reader.ReadBasicElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_VisualVariables)
      {
        _visualVariables = reader.ReadCIMArrayElement<CIMVisualVariable>();
        return true;
      }
      else if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Patch)
      {
        // Patch is read as the PatchShape enum rather than as a plain number.
        _patch = reader.ReadBasicElement<PatchShape>();
        return true;
      }
      else if (reader.Name == _xml_element_Symbol)
      {
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      else if (reader.Name == _xml_element_AlternateSymbols)
      {
        _alternateSymbols = reader.ReadCIMArrayElement<CIMSymbolReference>();
        return true;
      }
      else if (reader.Name == _xml_element_CustomPatch)
      {
        _customPatch = reader.ReadCIMElement<CIMLegendPatch>();
        return true;
      }
      else
        return false;
    }

    /// <summary>
    /// XmlReader based serialization.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written before this class's elements; VisualVariables comes second here,
      // right after SampleSize.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_SampleSize, _sampleSize);
      writer.WriteArrayElement(_xml_element_VisualVariables, _visualVariables);
      writer.WriteElement(_xml_element_Description, _description);
      writer.WriteElement(_xml_element_Label, _label);
      writer.WriteElement(_xml_element_Patch, _patch);
      writer.WriteElement(_xml_element_Symbol, _symbol);
      writer.WriteArrayElement(_xml_element_AlternateSymbols, _alternateSymbols);
      writer.WriteElement(_xml_element_CustomPatch, _customPatch);
    }
    #endregion

    #region JSON
    private const string _json_property_sampleSize = "sampleSize";
    private const string _json_property_visualVariables = "visualVariables";
    private const string _json_property_description = "description";
    private const string _json_property_label = "label";
    private const string _json_property_patch = "patch";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_alternateSymbols = "alternateSymbols";
    private const string _json_property_customPatch = "customPatch";

    /// <summary>
    /// JSON serialization.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The default passed here is 10000, the same value as the initializer on _sampleSize, so a
      // renderer whose sample size was never changed is treated as holding its default.
      jObject.AddValueProperty(_json_property_sampleSize, _sampleSize, 10000, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_visualVariables, _visualVariables, settings);
      // Description and label pass a boolean flag instead of the settings object used by the other
      // properties.
      jObject.AddValueProperty(_json_property_description, _description, true);
      jObject.AddValueProperty(_json_property_label, _label, true);
      // Patch is written by enum name through ToString, not as a number, and is always set;
      // TrySetEnumMember on the read side maps the name back to the enum.
      jObject[_json_property_patch] = _patch.ToString();
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_alternateSymbols, _alternateSymbols, settings);
      jObject.AddCIMObjectProperty(_json_property_customPatch, _customPatch, settings);
    }

    /// <summary>
    /// JSON deserialization.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      // Base properties are restored before this class's members, mirroring the order in
      // Serialize.
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_sampleSize, ref _sampleSize);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_visualVariables, ref _visualVariables, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_description, ref _description);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_label, ref _label);
      JsonUtils.TrySetEnumMember(jObject, _json_property_patch, ref _patch);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_symbol, ref _symbol, settings);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_alternateSymbols, ref _alternateSymbols, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_customPatch, ref _customPatch, settings);
    }

    /// <summary>
    /// Create an instance of CIMSimpleRenderer from a CIM JSON string.
    /// </summary>
    public static CIMSimpleRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSimpleRenderer>(json, settings);
    }

    /// <summary>
    /// Convert a CIMSimpleRenderer to its JSON string representation.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Deep clone this object.
    /// </summary>
    public CIMSimpleRenderer Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary
    /// <summary>
    /// This GUID marks the start of a CIMSimpleRenderer in the binary stream and is written only
    /// when writeCLSID is true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(-249171947, 17208, 20151, 165, 119, 28, 100, 92, 96, 11, 72);

    /// <summary>
    /// BinaryReader based deserialization.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // The CLSID that Serialize may write is not read here, so the reader must already be past it
      // when this runs.
      base.Deserialize(reader);
      _sampleSize = reader.ReadInt32();
      // Strings are read with a character-count length prefix, matching the size type used by
      // WriteString in Serialize.
      _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The enum comes back from a raw Int32, so a stored number that matches no PatchShape member
      // is still accepted as a value.
      _patch = (PatchShape)reader.ReadInt32();
      // The as cast gives null, rather than an exception, when the object read is not a
      // CIMSymbolReference; the same holds for the CIMLegendPatch read below.
      _symbol = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      // The array is filled through the ref parameter instead of being returned.
      Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _alternateSymbols, reader);
      _customPatch = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMLegendPatch;
      // Visual variables come last in the binary layout, although they are second in XML and JSON;
      // this position must match Serialize, because any change shifts every later read and
      // corrupts the stream.
      Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _visualVariables, reader);
    }
    /// <summary>
    /// BinaryWriter based serialization.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      // Passing false keeps the base class from writing its own GUID, so only this class's CLSID
      // comes before the combined data.
      base.Serialize(writer, false);
      writer.Write(_sampleSize);
      BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
      // The enum is written as a 4-byte Int32 to pair with ReadInt32 in Deserialize.
      writer.Write((System.Int32)_patch);
      Internal.CIM.BinaryUtil.WriteCIMObject(_symbol, writer);
      Internal.CIM.BinaryUtil.WriteCIMObjectArray(_alternateSymbols, writer);
      Internal.CIM.BinaryUtil.WriteCIMObject(_customPatch, writer);
      // Written last to match the read order in Deserialize.
      Internal.CIM.BinaryUtil.WriteCIMObjectArray(_visualVariables, writer);
    }
    #endregion

    #region Properties
    private CIMVisualVariable[] _visualVariables;
    /// <summary>
    /// 10000 is also the default used in JSON serialization, so keep the two values equal.
    /// </summary>
    private int _sampleSize = 10000;
    private string _description;
    private string _label;
    /// <summary>
    /// With no initializer, a new renderer's patch is the PatchShape value whose number is zero.
    /// </summary>
    private PatchShape _patch;
    private CIMSymbolReference _symbol;
    private CIMSymbolReference[] _alternateSymbols;
    private CIMLegendPatch _customPatch;

    /// <summary>
    /// Gets and sets the number of features that the renderer uses to draw its symbology.
    /// </summary>
    public int SampleSize
    {
      get { return _sampleSize; }
      // A notification is raised on every assignment, including one that leaves the value
      // unchanged.
      set { _sampleSize = value; RaisePropertyChanged("SampleSize"); }
    }
    /// <summary>
    /// Gets and sets an array of CIMVisualVariables applied to a renderer.
    /// </summary>
    public CIMVisualVariable[] VisualVariables
    {
      get { return _visualVariables; }
      // The array reference is stored as given, so changing its elements afterwards raises no
      // notification.
      set { _visualVariables = value; RaisePropertyChanged("VisualVariables"); }
    }
    /// <summary>
    /// Gets and sets the description of the renderer.
    /// </summary>
    public string Description
    {
      get { return _description; }
      set { _description = value; RaisePropertyChanged("Description"); }
    }
    /// <summary>
    /// Gets and sets the label of the renderer.
    /// </summary>
    public string Label
    {
      get { return _label; }
      set { _label = value; RaisePropertyChanged("Label"); }
    }
    /// <summary>
    /// Gets and sets type of predefined patch to use in the renderer's legend.
    /// </summary>
    public PatchShape Patch
    {
      get { return _patch; }
      set { _patch = value; RaisePropertyChanged("Patch"); }
    }
    /// <summary>
    /// Gets and sets the reference to a symbol used to renderer the geometry in the renderer.
    /// </summary>
    public CIMSymbolReference Symbol
    {
      get { return _symbol; }
      set { _symbol = value; RaisePropertyChanged("Symbol"); }
    }
    /// <summary>
    /// Gets and sets an array of symbol references, from which the end user can choose an alternative symbol to apply to the renderer’s features.
    /// </summary>
    public CIMSymbolReference[] AlternateSymbols
    {
      get { return _alternateSymbols; }
      set { _alternateSymbols = value; RaisePropertyChanged("AlternateSymbols"); }
    }
    /// <summary>
    /// Gets and sets a custom symbol patch to use in the renderer's legend.
    /// </summary>
    public CIMLegendPatch CustomPatch
    {
      get { return _customPatch; }
      set { _customPatch = value; RaisePropertyChanged("CustomPatch"); }
    }
    #endregion
  }
}
