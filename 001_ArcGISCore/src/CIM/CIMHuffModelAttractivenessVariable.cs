/*
 * Represents a named attractiveness variable with an exponent and moves it between XML, JSON and
 * binary forms. Setters store the value and raise a change notification keyed by the XML element
 * name, which matches the property name, while the read paths set the fields directly. Each form
 * handles the base first, then the name, then the exponent. In binary the name is a
 * character-counted string followed by the exponent as a raw double.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The attractiveness variable used to find the utility of a particular demand sector.
  /// </summary>
  public class CIMHuffModelAttractivenessVariable
     : CIMObject
  {
    #region XML Element and Json Property Names

    internal const string _xml_element_Name = "Name";
    internal const string _xml_element_Exponent = "Exponent";

    internal const string _json_property_name = "name";
    internal const string _json_property_exponent = "exponent";

    #endregion

    #region Private Members

    private string _name;
    /// <summary>
    /// This starts at 0 because the constructor sets nothing, so a new instance does not hold the
    /// linear value 1 until Exponent is assigned or loaded.
    /// </summary>
    private double _exponent;

    #endregion

    #region Properties

    /// <summary>
    /// Name of the variable
    /// </summary>
    public string Name
    {
      get { return _name; }
      set { _name = value; RaisePropertyChanged(_xml_element_Name); }
    }

    /// <summary>
    /// Exponent for the variable. A value of 1 indicates a linear relationship.
    /// </summary>
    public double Exponent
    {
      get { return _exponent; }
      set { _exponent = value; RaisePropertyChanged(_xml_element_Exponent); }
    }
    #endregion

    #region Deserialization

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Exponent)
      {
        // If the Exponent element is absent, this branch never runs and the field keeps whatever
        // value it already had.
        _exponent = reader.ReadBasicElement<double>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_Exponent, _exponent);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_name, _name, true);
      // The 0.0 passed with the exponent equals the value a freshly constructed instance holds,
      // and the settings are passed along as well.
      jObject.AddValueProperty(_json_property_exponent, _exponent, 0.0, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetSimpleMember(_json_property_exponent, ref _exponent);
    }

    #endregion

    #region JSON Serialization Utilities

    public static ArcGIS.Core.CIM.CIMHuffModelAttractivenessVariable FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<ArcGIS.Core.CIM.CIMHuffModelAttractivenessVariable>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public ArcGIS.Core.CIM.CIMHuffModelAttractivenessVariable Clone()
    {
      return ProJsonUtils.Clone<ArcGIS.Core.CIM.CIMHuffModelAttractivenessVariable>(this);
    }
    #endregion

    #region Public Constructors

    public CIMHuffModelAttractivenessVariable()
    {
    }
    #endregion

    #region Deserialization, Serialization

    internal static Guid CLSID { get; } = new Guid(0x8DB6CAF7, 0x7007, 0x4E1F, 0x98, 0x9F, 0x2D, 0xCD, 0x07, 0x04, 0x40, 0x41);

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // BinaryReader.ReadDouble consumes the 8 bytes that writer.Write(double) produces in
      // Serialize, so the reads must stay in the order name, then exponent.
      _exponent = reader.ReadDouble();
    }

    /// <summary>
    /// As in the other CIM types here, the CLSID is written only on request, and the base is told
    /// not to write its own.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_exponent);
    }
    #endregion
  }
}
