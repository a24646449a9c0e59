/*
 * Holds a class breaks renderer's normalization settings, exclusion settings and visual variables
 * on top of the inherited renderer state, and moves that state to and from XML, JSON and a binary
 * stream. Every setter stores the new value and then raises a change notification named after the
 * member's XML element. Each of the three formats hands control to the base class first and only
 * then handles this class's members, so inherited data always comes before them. The binary reader
 * and writer must list members in exactly the same order, and that order differs from the one used
 * for XML and JSON.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class Breaks Renderer based on specified class breaks
  /// </summary>
  public partial class CIMClassBreaksRenderer : CIMClassBreaksRendererBase
  {
    /// <summary>
    /// Field that will be used to normalize class break symbol values
    /// </summary>
    public string NormalizationField
    {
      get { return _normalizationField; }
      // The notification carries the XML element name, so listeners receive names such as
      // NormalizationField, not the JSON name normalizationField.
      set { _normalizationField = value; RaisePropertyChanged(_xml_element_NormalizationField); }
    }

    /// <summary>
    /// Normalization Total
    /// </summary>
    public double NormalizationTotal
    {
      // A new renderer holds 0 here from the field initializer, and the JSON writer passes the
      // same 0 as its default.
      get { return _normalizationTotal; }
      set { _normalizationTotal = value; RaisePropertyChanged(_xml_element_NormalizationTotal); }
    }

    /// <summary>
    /// Normalization Type
    /// </summary>
    public DataNormalizationMethod NormalizationType
    {
      get { return _normalizationType; }
      set { _normalizationType = value; RaisePropertyChanged(_xml_element_NormalizationType); }
    }

    /// <summary>
    /// Where clause that determines which features should be excluded from symbology.
    /// </summary>
    public string ExclusionClause
    {
      get { return _exclusionClause; }
      // The clause text is stored as given; nothing in this class parses or checks it, and its
      // initial value is null.
      set { _exclusionClause = value; RaisePropertyChanged(_xml_element_ExclusionClause); }
    }

    /// <summary>
    /// Exclusion description.
    /// </summary>
    public string ExclusionDescription
    {
      get { return _exclusionDescription; }
      set { _exclusionDescription = value; RaisePropertyChanged(_xml_element_ExclusionDescription); }
    }

    /// <summary>
    /// Label for exclusion display.
    /// </summary>
    public string ExclusionLabel
    {
      get { return _exclusionLabel; }
      set { _exclusionLabel = value; RaisePropertyChanged(_xml_element_ExclusionLabel); }
    }

    /// <summary>
    /// Symbol to use for features that are being excluded
    /// </summary>
    public CIMSymbolReference ExclusionSymbol
    {
      get { return _exclusionSymbol; }
      set { _exclusionSymbol = value; RaisePropertyChanged(_xml_element_ExclusionSymbol); }
    }

    /// <summary>
    /// Flag to indicate whether or not the exclusion symbol should be used.
    /// </summary>
    public bool UseExclusionSymbol
    {
      get { return _useExclusionSymbol; }
      // Starts as true, not false, so a new renderer uses the exclusion symbol until this flag is
      // cleared.
      set { _useExclusionSymbol = value; RaisePropertyChanged(_xml_element_UseExclusionSymbol); }
    }

    /// <summary>
    /// The patch shape to used to show the exclusion symbol in the legend. 
    /// </summary>
    public PatchShape ExclusionSymbolPatch
    {
      get { return _exclusionSymbolPatch; }
      // Starts as PatchShape.Default, unlike the custom patch below, which starts as null.
      set { _exclusionSymbolPatch = value; RaisePropertyChanged(_xml_element_ExclusionSymbolPatch); }
    }

    /// <summary>
    /// Custom patch used to show the exclusion symbol in the legend
    /// </summary>
    public CIMLegendPatch ExclusionSymbolCustomPatch
    {
      get { return _exclusionSymbolCustomPatch; }
      set { _exclusionSymbolCustomPatch = value; RaisePropertyChanged(_xml_element_ExclusionSymbolCustomPatch); }
    }

    /// <summary>
    /// The visual variables for the renderer.
    /// </summary>
    /// <remarks>
    /// <para><list type="bullet">
    /// <term><description>
    /// The property takes in an array of <seealso cref="CIMVisualVariable">CIMVisualVariable</seealso> objects.
    /// The objects in the array can be any of the other <seealso cref="CIMVisualVariable">CIMVisualVariable</seealso>
    /// derived classes defined in ArcGIS.Core. 
    /// </description></term>
    /// <term><description>
    /// There can only be one visual variable with a <seealso cref="VisualVariableType"><c>VisualVariableType</c>
    /// -> <c>VisualVariableType.Color</c></seealso>property in the array. When there are more than one
    /// visual variable with color property in the array, the last one that occurs in the list is used.
    /// </description></term>
    /// </list></para>
    /// </remarks>
    public CIMVisualVariable[] VisualVariables
    {
      get { return _visualVariables; }
      // Only the array reference is stored, so changing elements of an array already assigned
      // raises no notification; assign a new array to notify.
      set { _visualVariables = value; RaisePropertyChanged(_xml_element_VisualVariables); }
    }

    /// <summary>
    /// Read a CIM XML element.
    /// </summary>
    /// <param name="reader">The XML reader.</param>
    /// <returns>True if the reader consumes an element that the CIM object owns, otherwise, false.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at each element, and the element name is compared
      // against this class's names only when the base declines it.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_NormalizationField)
      {
        _normalizationField = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_NormalizationTotal)
      {
        _normalizationTotal = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_NormalizationType)
      {
        _normalizationType = reader.ReadBasicElement<DataNormalizationMethod>();
        return true;
      }
      if (reader.Name == _xml_element_ExclusionClause)
      {
        _exclusionClause = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ExclusionDescription)
      {
        _exclusionDescription = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ExclusionLabel)
      {
        _exclusionLabel = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ExclusionSymbol)
      {
        _exclusionSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_UseExclusionSymbol)
      {
        _useExclusionSymbol = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ExclusionSymbolPatch)
      {
        _exclusionSymbolPatch = reader.ReadBasicElement<PatchShape>();
        return true;
      }
      if (reader.Name == _xml_element_ExclusionSymbolCustomPatch)
      {
        _exclusionSymbolCustomPatch = reader.ReadCIMElement<CIMLegendPatch>();
        return true;
      }
      if (reader.Name == _xml_element_VisualVariables)
      {
        // Reads the whole array in one call, so a VisualVariables element replaces any array held
        // before.
        _visualVariables = reader.ReadCIMArrayElement<CIMVisualVariable>();
        return true;
      }
      // Returning false tells the caller that no member here owns the element, and leaves that
      // element for the caller to handle.
      return false;
    }

    /// <summary>
    /// Write CIM XML elements.
    /// </summary>
    /// <param name="writer">The XML writer.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Inherited elements are written before this class's elements, which follow in a fixed order
      // that is not the binary order.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_NormalizationField, _normalizationField, false);
      writer.WriteElement(_xml_element_NormalizationTotal, _normalizationTotal, false);
      writer.WriteElement(_xml_element_NormalizationType, _normalizationType, false);
      writer.WriteElement(_xml_element_ExclusionClause, _exclusionClause, false);
      writer.WriteElement(_xml_element_ExclusionDescription, _exclusionDescription, false);
      writer.WriteElement(_xml_element_ExclusionLabel, _exclusionLabel, false);
      writer.WriteElement(_xml_element_ExclusionSymbol, _exclusionSymbol, false);
      writer.WriteElement(_xml_element_UseExclusionSymbol, _useExclusionSymbol, false);
      writer.WriteElement(_xml_element_ExclusionSymbolPatch, _exclusionSymbolPatch, false);
      writer.WriteElement(_xml_element_ExclusionSymbolCustomPatch, _exclusionSymbolCustomPatch, false);
      writer.WriteArrayElement(_xml_element_VisualVariables, _visualVariables, false);
    }

    #region XML element names
    /// <summary>
    /// Each constant serves as the XML element name for reading and writing and also as the
    /// property-change name, so renaming one changes both at once.
    /// </summary>
    private const string _xml_element_NormalizationField = "NormalizationField";
    private const string _xml_element_NormalizationTotal = "NormalizationTotal";
    private const string _xml_element_NormalizationType = "NormalizationType";
    private const string _xml_element_ExclusionClause = "ExclusionClause";
    private const string _xml_element_ExclusionDescription = "ExclusionDescription";
    private const string _xml_element_ExclusionLabel = "ExclusionLabel";
    private const string _xml_element_ExclusionSymbol = "ExclusionSymbol";
    private const string _xml_element_UseExclusionSymbol = "UseExclusionSymbol";
    private const string _xml_element_ExclusionSymbolPatch = "ExclusionSymbolPatch";
    private const string _xml_element_ExclusionSymbolCustomPatch = "ExclusionSymbolCustomPatch";
    private const string _xml_element_VisualVariables = "VisualVariables";
    #endregion

    /// <summary>
    /// These initializers are the values a new object holds, and it keeps them until a setter or
    /// one of the readers assigns a member.
    /// </summary>
    private string _normalizationField = null;
    private double _normalizationTotal = 0;
    /// <summary>
    /// Nothing is the starting normalization method, so the JSON writer emits "Nothing" for a
    /// renderer whose type was never set.
    /// </summary>
    private DataNormalizationMethod _normalizationType = DataNormalizationMethod.Nothing;
    private string _exclusionClause = null;
    private string _exclusionDescription = null;
    private string _exclusionLabel = null;
    private CIMSymbolReference _exclusionSymbol = null;
    private bool _useExclusionSymbol = true;
    private PatchShape _exclusionSymbolPatch = PatchShape.Default;
    private CIMLegendPatch _exclusionSymbolCustomPatch = null;
    private CIMVisualVariable[] _visualVariables = null;

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      // Inherited JSON properties are added to the same object before this class's properties.
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_normalizationField, _normalizationField, true);
      // The 0 passed here matches the field initializer for _normalizationTotal.
      jObject.AddValueProperty(_json_property_normalizationTotal, _normalizationTotal, 0, settings);
      // The enum is written as its member name on every call, whatever its value, so renaming an
      // enum member changes the JSON output.
      jObject[_json_property_normalizationType] = _normalizationType.ToString();
      jObject.AddValueProperty(_json_property_exclusionClause, _exclusionClause, true);
      jObject.AddValueProperty(_json_property_exclusionDescription, _exclusionDescription, true);
      jObject.AddValueProperty(_json_property_exclusionLabel, _exclusionLabel, true);
      jObject.AddCIMObjectProperty(_json_property_exclusionSymbol, _exclusionSymbol, settings);
      // The default passed here is true, the same as the initializer of _useExclusionSymbol,
      // unlike the false that the other boolean setting in this module passes.
      jObject.AddValueProperty(_json_property_useExclusionSymbol, _useExclusionSymbol, true, settings);
      jObject[_json_property_exclusionSymbolPatch] = _exclusionSymbolPatch.ToString();
      jObject.AddCIMObjectProperty(_json_property_exclusionSymbolCustomPatch, _exclusionSymbolCustomPatch, settings);
      // Only the array reference goes to the helper, which handles each CIMVisualVariable element.
      jObject.AddCIMObjectArrayProperty(_json_property_visualVariables, _visualVariables, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      // The base reads its own properties from the same JObject first, in the same order as
      // Serialize.
      base.Deserialize(jObject, settings);

      // Each field is passed by ref, so the helper writes into the field directly and no setter
      // runs and no change notification is raised.
      jObject.TrySetSimpleMember<string>(_json_property_normalizationField, ref _normalizationField);
      jObject.TrySetSimpleMember<double>(_json_property_normalizationTotal, ref _normalizationTotal);
      // Reads back the member name that Serialize wrote with ToString.
      jObject.TrySetEnumMember<DataNormalizationMethod>(_json_property_normalizationType, ref _normalizationType);
      jObject.TrySetSimpleMember<string>(_json_property_exclusionClause, ref _exclusionClause);
      jObject.TrySetSimpleMember<string>(_json_property_exclusionDescription, ref _exclusionDescription);
      jObject.TrySetSimpleMember<string>(_json_property_exclusionLabel, ref _exclusionLabel);
      jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_exclusionSymbol, ref _exclusionSymbol, settings);
      jObject.TrySetSimpleMember<bool>(_json_property_useExclusionSymbol, ref _useExclusionSymbol);
      jObject.TrySetEnumMember<PatchShape>(_json_property_exclusionSymbolPatch, ref _exclusionSymbolPatch);
      jObject.TrySetCIMObjectMember<CIMLegendPatch>(_json_property_exclusionSymbolCustomPatch, ref _exclusionSymbolCustomPatch, settings);
      jObject.TrySetCIMObjectArrayMember<CIMVisualVariable>(_json_property_visualVariables, ref _visualVariables, settings);
    }

    #region JSON property names

    /// <summary>
    /// These camel-case names are separate from the XML element constants, so adding a member means
    /// adding a name to both sets.
    /// </summary>
    private const string _json_property_normalizationField = "normalizationField";
    private const string _json_property_normalizationTotal = "normalizationTotal";
    private const string _json_property_normalizationType = "normalizationType";
    private const string _json_property_exclusionClause = "exclusionClause";
    private const string _json_property_exclusionDescription = "exclusionDescription";
    private const string _json_property_exclusionLabel = "exclusionLabel";
    private const string _json_property_exclusionSymbol = "exclusionSymbol";
    private const string _json_property_useExclusionSymbol = "useExclusionSymbol";
    private const string _json_property_exclusionSymbolPatch = "exclusionSymbolPatch";
    private const string _json_property_exclusionSymbolCustomPatch = "exclusionSymbolCustomPatch";
    private const string _json_property_visualVariables = "visualVariables";

    #endregion JSON property names

    /// <summary>
    /// Deserialize a CIM object from JSON.
    /// </summary>
    /// <param name="json">The JSON string.</param>
    /// <param name="settings">The serialization settings.</param>
    /// <returns>The CIM object.</returns>
    public static CIMClassBreaksRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // All parsing is left to JsonUtils, and settings may be null, which is the default here.
      return JsonUtils.FromJson<CIMClassBreaksRenderer>(json, settings);
    }

    /// <summary>
    /// Serialize a CIM object as JSON.
    /// </summary>
    /// <param name="settings">The serialization settings.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Ends in the internal Serialize(JObject, ...) override above, through JsonUtils.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a deep clone of this object.
    /// </summary>
    /// <returns>A new object which is a deep copy of this instance.</returns>
    public CIMClassBreaksRenderer Clone()
    {
      // The copy comes from ProJsonUtils, and the result is already typed as
      // CIMClassBreaksRenderer, so no cast is needed.
      return ProJsonUtils.Clone<CIMClassBreaksRenderer>(this);
    }

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // The base consumes the inherited part of the stream before any of this class's fields are
      // read.
      base.Deserialize(reader);

      // Binary order is exclusion members first, then normalization members, then visual
      // variables, which is not the XML or JSON order. It must mirror Serialize line for line,
      // because swapping two reads shifts every later value.
      _exclusionClause = reader.ReadString(Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _exclusionDescription = reader.ReadString(Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _exclusionLabel = reader.ReadString(Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // The as cast gives null instead of throwing when the object read is not a
      // CIMSymbolReference.
      _exclusionSymbol = reader.ReadCIMObject() as CIMSymbolReference;
      _useExclusionSymbol = reader.ReadVariantBool(true);
      // Enums are stored as their underlying Int32 values, so the numeric values of PatchShape
      // members are part of the binary format.
      _exclusionSymbolPatch = (PatchShape)reader.ReadInt32();
      _exclusionSymbolCustomPatch = reader.ReadCIMObject() as CIMLegendPatch;
      _normalizationField = reader.ReadString(Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _normalizationTotal = reader.ReadDouble();
      _normalizationType = (DataNormalizationMethod)reader.ReadInt32();
      // The helper assigns the array through ref, the same way as the JSON array reader.
      Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _visualVariables, reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // When writeCLSID is true, this type's GUID is written ahead of all of its data.
      if (writeCLSID)
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      // The base is called with false so that only the CLSID written above comes before the data.
      base.Serialize(writer, false);


      // The order here must stay the same as in Deserialize: exclusion strings, the symbol, the
      // flag, the patch, the custom patch, then the normalization members and the visual
      // variables.
      Internal.CIM.BinaryUtil.WriteString(_exclusionClause, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteString(_exclusionDescription, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteString(_exclusionLabel, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteCIMObject(_exclusionSymbol, writer);
      Internal.CIM.BinaryUtil.WriteVariantBool(_useExclusionSymbol, writer);
      // BinaryWriter.Write(int) puts out four little-endian bytes, which matches the ReadInt32 in
      // Deserialize.
      writer.Write((int)_exclusionSymbolPatch);
      Internal.CIM.BinaryUtil.WriteCIMObject(_exclusionSymbolCustomPatch, writer);
      Internal.CIM.BinaryUtil.WriteString(_normalizationField, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // BinaryWriter.Write(double) puts out eight bytes, which matches ReadDouble.
      writer.Write(_normalizationTotal);
      writer.Write((int)_normalizationType);
      Internal.CIM.BinaryUtil.WriteCIMObjectArray(_visualVariables, writer);
    }

    /// <summary>
    /// A fixed identifier for this type, built once when the type initializes and written by the
    /// binary Serialize when writeCLSID is true.
    /// </summary>
    internal static System.Guid CLSID { get; }
       = new System.Guid(418194912, (ushort)40912, (ushort)17315, (byte)176, (byte)207, (byte)57, (byte)148, (byte)45, (byte)98, (byte)247, (byte)26);
  }
}
