/*
 * Carries a custom grid's label settings through three forms (XML elements, a JSON object and a
 * binary stream) and makes copies through ProJsonUtils.Clone. In each form the base grid label
 * template's members are handled first, then this class's three members: the label expression, the
 * symbol and the edge angles. The binary form has no names in it, so its reader and writer must
 * keep the same order. The property setters raise change notifications keyed by the XML element
 * names, so those constants also serve as the property-change keys.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The labels of a custom grid's lines: an expression that gives each label's text, the symbol
  /// they are drawn with, and the angles of the labels on each edge of the grid (one a selected
  /// edge, in the edges' order; none for one angle everywhere, the symbol's).
  /// </summary>
  public class CIMCustomGridLabelTemplate : CIMGridLabelTemplate
  {
    private const string _xml_element_LabelExpressionInfo = "LabelExpressionInfo";
    private const string _xml_element_Symbol = "Symbol";
    private const string _xml_element_EdgeLabelAngles = "EdgeLabelAngles";
    private const string _json_property_labelExpressionInfo = "labelExpressionInfo";
    private const string _json_property_symbol = "symbol";
    private const string _json_property_edgeLabelAngles = "edgeLabelAngles";

    private CIMExpressionInfo _labelExpressionInfo;
    private CIMSymbolReference _symbol;
    private double[] _edgeLabelAngles;

    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMCustomGridLabelTemplate");

    /// <summary>The expression whose value is each label's text.</summary>
    public CIMExpressionInfo LabelExpressionInfo
    {
      get => _labelExpressionInfo;
      set
      {
        _labelExpressionInfo = value;
        RaisePropertyChanged(_xml_element_LabelExpressionInfo);
      }
    }

    /// <summary>The symbol of the labels.</summary>
    public CIMSymbolReference Symbol
    {
      get => _symbol;
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }

    /// <summary>The angles of the labels on each edge, in degrees.</summary>
    public double[] EdgeLabelAngles
    {
      get => _edgeLabelAngles;
      set
      {
        _edgeLabelAngles = value;
        RaisePropertyChanged(_xml_element_EdgeLabelAngles);
      }
    }

    #region Protected members

    /// <summary>
    /// The base class gets the first chance at each element. Only names it does not take reach this
    /// class's three tests, and false tells the caller that neither level knows the element.
    /// Matching is by name, so the elements may come in any order, and an element seen twice keeps
    /// the last value read.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_LabelExpressionInfo) { _labelExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>(); return true; }
      if (reader.Name == _xml_element_Symbol) { _symbol = reader.ReadCIMElement<CIMSymbolReference>(); return true; }
      if (reader.Name == _xml_element_EdgeLabelAngles) { _edgeLabelAngles = reader.ReadCIMSimpleArrayElement<double>(); return true; }
      return false;
    }

    /// <summary>
    /// The base elements are written before this class's three. The reader matches by name, so this
    /// order only shapes the output.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_LabelExpressionInfo, _labelExpressionInfo, false);
      writer.WriteElement(_xml_element_Symbol, _symbol, false);
      writer.WriteArrayElement(_xml_element_EdgeLabelAngles, _edgeLabelAngles, false);
    }

    #endregion

    #region Methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // The base members share this JObject, so this class's property names must not clash with
      // theirs.
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_labelExpressionInfo, _labelExpressionInfo, settings);
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
      jObject.AddSimpleArrayProperty(_json_property_edgeLabelAngles, _edgeLabelAngles);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_labelExpressionInfo, ref _labelExpressionInfo, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_symbol, ref _symbol, settings);
      JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_edgeLabelAngles, ref _edgeLabelAngles);
    }

    public static CIMCustomGridLabelTemplate FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMCustomGridLabelTemplate>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMCustomGridLabelTemplate Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Reads in the order Serialize(BinaryWriter) writes: the base part, then the expression, the
    /// symbol and the angle array. The as casts leave a field null when the stored object is of
    /// some other type, instead of throwing.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _labelExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _edgeLabelAngles = BinaryUtil.ReadDoubleArray(reader);
    }

    /// <summary>
    /// The class id goes first, and only when the caller asks for it. The base is then passed
    /// false, so the stream starts with this class's id and not the base's. The three members
    /// follow in the order Deserialize(BinaryReader) reads them back.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_labelExpressionInfo, writer);
      BinaryUtil.WriteCIMObject(_symbol, writer);
      BinaryUtil.WriteSimpleArray(_edgeLabelAngles, writer);
    }

    #endregion Methods
  }
}
