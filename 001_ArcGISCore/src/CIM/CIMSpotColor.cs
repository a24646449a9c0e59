/*
 * Represents a named spot color whose inherited Values array holds a tint in slot 0 and alpha in
 * slot 1. The name is kept outside Values and is carried by each form of persistence. In XML it is
 * the element Name, and in JSON it is the property name. In the binary form it is a
 * character-counted string after the base fields. The binary reader and writer must both keep the
 * name after the base data, or a written record will not read back.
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

  public class CIMSpotColor : CIMColor
  {

    #region private

    private const string _xml_element_Name = "Name";
    private const string _json_property_name = "name";
    private string _name;


    protected override short AlphaIndex() { return (short)1; }

    [XmlIgnore]
    public float Tint
    {
      get { return (float)GetColorComponent(0); }
      set { SetColorComponent(0, value); }
    }

    /// <summary>
    /// Pads Values to the two slots, tint and alpha, and keeps existing entries; two or more
    /// entries are left as they are. For example, Values = {0.7} becomes {0.7, sDefaultAlpha}, and
    /// null becomes {0, sDefaultAlpha}.
    /// </summary>
    protected override void CreateDefaultValues()
    {
      if (Values != null && Values.Count() >= 2)
        return;
      double[] v = new double[] { 0, sDefaultAlpha };
      if (Values != null)
      {
        for (int i = 0; i < Values.Count(); i++)
        {
          v[i] = Values[i];
        }
      }
      Values = v;
    }


    public string Name
    {
      get { return _name; }
      // Setting the name raises a change notification under the XML element name Name.
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    #endregion

    #region XML
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Only elements the base does not claim reach this check. The value goes straight into the
      // field, so reading XML raises no change notification.
      if (reader.Name == _xml_element_Name)
      {
        _name = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }


      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
    }
    #endregion

    #region JSON

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_name, _name, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_name, ref _name);
    }

    /// <summary>
    /// CIMSpotColor object FromJson
    /// </summary>
    public static CIMSpotColor FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMSpotColor>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    #endregion

    public CIMSpotColor Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #region Binary

    readonly static internal Guid CLSID = new Guid(0xA88EA0D5, 0xDDBD, 0x468B, 0x8F, 0xE0, 0x0A, 0x72, 0xFB, 0xCE, 0x49, 0x9F);
    /// <summary>
    /// The name is read after the base fields, which matches the order in which Serialize writes
    /// them.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion

  }
}
