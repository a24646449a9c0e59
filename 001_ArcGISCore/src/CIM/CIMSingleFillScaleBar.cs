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
  /// A scale bar drawn with one fill symbol; its only field beyond CIMScaleBar is FillSymbol.
  /// </summary>
  public class CIMSingleFillScaleBar : CIMScaleBar
  {
    #region Member Variables
    private const string _xml_element_FillSymbol = @"FillSymbol";
    #endregion

    private const string _json_property_fillSymbol = @"fillSymbol";

    /// <summary>
    /// The line symbol.
    /// </summary>
    /// <value>The fill symbol.</value>
    public CIMSymbolReference FillSymbol
    {
      get
      {
        return _fillSymbol;
      }
      set
      {
        _fillSymbol = value;
        // The event name is the XML element name, FillSymbol.
        RaisePropertyChanged(_xml_element_FillSymbol);
      }
    }
    private CIMSymbolReference _fillSymbol = default(CIMSymbolReference);

    // <summary>
    // Reads a CIM field off a CIM XML Reader.
    // </summary>
    // <param name="reader">The CIM XML reader.</param>
    // <returns>True if a CIM field was read.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base fields are matched first; a false result from both lets the caller handle the
      // element.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_FillSymbol)
      {
        _fillSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      return false;
    }

    // <summary>
    // Writes the CIM field elements to a CIM XML Writer.
    // </summary>
    // <param name="writer">The CIM XML writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_FillSymbol, _fillSymbol);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The fill symbol comes after all base properties, following the base-first pattern of every
      // format here.
      jObject.AddCIMObjectProperty(_json_property_fillSymbol, _fillSymbol, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_fillSymbol, ref _fillSymbol, settings);
    }

    // <summary>
    // Converts the JSON into a CIM object.
    // </summary>
    // <param name="json">The JSON.</param> 
    // <param name="settings">The JSON deserialization settings.</param>
    // <returns>The CIM object.</returns>
    public static new CIMSingleFillScaleBar FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSingleFillScaleBar>(json, settings);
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
    public CIMSingleFillScaleBar Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Binary type tag identifying this class in stored data; it must not change.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(4154302391u, 29152, 18947, 151, 91, 30, 6, 159, 101, 169, 155);
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // The result is null if the stored object is missing or not a CIMSymbolReference.
      _fillSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // With writeCLSID false the tag is left out, as done for the base call below.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_fillSymbol, writer);
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public CIMSingleFillScaleBar()
    {
    }
  }
}
