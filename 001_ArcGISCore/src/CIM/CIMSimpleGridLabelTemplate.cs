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
  /// A grid label built from one Dynamic Text formula and one symbol, on top of the fields of
  /// CIMGridLabelTemplate.
  /// </summary>
  public class CIMSimpleGridLabelTemplate : CIMGridLabelTemplate
  {
    #region Member Variables
    private const string _xml_element_DynamicStringTemplate = @"DynamicStringTemplate";
    private const string _xml_element_Symbol = @"Symbol";
    #endregion

    private const string _json_property_dynamicStringTemplate = @"dynamicStringTemplate";
    private const string _json_property_symbol = @"symbol";

    /// <summary>
    /// A Dynamic Text formula for the label string.
    /// </summary>
    /// <value>The dynamic string template.</value>
    public string DynamicStringTemplate
    {
      get
      {
        return _dynamicStringTemplate;
      }
      set
      {
        _dynamicStringTemplate = value;
        // The notification name is the XML element name, which matches the property name here.
        RaisePropertyChanged(_xml_element_DynamicStringTemplate);
      }
    }
    private string _dynamicStringTemplate = default(string);

    /// <summary>
    /// The symbol for the label.
    /// </summary>
    /// <value>The symbol.</value>
    public CIMSymbolReference Symbol
    {
      get
      {
        return _symbol;
      }
      set
      {
        _symbol = value;
        RaisePropertyChanged(_xml_element_Symbol);
      }
    }
    private CIMSymbolReference _symbol = default(CIMSymbolReference);

    // <summary>
    // Reads a CIM field off a CIM XML Reader.
    // </summary>
    // <param name="reader">The CIM XML reader.</param>
    // <returns>True if a CIM field was read.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element, and this class checks only its own
      // names.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_DynamicStringTemplate)
      {
        _dynamicStringTemplate = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Symbol)
      {
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

      // False tells the caller the element belongs to no known field.
      return false;
    }

    // <summary>
    // Writes the CIM field elements to a CIM XML Writer.
    // </summary>
    // <param name="writer">The CIM XML writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_DynamicStringTemplate, _dynamicStringTemplate);
      writer.WriteElement(_xml_element_Symbol, _symbol);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Unlike the object properties, this string call passes true and no settings; the flag's
      // meaning is set in AddValueProperty.
      jObject.AddValueProperty(_json_property_dynamicStringTemplate, _dynamicStringTemplate, true);
      jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // An absent property keeps the current value, null on a fresh object.
      jObject.TrySetSimpleMember(_json_property_dynamicStringTemplate, ref _dynamicStringTemplate);
      jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
    }

    // <summary>
    // Converts the JSON into a CIM object.
    // </summary>
    // <param name="json">The JSON.</param> 
    // <param name="settings">The JSON deserialization settings.</param>
    // <returns>The CIM object.</returns>
    public static new CIMSimpleGridLabelTemplate FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMSimpleGridLabelTemplate>(json, settings);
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
    public CIMSimpleGridLabelTemplate Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Binary type tag for this class; changing it breaks reading of data already written.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(2877803045u, 7530, 16640, 161, 231, 66, 27, 59, 224, 175, 41);
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // The template is read before the symbol, matching the write order in Serialize.
      _dynamicStringTemplate = BinaryUtil.ReadString(reader);
      // A stored object that is not a CIMSymbolReference ends up as null.
      _symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the top-level call writes the tag, so the base writes its fields without one.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteString(_dynamicStringTemplate, writer);
      BinaryUtil.WriteCIMObject(_symbol, writer);
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public CIMSimpleGridLabelTemplate()
    {
    }
  }
}
