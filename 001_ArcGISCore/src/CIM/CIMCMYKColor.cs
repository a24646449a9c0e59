/*
 * Represents a color as four components plus alpha, all held in the inherited Values array. C, M,
 * Y and K map to slots 0 to 3, and alpha maps to slot 4. XML, JSON and binary reading and writing
 * all pass straight to the base class. The binary form only adds this class's identifier in front.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{

  public class CIMCMYKColor : CIMColor
  {


    #region private

    /// <summary>
    /// Alpha comes after the four ink components, so it sits in slot 4, the last entry of the
    /// five-entry array that CreateDefaultValues builds.
    /// </summary>
    protected override short AlphaIndex() { return (short)4; }

    [XmlIgnore]
    public float C
    {
      get { return (float)GetColorComponent(0); }
      set { SetColorComponent(0, value); }
    }

    [XmlIgnore]
    public float M
    {
      get { return (float)GetColorComponent(1); }
      set { SetColorComponent(1, value); }
    }

    [XmlIgnore]
    public float Y
    {
      get { return (float)GetColorComponent(2); }
      set { SetColorComponent(2, value); }
    }

    [XmlIgnore]
    public float K
    {
      get { return (float)GetColorComponent(3); }
      set { SetColorComponent(3, value); }
    }

    /// <summary>
    /// Pads Values to five entries and keeps whatever is already there; an array of five or more
    /// entries is left alone. For example, Values = {10, 20} becomes {10, 20, 0, 50,
    /// sDefaultAlpha}, and a null Values becomes {0, 0, 0, 50, sDefaultAlpha}.
    /// </summary>
    protected override void CreateDefaultValues()
    {
      if (Values != null && Values.Count() >= 5)
        return;
      double[] v = new double[] { 0, 0, 0, 50, sDefaultAlpha };
      if (Values != null)
      {
        // The early return means there are fewer than five existing entries here, so copying into
        // v cannot run past its end.
        for (int i = 0; i < Values.Count(); i++)
        {
          v[i] = Values[i];
        }
      }
      Values = v;
    }


    #endregion

    #region XML
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    #endregion

    #region JSON

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    /// <summary>
    /// CIMCMYKColor object FromJson
    /// </summary>
    public static CIMCMYKColor FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMCMYKColor>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    #endregion

    public CIMCMYKColor Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #region Binary

    readonly static internal Guid CLSID = new Guid(0x9C67CF7A, 0xEAC3, 0x48AC, 0xBE, 0xEC, 0xE7, 0x76, 0x52, 0x87, 0x8E, 0x38);
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// The class identifier is written first only when writeCLSID is true. The base call then gets
    /// false, so any identifier in the output is the one written here.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
    }
    #endregion
  }
}
