using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
#region CIMPictureGraphic
  /// <summary>
  /// A picture graphic for display.
  /// </summary>
  public class CIMPictureGraphic : CIMGraphic
  {
    #region Member Variables
    #region Constants
    /// <summary>
    /// The element names also serve as change-notice names raised by the setters.
    /// </summary>
    private const string _xml_element_IsLightweight = "IsLightweight";
    private const string _xml_element_PictureURL = "PictureURL";
    private const string _xml_element_Box = "Box";
    private const string _xml_element_Frame = "Frame";
    private const string _xml_element_SourceURL = "SourceURL";
    private const string _xml_element_ReferenceURI = "ReferenceURI";
    private const string _xml_element_Shape = "Shape";
    private const string _json_property_isLightweight = "isLightweight";
    private const string _json_property_pictureURL = "pictureURL";
    private const string _json_property_box = "box";
    private const string _json_property_frame = "frame";
    private const string _json_property_sourceURL = "sourceURL";
    private const string _json_property_referenceURI = "referenceURI";
    private const string _json_property_shape = "shape";
    #endregion

    #region Fields
    /// <summary>
    /// Cleared when PictureURL is assigned. Otherwise only the readers set it.
    /// </summary>
    private bool _isLightweight = false;
    private string _pictureURL;
    /// <summary>
    /// Still read and written in every format although the property is marked obsolete, so removing
    /// it alters all three layouts.
    /// </summary>
    private ArcGIS.Core.Geometry.Envelope _box;
    private CIMGraphicFrame _frame;
    private string _sourceURL;
    private string _referenceURI;
    /// <summary>
    /// Typed as the general Geometry base, so any geometry kind can be stored and round-tripped.
    /// </summary>
    private ArcGIS.Core.Geometry.Geometry _shape;
    #endregion
    #endregion

    #region Properties
    /// <summary>
    /// The picture URL.
    /// </summary>
    public string PictureURL
    {
      get { return _pictureURL; }
      // Replacing the picture URL always clears the lightweight flag, even when the value is
      // unchanged.
      set
      {
        _pictureURL = value;
        _isLightweight = false;
        RaisePropertyChanged(_xml_element_PictureURL);
      }
    }

    /// <summary>
    /// The bounding box. This is deprecated at 3.4. Use Shape instead
    /// </summary>
    [System.Obsolete("Box is deprecated at 3.4. Use Shape instead.")]
    public ArcGIS.Core.Geometry.Envelope Box
    {
      get { return _box; }
      set { _box = value; RaisePropertyChanged(_xml_element_Box); }
    }

    /// <summary>
    /// The graphic frame.
    /// </summary>
    public CIMGraphicFrame Frame
    {
      get { return _frame; }
      set { _frame = value; RaisePropertyChanged(_xml_element_Frame); }
    }

    /// <summary>
    /// The source URL.
    /// </summary>
    public string SourceURL
    {
      get { return _sourceURL; }
      set { _sourceURL = value; RaisePropertyChanged(_xml_element_SourceURL); }
    }

    /// <summary>
    /// The reference URI.
    /// </summary>
    public string ReferenceURI
    {
      get { return _referenceURI; }
      set { _referenceURI = value; RaisePropertyChanged(_xml_element_ReferenceURI); }
    }

    /// <summary>
    /// The bounding shape.
    /// </summary>
    public ArcGIS.Core.Geometry.Geometry Shape
    {
      get { return _shape; }
      set { _shape = value; RaisePropertyChanged(_xml_element_Shape); }
    }

    internal static System.Guid CLSID { get; } = new System.Guid("1B0ACD0B-7116-4C32-8848-DDFBAADF408C");
    #endregion

    #region File I/O
    #region XML
    /// <summary>
    /// Reads the XML element.
    /// </summary>
    /// <param name="reader">The XmlReader.</param>
    /// <returns>True if handled, else false if not and base should handle.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base type sees each element first. Only names it declines are matched here.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_IsLightweight)
      {
        _isLightweight = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_PictureURL)
      {
        _pictureURL = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Box)
      {
        _box = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Envelope>();
        return true;
      }

      if (reader.Name == _xml_element_Frame)
      {
        _frame = reader.ReadCIMElement<CIMGraphicFrame>();
        return true;
      }

      if (reader.Name == _xml_element_SourceURL)
      {
        _sourceURL = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ReferenceURI)
      {
        _referenceURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Shape)
      {
        _shape = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Geometry>();
        return true;
      }

      // Unknown elements are returned as not handled rather than rejected.
      return false;
    }

    /// <summary>
    /// Writes all of the objects member elements into XML.
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_IsLightweight, _isLightweight);
      writer.WriteElement(_xml_element_PictureURL, _pictureURL);
      writer.WriteGeometryElement(_xml_element_Box, _box);
      writer.WriteElement(_xml_element_Frame, _frame);
      writer.WriteElement(_xml_element_SourceURL, _sourceURL);
      writer.WriteElement(_xml_element_ReferenceURI, _referenceURI);
      writer.WriteGeometryElement(_xml_element_Shape, _shape);
    }
    #endregion

    #region JSON

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject,
      JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_isLightweight, _isLightweight, false, settings);
      // The string properties use an overload that takes true instead of the settings object,
      // unlike the geometry and frame entries.
      jObject.AddValueProperty(_json_property_pictureURL, _pictureURL, true);
      jObject.AddExternalObjectProperty(_json_property_box, _box, settings);
      jObject.AddCIMObjectProperty(_json_property_frame, _frame, settings);
      jObject.AddValueProperty(_json_property_sourceURL, _sourceURL, true);
      jObject.AddValueProperty(_json_property_referenceURI, _referenceURI, true);
      jObject.AddExternalObjectProperty(_json_property_shape, _shape, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject,
      JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_isLightweight, ref _isLightweight);
      jObject.TrySetSimpleMember(_json_property_pictureURL, ref _pictureURL);
      jObject.TrySetExternalObjectMember(_json_property_box, ref _box);
      // Only the CIM frame receives the settings. The geometry and simple members are read without
      // them.
      jObject.TrySetCIMObjectMember(_json_property_frame, ref _frame, settings);
      jObject.TrySetSimpleMember(_json_property_sourceURL, ref _sourceURL);
      jObject.TrySetSimpleMember(_json_property_referenceURI, ref _referenceURI);
      jObject.TrySetExternalObjectMember(_json_property_shape, ref _shape);
    }

    #region Convenience methods created from templates

    /// <summary>
    /// Deserializes a JSON string into a CIMPictureGraphic.
    /// </summary>
    /// <param name="json">The source JSON to deserialize from.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>A <see cref="CIMPictureGraphic"/> or null if the creation failed (for example the json's type was not CIMPictureGraphic).</returns>
    public static CIMPictureGraphic FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMPictureGraphic>(json, settings);
    }

    /// <summary>
    /// Serializes this instance to a JSON string.
    /// </summary>
    /// <param name="settings">Optional serialization settings.</param>
    /// <returns>A JSON string representation of this <see cref="CIMPictureGraphic"/> instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Return a deep clone of the current <see cref="CIMPictureGraphic"/> instance.
    /// </summary>
    /// <returns>A clone of this <see cref="CIMPictureGraphic"/> instance. </returns>
    /// <remarks>The Clone method returns a new instance that is equivalent to the current instance.
    /// Use the Clone method for a deep copy of this instance.</remarks>
    public CIMPictureGraphic Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion
    #endregion

    #region BinaryStream
    /// <summary>
    /// The order must mirror Serialize field for field: flag, picture URL, box, frame, source URL,
    /// reference URI, shape. The stream has no names to resync on.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _isLightweight = BinaryUtil.ReadVariantBool(reader);
      // The size mode used for each string must match its writer. Reading with a different mode
      // would misplace every later field.
      _pictureURL = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.ReadGeometry(ref _box, reader);
      // A stored object of another type becomes null through the 'as' cast.
      _frame = BinaryUtil.ReadCIMObject(reader) as CIMGraphicFrame;
      _sourceURL = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _referenceURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.ReadGeometry(ref _shape, reader);
    }
    /// <summary>
    /// The GUID is written only by the outermost call. The base is passed false so the stream holds
    /// one GUID.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {

      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteVariantBool(_isLightweight, writer);
      BinaryUtil.WriteString(_pictureURL, writer, BinaryUtil.StringSizeType.CharacterCount);
      // The obsolete box is still written in its slot, so later readers keep finding the frame at
      // the same position.
      BinaryUtil.WriteGeometry(_box, writer);
      BinaryUtil.WriteCIMObject(_frame, writer);
      BinaryUtil.WriteString(_sourceURL, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_referenceURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteGeometry(_shape, writer);
    }
    #endregion
    #endregion
  }
#endregion
}
