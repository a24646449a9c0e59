/*
 * Holds a point cloud renderer's array of color class breaks, and reads and writes it as XML, JSON
 * and binary after the base renderer's data. The Breaks setter replaces the whole array and raises
 * one change notification; editing an element of the array raises none.
 */
using System.IO;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMPointCloudClassBreaksRenderer : CIMPointCloudRenderer
  {
    #region Fields
    private const string _xml_element_Breaks = "Breaks";
    private const string _json_property_breaks = "breaks";
    /// <summary>
    /// Null until set or read, and held by reference, so the getter returns the same array a caller
    /// passed in.
    /// </summary>
    private CIMColorClassBreak[] _breaks;
    #endregion Fields

    #region Properties
    public CIMColorClassBreak[] Breaks
    {
      get
      {
        return _breaks;
      }
      set
      {
        _breaks = value;
        RaisePropertyChanged(_xml_element_Breaks);
      }
    }
    internal static System.Guid CLSID { get; }
      = new System.Guid(3538157480U, (ushort) 2664, (ushort) 19468, (byte) 179, (byte) 9, (byte) 2, (byte) 35, (byte) 152, (byte) 143, (byte) 193, (byte) 30);
    #endregion Properties

    #region IO
    /// <summary>
    /// The base renderer is asked first. Only the Breaks element is handled here, read as an array
    /// of CIM objects.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Breaks)
      {
        _breaks = reader.ReadCIMArrayElement<CIMColorClassBreak>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteArrayElement<CIMColorClassBreak>(_xml_element_Breaks, _breaks);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Each break is serialized as a CIM object through AddCIMObjectArrayProperty with the
      // caller's settings.
      jObject.AddCIMObjectArrayProperty(_json_property_breaks, _breaks, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectArrayMember<CIMColorClassBreak>(_json_property_breaks, ref _breaks, settings);
    }

    public static CIMPointCloudClassBreaksRenderer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMPointCloudClassBreaksRenderer>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    public CIMPointCloudClassBreaksRenderer Clone()
    {
      return this.Clone<CIMPointCloudClassBreaksRenderer>();
    }

    /// <summary>
    /// Fills _breaks by ref through ReadCIMObjectArray, the counterpart of WriteCIMObjectArray in
    /// Serialize.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      BinaryUtil.ReadCIMObjectArray<CIMColorClassBreak>(ref _breaks, reader);
    }

    /// <summary>
    /// The CLSID is written only at the outermost level. The base payload then precedes the breaks
    /// array.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObjectArray<CIMColorClassBreak>(_breaks, writer);
    }
    #endregion IO
  }
}
