using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace ArcGIS.Core.CIM
{
  /// <summary>Represents the class that formats numbers as percentages for presentation during table and other interactive interactions.</summary>
  /// <remarks>
  /// - The CIMNumberFormat object is used primarily when you want to format a number for presentation purposes. For example, in a table, a
  /// number that is 2000000 could be formated using a CIMNumericFormat object so that it is presented as 2 million. The formating object
  /// CIMNumericFormat provides formatting capabilities to specify a suffix, or to specify a factor to scale the number must be multipled by,
  /// and to specify the number of decimal places, and the alignment. The CIMNumberformat does not affect the underlying value of the
  /// number.
  /// </remarks>
  public class CIMPercentageFormat : CIMNumericFormatBase
  {
    #region Fields

    #region XML Property Names: To be obsoleted in favor of Property names

    private const string _xml_element_AdjustPercentage = "AdjustPercentage";

    #endregion

    #region JSON Property Names

    private const string _json_property_adjustPercentage = "adjustPercentage";

    #endregion

    /// <summary>
    /// Defaults to false, which is also the default passed to the JSON writer.
    /// </summary>
    private bool _adjustPercentage;

    #endregion

    #region Properties

    /// <summary>If this property is true, then the real number from the object will be multiplied by 100 and then presented as a whole integer followed by a percent (%) sign.</summary>
    public bool AdjustPercentage
    {
      get { return _adjustPercentage; }
      set
      {
        _adjustPercentage = value;
        RaisePropertyChanged(_xml_element_AdjustPercentage);
      }
    }
    #endregion

    #region Xml

    /// <summary>Reads the XML element.</summary>
    /// <param name="reader">The XmlReader object passed by the project item provider.</param>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class is given the element first; the flag is read only if the base did not
      // handle it.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_AdjustPercentage)
      {
        _adjustPercentage = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }


    /// <summary>Writes the XML elements.</summary>
    /// <param name="writer">The XmlWriter object passed by the project item provider.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_AdjustPercentage, _adjustPercentage, false);

    }
    #endregion

    #region Json

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The flag is written against a default of false, so the settings decide whether a false
      // value appears in the output.
      jObject.AddValueProperty(_json_property_adjustPercentage, _adjustPercentage, false, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // An absent "adjustPercentage" member leaves the flag as it is, which on a new instance is
      // false.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_adjustPercentage, ref _adjustPercentage);
    }

    /// <summary>Deserializes a CIMPercentageFormat object from a Json serialization of the object.</summary>
    /// <param name="json">The Json serialization of the CIMPercentageFormat object</param>
    /// <param name="settings">Serialization settings for deserialization of embedded objects,
    /// tracking references and input source tracking.</param>
    /// <returns>The CIMPercentageFormat object</returns>
    public static CIMPercentageFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMPercentageFormat>(json, settings);
    }

    /// <summary>Serializes a CIMPercentageFormat object into a Json serialization.</summary>
    /// <returns>The Json serialization of the object</returns>
    /// <param name="settings">Serialization settings for embedded objects and tracking references.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Clone returns a deep clone of a CIMPercentageFormat object</summary>
    public CIMPercentageFormat Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion

    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      // The flag is read after the base fields, in the same position Serialize writes it.
      base.Deserialize(reader);
      // Fields
      _adjustPercentage = BinaryUtil.ReadVariantBool(reader, true);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id is written once at the top level; the base call passes false.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      BinaryUtil.WriteVariantBool(_adjustPercentage, writer);
    }
    #endregion

    #region General Members

    /// <summary>
    /// This id marks CIMPercentageFormat in the binary stream and must not change.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(2069569051, 8773, 19787, 171, 12, 14, 20, 158, 151, 49, 77);

    #endregion

  }
}
