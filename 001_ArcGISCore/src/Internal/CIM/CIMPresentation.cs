/*
 * Holds presentation settings (a string array Pages, an aspect ratio, a color model, and RGB and
 * CMYK profile strings) and moves them between memory and three formats: XML, JSON and a binary
 * stream. Each read or write method calls the base class first and then handles these five fields.
 * The binary reader and writer must keep the same field order. Property setters store the value
 * and raise a change notice named after the matching XML element.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

#nullable enable

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPresentation : CIMDefinition
  {
    #region CIM Presentation
    #region XmlTags

    /// <summary>
    /// These element names are also the change-notice names that the setters pass to
    /// RaisePropertyChanged, and each one equals its property's name.
    /// </summary>
    private const string _xml_element_Pages = "Pages";
    private const string _xml_element_AspectRatio = "AspectRatio";
    private const string _xml_element_ColorModel = "ColorModel";
    private const string _xml_element_RGBColorProfile = "RGBColorProfile";
    private const string _xml_element_CMYKColorProfile = "CMYKColorProfile";

    #endregion
    #region JSON property keys

    /// <summary>
    /// The JSON Serialize and Deserialize methods share these keys, so a renamed key breaks reading
    /// data written under the old one.
    /// </summary>
    private const string _json_property_pages = "pages";
    private const string _json_property_aspectRatio = "aspectRatio";
    private const string _json_property_colorModel = "colorModel";
    private const string _json_property_rGBColorProfile = "rGBColorProfile";
    private const string _json_property_cMYKColorProfile = "cMYKColorProfile";

    #endregion

    #region Backing Fields

    private string[]? _pages = null;
    /// <summary>
    /// The field starts as null despite its non-nullable type (null! only silences the warning), so
    /// AspectRatio returns null until it is set or read in.
    /// </summary>
    private CIMAspectRatio _aspectRatio = null!;
    /// <summary>
    /// The field starts at the enum's zero value until it is set or read.
    /// </summary>
    private ColorModel _colorModel;
    private string? _rGBColorProfile = null;
    private string? _cMYKColorProfile = null;

    #endregion

    #region Public properties

    public string[]? Pages
    {
      get => _pages;
      // The setters raise the notice on every assignment, even when the new value equals the old
      // one.
      set
      {
        _pages = value;
        RaisePropertyChanged(_xml_element_Pages);
      }
    }

    public CIMAspectRatio AspectRatio
    {
      get => _aspectRatio;
      set
      {
        _aspectRatio = value;
        RaisePropertyChanged(_xml_element_AspectRatio);
      }
    }

    public ColorModel ColorModel
    {
      get => _colorModel;
      set
      {
        _colorModel = value;
        RaisePropertyChanged(_xml_element_ColorModel);
      }
    }

    public string? RGBColorProfile
    {
      get => _rGBColorProfile;
      set
      {
        _rGBColorProfile = value;
        RaisePropertyChanged(_xml_element_RGBColorProfile);
      }
    }

    public string? CMYKColorProfile
    {
      get => _cMYKColorProfile;
      set
      {
        _cMYKColorProfile = value;
        RaisePropertyChanged(_xml_element_CMYKColorProfile);
      }
    }

    #endregion

    #region Serialization and Deserialization
    /// <summary>
    /// The base class gets first claim on the element. True means reader.Name matched and its
    /// content was consumed; false means none of these fields matched.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Pages)
      {
        _pages = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_AspectRatio)
      {
        _aspectRatio = reader.ReadCIMElement<CIMAspectRatio>();
        return true;
      }

      if (reader.Name == _xml_element_ColorModel)
      {
        _colorModel = reader.ReadBasicElement<ColorModel>();
        return true;
      }

      if (reader.Name == _xml_element_RGBColorProfile)
      {
        _rGBColorProfile = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_CMYKColorProfile)
      {
        _cMYKColorProfile = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // The fields are handed to the writer after the base elements. ReadXmlElement matches by
      // name, not by position.
      writer.WriteArrayElement<string>(_xml_element_Pages, _pages);
      writer.WriteElement<CIMAspectRatio>(_xml_element_AspectRatio, _aspectRatio);
      writer.WriteElement<ColorModel>(_xml_element_ColorModel, _colorModel);
      writer.WriteElement<string>(_xml_element_RGBColorProfile, _rGBColorProfile);
      writer.WriteElement<string>(_xml_element_CMYKColorProfile, _cMYKColorProfile);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddSimpleArrayProperty(_json_property_pages, _pages);
      jObject.AddCIMObjectProperty(_json_property_aspectRatio, _aspectRatio, settings);
      // The color model is stored as the enum member name from ToString, not as its number. A
      // value with no named member would be written as its digits.
      jObject[_json_property_colorModel] = _colorModel.ToString();
      jObject.AddValueProperty(_json_property_rGBColorProfile, _rGBColorProfile, true);
      jObject.AddValueProperty(_json_property_cMYKColorProfile, _cMYKColorProfile, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each field is passed by ref so the helper can assign it in place.
      jObject.TrySetSimpleArrayMember(_json_property_pages, ref _pages);
      jObject.TrySetCIMObjectMember(_json_property_aspectRatio, ref _aspectRatio, settings);
      jObject.TrySetEnumMember<ColorModel>(_json_property_colorModel, ref _colorModel);
      jObject.TrySetSimpleMember(_json_property_rGBColorProfile, ref _rGBColorProfile);
      jObject.TrySetSimpleMember(_json_property_cMYKColorProfile, ref _cMYKColorProfile);
    }

    public static CIMPresentation? FromJson(string json, JsonDeserializationSettings? settings = null)
      => JsonUtils.FromJson<CIMPresentation>(json, settings);

    public override string ToJson(JsonSerializationSettings? settings = null)
      => JsonUtils.ToJson(this, settings);

    public CIMPresentation? Clone()
      => JsonUtils.Clone(this);

    #endregion

    #endregion

    #region Binary Serialization

    /// <summary>
    /// Serialize writes this identifier ahead of the fields only when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x561DF0D0, 0x363C, 0x4E5A, 0x9E, 0x67, 0xDB, 0x25, 0xC1, 0xA0, 0x6A, 0x5B);

    /// <summary>
    /// Fields are read in exactly the order Serialize writes them. This method reads no CLSID
    /// itself and starts with the base fields.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _pages = BinaryUtil.ReadStringArray(reader);
      // The as cast yields null if the object read is not a CIMAspectRatio.
      _aspectRatio = BinaryUtil.ReadCIMObject(reader) as CIMAspectRatio;
      // Any Int32 is cast without a range check, so numbers outside the named members are kept as
      // they are.
      _colorModel = (ColorModel)reader.ReadInt32();
      _rGBColorProfile = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _cMYKColorProfile = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // Passing false for writeCLSID leaves the decision to write an identifier to this method
      // alone.
      base.Serialize(writer, false);
      BinaryUtil.WriteSimpleArray(_pages, writer);
      BinaryUtil.WriteCIMObject(_aspectRatio, writer);
      // Convert.ToInt32 writes the enum's underlying number, which pairs with the ReadInt32 cast
      // in Deserialize.
      writer.Write(Convert.ToInt32(_colorModel));
      // Both profile strings use CharacterCount sizing on both sides. Changing it on one side
      // alone would misalign every later read.
      BinaryUtil.WriteString(_rGBColorProfile, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_cMYKColorProfile, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion
  }
}
