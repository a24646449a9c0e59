using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Stores the information associated with a document layout.
  /// </summary>
  /// <remarks>  
  /// See Using CIM layout elements and managing layout documents 
  /// </remarks>
#if NONAMESPACECOLLISION
  [InternalName("Layout")]
#endif
  public class CIMLayout : CIMDefinition
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMLayout"/> class.
    /// </summary>
    public CIMLayout() { }
    internal static System.Guid CLSID { get; } = new System.Guid("4A9B7B2D-7BAF-4769-9FDE-C3D3AABF61F9");    private const string _xml_element_Elements = "Elements";
    private const string _xml_element_Page = "Page";
    private const string _xml_element_DateExported = "DateExported";
    private const string _xml_element_DatePrinted = "DatePrinted";
    private const string _xml_element_MapSeries = "MapSeries";
    private const string _xml_element_ColorModel = "ColorModel";
    private const string _xml_element_RGBColorProfile = "RGBColorProfile";
    private const string _xml_element_CMYKColorProfile = "CMYKColorProfile";
    private const string _xml_element_SimulateOverprint = "SimulateOverprint";
    private const string _xml_element_CustomProperties = "CustomProperties";
    private const string _xml_element_DefaultColorVisionDeficiencyMode = "DefaultColorVisionDeficiencyMode";

    private const string _json_property_elements = "elements";
    private const string _json_property_page = "page";
    private const string _json_property_dateExported = "dateExported";
    private const string _json_property_datePrinted = "datePrinted";
    private const string _json_property_mapSeries = "mapSeries";
    private const string _json_property_colorModel = "colorModel";
    private const string _json_property_rGBColorProfile = "rGBColorProfile";
    private const string _json_property_cMYKColorProfile = "cMYKColorProfile";
    private const string _json_property_simulateOverprint = "simulateOverprint";
    private const string _json_property_customProperties = "customProperties";
    private const string _json_property_defaultColorVisionDeficiencyMode = "defaultColorVisionDeficiencyMode";

#region Access to property variables
    private CIMElement[] _elements;
    /// <summary>
    /// An array of the elements (frames, decorative graphics, etc.) contained in the document layout.
    /// </summary>
    public CIMElement[] Elements
    {
      get { return _elements; }
      set
      {
        _elements = value;
        RaisePropertyChanged(_xml_element_Elements);
      }
    }
    private CIMPage _page;
    /// <summary>
    /// The page component of the document layout.
    /// </summary>
    public CIMPage Page
    {
      get { return _page; }
      set
      {
        _page = value;
        RaisePropertyChanged(_xml_element_Page);
      }
    }
    private TimeInstant _dateExported;
    /// <summary>
    /// The date and time the layout was last exported.
    /// </summary>
    public TimeInstant DateExported
    {
      get { return _dateExported; }
      set
      {
        _dateExported = value;
        RaisePropertyChanged(_xml_element_DateExported);
      }
    }
    private TimeInstant _datePrinted;
    /// <summary>
    /// The date and time the layout was last printed.
    /// </summary>
    public TimeInstant DatePrinted
    {
      get { return _datePrinted; }
      set
      {
        _datePrinted = value;
        RaisePropertyChanged(_xml_element_DatePrinted);
      }
    }
    private CIMMapSeries _mapSeries;
    /// <summary>
    /// The map series component of the document layout.
    /// </summary>
    public CIMMapSeries MapSeries
    {
      get { return _mapSeries; }
      set
      {
        _mapSeries = value;
        RaisePropertyChanged(_xml_element_MapSeries);
      }
    }
    private ColorModel _colorModel;
    /// <summary>
    /// The color model to use when exporting the document layout.
    /// </summary>
    public ColorModel ColorModel
    {
      get { return _colorModel; }
      set
      {
        _colorModel = value;
        RaisePropertyChanged(_xml_element_ColorModel);
      }
    }
    private string _rGBColorProfile;
    /// <summary>
    /// The RGB color profile to use when exporting the document layout
    /// </summary>
    public string RGBColorProfile
    {
      get { return _rGBColorProfile; }
      set
      {
        _rGBColorProfile = value;
        RaisePropertyChanged(_xml_element_RGBColorProfile);
      }
    }
    private string _cMYKColorProfile;
    /// <summary>
    /// The CMYK color profile to use when exporting the document layout.
    /// </summary>
    public string CMYKColorProfile
    {
      get { return _cMYKColorProfile; }
      set
      {
        _cMYKColorProfile = value;
        RaisePropertyChanged(_xml_element_CMYKColorProfile);
      }
    }
    private bool _simulateOverprint;
    /// <summary>
    /// Indicates whether to use simulated overprinting when exporting the document layout.
    /// </summary>
    public bool SimulateOverprint
    {
      get { return _simulateOverprint; }
      set
      {
        _simulateOverprint = value;
        RaisePropertyChanged(_xml_element_SimulateOverprint);
      }
    }
    private CIMStringMap[] _customProperties;
    /// <summary>
    /// An array of custom name-value pair settings for the layout.
    /// </summary>
    public CIMStringMap[] CustomProperties
    {
      get { return _customProperties; }
      set
      {
        _customProperties = value;
        RaisePropertyChanged(_xml_element_CustomProperties);
      }
    }
    private ColorVisionDeficiencyType _defaultColorVisionDeficiencyMode;
    /// <summary>
    /// Sets the default color vision deficiency mode for all CIMLayoutView objects in the layout document.<br />
    /// This ColorVisionDeficiencyMode can be overridden by the ColorVisionDeficiencyMode property on CIMLayoutView.
    /// </summary>
    public ColorVisionDeficiencyType DefaultColorVisionDeficiencyMode
    {
      get { return _defaultColorVisionDeficiencyMode; }
      set
      {
        _defaultColorVisionDeficiencyMode = value;
        RaisePropertyChanged(_xml_element_DefaultColorVisionDeficiencyMode);
      }
    }
