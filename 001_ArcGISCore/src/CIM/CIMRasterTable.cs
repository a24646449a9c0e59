/*
 * Adds one member, Joins, a data connection, to the display-table settings and carries it through
 * XML, JSON and binary, always after the base-class data.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMRasterTable : CIMDisplayTable
  {
    private const string _xml_element_Joins = "Joins";

    private const string _json_property_joins = "joins";

    /// <summary>
    /// Holds a nested CIM object, so every format stores it through the CIM-object helpers rather
    /// than as a plain value.
    /// </summary>
    private CIMDataConnection _joins;

    public CIMDataConnection Joins
    {
      get => _joins;
      set
      {
        _joins = value;
        RaisePropertyChanged(_xml_element_Joins);
      }
    }

    /// <summary>
    /// Returns true when either the base class or the Joins branch consumes the element, and false
    /// otherwise.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Joins)
      {
        _joins = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Joins, _joins, false);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_joins, _joins, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_joins, ref _joins, settings);
    }

    public static CIMRasterTable FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRasterTable>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMRasterTable Clone()
    {
      return ProJsonUtils.Clone<CIMRasterTable>(this);
    }

    /// <summary>
    /// Reads the base data, then one CIM object. The as cast yields null if the object read is not
    /// a CIMDataConnection.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _joins = (BinaryUtil.ReadCIMObject(reader) as CIMDataConnection);
    }

    /// <summary>
    /// Writes this type's GUID only when asked, then the base data with its GUID suppressed, then
    /// Joins. This matches the order Deserialize reads.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_joins, writer);
    }

    internal static System.Guid CLSID { get; } = new System.Guid(1180629875, (short)22958, (short)17793, (byte)190, (byte)217, (byte)130, (byte)97, (byte)247, (byte)16, (byte)133, (byte)66);
  }
}
