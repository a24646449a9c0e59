using System;
using System.IO;
using System.Xml;
using System.Security;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace ArcGIS.Core.CIM
{
  /// <summary>Represents a fraction formatting class for numbers presented as fractions.</summary>
  /// <remarks>
  /// - The CIMNumberFormat object is used primarily when you want to format a number for presentation purposes. For example, in a table, a
  /// number that is 2000000 could be formated using a CIMNumericFormat object so that it is presented as 2 million. The formating object
  /// CIMNumericFormat provides formatting capabilities to specify a suffix, or to specify a factor to scale the number must be multipled by,
  /// and to specify the number of decimal places, and the alignment. The CIMNumberformat does not affect the underlying value of the
  /// number.
  /// </remarks>
  public class CIMFractionFormat : CIMNumberFormat
  {

    #region Fields

    #region XML Property Names: To be obsoleted in favor of Property names

    private const string _xml_element_Option = "Option";
    private const string _xml_element_Factor = "Factor";

    #endregion

    #region JSON Property Names

    private const string _json_property_option = "option";
    private const string _json_property_factor = "factor";

    #endregion

    private FractionOption _option;
    /// <summary>
    /// Factor defaults to 1, which matches the default passed to the JSON writer, so an omitted
    /// "factor" property round-trips as 1.
    /// </summary>
    private int _factor = 1;

    #endregion

    #region Properties

    /// <summary>Declares how the given fraction should be represented in the fraction.</summary>
    public FractionOption Option
    {
      get { return _option; }
      set
      {
        _option = value;
        RaisePropertyChanged(_xml_element_Option);
      }
    }

    /// <summary>The factor by which the represented fraction denominator is rounded.</summary>
    public int Factor
    {
      get { return _factor; }
      set
      {
        _factor = value;
        RaisePropertyChanged(_xml_element_Factor);
      }
    }

    #endregion

    #region Xml

    /// <summary>Reads the XML element.</summary>
    /// <param name="reader">The XmlReader object passed by the project item provider.</param>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first; only names the base did not consume are matched here.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_Option)
      {
        _option = reader.ReadBasicElement<FractionOption>();
        return true;
      }

      if (reader.Name == _xml_element_Factor)
      {
        _factor = reader.ReadBasicElement<int>();
        return true;
      }
      return false;
    }


    /// <summary>Writes the XML elements.</summary>
    /// <param name="writer">The XmlWriter object passed by the project item provider.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Option, _option, false);
      writer.WriteElement(_xml_element_Factor, _factor, false);
    }
    #endregion

    #region Json

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Option is always written by name, while factor is written subject to the default check
      // against 1.
      jObject[_json_property_option] = _option.ToString();
      jObject.AddValueProperty(_json_property_factor, _factor, 1, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Absent members leave the fields at their current values, so a partial JSON object keeps
      // the defaults.
      JsonUtils.TrySetEnumMember(jObject, _json_property_option, ref _option);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_factor, ref _factor);
    }

    /// <summary>Deserializes a CIMFractionFormat object from a Json serialization of the object.</summary>
    /// <param name="json">The Json serialization of the CIMFractionFormat object</param>
    /// <param name="settings">Serialization settings for deserialization of embedded objects,
    /// tracking references and input source tracking.</param>
    /// <returns>The CIMFractionFormat object</returns>
    public static CIMFractionFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFractionFormat>(json, settings);
    }

    /// <summary>Serializes a CIMFractionFormat object into a Json serialization.</summary>
    /// <returns>The Json serialization of the object</returns>
    /// <param name="settings">Serialization settings for embedded objects and tracking references.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Clone returns a deep clone of a CIMFractionFormat object</summary>
    public CIMFractionFormat Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      // Read order must mirror Serialize: the base fields, then option as Int32, then factor.
      base.Deserialize(reader);
      // Fields
      _option = (FractionOption)reader.ReadInt32();
      _factor = reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the top-level call emits the class id; base.Serialize is called with false so it adds
      // none.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      writer.Write(Convert.ToInt32(_option));
      writer.Write(_factor);
    }
    #endregion

    #region General Members

    /// <summary>
    /// This id tags the binary form of this type and has to remain constant for stored data to
    /// load.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1861577037, 5623, 19775, 189, 144, 133, 94, 28, 61, 6, 136);

    #endregion

  }
}