#endregion

#region XML Reading & Writing
		// =====================================================================================

    /// <summary>
    /// Reads the XML element.
    /// </summary>
    /// <param name="reader">XmlReader</param>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      else if (reader.Name == _xml_element_Elements)
      {
        _elements = reader.ReadCIMArrayElement<CIMElement>();
        return true;
      }
      else if (reader.Name == _xml_element_Page)
      {
        _page = reader.ReadCIMElement<CIMPage>();
        return true;
      }
      else if (reader.Name == _xml_element_DateExported)
      {
        _dateExported = reader.ReadExternalElement<TimeInstant>();
        return true;
      }
      else if (reader.Name == _xml_element_DatePrinted)
      {
        _datePrinted = reader.ReadExternalElement<TimeInstant>();
        return true;
      }
      else if (reader.Name == _xml_element_MapSeries)
      {
        _mapSeries = reader.ReadCIMElement<CIMMapSeries>();
        return true;
      }
      else if (reader.Name == _xml_element_ColorModel)
      {
        _colorModel = reader.ReadBasicElement<ColorModel>();
        return true;
      }
      else if (reader.Name == _xml_element_RGBColorProfile)
      {
        _rGBColorProfile = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_CMYKColorProfile)
      {
        _cMYKColorProfile = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_SimulateOverprint)
      {
        _simulateOverprint = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_CustomProperties)
      {
        _customProperties = reader.ReadCIMArrayElement<CIMStringMap>();
        return true;
      }
      else if (reader.Name == _xml_element_DefaultColorVisionDeficiencyMode)
      {
        _defaultColorVisionDeficiencyMode = reader.ReadBasicElement<ColorVisionDeficiencyType>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">XmlWriter</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement(_xml_element_Elements,    _elements);
      writer.WriteElement(_xml_element_Page,    _page);
      writer.WriteElement(_xml_element_DateExported,    _dateExported);
      writer.WriteElement(_xml_element_DatePrinted,    _datePrinted);
      writer.WriteElement(_xml_element_MapSeries,    _mapSeries);
      writer.WriteElement(_xml_element_ColorModel,    _colorModel);
      writer.WriteElement(_xml_element_RGBColorProfile,    _rGBColorProfile);
      writer.WriteElement(_xml_element_CMYKColorProfile,    _cMYKColorProfile);
      writer.WriteElement(_xml_element_SimulateOverprint,    _simulateOverprint);
      writer.WriteArrayElement(_xml_element_CustomProperties,    _customProperties);
      writer.WriteElement(_xml_element_DefaultColorVisionDeficiencyMode,    _defaultColorVisionDeficiencyMode);
		}
		#endregion

