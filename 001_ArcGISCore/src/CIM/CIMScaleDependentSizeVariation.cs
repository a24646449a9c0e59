using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
  ///<summary>A CIM class describing a scale dependent size variation.</summary>
  public class CIMScaleDependentSizeVariation : CIMObject
  {
    #region Constructors

    #endregion

    #region XML

    private const string _xml_element_Scale = "Scale";
    private const string _xml_element_Size = "Size";

    /// <summary>
    /// XmlReader based deserialization.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are matched first; a name this class does not own returns false so the
      // caller can handle or skip it.
      if (base.ReadXmlElement(reader))
        return true;
      else if (reader.Name == _xml_element_Scale)
      {
        _scale = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_Size)
      {
        _size = reader.ReadBasicElement<double>();
        return true;
      }
      else
        return false;
    }

    /// <summary>
    /// XmlReader based serialization.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Scale, _scale);
      writer.WriteElement(_xml_element_Size, _size);
    }
    #endregion

    #region JSON
    private const string _json_property_scale = "scale";
    private const string _json_property_size = "size";

    /// <summary>
    /// JSON serialization.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The third argument matches each field's initial value (Scale 0, Size 4), so keep the two
      // in step if a default changes.
      jObject.AddValueProperty(_json_property_scale, _scale, 0, settings);
      jObject.AddValueProperty(_json_property_size, _size, 4, settings);
    }

    /// <summary>
    /// JSON deserialization.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_scale, ref _scale);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_size, ref _size);
    }

    /// <summary>
    /// Create an instance of CIMScaleDependentSizeVariation from a CIM JSON string.
    /// </summary>
    public static CIMScaleDependentSizeVariation FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMScaleDependentSizeVariation>(json, settings);
    }

    /// <summary>
    /// Convert a CIMScaleDependentSizeVariation to its JSON string representation.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Deep clone this object.
    /// </summary>
    public CIMScaleDependentSizeVariation Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary
    /// <summary>
    /// Identifies this type in the binary stream and must stay fixed, or previously written data
    /// can no longer be matched to this class.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(1737601423, 21968, 16894, 146, 188, 209, 18, 29, 233, 135, 189);

    /// <summary>
    /// BinaryReader based deserialization.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // The stream carries no names, so fields are read in exactly the order Serialize writes them
      // (base, Scale, Size). Reordering either side breaks existing data.
      base.Deserialize(reader);
      _scale = reader.ReadDouble();
      _size = reader.ReadDouble();
    }
    /// <summary>
    /// BinaryWriter based serialization.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      // Passing false keeps the base from writing its own CLSID, so only this class's CLSID
      // precedes the data.
      base.Serialize(writer, false);
      writer.Write(_scale);
      writer.Write(_size);
    }
    #endregion

    #region Properties

    private double _scale = default(double);
    /// <summary>
    /// Gets and sets the number that refers to a map scale.
    /// </summary>
    public double Scale
    {
      get { return _scale; }
      set { _scale = value; RaisePropertyChanged("Scale"); }
    }

    /// <summary>
    /// With the default of 4, the feature is drawn 4/96 = 1/24 inch at the matching Scale.
    /// </summary>
    private double _size = 4;
    /// <summary>
    /// Gets and sets the number that refers to the size of a feature in device-independent pixels (1/96 inch) at the corresponding map Scale.
    /// </summary>
    public double Size
    {
      get { return _size; }
      set { _size = value; RaisePropertyChanged("Size"); }
    }
    #endregion
  }
}
