using System;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A scale bar drawn as a line; adds a line symbol and a stepped flag to the fields of
  /// CIMScaleBar, and keeps the same field order in XML, JSON and binary.
  /// </summary>
  public class CIMScaleLine : CIMScaleBar
  {
    #region Member Variables
    private const string _xml_element_LineSymbol = @"LineSymbol";
    private const string _xml_element_Stepped = @"Stepped";
    #endregion

    private const string _json_property_lineSymbol = @"lineSymbol";
    private const string _json_property_stepped = @"stepped";

    /// <summary>
    /// The scaleline line symbol.
    /// </summary>
    /// <value>The line symbol.</value>
    public CIMSymbolReference LineSymbol
    {
      get
      {
        return _lineSymbol;
      }
      set
      {
        _lineSymbol = value;
        // The change notification carries the XML element name, so listeners see the element name
        // rather than the property name.
        RaisePropertyChanged(_xml_element_LineSymbol);
      }
    }
    private CIMSymbolReference _lineSymbol = default(CIMSymbolReference);

    /// <summary>
    /// Indicates stepped scaleline.
    /// </summary>
    /// <value><c>true</c> if stepped; otherwise, <c>false</c>.</value>
    public bool Stepped
    {
      get
      {
        return _stepped;
      }
      set
      {
        _stepped = value;
        RaisePropertyChanged(_xml_element_Stepped);
      }
    }
    private bool _stepped = default(bool);

    // <summary>
    // Reads a CIM field off a CIM XML Reader.
    // </summary>
    // <param name="reader">The CIM XML reader.</param>
    // <returns>True if a CIM field was read.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base fields are tried first; an element name reused here would never reach this class's
      // branch.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_LineSymbol)
      {
        _lineSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      if (reader.Name == _xml_element_Stepped)
      {
        _stepped = reader.ReadBasicElement<Boolean>();
        return true;
      }

      // Returning false leaves an unknown element for the caller to handle.
      return false;
    }

    // <summary>
    // Writes the CIM field elements to a CIM XML Writer.
    // </summary>
    // <param name="writer">The CIM XML writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_LineSymbol, _lineSymbol);
      writer.WriteElement(_xml_element_Stepped, _stepped);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_lineSymbol, _lineSymbol, settings);
      // False is passed as the default value, so the JSON property may be left out when the line
      // is not stepped.
      jObject.AddValueProperty(_json_property_stepped, _stepped, false, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_lineSymbol, ref _lineSymbol, settings);
      // A missing property leaves the field at its current value, false on a fresh object.
      jObject.TrySetSimpleMember(_json_property_stepped, ref _stepped);
    }

    // <summary>
    // Converts the JSON into a CIM object.
    // </summary>
    // <param name="json">The JSON.</param> 
    // <param name="settings">The JSON deserialization settings.</param>
    // <returns>The CIM object.</returns>
    public static new CIMScaleLine FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMScaleLine>(json, settings);
    }

    // <summary>
    // Converts the CIM object into a JSON representation.
    // </summary>
    // <param name="settings">The JSON serialization settings.</param>
    //  <returns>JSON for the object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clones CIM object with a deep copy, at any level, of reference types.
    /// </summary>
    //  <returns>A copy of the object.</returns>
    public CIMScaleLine Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Type tag written ahead of the binary fields; it must stay fixed or saved binary data will
    /// not map back to this class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1349731034u, 46382, 18304, 160, 73, 4, 59, 44, 101, 46, 239);
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // An object of any other type comes back as null here, not as an error.
      _lineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _stepped = BinaryUtil.ReadVariantBool(reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the tag; the base is called with false so one object gets
      // one tag.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      // The binary format has no names, so the writes must stay in the same order as the reads in
      // Deserialize.
      BinaryUtil.WriteCIMObject(_lineSymbol, writer);
      BinaryUtil.WriteVariantBool(_stepped, writer);
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public CIMScaleLine()
    {
    }
  }
}