#region JSON Serialization
		// =====================================================================================

    /// <summary>
    /// Serializes the specified .NET CIM object into a JSON instance.
    /// </summary>
    /// <param name="jObject">Newtonsoft.Json.Linq.JObject</param>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_elements, _elements, settings);
      jObject.AddCIMObjectProperty(_json_property_page, _page, settings);
      jObject.AddCIMObjectProperty(_json_property_dateExported, _dateExported, settings);
      jObject.AddCIMObjectProperty(_json_property_datePrinted, _datePrinted, settings);
      jObject.AddCIMObjectProperty(_json_property_mapSeries, _mapSeries, settings);
      jObject[_json_property_colorModel] = _colorModel.ToString();
      jObject.AddValueProperty(_json_property_rGBColorProfile, _rGBColorProfile);
      jObject.AddValueProperty(_json_property_cMYKColorProfile, _cMYKColorProfile);
      jObject.AddValueProperty(_json_property_simulateOverprint, _simulateOverprint, false, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_customProperties, _customProperties, settings);
      jObject[_json_property_defaultColorVisionDeficiencyMode] = _defaultColorVisionDeficiencyMode.ToString();
    }

    /// <summary>
    /// Deserializes the specified JSON instance into a .NET CIM object.
    /// </summary>
    /// <param name="jObject">Newtonsoft.Json.Linq.JObject</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_elements, ref _elements, settings);
      jObject.TrySetCIMObjectMember(_json_property_page, ref _page, settings);
      jObject.TrySetCIMObjectMember(_json_property_dateExported, ref _dateExported, settings);
      jObject.TrySetCIMObjectMember(_json_property_datePrinted, ref _datePrinted, settings);
      jObject.TrySetCIMObjectMember(_json_property_mapSeries, ref _mapSeries, settings);
      jObject.TrySetEnumMember(_json_property_colorModel, ref _colorModel);
      jObject.TrySetSimpleMember(_json_property_rGBColorProfile, ref _rGBColorProfile);
      jObject.TrySetSimpleMember(_json_property_cMYKColorProfile, ref _cMYKColorProfile);
      jObject.TrySetSimpleMember(_json_property_simulateOverprint, ref _simulateOverprint);
      jObject.TrySetCIMObjectArrayMember(_json_property_customProperties, ref _customProperties, settings);
      jObject.TrySetEnumMember(_json_property_defaultColorVisionDeficiencyMode, ref _defaultColorVisionDeficiencyMode);
    }

    /// <summary>
    /// Deserializes a JSON string into a .NET CIM object.
    /// </summary>
    /// <param name="json">A JSON representation of a CIM object.</param>
    /// <param name="settings">An optional JsonDeserializationSettings object.</param>
    /// <returns>The CIMObject.</returns>
    /// <exception cref="System.ArgumentException">If the JSON does not represent a CIM object of this type.</exception>
    /// <exception cref="System.ArgumentNullException">If the JSON string is null.</exception>
    /// <exception cref="Newtonsoft.Json.JsonSerializationException">If the JSON string is malformed.</exception>
    /// <exception cref="ArcGIS.Core.CoreException">Object is not compatible with the current SDK version (core libs)</exception>
    /// <remarks>
    /// <para>This method assumes that the specified string has the expected CIM JSON structure
    /// {<br />
    /// +    "type": "CIMLayout", ...<br />
    /// +}</para>
    /// </remarks>
    public static CIMLayout FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMLayout>(json, settings);
    }

    /// <summary>
    /// Serializes the CIM object into a JSON string.
    /// </summary>
    /// <param name="settings">An optional JsonSerializationSettings object.</param>
    /// <returns>A JSON string that represents a JSON instance of the CIM object.</returns>
    /// <exception cref="Newtonsoft.Json.JsonSerializationException">If the JSON string is malformed.</exception>
    /// <exception cref="ArcGIS.Core.CoreException">Object is not compatible with the current SDK version (core libs)</exception>
    /// <remarks>This method serializes the CIM object with the CIM type of this CIM class.</remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clones a CIM object.
    /// </summary>
    /// <returns>Clone of the CIM object.</returns>
    public CIMLayout Clone()
    {
      return (CIMLayout)ProJsonUtils.Clone(this);
    }

    #endregion

#region Binary
		// =====================================================================================

    /// <summary>
    /// Deserializes the specified binary reader into a .NET CIM object.
    /// </summary>
    /// <param name="reader">Binary reader.</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _elements, reader);
      _page = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMPage;
      _dateExported = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as TimeInstant;
      _datePrinted = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as TimeInstant;
      _mapSeries = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMMapSeries;
      _colorModel = (ColorModel)reader.ReadInt32();
      _rGBColorProfile = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _cMYKColorProfile = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _simulateOverprint = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _customProperties, reader);
      _defaultColorVisionDeficiencyMode = (ColorVisionDeficiencyType)reader.ReadInt32();
    }

    /// <summary>
    /// Serializes the specified .NET CIM object into a binary writer.
    /// </summary>
    /// <param name="writer">BinaryWriter</param>
    /// <param name="writeCLSID">If true writes the CLSID into the writer; if false does not.</param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_elements, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_page, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_dateExported, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_datePrinted, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_mapSeries, writer);
      writer.Write((int)_colorModel);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_rGBColorProfile, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_cMYKColorProfile, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_simulateOverprint, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_customProperties, writer);
      writer.Write((int)_defaultColorVisionDeficiencyMode);
    }
    #endregion
  }
}
