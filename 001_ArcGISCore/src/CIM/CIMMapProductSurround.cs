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
  /// The base class for product based surrounds.
  /// </summary>
  /// <remarks> 
  /// <para>
  /// CIMMapProductSurround contains the following information about product based surround feature footprints:
  /// - AutoUpdate - whether to automatically update the feature footprints to conform to the specified product specification setting.
  /// - ProductSpecification - the product specification type used to generate the feature footprints.
  /// - DrawToSpecification - whether to draw the footprint to match the product specification setting.
  /// </para>
  /// </remarks>

  /// <summary>
  /// CIM Product Surround
  /// </summary>
  public abstract class CIMMapProductSurround : CIMMapSurround
  {

    #region XML Constants

    private const string _xml_element_AutoUpdate = "AutoUpdate";
    private const string _xml_element_ProductSpecification = "ProductSpecification";
    private const string _xml_element_DrawToSpecification = "DrawToSpecification";

    #endregion

    #region JSON Constants

    private const string _json_property_autoUpdate = "autoUpdate";
    private const string _json_property_productSpecification = "productSpecification";
    private const string _json_property_drawToSpecification = "drawToSpecification";

    #endregion

    #region Implementation
    private bool _autoUpdate;
    private MapProductSpecType _productSpecification = MapProductSpecType.Unset;
    private bool _drawToSpecification;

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
    /// Read a CIM object from xml.
    /// </summary>
    /// <param name="reader"></param>
    /// <remarks>Don't call when moving to next ReadXmlProperty call</remarks>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base surround elements are matched first; false lets the caller deal with elements not
      // handled anywhere in the chain.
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
      // Always written as the enum name, even when Unset; the two flags may be omitted when false,
      // depending on the settings.
      jObject[_json_property_productSpecification] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_productSpecification);
      jObject.AddValueProperty(_json_property_drawToSpecification, _drawToSpecification, false, settings);
    }
    
    /// <summary>
    /// Deserialize from JSON
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_autoUpdate, ref _autoUpdate);
      // A missing productSpecification leaves the field at its initial Unset value.
      jObject.TrySetEnumMember(_json_property_productSpecification, ref _productSpecification);
      jObject.TrySetSimpleMember(_json_property_drawToSpecification, ref _drawToSpecification);
    }

    #endregion Json
    #endregion Serialization

    #region Binary

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Deserialize(BinaryReader reader)
    {
      // Derived classes call this before reading their own fields, so these three values must be
      // read in the order Serialize writes them.
      base.Deserialize(reader);
      _autoUpdate = BinaryUtil.ReadVariantBool(reader);
      _productSpecification = (MapProductSpecType)reader.ReadInt32();
      _drawToSpecification = BinaryUtil.ReadVariantBool(reader);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // No CLSID is written here even when writeCLSID is true; this class is abstract, so the type
      // tag is always written by the concrete derived class.
      base.Serialize(writer, false);
      BinaryUtil.WriteVariantBool(_autoUpdate, writer);
      // Stored as a 4-byte integer, matching ReadInt32 in Deserialize.
      writer.Write(Convert.ToInt32(_productSpecification));
      BinaryUtil.WriteVariantBool(_drawToSpecification, writer);
    }
    #endregion Binary
  }
}
