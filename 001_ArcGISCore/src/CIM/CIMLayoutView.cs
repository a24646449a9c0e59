using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Contains information pertaining to a document layout display, such as the display extents.
  /// </summary>
  /// <remarks>  
  /// See Using CIM layout elements and managing layout documents 
  /// </remarks>
#if NONAMESPACECOLLISION
  [InternalName("LayoutDoc")]
#endif
  public class CIMLayoutView : CIMView
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMLayoutView"/> class.
    /// </summary>
    public CIMLayoutView() { }
    internal static System.Guid CLSID { get; } = new System.Guid("56C0AA3C-7079-41F2-AF0F-BB242BAF4EF4");    private const string _xml_element_Extent = "Extent";
    private const string _xml_element_DefaultMapFrameName = "DefaultMapFrameName";
    private const string _xml_element_PauseDrawing = "PauseDrawing";
    private const string _xml_element_ColorVisionDeficiencyMode = "ColorVisionDeficiencyMode";

    private const string _json_property_extent = "extent";
    private const string _json_property_defaultMapFrameName = "defaultMapFrameName";
    private const string _json_property_pauseDrawing = "pauseDrawing";
    private const string _json_property_colorVisionDeficiencyMode = "colorVisionDeficiencyMode";

#region Access to property variables
    private ArcGIS.Core.Geometry.Envelope _extent;
    /// <summary>
    /// The extent of the view.
    /// </summary>
    public ArcGIS.Core.Geometry.Envelope Extent
    {
      get { return _extent; }
      set
      {
        _extent = value;
        RaisePropertyChanged(_xml_element_Extent);
      }
    }
    private string _defaultMapFrameName;
    /// <summary>
    /// The name of the primary map frame element. This is the element used to set the guide extents during export.
    /// </summary>
    public string DefaultMapFrameName
    {
      get { return _defaultMapFrameName; }
      set
      {
        _defaultMapFrameName = value;
        RaisePropertyChanged(_xml_element_DefaultMapFrameName);
      }
    }
    private bool _pauseDrawing;
    /// <summary>
    /// Controls whether the layout view should redraw itself on changes to its model.
    /// </summary>
    public bool PauseDrawing
    {
      get { return _pauseDrawing; }
      set
      {
        _pauseDrawing = value;
        RaisePropertyChanged(_xml_element_PauseDrawing);
      }
    }
    private ColorVisionDeficiencyType _colorVisionDeficiencyMode;
    /// <summary>
    /// Indicates how to override or simulate color vision deficiency while displaying the layout in this set of MapFrames. <br />
    /// <para>NOTE:If set, overrides the LayourDocument.ColorVisionDeficiencyMode property and any individual Map.ColorVisionDeficiencyMode properties.</para>
    /// </summary>
    public ColorVisionDeficiencyType ColorVisionDeficiencyMode
    {
      get { return _colorVisionDeficiencyMode; }
      set
      {
        _colorVisionDeficiencyMode = value;
        RaisePropertyChanged(_xml_element_ColorVisionDeficiencyMode);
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
      else if (reader.Name == _xml_element_Extent)
      {
        _extent = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Envelope>();
        return true;
      }
      else if (reader.Name == _xml_element_DefaultMapFrameName)
      {
        _defaultMapFrameName = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_PauseDrawing)
      {
        _pauseDrawing = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_ColorVisionDeficiencyMode)
      {
        _colorVisionDeficiencyMode = reader.ReadBasicElement<ColorVisionDeficiencyType>();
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
      writer.WriteGeometryElement(_xml_element_Extent,    _extent);
      writer.WriteElement(_xml_element_DefaultMapFrameName,    _defaultMapFrameName);
      writer.WriteElement(_xml_element_PauseDrawing,    _pauseDrawing);
      writer.WriteElement(_xml_element_ColorVisionDeficiencyMode,    _colorVisionDeficiencyMode);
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
      jObject.AddExternalObjectProperty(_json_property_extent, _extent, settings);
      jObject.AddValueProperty(_json_property_defaultMapFrameName, _defaultMapFrameName);
      jObject.AddValueProperty(_json_property_pauseDrawing, _pauseDrawing, false, settings);
      jObject[_json_property_colorVisionDeficiencyMode] = _colorVisionDeficiencyMode.ToString();
    }

    /// <summary>
    /// Deserializes the specified JSON instance into a .NET CIM object.
    /// </summary>
    /// <param name="jObject">Newtonsoft.Json.Linq.JObject</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetExternalObjectMember(_json_property_extent, ref _extent);
      jObject.TrySetSimpleMember(_json_property_defaultMapFrameName, ref _defaultMapFrameName);
      jObject.TrySetSimpleMember(_json_property_pauseDrawing, ref _pauseDrawing);
      jObject.TrySetEnumMember(_json_property_colorVisionDeficiencyMode, ref _colorVisionDeficiencyMode);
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
    /// +    "type": "CIMLayoutDoc", ...<br />
    /// +}</para>
    /// </remarks>
    public static CIMLayoutView FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMLayoutView>(json, settings);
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
    public CIMLayoutView Clone()
    {
      return (CIMLayoutView)ProJsonUtils.Clone(this);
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
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadGeometry(ref _extent, reader);
      _defaultMapFrameName = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _pauseDrawing = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
      _colorVisionDeficiencyMode = (ColorVisionDeficiencyType)reader.ReadInt32();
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
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGeometry<ArcGIS.Core.Geometry.Envelope>(_extent, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_defaultMapFrameName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_pauseDrawing, writer);
      writer.Write((int)_colorVisionDeficiencyMode);
    }
    #endregion
  }
}
