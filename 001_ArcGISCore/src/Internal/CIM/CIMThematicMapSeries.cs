/*
 * Adds one string, a group layer URI, to the base map series and carries it through XML, JSON and
 * binary serialization after the base members. The setter raises a change notification named after
 * the XML element, while all three readers assign the field directly and raise none. In each
 * format the base class is handled first, so the URI always follows the inherited data.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMThematicMapSeries : CIMMapSeries
  {
    #region Constructors
    public CIMThematicMapSeries() { }
    #endregion

    #region CLSID
    internal static Guid CLSID { get; } = new Guid(0xF51B9BC1, 0xFDBD, 0x40E9, 0xA6, 0x80, 0x49, 0x0B, 0x2B, 0xFD, 0x77, 0x30);
    #endregion

    #region CIM Properties
    private const string _xml_element_GroupLayerURI = "GroupLayerURI";

    private const string _json_property_groupLayerURI = "groupLayerURI";

    private string _groupLayerURI;
    public string GroupLayerURI
    {
      get { return _groupLayerURI; }
      set { 
           _groupLayerURI = value; 
           RaisePropertyChanged(_xml_element_GroupLayerURI);
      }
    }
    #endregion

    #region XML Serialization
    /// <summary>
    /// Returns true when the base class or the GroupLayerURI element consumed the current element,
    /// and false for any other name. An XML document without GroupLayerURI leaves the field at its
    /// default.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) 
        return true;

      if (reader.Name == _xml_element_GroupLayerURI)
      {
         _groupLayerURI = reader.ReadBasicElement<string>();
         return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_GroupLayerURI,_groupLayerURI,false);
    }
    #endregion

    #region JSON Serialization
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_groupLayerURI, _groupLayerURI, true);
    }

    /// <summary>
    /// Base members are restored first; the URI is then looked up by its camel-cased JSON name and
    /// written straight into the field.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_groupLayerURI, ref _groupLayerURI);
    }

    public static CIMThematicMapSeries FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMThematicMapSeries>(json, settings);

    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    public CIMThematicMapSeries Clone() => this.Clone<CIMThematicMapSeries>();
    #endregion

    #region Binary Serialization

    /// <summary>
    /// Reads the single string after the base data, using the same character-count length prefix
    /// that Serialize writes.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize (reader);
         _groupLayerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Writes this type's CLSID only when asked, then passes false to the base so only one
    /// identifier leads the stream.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) 
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize (writer, false);
      BinaryUtil.WriteString(_groupLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
  }
}
