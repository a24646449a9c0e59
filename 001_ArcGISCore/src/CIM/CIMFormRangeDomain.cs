/*
 * A form domain that carries a name and an array of doubles, converted to and from XML, JSON and
 * binary after the base class's data, always name first and then the array. Because the items are
 * plain numbers and not nested CIM objects, the array goes through the simple-array helpers in
 * every format. Setters raise change notifications, and the readers fill the fields directly.
 */
namespace ArcGIS.Core.CIM
{
  public  class CIMFormRangeDomain : CIMFormDomain
  {
    internal static System.Guid CLSID => new System.Guid(0xF2F97D73, (ushort) 0xDBF9, (ushort) 0x4FA0, (byte) 0xAF, (byte) 0xDF, (byte) 0x6E, (byte) 0x81, (byte) 0x75, (byte) 0xC8, (byte) 0x93, (byte) 0x9E);
    private const string _xml_element_Name = @"Name";
    private const string _xml_element_Range = @"Range";
private const string _json_property_name = @"name";
private const string _json_property_range = @"range";
private string _name;
/// <summary>
/// Nothing in this class checks the array's length or values; it is stored and handed to the
/// helpers as given.
/// </summary>
private double[] _range;

    public string Name
    {
      get => _name;
      set
      {
        _name = value;
        RaisePropertyChanged("Name");
      }
    }

    /// <summary>
    /// The array is kept by reference, so editing its items in place raises no change notification.
    /// </summary>
    public double[] Range
    {
      get => _range;
      set
      {
        _range = value;
        RaisePropertyChanged("Range");
      }
    }

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_Name)
      {
        _name = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Range)
      {
        // Uses the simple-array reader because the items are doubles, not nested CIM objects.
        _range = XmlReaderExtensions.ReadCIMSimpleArrayElement<double>(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name);
      XmlWriterExtensions.WriteArrayElement<double>(writer, _xml_element_Range, _range);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_name, _name, true);
      // Unlike the value properties, the array is added without a default-value argument or
      // settings.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddSimpleArrayProperty(jObject, _json_property_range, _range);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_name, ref _name);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleArrayMember<double>(jObject, _json_property_range, ref _range);
    }

    public static CIMFormRangeDomain FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMFormRangeDomain>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep copy of this instance.
    /// </summary>
    /// <returns></returns>
    public CIMFormRangeDomain Clone()
    {
      return ProJsonUtils.Clone<CIMFormRangeDomain>(this);
    }

    /// <summary>
    /// Reads the name and then the double array in the order Serialize writes them; no GUID is read
    /// here, so it must already have been consumed.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _name = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _range = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadDoubleArray(reader);
    }

    /// <summary>
    /// Layout: GUID if requested, base data with the base GUID suppressed, the name with a
    /// character-count prefix, then the array.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_name, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_range, writer);
    }

    public CIMFormRangeDomain()
    {
    }

  }

}
