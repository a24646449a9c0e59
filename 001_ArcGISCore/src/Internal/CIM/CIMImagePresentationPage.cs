using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// A presentation page showing an image, with the image URI, its source URL and how it fits the
  /// page.
  /// </summary>
  public class CIMImagePresentationPage : CIMPresentationPage
  {
    #region Constructors
    public CIMImagePresentationPage() {}
    #endregion
    #region XmlProperty Name constants

    private const string _xml_element_ImageURI = "ImageURI";
    private const string _xml_element_SourceURL = "SourceURL";
    private const string _xml_element_FitType = "FitType";

    #endregion
    #region JSON Property Name constants

    private const string _json_property_imageURI = "imageURI";
    private const string _json_property_sourceURL = "sourceURL";
    private const string _json_property_fitType = "fitType";

    #endregion
    #region Members
    private string _imageURI;
    private string _sourceURL;
    /// <summary>
    /// With no value set, this defaults to the enum's zero value.
    /// </summary>
    private PresentationMediaContentFitType _fitType;

    #endregion
    #region Properties
    public string ImageURI
    {
      get { return _imageURI; }
      set
      {
        _imageURI = value;
        // Notifications use the XML element name as the property name.
        RaisePropertyChanged(_xml_element_ImageURI);
      }
    }

    public string SourceURL
    {
      get { return _sourceURL; }
      set
      {
        _sourceURL = value;
        RaisePropertyChanged(_xml_element_SourceURL);
      }
    }

    public PresentationMediaContentFitType FitType
    {
      get { return _fitType; }
      set
      {
        _fitType = value;
        RaisePropertyChanged(_xml_element_FitType);
      }
    }

    #endregion
    #region Read XML implementation
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Elements may come in any order. A missing element leaves the field unchanged, so strings
      // stay null.
      if (reader.Name == _xml_element_ImageURI)
      {
        _imageURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_SourceURL)
      {
        _sourceURL = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_FitType)
      {
        _fitType = reader.ReadBasicElement<PresentationMediaContentFitType>();
        return true;
      }

      return false;
    }

    #endregion
    #region Write XML implementation
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_ImageURI, _imageURI, false);
      writer.WriteElement(_xml_element_SourceURL, _sourceURL, false);
      writer.WriteElement(_xml_element_FitType, _fitType, false);
    }

    #endregion
    #region CIM <=> JSON Implementation

    /// <summary>
    /// Serializes the current object to a JSON Object (JObject).
    /// </summary>
    /// <param name="jObject"> The JObject that will be serialized. </param>
    /// <param name="settings"> The <see cref="JsonSerializationSettings"/> that will be used to control serialization. </param>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The third argument is passed as true for both strings; its effect on null or empty values
      // is decided inside AddValueProperty.
      jObject.AddValueProperty(_json_property_imageURI, _imageURI, true);
      jObject.AddValueProperty(_json_property_sourceURL, _sourceURL, true);
      // The fit type is always written, as its enum name rather than its number.
      jObject[_json_property_fitType] = _fitType.ToString();
    }

    /// <summary>
    /// Deserializes the specified JSON Object (JObject) to the current object.
    /// </summary>
    /// <param name="jObject"> The JObject that will be deserialized. </param>
    /// <param name="settings"> The <see cref="JsonDeserializationSettings"/> that will be used to control deserialization. </param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember<string>(_json_property_imageURI, ref _imageURI);
      jObject.TrySetSimpleMember<string>(_json_property_sourceURL, ref _sourceURL);
      // The enum is read back from its name. If the property is absent, the current value is kept.
      jObject.TrySetEnumMember<PresentationMediaContentFitType>(_json_property_fitType, ref _fitType);
    }

    /// <summary>
    /// Deserializes a JSON string into a new object.
    /// </summary>
    /// <param name="json">
    /// The JSON string.
    /// </param>
    /// <param name="settings">
    /// Can be null. When not null, these settings will be used to deserialize the object.
    /// </param>
    /// <returns>
    /// The object created from the <paramref name="json"/> is returned.
    /// </returns>
    public static CIMImagePresentationPage FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMImagePresentationPage>(settings);
    }

    /// <summary>
    /// Returns this object serialized as a JSON string.
    /// </summary>
    /// <param name="settings">
    /// Can be null. When not null, these settings will be used to serialize the object.
    /// </param>
    /// <returns>
    /// A JSON string is returned.
    /// </returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Makes a deep copy of the current object.
    /// <para/>This method serializes the current object to a JSON string and then creates a new object from that string.
    /// </summary>
    /// <returns>
    /// A copy of the object.
    /// </returns>
    public CIMImagePresentationPage Clone()
    {
      return JsonUtils.Clone<CIMImagePresentationPage>(this);
    }
    #endregion
    #region Binary Read
    /// <summary>
    /// Must match Serialize: base data, then two character-counted strings, then the fit type as an
    /// Int32.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _imageURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _sourceURL = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The integer is cast straight to the enum, so an undefined number is kept as it is.
      _fitType = (PresentationMediaContentFitType)reader.ReadInt32();
    }

    #endregion
    #region Binary Write
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The base is written without its own CLSID, so only this type's id prefixes the record.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      BinaryUtil.WriteString(_imageURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_sourceURL, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Written as an Int32 so that ReadInt32 in Deserialize reads it back.
      writer.Write(Convert.ToInt32(_fitType));
    }
    #endregion
    #region ICIMRequiresRootObject Implementation
    #endregion
    #region ICIMCLSID Implementation
    /// <summary>
    /// Binary type id. Existing stored data depends on this value.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(unchecked((int)55040976), unchecked((short)57316), unchecked((short)18180), 166, 190, 69, 255, 217, 48, 168, 63);
    #endregion
  }
}
