/*
 * Extends the basic row template with a gallery-mode flag and an array of multipatch template
 * models. Both values travel through XML, JSON and binary after the data handled by
 * CIMBasicRowTemplate. Each setter stores the value and raises a change notification keyed by the
 * XML element name. The binary form writes an optional type GUID, then the base fields, the flag
 * and the model array, and Deserialize reads the same sequence without the GUID.
 */
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIMMultipatchFeatureTemplate.
  /// </summary>
  public class CIMMultipatchFeatureTemplate : CIMBasicRowTemplate
  {
    #region Constructors
    public CIMMultipatchFeatureTemplate()
    {
    }
    #endregion

    #region Internal Members
    /// <summary>
    /// Written ahead of the binary fields only when Serialize is called with writeCLSID true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(2155430915U, 28633, 17205, 150, 201, 98, 170, 189, 247, 205, 8);
    #endregion

    #region Private Members
    private const string _xml_element_GalleryMode = "GalleryMode";
    private const string _xml_element_Models = "Models";

    private const string _json_property_galleryMode = @"galleryMode";
    private const string _json_property_models = @"models";

    private bool _galleryMode;
    /// <summary>
    /// The array reference is shared with whoever set it. Editing elements in place changes this
    /// template without a notification.
    /// </summary>
    private CIMMultipatchFeatureTemplateModel[] _models;

    #endregion
    /// <summary>
    /// Gets or sets the gallery mode.
    /// </summary>
    /// <value>The gallery mode.</value>
    public bool GalleryMode
    {
      get { return _galleryMode; }
      set
      {
        _galleryMode = value;
        RaisePropertyChanged(_xml_element_GalleryMode);
      }
    }
    /// <summary>
    /// Gets or sets the models.
    /// </summary>
    /// <value>The models.</value>
    public CIMMultipatchFeatureTemplateModel[] Models
    {
      get { return _models; }
      set
      {
        _models = value;
        RaisePropertyChanged(_xml_element_Models);
      }
    }

    #region XML
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      var localName = reader.Name;
      // Checked only after the base template declines the element, so a base element with the same
      // name would take precedence.
      if (localName == _xml_element_GalleryMode)
      {
        _galleryMode = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (localName == _xml_element_Models)
      {
        _models = reader.ReadCIMArrayElement<CIMMultipatchFeatureTemplateModel>();
        return true;
      }
      else
        return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_GalleryMode, _galleryMode);
      writer.WriteArrayElement(_xml_element_Models, _models);
    }
    #endregion

    #region JSON
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_galleryMode, _galleryMode, false, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_models, _models, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_galleryMode, ref _galleryMode);
      jObject.TrySetCIMObjectArrayMember(_json_property_models, ref _models, settings);
    }

    //Returning a concrete type here because we don't want to expose the JObject outside of CIM
    public static CIMMultipatchFeatureTemplate FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMMultipatchFeatureTemplate>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMMultipatchFeatureTemplate Clone() { return ProJsonUtils.Clone<CIMMultipatchFeatureTemplate>(this); }
    #endregion

    #region Binary
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // The flag comes right after the base data and before the model array, exactly as Serialize
      // writes them. Reordering either side breaks round trips.
      _galleryMode = BinaryUtil.ReadVariantBool(reader, true);
      BinaryUtil.ReadCIMObjectArray(ref _models, reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call emits the GUID. Passing false to base keeps CIMBasicRowTemplate
      // from writing its own identifier into the middle of the stream.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteVariantBool(_galleryMode, writer);
      BinaryUtil.WriteCIMObjectArray(_models, writer);
    }
    #endregion
  }

}
