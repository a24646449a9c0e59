using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIMDynamicServiceLayer represents a ServiceLayer drawn from MapServer when Dynamic layers are available in the MapServer.
  /// </summary>
  public abstract class CIMDynamicServiceLayer : CIMServiceLayer
  {
    #region XML constant definitions
    /// <summary>
    /// These names are also the property-changed keys raised by the setters.
    /// </summary>
    private const string _xml_element_ImageFormat = "ImageFormat";
    private const string _xml_element_UseTime = "UseTime";
    #endregion

    #region JSON constant definitions
    private const string _json_property_imageFormat = "imageFormat";
    private const string _json_property_useTime = "useTime";
    #endregion

    #region Member variables
    /// <summary>
    /// PNG is the format used when no stored value overrides it.
    /// </summary>
    private esriImageFormat _imageFormat = esriImageFormat.esriImagePNG;
    private bool _useTime;
    #endregion

    #region Public properties

    /// <summary>
    /// The image format for requested image.
    /// </summary>
    public esriImageFormat ImageFormat
    {
      get { return _imageFormat; }
      set
      {
        _imageFormat = value;
        RaisePropertyChanged(_xml_element_ImageFormat);
      }
    }

    /// <summary>
    /// Whether the layer is using time parameter for export
    /// </summary>
    public bool UseTime
    {
      get { return _useTime; }
      set
      {
        _useTime = value;
        RaisePropertyChanged(_xml_element_UseTime);
      }
    }

    #endregion

    #region XML serialization implementation

    /// <summary>
    /// Read a CIMDynamicServiceLayer element from the provided XmlReader.
    /// </summary>
    /// <param name="reader">reader on a CIMDynamicServiceLayer element</param>
    /// <returns>True if a property is read</returns>
    /// <remarks>
    /// All properties from the supplied XmlReader element that are not 
    /// defined in the CIMDynamicServiceLayer element will be ignored.
    /// The reader is left on the end element.
    /// </remarks>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true;
      else if (reader.Name == _xml_element_ImageFormat)
      {
        // The element text is parsed into the enum, so a name outside esriImageFormat fails here.
        _imageFormat = reader.ReadBasicElement<esriImageFormat>();
        return true;
      }
      else if (reader.Name == _xml_element_UseTime)
      {
        _useTime = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Write xml elements into the underlying xml stream.
    /// </summary>
    /// <param name="writer">The writer</param>
    /// <remarks>Overriders should invoke their parent's implementation of WriteXmlElements first.</remarks>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ImageFormat, _imageFormat);
      writer.WriteElement(_xml_element_UseTime, _useTime);
    }

    #endregion

    #region JSON serialization implemenation

    /// <summary>
    ///  Serialize the CIMDynamicServiceLayer to a JObject under construction. 
    /// </summary>
    /// <param name="jObject">JObject under construction.</param>
    /// <param name="settings">The serialization settings.</param>
    /// <remarks>Overriders should invoke their parent's implementation of Serialize first</remarks>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The enum is stored by name, not number, so renaming an esriImageFormat member breaks
      // existing JSON.
      jObject[_json_property_imageFormat] = _imageFormat.ToString();
      // Passing false lets the helper apply its default-value handling for useTime according to
      // the settings.
      jObject.AddValueProperty(_json_property_useTime, _useTime, false, settings);
    }

    /// <summary>
    /// Deserialize the CIMDynamicServiceLayer members from the given JObject.
    /// </summary>
    /// <param name="jObject">JObject's at the CIMDynamicServiceLayer context level.</param>
    /// <param name="settings">The deserialization settings.</param>
    /// <remarks>Overriders should invoke their parent's implementation of Deserialize first.</remarks>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetEnumMember(_json_property_imageFormat, ref _imageFormat);
      jObject.TrySetSimpleMember(_json_property_useTime, ref _useTime);
    }

    #endregion

    /// <summary>
    /// No CLSID is read or written at this level because the class is abstract; concrete subclasses
    /// own the identifier.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The format is stored as a 32-bit integer, so the enum values must not be renumbered.
      _imageFormat = (esriImageFormat)reader.ReadInt32();
      // The default of true is the value used by the helper when the stored variant yields none.
      _useTime = BinaryUtil.ReadVariantBool(reader);
    }

    /// <summary>
    /// The writeCLSID argument is ignored here and false is passed to the base, leaving any
    /// identifier to the concrete subclass that called in.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);
      writer.Write(Convert.ToInt32(_imageFormat));
      BinaryUtil.WriteVariantBool(_useTime, writer);
    }
  }
}
