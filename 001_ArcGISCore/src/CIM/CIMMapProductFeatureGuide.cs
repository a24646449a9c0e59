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
  /// Essential information about product feature guide (PFG) surround.
  /// </summary>
  /// <remarks> 
  /// <para>
  /// CIMMapProductFeatureGuide contains the following information about the guide surround feature footprint:
  ///  - AutoUpdate - whether to automatically update the feature footprint to conform to the specified product specification setting.
  ///  - ProductSpecification - the product specification type used to generate the feature footprint.
  ///  - DrawToSpecification - whether to draw the footprint to match the product specification setting.
  ///  - GridReference - the details of how to format and/or convert the generated footprint feature grid reference.
  ///  - IDNumberFieldName - the field name used to store the guide and its individual features unique identifier.
  ///  - CategoryCodeFieldName - the field name used to store the guide and its features category code.
  /// </para>
  /// </remarks>

  /// <summary>
  /// CIM Product Feature Guide
  /// </summary>
  public class CIMMapProductFeatureGuide : CIMBaseStreetIndex
  {

    #region XML Constants

    private const string _xml_element_AutoUpdate = "AutoUpdate";
    private const string _xml_element_ProductSpecification = "ProductSpecification";
    private const string _xml_element_DrawToSpecification = "DrawToSpecification";
    private const string _xml_element_GridReference = "GridReference";
    private const string _xml_element_IDNumberFieldName = "IDNumberFieldName";
    private const string _xml_element_CategoryCodeFieldName = "CategoryCodeFieldName";

    #endregion

    #region JSON Constants

    private const string _json_property_autoUpdate = "autoUpdate";
    private const string _json_property_productSpecification = "productSpecification";
    private const string _json_property_drawToSpecification = "drawToSpecification";
    private const string _json_property_gridReference = "gridReference";
    private const string _json_property_iDNumberFieldName = "iDNumberFieldName";
    private const string _json_property_categoryCodeFieldName = "categoryCodeFieldName";

    #endregion

    #region Implementation
    private bool _autoUpdate;
    private MapProductSpecType _productSpecification = MapProductSpecType.Unset;
    private bool _drawToSpecification;
    private CIMMapProductGridReference _gridReference;
    private string _iDNumberFieldName;
    private string _categoryCodeFieldName;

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
    /// Gets or sets the IDNumberFieldName.
    /// </summary>
    /// <value>The IDNumberFieldName.</value>
    public string IDNumberFieldName
    {
      get { return _iDNumberFieldName; }
      set
      {
        _iDNumberFieldName = value;
        RaisePropertyChanged(_xml_element_IDNumberFieldName);
      }
    }

    /// <summary>
    /// Gets or sets the CategoryCodeFieldName.
    /// </summary>
    /// <value>The CategoryCodeFieldName.</value>
    public string CategoryCodeFieldName
    {
      get { return _categoryCodeFieldName; }
      set
      {
        _categoryCodeFieldName = value;
        RaisePropertyChanged(_xml_element_CategoryCodeFieldName);
      }
    }
    /// <summary>
    /// Read a CIM object from xml.
    /// </summary>
    /// <param name="reader"></param>
    /// <remarks>Don't call when moving to next ReadXmlProperty call</remarks>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base class elements are matched first; returning false lets the caller handle any element
      // no class in the chain knows.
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
        // GridReference is read as a nested CIM object, so its own ReadXmlElement handles its
        // child elements.
        _gridReference = reader.ReadCIMElement<CIMMapProductGridReference>();
        return true;
      }

      if (reader.Name == _xml_element_IDNumberFieldName)
      {
        _iDNumberFieldName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_CategoryCodeFieldName)
      {
        _categoryCodeFieldName = reader.ReadBasicElement<string>();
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
      // A null grid reference goes to the writer unchanged; how it is written is up to
      // WriteElement.
      writer.WriteElement<CIMMapProductGridReference>(_xml_element_GridReference, _gridReference);
      writer.WriteElement<string>(_xml_element_IDNumberFieldName, _iDNumberFieldName);
      writer.WriteElement<string>(_xml_element_CategoryCodeFieldName, _categoryCodeFieldName);
    }

    #region Json
    /// <summary>
    /// Serialize to JSON
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // False is the default here, so unset flags may be left out of the JSON depending on the
      // settings.
      jObject.AddValueProperty(_json_property_autoUpdate, _autoUpdate, false, settings);
      // The enum is always written by name, even when it is Unset; TrySetEnumMember reads it back
      // from that name.
      jObject[_json_property_productSpecification] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_productSpecification);
      jObject.AddValueProperty(_json_property_drawToSpecification, _drawToSpecification, false, settings);
      jObject.AddCIMObjectProperty(_json_property_gridReference, _gridReference, settings);
      // The true flag applies to these string field names, unlike the bool properties, which pass
      // a default value and the settings.
      jObject.AddValueProperty(_json_property_iDNumberFieldName, _iDNumberFieldName, true);
      jObject.AddValueProperty(_json_property_categoryCodeFieldName, _categoryCodeFieldName, true);
    }
    
    /// <summary>
    /// Deserialize from JSON
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_autoUpdate, ref _autoUpdate);
      // If productSpecification is missing, the field keeps its initial value of
      // MapProductSpecType.Unset.
      jObject.TrySetEnumMember(_json_property_productSpecification, ref _productSpecification);
      jObject.TrySetSimpleMember(_json_property_drawToSpecification, ref _drawToSpecification);
      // A missing gridReference property leaves the current reference in place; the settings are
      // passed on to the nested object.
      jObject.TrySetCIMObjectMember(_json_property_gridReference, ref _gridReference, settings);
      jObject.TrySetSimpleMember(_json_property_iDNumberFieldName, ref _iDNumberFieldName);
      jObject.TrySetSimpleMember(_json_property_categoryCodeFieldName, ref _categoryCodeFieldName);
    }

    /// <summary>
    /// Create a new instance from JSON
    /// </summary>
    /// <param name="json">A JSON string that must have all properties as defined by the type. Value properties/fields may be omitted in which case default values are used and nested CIMObjects may not be omitted.</param>
    /// <param name="settings">Optional settings (for URI resolution) - only applies when making a new instance of the max instance type</param>
    public static CIMMapProductFeatureGuide FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMMapProductFeatureGuide>(settings);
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
    public CIMMapProductFeatureGuide Clone()
    {
      return ProJsonUtils.Clone<CIMMapProductFeatureGuide>(this);
    }

    #endregion Json
    #endregion Serialization

    #region Binary

    /// <summary>
    /// This tag identifies the type in binary data and must stay stable for existing binary content
    /// to load.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(4108913956u, 6368, 18224, 145, 105, 102, 81, 129, 174, 6, 164);
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Deserialize(BinaryReader reader)
    {
      // The binary layout does not match the XML or JSON order: grid reference, the two field
      // names, AutoUpdate, specification, DrawToSpecification. This must mirror Serialize exactly.
      base.Deserialize(reader);
      // If the stored object is not a CIMMapProductGridReference, the "as" cast leaves the field
      // null.
      _gridReference = BinaryUtil.ReadCIMObject(reader) as CIMMapProductGridReference;
      _iDNumberFieldName = BinaryUtil.ReadString(reader);
      _categoryCodeFieldName = BinaryUtil.ReadString(reader);
      _autoUpdate = BinaryUtil.ReadVariantBool(reader);
      // The enum is stored as a raw Int32 and cast back, so any integer is accepted even if it
      // names no defined member.
      _productSpecification = (MapProductSpecType)reader.ReadInt32();
      _drawToSpecification = BinaryUtil.ReadVariantBool(reader);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost caller writes the CLSID; the base call passes false so the stream
      // begins with a single type tag.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_gridReference, writer);
      BinaryUtil.WriteString(_iDNumberFieldName, writer);
      BinaryUtil.WriteString(_categoryCodeFieldName, writer);
      BinaryUtil.WriteVariantBool(_autoUpdate, writer);
      // Written as a 4-byte integer matching the ReadInt32 in Deserialize; the numbering of the
      // enum members must not change or stored values will map to other members.
      writer.Write(Convert.ToInt32(_productSpecification));
      BinaryUtil.WriteVariantBool(_drawToSpecification, writer);
    }
    #endregion Binary
  }
}
