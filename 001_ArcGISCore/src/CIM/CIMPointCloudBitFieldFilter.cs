/*
 * Describes a point cloud filter by two integer arrays, RequiredSetBits and RequiredClearBits, and
 * moves them through XML, JSON and binary forms after the base filter's data. Setters replace the
 * whole array reference and raise a change notification. Changing an element of a returned array
 * raises none. Every writer puts the set-bits array first and the clear-bits array second, and the
 * binary reader relies on that order.
 */
using System.IO;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMPointCloudBitFieldFilter : CIMPointCloudFilter
  {
    #region Fields
    private const string _xml_element_RequiredSetBits = "RequiredSetBits";
    private const string _xml_element_RequiredClearBits = "RequiredClearBits";
    private const string _json_property_requiredSetBits = "requiredSetBits";
    private const string _json_property_requiredClearBits = "requiredClearBits";
    /// <summary>
    /// Both arrays stay null until a setter or a reader assigns them, and they are held by
    /// reference, not copied.
    /// </summary>
    private int[] _requiredSetBits;
    private int[] _requiredClearBits;
    #endregion Fields

    #region Properties
    public int[] RequiredSetBits
    {
      get
      {
        return _requiredSetBits;
      }
      set
      {
        _requiredSetBits = value;
        RaisePropertyChanged(_xml_element_RequiredSetBits);
      }
    }
    public int[] RequiredClearBits
    {
      get
      {
        return _requiredClearBits;
      }
      set
      {
        _requiredClearBits = value;
        RaisePropertyChanged(_xml_element_RequiredClearBits);
      }
    }
    internal static System.Guid CLSID { get; }
      = new System.Guid(1470379147U, (ushort) 64188, (ushort) 18650, (byte) 173, (byte) 3, (byte) 22, (byte) 103, (byte) 150, (byte) 213, (byte) 186, (byte) 34);
    #endregion Properties

    #region IO
    /// <summary>
    /// The base filter gets the first claim on the element. Each array element is read whole by
    /// ReadCIMSimpleArrayElement, and unknown names return false.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_RequiredSetBits)
      {
        _requiredSetBits = reader.ReadCIMSimpleArrayElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_RequiredClearBits)
      {
        _requiredClearBits = reader.ReadCIMSimpleArrayElement<int>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Both arrays are written even when null; how null is rendered is left to WriteArrayElement.
      writer.WriteArrayElement<int>(_xml_element_RequiredSetBits, _requiredSetBits);
      writer.WriteArrayElement<int>(_xml_element_RequiredClearBits, _requiredClearBits);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Plain integer arrays go through AddSimpleArrayProperty, unlike the CIM object arrays used
      // elsewhere.
      jObject.AddSimpleArrayProperty<int>(_json_property_requiredSetBits, _requiredSetBits);
      jObject.AddSimpleArrayProperty<int>(_json_property_requiredClearBits, _requiredClearBits);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleArrayMember<int>(_json_property_requiredSetBits, ref _requiredSetBits);
      jObject.TrySetSimpleArrayMember<int>(_json_property_requiredClearBits, ref _requiredClearBits);
    }

    public static CIMPointCloudBitFieldFilter FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMPointCloudBitFieldFilter>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    public CIMPointCloudBitFieldFilter Clone()
    {
      return this.Clone<CIMPointCloudBitFieldFilter>();
    }

    /// <summary>
    /// Reads set bits and then clear bits, mirroring WriteSimpleArray in Serialize. Swapping either
    /// side would load each array into the other field.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _requiredSetBits = reader.ReadIntArray();
      _requiredClearBits = reader.ReadIntArray();
    }

    /// <summary>
    /// The CLSID is written once at the front when requested, and the base is called with false.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      BinaryUtil.WriteSimpleArray(_requiredSetBits, writer);
      BinaryUtil.WriteSimpleArray(_requiredClearBits, writer);
    }
    #endregion IO
  }
}
