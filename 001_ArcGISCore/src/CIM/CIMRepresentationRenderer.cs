using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Representation renderer.
  /// </summary>
  public class CIMRepresentationRenderer : CIMRenderer
  {
    #region Private members

    /// <summary>
    /// Each XML element name doubles as the property-changed name raised by the matching setter.
    /// </summary>
    private const string _xml_element_DrawInvalidRule = "DrawInvalidRule";
    private const string _xml_element_DrawInvisibleRepresentation = "DrawInvisibleRepresentation";
    private const string _xml_element_InvalidRuleColor = "InvalidRuleColor";
    private const string _xml_element_InvisibleRepresentationColor = "InvisibleRepresentationColor";
    private const string _xml_element_RepresentationClassName = "RepresentationClassName";
    private const string _xml_element_RuleLegendVisibility = "RuleLegendVisibility";
    private const string _xml_element_SymbolLayerNameMapping = "SymbolLayerNameMapping";
    /// <summary>
    /// JSON keys are camel-cased apart from the XML names, so the two formats must be renamed
    /// together.
    /// </summary>
    private const string _json_property_drawInvalidRule = "drawInvalidRule";
    private const string _json_property_drawInvisibleRepresentation = "drawInvisibleRepresentation";
    private const string _json_property_invalidRuleColor = "invalidRuleColor";
    private const string _json_property_invisibleRepresentationColor = "invisibleRepresentationColor";
    private const string _json_property_representationClassName = "representationClassName";
    private const string _json_property_ruleLegendVisibility = "ruleLegendVisibility";
    private const string _json_property_symbolLayerNameMapping = "symbolLayerNameMapping";
    /// <summary>
    /// Apart from the DrawInvalidRule flag declared next to its property, these fields start at
    /// their type defaults: false, null or empty.
    /// </summary>
    private bool _drawInvisibleRepresentation;
    private CIMColor _invalidRuleColor;
    private CIMColor _invisibleRepresentationColor;
    private string _representationClassName;
    /// <summary>
    /// A null or empty array means every rule is shown in the legend.
    /// </summary>
    private int[] _ruleLegendVisibility;
    private CIMRuleSymbolLayerNames[] _symbolLayerNameMapping;
    #endregion

    #region Constructors

    /// <summary>
    /// DrawInvalidRule starts true; every other member starts at its type default.
    /// </summary>
    public CIMRepresentationRenderer()
    {
    }

    #endregion

    #region Public properties
    ///<summary>
    ///Flag determines whether to show representations when validation rule evaluates to false. Default = true (show invalid representations)
    ///</summary>
    ///<remarks>
    /// Only applicable for feature classes containing representations.
    ///</remarks>
    public bool DrawInvalidRule
    {
      // A false value hides representations whose validation rule fails.
      get { return _drawInvalidRule; }
      set
      {
        // The value is assigned even when unchanged, so every set raises a change notification.
        _drawInvalidRule = value;
        RaisePropertyChanged(_xml_element_DrawInvalidRule);
      }
    }
    /// <summary>
    /// Defaults to true, and this must match the default passed to AddValueProperty in the JSON
    /// serializer.
    /// </summary>
    private bool _drawInvalidRule = true;

    ///<summary>
    ///Flag determines whether to draw representations assigned a Supress symbol
    ///</summary>
    ///<remarks>
    /// Only applicable for feature classes containing representations.
    ///</remarks>
    public bool DrawInvisibleRepresentation
    {
      // A false value skips representations assigned the suppress symbol.
      get { return _drawInvisibleRepresentation; }
      set
      {
        // The value is assigned even when unchanged, so every set raises a change notification.
        _drawInvisibleRepresentation = value;
        RaisePropertyChanged(_xml_element_DrawInvisibleRepresentation);
      }
    }

    ///<summary>
    ///Color applied to representations evaluated with invalid rules
    ///</summary>
    ///<remarks>
    /// Only applicable for feature classes containing representations.
    ///</remarks>
    public CIMColor InvalidRuleColor
    {
      // May be null when no color has been set or loaded.
      get { return _invalidRuleColor; }
      set
      {
        // The reference is stored, not copied, so later edits to the color object are not reported
        // here.
        _invalidRuleColor = value;
        RaisePropertyChanged(_xml_element_InvalidRuleColor);
      }
    }

    ///<summary>
    ///Color applied to representations assigned a Supress symbol
    ///</summary>
    ///<remarks>
    /// Only applicable for feature classes containing representations.
    ///</remarks>
    public CIMColor InvisibleRepresentationColor
    {
      // May be null when no color has been set or loaded.
      get { return _invisibleRepresentationColor; }
      set
      {
        // The reference is stored, not copied, so later edits to the color object are not reported
        // here.
        _invisibleRepresentationColor = value;
        RaisePropertyChanged(_xml_element_InvisibleRepresentationColor);
      }
    }

    ///<summary>
    ///Name of the representation class to render.
    ///</summary>
    ///<remarks>
    /// Only applicable for feature classes containing representations.
    ///</remarks>
    public string RepresentationClassName
    {
      // May be null; the string is stored as given without checking.
      get { return _representationClassName; }
      set
      {
        // The value is assigned even when unchanged, so every set raises a change notification.
        _representationClassName = value;
        RaisePropertyChanged(_xml_element_RepresentationClassName);
      }
    }

    ///<summary>
    ///Ids of representation rules evaluating to <see langword="true"/> to be displayed in the legend.
    ///</summary>
    ///<remarks>
    ///Enable or disable this option to control which rules should be exposed and visualised in the renderers legend.<br/>
    ///An empty list is equivalent to all rules being visible in the legend. Only the rules in this list that evaluates to <see langword="true"/> for a representation are shown in the legend.<br/>
    /// Only applicable for feature classes containing representations.
    ///</remarks>
    public int[] RuleLegendVisibility
    {
      // The array is returned directly, so editing its elements raises no change notification.
      get { return _ruleLegendVisibility; }
      set
      {
        // The array is stored, not copied; only replacing the whole array notifies listeners.
        _ruleLegendVisibility = value;
        RaisePropertyChanged(_xml_element_RuleLegendVisibility);
      }
    }

    ///<summary>
    ///Maps secondary and tertiary symbol layers to representation rules
    ///</summary>
    ///<remarks>
    /// Only applicable for feature classes containing representations.
    ///</remarks>
    public CIMRuleSymbolLayerNames[] SymbolLayerNameMapping
    {
      // The array is returned directly, so editing its elements raises no change notification.
      get { return _symbolLayerNameMapping; }
      set
      {
        // The array is stored, not copied; only replacing the whole array notifies listeners.
        _symbolLayerNameMapping = value;
        RaisePropertyChanged(_xml_element_SymbolLayerNameMapping);
      }
    }
    #endregion

    #region IXmlIO implementation

    /// <summary>
    /// XmlReader extension method. Nested CIM Classes need to override the method if they contain
    /// Properties.
    /// </summary>
    /// <param name="reader">The XmlReader object.</param>
    /// <returns>bool. False if the reader is not at the right position to read the CIM Class,
    /// true otherwise.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // check the base class
      if (base.ReadXmlElement(reader))
        return true;

      // read all our xml properties
      if (reader.Name == _xml_element_DrawInvalidRule)
      {
        // Reading writes fields directly, so loading XML raises no change notifications.
        _drawInvalidRule = reader.ReadBasicElement<bool>();
        return true;
      }

      // Each matched element returns true at once, so element order in the XML does not matter.
      if (reader.Name == _xml_element_DrawInvisibleRepresentation)
      {
        _drawInvisibleRepresentation = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_InvalidRuleColor)
      {
        // Colors are read as nested CIM objects rather than as basic values.
        _invalidRuleColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      if (reader.Name == _xml_element_InvisibleRepresentationColor)
      {
        _invisibleRepresentationColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      if (reader.Name == _xml_element_RepresentationClassName)
      {
        _representationClassName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_RuleLegendVisibility)
      {
        // Simple integer arrays use a different reader from the CIM object arrays below.
        _ruleLegendVisibility = reader.ReadCIMSimpleArrayElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_SymbolLayerNameMapping)
      {
        _symbolLayerNameMapping = reader.ReadCIMArrayElement<CIMRuleSymbolLayerNames>();
        return true;
      }

      // False hands any unknown element back to the caller.
      return false;
    }

    /// <summary>
    /// XmlWriter extension method. Nested CIM Classes need to override the method if they contain
    /// Properties.
    /// </summary>
    /// <param name="writer">The XmlWriter object</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // xml all our base class properties
      base.WriteXmlElements(writer);

      // xml all our class properties       
      writer.WriteElement<bool>(_xml_element_DrawInvalidRule, _drawInvalidRule);
      // Write order here sets the XML element order; the reader accepts any order.
      writer.WriteElement<bool>(_xml_element_DrawInvisibleRepresentation, _drawInvisibleRepresentation);
      writer.WriteElement<CIMColor>(_xml_element_InvalidRuleColor, _invalidRuleColor);
      writer.WriteElement<CIMColor>(_xml_element_InvisibleRepresentationColor, _invisibleRepresentationColor);
      writer.WriteElement<string>(_xml_element_RepresentationClassName, _representationClassName);
      writer.WriteArrayElement<int>(_xml_element_RuleLegendVisibility, _ruleLegendVisibility);
      writer.WriteArrayElement<CIMRuleSymbolLayerNames>(_xml_element_SymbolLayerNameMapping, _symbolLayerNameMapping);
    }

    #endregion

    #region IJSonIO implementation

    /// <summary>
    /// Json Serialization. Nested CIM Classes need to override the method if they contain
    /// Properties and their values must be stored as compatible CIM JSON.
    /// </summary>
    /// <param name="jObject">The JSON object representing the class</param>
    /// <param name="settings">The serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // serialize our base class properties
      base.Serialize(jObject, settings);

      // serialize our class properties
      jObject.AddValueProperty(_json_property_drawInvalidRule, _drawInvalidRule, true, settings);
      // The third argument is the default for the flag, matching the false start value of its
      // field.
      jObject.AddValueProperty(_json_property_drawInvisibleRepresentation, _drawInvisibleRepresentation, false, settings);
      // Colors go through the CIM object writer, which may omit a null color.
      jObject.AddCIMObjectProperty(_json_property_invalidRuleColor, _invalidRuleColor, settings);
      jObject.AddCIMObjectProperty(_json_property_invisibleRepresentationColor, _invisibleRepresentationColor, settings);
      // This string call passes no settings, unlike the boolean calls above.
      jObject.AddValueProperty(_json_property_representationClassName, _representationClassName, true);
      jObject.AddSimpleArrayProperty(_json_property_ruleLegendVisibility, _ruleLegendVisibility);
      jObject.AddCIMObjectArrayProperty(_json_property_symbolLayerNameMapping, _symbolLayerNameMapping, settings);
    }

    /// <summary>
    /// Json Deserialization. Nested CIM Classes need to override the method if they contain
    /// Properties.
    /// </summary>
    /// <param name="jObject">The JSON object representing the class</param>
    /// <param name="settings">The deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // deserialize our base class
      base.Deserialize(jObject, settings);

      // deserialize our properties
      jObject.TrySetSimpleMember(_json_property_drawInvalidRule, ref _drawInvalidRule);
      // A missing key leaves the current value in place, so the constructor defaults stay in
      // force.
      jObject.TrySetSimpleMember(_json_property_drawInvisibleRepresentation, ref _drawInvisibleRepresentation);
      // The colors are assigned directly from the lookup, so a missing key may replace an existing
      // color.
      _invalidRuleColor = jObject.TryGetCIMColorMember(_json_property_invalidRuleColor, settings);
      _invisibleRepresentationColor = jObject.TryGetCIMColorMember(_json_property_invisibleRepresentationColor, settings);
      // Missing keys keep the current value because the field is passed by reference.
      jObject.TrySetSimpleMember(_json_property_representationClassName, ref _representationClassName);
      jObject.TrySetSimpleArrayMember(_json_property_ruleLegendVisibility, ref _ruleLegendVisibility);
      jObject.TrySetCIMObjectArrayMember(_json_property_symbolLayerNameMapping, ref _symbolLayerNameMapping, settings);
    }

    /// <summary>
    /// Converts a JSON string into an instance of the CIMRepresentationRenderer type.
    /// </summary>
    /// <param name="json">The JSON string to convert.&#160; May not be <b>null</b> and must contain
    /// valid JSON for the type.
    /// </param>
    /// <param name="settings">Optional deserialization settings</param>
    /// <returns>An instance of the type. <b>Null</b> is never returned.</returns>
    public static new CIMRepresentationRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // The type argument fixes the concrete type created, so the result is always this class and
      // never a subclass.
      return JsonUtils.FromJson<CIMRepresentationRenderer>(json, settings);
    }

    /// <summary>
    /// Converts to this instance to it's JSON representation.
    /// </summary>
    /// <param name="settings">Optional serialization settings</param>
    /// <returns>A JSON representation of this instance</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Serialization runs through the virtual JSON overrides, so a subclass's extra members are
      // included.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Copies an object of the CIMRepresentationRenderer type by value through JSON serialization and deserialization.
    /// </summary>
    /// <returns>A true copy of the object.</returns>
    public new CIMRepresentationRenderer Clone()
    {
      // The copy is a JSON round trip, so members the JSON overrides skip are lost in the clone.
      return ProJsonUtils.Clone<CIMRepresentationRenderer>(this);
    }
    #endregion

    #region IBinaryIO implementation

    /// <summary>
    /// Binary deserialization for this instance.
    /// </summary>
    /// <param name="reader"></param>
    internal override void Deserialize(BinaryReader reader)
    {
      // deserialize the base class
      base.Deserialize(reader);

      // deserialize our class
      _drawInvalidRule = BinaryUtil.ReadVariantBool(reader, true);
      // The binary layout has no field names, so these reads must stay in exactly the order
      // Serialize writes.
      _drawInvisibleRepresentation = BinaryUtil.ReadVariantBool(reader, true);
      // The cast yields null when the stored object is not a color instead of throwing.
      _invalidRuleColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _invisibleRepresentationColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      // The size type must match the one Serialize uses, or later fields go out of alignment.
      _representationClassName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _ruleLegendVisibility = BinaryUtil.ReadIntArray(reader);
      // The array is filled by reference instead of being returned.
      BinaryUtil.ReadCIMObjectArray<CIMRuleSymbolLayerNames>(ref _symbolLayerNameMapping, reader);
    }

    /// <summary>
    /// Binary serialization for this instance.
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="writeCLSID">(Optional) Indicates if the CLSID is to be written.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the class id; the base call below passes false so the id is
      // never written twice.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // write our base class
      base.Serialize(writer, false); 

      // write our class
      BinaryUtil.WriteVariantBool(_drawInvalidRule, writer);
      // Changing the write order or adding a field breaks existing binary data unless Deserialize
      // changes with it.
      BinaryUtil.WriteVariantBool(_drawInvisibleRepresentation, writer);
      BinaryUtil.WriteCIMObject(_invalidRuleColor, writer);
      BinaryUtil.WriteCIMObject(_invisibleRepresentationColor, writer);
      // The string is written with a character count as its length prefix, matching the read.
      BinaryUtil.WriteString(_representationClassName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteSimpleArray(_ruleLegendVisibility, writer);
      // The symbol layer mapping must stay last to mirror Deserialize.
      BinaryUtil.WriteCIMObjectArray<CIMRuleSymbolLayerNames>(_symbolLayerNameMapping, writer);
    }
    #endregion

    /// <summary>
    ///  Class Constant. All CIM Serializable Classes have one. 
    /// </summary>
    new internal static readonly Guid CLSID = new Guid("A1F0A9EB-C4D3-494F-89EF-DEB2FDF68201");
  }

}
