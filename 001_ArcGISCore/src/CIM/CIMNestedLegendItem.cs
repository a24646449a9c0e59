/*
 * Holds the settings of a nested legend item (a line symbol and its length, an arrangement,
 * automatic layout, labelled ends, an outline symbol with a visibility flag, and patch alignment)
 * and moves them to and from XML, JSON and a binary stream. Each format runs the base class's
 * handling first and then this class's fields, so the inherited data always comes before these
 * fields. Property setters raise a change notification, but every reader assigns the backing
 * fields directly, so loading raises no notifications. Clone and the static FromJson both work
 * through the JSON path.
 */
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.Xml;
using System;
using System.IO;
using System.Xml.Schema;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A nested legend item
  /// </summary>
  public class CIMNestedLegendItem : CIMLegendItem
  {
    #region Constructors
    /// <summary>
    /// CIMNestedLegendItem constructor
    /// </summary>
    public CIMNestedLegendItem() {}

    #endregion
    #region XmlConstants
    private const string _xml_element_LineSymbol = "LineSymbol";
    private const string _xml_element_LineLength = "LineLength";
    private const string _xml_element_Arrangement = "Arrangement";
    private const string _xml_element_AutoLayout = "AutoLayout";
    private const string _xml_element_LabelEnds = "LabelEnds";
    private const string _xml_element_OutlineSymbol = "OutlineSymbol";
    private const string _xml_element_ShowOutlines = "ShowOutlines";
    private const string _xml_element_PatchAlignment = "PatchAlignment";
    #endregion
    #region JsonConstants
    private const string _json_property_lineSymbol = "lineSymbol";
    private const string _json_property_lineLength = "lineLength";
    private const string _json_property_arrangement = "arrangement";
    private const string _json_property_autoLayout = "autoLayout";
    private const string _json_property_labelEnds = "labelEnds";
    private const string _json_property_outlineSymbol = "outlineSymbol";
    private const string _json_property_showOutlines = "showOutlines";
    private const string _json_property_patchAlignment = "patchAlignment";
    #endregion
    /// <summary>
    /// These initializers are the values an item has until a reader or setter replaces them, and
    /// the JSON writer passes the same literals as its comparison defaults, so a change here should
    /// be matched there.
    /// </summary>
    private double _lineLength = 5;
    private bool _autoLayout = true;
    private HorizontalAlignment _patchAlignment = HorizontalAlignment.Center;
    ///<summary>Provides access to get/set the LineSymbol property</summary>
    public CIMSymbolReference LineSymbol
    {
      get { return _lineSymbol; }
      set
      {
        _lineSymbol = value;
        // The change notice carries the XML element name, which matches the property name, so
        // listeners see the public property name.
        RaisePropertyChanged(_xml_element_LineSymbol);
      }
    }
    private CIMSymbolReference _lineSymbol;
    ///<summary>Provides access to get/set the LineLength property</summary>
    public double LineLength
    {
      get { return _lineLength; }
      set
      {
        _lineLength = value;
        RaisePropertyChanged(_xml_element_LineLength);
      }
    }
    ///<summary>Provides access to get/set the Arrangement property</summary>
    public LegendItemArrangement Arrangement
    {
      get { return _arrangement; }
      set
      {
        _arrangement = value;
        RaisePropertyChanged(_xml_element_Arrangement);
      }
    }
    /// <summary>
    /// With no initializer this holds the enum's zero value until it is assigned.
    /// </summary>
    private LegendItemArrangement _arrangement;
    ///<summary>Provides access to get/set the AutoLayout property</summary>
    public bool AutoLayout
    {
      get { return _autoLayout; }
      set
      {
        _autoLayout = value;
        RaisePropertyChanged(_xml_element_AutoLayout);
      }
    }
    ///<summary>Provides access to get/set the LabelEnds property</summary>
    public bool LabelEnds
    {
      get { return _labelEnds; }
      set
      {
        _labelEnds = value;
        RaisePropertyChanged(_xml_element_LabelEnds);
      }
    }
    private bool _labelEnds;
    ///<summary>Provides access to get/set the OutlineSymbol property</summary>
    public CIMSymbolReference OutlineSymbol
    {
      get { return _outlineSymbol; }
      set
      {
        _outlineSymbol = value;
        RaisePropertyChanged(_xml_element_OutlineSymbol);
      }
    }
    private CIMSymbolReference _outlineSymbol;
    ///<summary>Provides access to get/set the ShowOutlines property</summary>
    public bool ShowOutlines
    {
      get { return _showOutlines; }
      set
      {
        _showOutlines = value;
        RaisePropertyChanged(_xml_element_ShowOutlines);
      }
    }
    private bool _showOutlines;
    ///<summary>Provides access to get/set the PatchAlignment property</summary>
    public HorizontalAlignment PatchAlignment
    {
      get { return _patchAlignment; }
      set
      {
        _patchAlignment = value;
        RaisePropertyChanged(_xml_element_PatchAlignment);
      }
    }
    #region Xml Methods

    /// <summary>
    /// Read an Xml element.
    /// </summary>
    /// <param name="reader">An Xml reader from which to read the element.</param>
    /// <returns>true if the element is read successfully, false otherwise.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at every element, so an element name it recognizes is
      // never handled by the checks below.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      // Each match reads the element's content into its backing field and returns true; the order
      // of these checks does not matter because the names are distinct.
      if (reader.Name == _xml_element_LineSymbol)
      {
        _lineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_LineLength)
      {
        _lineLength = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Arrangement)
      {
        _arrangement = reader.ReadBasicElement<LegendItemArrangement>();
        return true;
      }
      if (reader.Name == _xml_element_AutoLayout)
      {
        _autoLayout = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_LabelEnds)
      {
        _labelEnds = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_OutlineSymbol)
      {
        _outlineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_ShowOutlines)
      {
        _showOutlines = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_PatchAlignment)
      {
        _patchAlignment = reader.ReadBasicElement<HorizontalAlignment>();
        return true;
      }
      // False tells the caller that neither this class nor its base recognized the element, which
      // leaves the caller to decide how to handle it.
      return false;
    }

    /// <summary>
    /// Write all XML child elements.
    /// </summary>
    /// <param name="writer">The XML writer to which to write.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // The base elements are written first and then this class's eight elements in a fixed order.
      // The order differs from the binary layout, where Arrangement comes first.
      base.WriteXmlElements(writer);

      writer.WriteElement<CIMSymbolReference>(_xml_element_LineSymbol, _lineSymbol);
      writer.WriteElement<double>(_xml_element_LineLength, _lineLength);
      writer.WriteElement<LegendItemArrangement>(_xml_element_Arrangement, _arrangement);
      writer.WriteElement<bool>(_xml_element_AutoLayout, _autoLayout);
      writer.WriteElement<bool>(_xml_element_LabelEnds, _labelEnds);
      writer.WriteElement<CIMSymbolReference>(_xml_element_OutlineSymbol, _outlineSymbol);
      writer.WriteElement<bool>(_xml_element_ShowOutlines, _showOutlines);
      writer.WriteElement<HorizontalAlignment>(_xml_element_PatchAlignment, _patchAlignment);
    }
    #endregion
    #region Json
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_lineSymbol, _lineSymbol, settings);
      // The third argument is the default this class uses for the field: 5 for LineLength, true
      // for AutoLayout and false for the two flags. These must stay in step with the field
      // initializers above.
      jObject.AddValueProperty(_json_property_lineLength, _lineLength, 5, settings);
      // Arrangement and PatchAlignment are always written as the enum member name, whatever their
      // value, unlike the value properties above, which pass a default.
      jObject[_json_property_arrangement] = _arrangement.ToString();
      jObject.AddValueProperty(_json_property_autoLayout, _autoLayout, true, settings);
      jObject.AddValueProperty(_json_property_labelEnds, _labelEnds, false, settings);
      jObject.AddCIMObjectProperty(_json_property_outlineSymbol, _outlineSymbol, settings);
      jObject.AddValueProperty(_json_property_showOutlines, _showOutlines, false, settings);
      jObject[_json_property_patchAlignment] = _patchAlignment.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each helper receives the field by reference and assigns it in place. A field it does not
      // assign keeps its initializer value, for example LineLength stays 5.
      jObject.TrySetCIMObjectMember(_json_property_lineSymbol, ref _lineSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_lineLength, ref _lineLength);
      // The two enum fields go through TrySetEnumMember, which matches the way Serialize writes
      // them as enum names rather than numbers.
      jObject.TrySetEnumMember(_json_property_arrangement, ref _arrangement);
      jObject.TrySetSimpleMember(_json_property_autoLayout, ref _autoLayout);
      jObject.TrySetSimpleMember(_json_property_labelEnds, ref _labelEnds);
      jObject.TrySetCIMObjectMember(_json_property_outlineSymbol, ref _outlineSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_showOutlines, ref _showOutlines);
      jObject.TrySetEnumMember(_json_property_patchAlignment, ref _patchAlignment);
    }

    /// <summary>
    /// Create a CIMNestedLegendItem object from a json string.
    /// </summary>
    /// <param name="json">A JSON string representing the object to create.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>A newly-created CIMNestedLegendItem object.</returns>
    public static CIMNestedLegendItem FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Creation, field population and settings handling are all left to the shared generic
      // helper, which is given this type as the target.
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMNestedLegendItem>(json, settings);
    }

    /// <summary>
    /// The JSON string representation of this object.
    /// </summary>
    /// <param name="settings">Optional serialization settings.</param>
    /// <returns>A JSON string representing this object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // The shared helper produces the string, and this class's JSON Serialize override supplies
      // its own properties after the base ones.
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Make a copy of this object.
    /// </summary>
    /// <returns>A copy of this object.</returns>
    public CIMNestedLegendItem Clone() 
    {
      // The copy is made by the JSON-based helper, so only state that survives the JSON Serialize
      // and Deserialize pair carries over to the clone.
      return ProJsonUtils.Clone<CIMNestedLegendItem>(this);
    }
    #endregion

    #region Binary Methods
    /// <summary>
    /// Returns the class id.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(2900530583, 45571, 16482, 154, 45, 35, 99, 21, 159, 92, 170);

    /// <summary>
    /// Reads binary data.
    /// </summary>
    /// <param name="reader">The binary reader from which to read.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      // The read order below must mirror Serialize exactly. The stream has no field names, so a
      // reordering on either side shifts every later value.
      base.Deserialize(reader);

      // The Int32 is cast straight to the enum; a number that is not a defined member is still
      // stored as is, because C# does not check enum casts.
      _arrangement = (LegendItemArrangement)reader.ReadInt32();
      // The as cast yields null if the stored object is not a CIMSymbolReference, rather than
      // throwing.
      _lineSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _lineLength = reader.ReadDouble();
      // The three flags are read with the same helper and the same second argument, matching the
      // WriteVariantBool calls in Serialize.
      _autoLayout = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _labelEnds = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _outlineSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _showOutlines = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      // PatchAlignment is the last value this class reads, matching the final write in Serialize.
      _patchAlignment = (HorizontalAlignment)reader.ReadInt32();
    }

    /// <summary>
    /// Write binary data.
    /// </summary>
    /// <param name="writer">The binary writer to which to write.</param>
    /// <param name="writeCLSID">Whether or not to write the CLSID. True by default.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The class identifier is written only when the caller asks for it, so a reader can learn
      // the concrete type before the payload.
      if(writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      // Passing false stops the base class from writing its own identifier, so at most this
      // class's CLSID comes before the combined base and derived data.
      base.Serialize(writer, false);

      // The field order here is what Deserialize expects: arrangement, line symbol, line length,
      // three flags with the outline symbol between the second and third, then patch alignment.
      writer.Write((Int32)_arrangement);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_lineSymbol, writer);
      writer.Write(_lineLength);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_autoLayout, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_labelEnds, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_outlineSymbol, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_showOutlines, writer);
      // The enum is written as its underlying Int32, which is the width Deserialize reads back
      // before casting.
      writer.Write((Int32)_patchAlignment);
    }
    #endregion
  }
}
