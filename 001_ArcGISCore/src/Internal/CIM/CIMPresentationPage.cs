using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// A Presentation Page is a layout page that is part of a Presentation definition.  A Presentation Page can be a video page or a map page.
  /// </summary>
  /// <remarks>
  /// - To support PowerPoint-ready presentation output, a Presentation page has features like transition types, hold times, an automatic advancement flag, and background color specification.
  /// - All Presentation pages have transition properties which define how the page transitions from the prior page.
  /// </remarks>
  public class CIMPresentationPage : CIMObject
  {
    #region XML element names
    /// <summary>
    /// Each element name is also the name passed to RaisePropertyChanged in the matching setter,
    /// and it equals the property name. Renaming a constant changes both the XML element and the
    /// change-notification name.
    /// </summary>
    private const string _xml_element_Transition = "Transition";
    private const string _xml_element_HoldTime = "HoldTime";
    private const string _xml_element_IsAutomaticAdvancement = "IsAutomaticAdvancement";
    private const string _xml_element_BackgroundColor = "BackgroundColor";
    private const string _xml_element_Margin = "Margin";
    private const string _xml_element_ElementStorageURI = "ElementStorageURI";
    private const string _xml_element_Extent = "Extent";
    private const string _xml_element_ThumbnailURI = "ThumbnailURI";
    private const string _xml_element_Visibility = "Visibility";
    private const string _xml_element_Locked = "Locked";
    private const string _xml_element_ColorVisionDeficiencyMode = "ColorVisionDeficiencyMode";
    #endregion

    #region JSON property names
    /// <summary>
    /// JSON names are the camel-case forms of the XML names. Deserialize looks members up by these
    /// names, so JSON written under an old name would no longer be read.
    /// </summary>
    private const string _json_property_transition = "transition";
    private const string _json_property_holdTime = "holdTime";
    private const string _json_property_isAutomaticAdvancement = "isAutomaticAdvancement";
    private const string _json_property_backgroundColor = "backgroundColor";
    private const string _json_property_margin = "margin";
    private const string _json_property_elementStorageURI = "elementStorageURI";
    private const string _json_property_extent = "extent";
    private const string _json_property_thumbnailURI = "thumbnailURI";
    private const string _json_property_visibility = "visibility";
    private const string _json_property_locked = "locked";
    private const string _json_property_colorVisionDeficiencyMode = "colorVisionDeficiencyMode";
    #endregion

    /// <summary>
    /// A page keeps these initial values for any element missing from XML input, because
    /// ReadXmlElement only assigns a field when its element is present. HoldTime starts at 10 and
    /// Visibility at true. The rest start at their type defaults, so the reference members begin as
    /// null.
    /// </summary>
    private CIMPresentationTransition _transition = default(CIMPresentationTransition);
    private double _holdTime = 10.0;
    private bool _isAutomaticAdvancement = default(bool);
    private CIMColor _backgroundColor = default(CIMColor);
    private CIMMargin _margin = default(CIMMargin);
    private string _elementStorageURI = default(string);
    private Envelope _extent = default(Envelope);
    private string _thumbnailURI = default(string);
    private bool _visibility = true;
    private bool _locked = default(bool);
    private ColorVisionDeficiencyType _colorVisionDeficiencyMode = default(ColorVisionDeficiencyType);

    #region CimObject overrides
    /// <summary>
    /// Identifies this class in the binary stream. It is written ahead of the fields only when
    /// Serialize is called with writeCLSID true. Existing binary data carries whatever value was
    /// written at the time.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{807F49E6-976A-41ED-B2A2-AB9F44BBC9DB}");

    #region XML

    /// <summary>
    /// Reads the xml from the reader and creates the object instance and sets its properties
    /// </summary>
    /// <param name="reader">The xml reader</param>
    /// <returns>true if the element was read; false otherwise</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets first pick of each element. An element name here that matched one the
      // base reads would never reach these checks.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Transition)
      {
        _transition = reader.ReadCIMElement<CIMPresentationTransition>();
        return true;
      }
      if (reader.Name == _xml_element_HoldTime)
      {
        _holdTime = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_IsAutomaticAdvancement)
      {
        _isAutomaticAdvancement = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_BackgroundColor)
      {
        _backgroundColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_Margin)
      {
        _margin = reader.ReadCIMElement<CIMMargin>();
        return true;
      }
      if (reader.Name == _xml_element_ElementStorageURI)
      {
        _elementStorageURI = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Extent)
      {
        _extent = reader.ReadGeometryElement<Envelope>();
        return true;
      }
      if (reader.Name == _xml_element_ThumbnailURI)
      {
        _thumbnailURI = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Visibility)
      {
        _visibility = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Locked)
      {
        _locked = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ColorVisionDeficiencyMode)
      {
        _colorVisionDeficiencyMode = reader.ReadBasicElement<ColorVisionDeficiencyType>();
        return true;
      }

      // False tells the caller the element is not one of this class's members.
      return false;
    }

    /// <summary>
    /// Writes the class members to the xml
    /// </summary>
    /// <param name="writer">The xml writer</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, then these in a fixed order. ReadXmlElement matches by
      // name, so reading does not depend on this order.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Transition, _transition, false);
      writer.WriteElement(_xml_element_HoldTime, _holdTime, false);
      writer.WriteElement(_xml_element_IsAutomaticAdvancement, _isAutomaticAdvancement, false);
      writer.WriteElement(_xml_element_BackgroundColor, _backgroundColor, false);
      writer.WriteElement(_xml_element_Margin, _margin, false);
      writer.WriteElement(_xml_element_ElementStorageURI, _elementStorageURI, false);
      writer.WriteGeometryElement(_xml_element_Extent, _extent, false);
      writer.WriteElement(_xml_element_ThumbnailURI, _thumbnailURI, false);
      writer.WriteElement(_xml_element_Visibility, _visibility, false);
      writer.WriteElement(_xml_element_Locked, _locked, false);
      writer.WriteElement(_xml_element_ColorVisionDeficiencyMode, _colorVisionDeficiencyMode, false);
    }
    #endregion

    #region JSON

    /// <summary>
    /// Serializes the members of this object to a json object
    /// </summary>
    /// <param name="jObject">The Json object to add members to. Use the extension function ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddProperty to add members to the Json object </param>
    /// <param name="settings">The json serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_transition, _transition, settings);
      // The 10 here matches the initializer of _holdTime.
      jObject.AddValueProperty(_json_property_holdTime, _holdTime, 10);
      jObject.AddValueProperty(_json_property_isAutomaticAdvancement, _isAutomaticAdvancement, false);
      jObject.AddCIMObjectProperty(_json_property_backgroundColor, _backgroundColor, settings);
      jObject.AddCIMObjectProperty(_json_property_margin, _margin, settings);
      jObject.AddValueProperty(_json_property_elementStorageURI, _elementStorageURI, true);
      jObject.AddExternalObjectProperty(_json_property_extent, _extent, settings);
      jObject.AddValueProperty(_json_property_thumbnailURI, _thumbnailURI, true);
      jObject.AddValueProperty(_json_property_visibility, _visibility, true);
      jObject.AddValueProperty(_json_property_locked, _locked, false);
      // This is written every time as the enum member name, not its number. Renaming a
      // ColorVisionDeficiencyType member therefore changes the JSON, while the binary form stores
      // the number.
      jObject[_json_property_colorVisionDeficiencyMode] = _colorVisionDeficiencyMode.ToString();
    }

    /// <summary>
    /// Deserializes the members of this object from a json object
    /// </summary>
    /// <param name="jObject">The Json object to read members from. Use the extension functions like JObject.TryGetString to read members form the Json object </param>
    /// <param name="settings">The json deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember(_json_property_transition, ref _transition, settings);
      jObject.TrySetSimpleMember(_json_property_holdTime, ref _holdTime);
      jObject.TrySetSimpleMember(_json_property_isAutomaticAdvancement, ref _isAutomaticAdvancement);
      // Unlike the other members, the color is assigned from the call's return value rather than
      // through a ref. The assignment happens whether or not the property is present.
      _backgroundColor = jObject.TryGetCIMColorMember(_json_property_backgroundColor, settings);
      jObject.TrySetCIMObjectMember(_json_property_margin, ref _margin, settings);
      jObject.TrySetSimpleMember(_json_property_elementStorageURI, ref _elementStorageURI);
      jObject.TrySetExternalObjectMember(_json_property_extent, ref _extent);
      jObject.TrySetSimpleMember(_json_property_thumbnailURI, ref _thumbnailURI);
      jObject.TrySetSimpleMember(_json_property_visibility, ref _visibility);
      jObject.TrySetSimpleMember(_json_property_locked, ref _locked);
      jObject.TrySetEnumMember(_json_property_colorVisionDeficiencyMode, ref _colorVisionDeficiencyMode);
    }

    /// <summary>
    /// Creates the CIM object instance from its json string representation
    /// </summary>
    /// <param name="json">The json string representation. </param>
    /// <param name="settings">Settings to be used while deserializing from Json. The default is CIM_v3Defaults that can be found in the DeserializationSettings class</param>
    /// <returns>The CIM object instance from the json string</returns>
    public static CIMPresentationPage FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // The as cast yields null rather than throwing if the parsed object is not a
      // CIMPresentationPage.
      return JsonUtils.FromJson<CIMPresentationPage>(json, settings) as CIMPresentationPage;
    }

    /// <summary>
    /// Serializes the CIM object instance to a json string.
    /// </summary>
    /// <param name="settings">Settings to be used while serializing to Json. The default is JsonUtils.CimVersion</param>
    /// <returns>The json representation of the CIM object that this function is being called on</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Creates a new deep copy of the CIM object that this function is being called on
    /// </summary>
    /// <returns>The deep copy</returns>
    public CIMPresentationPage Clone()
    {
      return JsonUtils.Clone(this);
    }
    #endregion

    #region Binary

    /// <summary>
    /// Deserializes the object's members from the specified binary reader
    /// </summary>
    /// <param name="reader">The binary reader</param>
    internal override void Deserialize(BinaryReader reader)
    {
      // Binary fields carry no names. The reads below must follow exactly the order and types
      // written in Serialize, after the base fields. Adding or moving a field on one side only
      // shifts every later read.
      base.Deserialize(reader);

      _transition = BinaryUtil.ReadCIMObject(reader) as CIMPresentationTransition;
      _holdTime = reader.ReadDouble();
      _isAutomaticAdvancement = BinaryUtil.ReadVariantBool(reader, true);
      _backgroundColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _margin = BinaryUtil.ReadCIMObject(reader) as CIMMargin;
      _elementStorageURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Fills _extent through the ref instead of returning it.
      BinaryUtil.ReadGeometry(ref _extent, reader);
      _thumbnailURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _visibility = BinaryUtil.ReadVariantBool(reader, true);
      _locked = BinaryUtil.ReadVariantBool(reader, true);
      // The int is cast without a range check, so an unknown number becomes an enum value with no
      // named member.
      _colorVisionDeficiencyMode = (ColorVisionDeficiencyType)reader.ReadInt32();
    }

    /// <summary>
    /// Serializes the object members to the specified binary writer
    /// </summary>
    /// <param name="writer">The binary writer</param>
    /// <param name="writeCLSID">If true then the CLSID of the object will also be written</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only at the outermost call. base.Serialize receives false, so the
      // GUID appears once, for the most derived type, before any base fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_transition, writer);
      // Written as a raw 8-byte double to match ReadDouble.
      writer.Write(_holdTime);
      BinaryUtil.WriteVariantBool(_isAutomaticAdvancement, writer);
      BinaryUtil.WriteCIMObject(_backgroundColor, writer);
      BinaryUtil.WriteCIMObject(_margin, writer);
      BinaryUtil.WriteString(_elementStorageURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteGeometry(_extent, writer);
      BinaryUtil.WriteString(_thumbnailURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_visibility, writer);
      BinaryUtil.WriteVariantBool(_locked, writer);
      // Stored as a 32-bit integer. Renumbering ColorVisionDeficiencyType members changes what
      // existing binary data means.
      writer.Write(Convert.ToInt32(_colorVisionDeficiencyMode));
    }
    #endregion
    #endregion

    #region Properties

    /// <summary>
    /// The Transition specifying how the page is transitioned to this page.
    /// </summary>
    public CIMPresentationTransition Transition
    {
      get
      {
        return _transition;
      }

      set
      {
        _transition = value;
        RaisePropertyChanged(_xml_element_Transition);
      }
    }

    /// <summary>
    /// Hold time, i.e., how long the page is visible, in seconds
    /// </summary>
    public double HoldTime
    {
      get
      {
        return _holdTime;
      }

      set
      {
        // The value is stored without range checks, so zero or a negative number is kept as given.
        _holdTime = value;
        RaisePropertyChanged(_xml_element_HoldTime);
      }
    }

    /// <summary>
    /// Setting to specify whether to automatically advance into/from this page.
    /// </summary>
    public bool IsAutomaticAdvancement
    {
      get
      {
        return _isAutomaticAdvancement;
      }

      set
      {
        _isAutomaticAdvancement = value;
        RaisePropertyChanged(_xml_element_IsAutomaticAdvancement);
      }
    }

    /// <summary>
    /// Background color of the page.
    /// </summary>
    public CIMColor BackgroundColor
    {
      get
      {
        return _backgroundColor;
      }

      set
      {
        _backgroundColor = value;
        RaisePropertyChanged(_xml_element_BackgroundColor);
      }
    }

    /// <summary>
    /// Margin size around the page.
    /// </summary>
    public CIMMargin Margin
    {
      get
      {
        return _margin;
      }

      set
      {
        _margin = value;
        RaisePropertyChanged(_xml_element_Margin);
      }
    }

    /// <summary>
    /// The relative path and name of the file in which the page definition is stored.
    /// </summary>
    public string ElementStorageURI
    {
      get
      {
        return _elementStorageURI;
      }

      set
      {
        _elementStorageURI = value;
        RaisePropertyChanged(_xml_element_ElementStorageURI);
      }
    }

    /// <summary>
    /// Extent of the page.
    /// </summary>
    public Envelope Extent
    {
      get
      {
        return _extent;
      }

      set
      {
        _extent = value;
        RaisePropertyChanged(_xml_element_Extent);
      }
    }

    /// <summary>
    /// Path to thumbnail of the output of the page.
    /// </summary>
    public string ThumbnailURI
    {
      get
      {
        return _thumbnailURI;
      }

      set
      {
        _thumbnailURI = value;
        RaisePropertyChanged(_xml_element_ThumbnailURI);
      }
    }

    /// <summary>
    /// Visibility of the page.
    /// </summary>
    public bool Visibility
    {
      get
      {
        return _visibility;
      }

      set
      {
        _visibility = value;
        RaisePropertyChanged(_xml_element_Visibility);
      }
    }

    /// <summary>
    /// Represents whether or not movements of the layout can happen in the Viewer.
    /// </summary>
    public bool Locked
    {
      get
      {
        return _locked;
      }

      set
      {
        _locked = value;
        RaisePropertyChanged(_xml_element_Locked);
      }
    }

    /// <summary>
    /// Represents the color vision deficiency mode used for the page.
    /// </summary>
    public ColorVisionDeficiencyType ColorVisionDeficiencyMode
    {
      get
      {
        return _colorVisionDeficiencyMode;
      }

      set
      {
        _colorVisionDeficiencyMode = value;
        RaisePropertyChanged(_xml_element_ColorVisionDeficiencyMode);
      }
    }
    #endregion
  }
}
