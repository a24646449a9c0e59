using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Essential information about product based grid street index surround.
  /// </summary>
  /// <remarks> 
  /// <para>
  /// CIMMapProductGridStreetIndex contains the following information about the index surround grid layout columns and rows:
  ///   - AutoUpdate - whether to automatically update the column and row width and height to conform to the specified product specification setting.
  ///- ProductSpecification - the product specification type used to generate the surround feature footprint.
  ///- DrawToSpecification - whether to draw the footprint to match the product specification setting.
  ///  - GridReference - the details of how to format and/or convert the generated surround feature grid reference.
  /// </para>
  /// </remarks>

  /// <summary>
  /// CIM Product Grid Street Index
  /// </summary>
  public class CIMMapProductGridStreetIndex : CIMBaseStreetIndex
  {

    #region XML Constants

    private const string _xml_element_AutoUpdate = "AutoUpdate";
    private const string _xml_element_ProductSpecification = "ProductSpecification";
    private const string _xml_element_DrawToSpecification = "DrawToSpecification";
    private const string _xml_element_GridReference = "GridReference";

    #endregion

    #region JSON Constants

    private const string _json_property_autoUpdate = "autoUpdate";
    private const string _json_property_productSpecification = "productSpecification";
    private const string _json_property_drawToSpecification = "drawToSpecification";
    private const string _json_property_gridReference = "gridReference";

    #endregion

    #region Implementation
    private bool _autoUpdate;
    private MapProductSpecType _productSpecification = MapProductSpecType.Unset;
    private bool _drawToSpecification;
    private CIMMapProductGridReference _gridReference;

    /// <summary>
    /// Gets or sets the AutoUpdate.
    /// </summary>
    /// <value>The AutoUpdate.</value>
    public bool AutoUpdate
    {
      get { return _autoUpdate; }
      set
      {
        _autoUpdate = value;
        RaisePropertyChanged(_xml_element_AutoUpdate);
      }
    }

    /// <summary>
    /// Gets or sets the ProductSpecification.
    /// </summary>
    /// <value>The ProductSpecification.</value>
    public MapProductSpecType ProductSpecification
    {
      get { return _productSpecification; }
      set
      {
        _productSpecification = value;
        RaisePropertyChanged(_xml_element_ProductSpecification);
      }
    }

    /// <summary>
    /// Gets or sets the DrawToSpecification.
    /// </summary>
    /// <value>The DrawToSpecification.</value>
    public bool DrawToSpecification
    {
      get { return _drawToSpecification; }
      set
      {
        _drawToSpecification = value;
        RaisePropertyChanged(_xml_element_DrawToSpecification);
      }
    }

    /// <summary>
    /// Gets or sets the GridReference.
    /// </summary>
    /// <value>The GridReference.</value>
    public CIMMapProductGridReference GridReference
    {
      get { return _gridReference; }
      set
      {
        _gridReference = value;
        RaisePropertyChanged(_xml_element_GridReference);
      }
    }
    /// <summary>
    /// Read a CIM object from xml.
    /// </summary>
    /// <param name="reader"></param>
    /// <remarks>Don't call when moving to next ReadXmlProperty call</remarks>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base class elements are handled first; false signals an element this type does not know.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_AutoUpdate)
      {
        _autoUpdate = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ProductSpecification)
      {
        _productSpecification = reader.ReadBasicElement<MapProductSpecType>();
        return true;
      }

      if (reader.Name == _xml_element_DrawToSpecification)
      {
        _drawToSpecification = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_GridReference)
      {
        // The grid reference is read as a nested CIM element, delegating its children to
        // CIMMapProductGridReference.
        _gridReference = reader.ReadCIMElement<CIMMapProductGridReference>();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Write the CIM object to xml
    /// </summary>
    /// <param name="writer"></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<bool>(_xml_element_AutoUpdate, _autoUpdate);
      writer.WriteElement<MapProductSpecType>(_xml_element_ProductSpecification, _productSpecification);
      writer.WriteElement<bool>(_xml_element_DrawToSpecification, _drawToSpecification);
      writer.WriteElement<CIMMapProductGridReference>(_xml_element_GridReference, _gridReference);
    }

    #region Json
    /// <summary>
    /// Serialize to JSON
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_autoUpdate, _autoUpdate, false, settings);
      // The specification is always emitted by name, including Unset, while the bool flags may be
      // omitted when at their false default.
      jObject[_json_property_productSpecification] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_productSpecification);
      jObject.AddValueProperty(_json_property_drawToSpecification, _drawToSpecification, false, settings);
      jObject.AddCIMObjectProperty(_json_property_gridReference, _gridReference, settings);
    }
    
    /// <summary>
    /// Deserialize from JSON
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_autoUpdate, ref _autoUpdate);
      // Without productSpecification in the JSON the value stays at its initial Unset.
      jObject.TrySetEnumMember(_json_property_productSpecification, ref _productSpecification);
      jObject.TrySetSimpleMember(_json_property_drawToSpecification, ref _drawToSpecification);
      // A missing gridReference keeps the existing reference; on a new instance that is null.
      jObject.TrySetCIMObjectMember(_json_property_gridReference, ref _gridReference, settings);
    }

    /// <summary>
    /// Create a new instance from JSON
    /// </summary>
    /// <param name="json">A JSON string that must have all properties as defined by the type. Value properties/fields may be omitted in which case default values are used and nested CIMObjects may not be omitted.</param>
    /// <param name="settings">Optional settings (for URI resolution) - only applies when making a new instance of the max instance type</param>
    public static CIMMapProductGridStreetIndex FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMMapProductGridStreetIndex>(settings);
    }

    /// <summary>
    /// Serialize to JSON
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a copy
    /// </summary>
    /// <remarks>Also see <seealso cref="Clone"/></remarks>
    public CIMMapProductGridStreetIndex Clone()
    {
      return ProJsonUtils.Clone<CIMMapProductGridStreetIndex>(this);
    }

    #endregion Json
    #endregion Serialization

    #region Binary

    /// <summary>
    /// The binary type tag for this class; existing binary data relies on it not changing.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(626464020u, 48060, 16433, 130, 250, 34, 160, 53, 125, 135, 63);
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Deserialize(BinaryReader reader)
    {
      // The binary order is grid reference, AutoUpdate, specification, DrawToSpecification, and
      // must mirror Serialize. This order differs from the XML and JSON order.
      base.Deserialize(reader);
      // Any other stored object type results in a null reference through the "as" cast.
      _gridReference = BinaryUtil.ReadCIMObject(reader) as CIMMapProductGridReference;
      _autoUpdate = BinaryUtil.ReadVariantBool(reader);
      // The stored Int32 is cast without validation.
      _productSpecification = (MapProductSpecType)reader.ReadInt32();
      _drawToSpecification = BinaryUtil.ReadVariantBool(reader);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the top-level call writes the CLSID; nested base calls pass false.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_gridReference, writer);
      BinaryUtil.WriteVariantBool(_autoUpdate, writer);
      // Written as a 4-byte integer that Deserialize reads back with ReadInt32.
      writer.Write(Convert.ToInt32(_productSpecification));
      BinaryUtil.WriteVariantBool(_drawToSpecification, writer);
    }
    #endregion Binary
  }
}
