using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace ArcGIS.Core.CIM
{
  /// <summary>Represents the scientific number formatting class for presentation of numbers in a table or presentation where scientific number formatting is required.</summary>
  /// <remarks>
  /// - The CIMNumberFormat object is used primarily when you want to format a number for presentation purposes. For example, in a table, a
  /// number that is 2000000 could be formated using a CIMNumericFormat object so that it is presented as 2 million. The formating object
  /// CIMNumericFormat provides formatting capabilities to specify a suffix, or to specify a factor to scale the number must be multipled by,
  /// and to specify the number of decimal places, and the alignment. The CIMNumberformat does not affect the underlying value of the
  /// number.
  /// </remarks>
  public class CIMScientificNumberFormat : CIMNumberFormat
  {

    #region Fields

    #region XML Property Names: To be obsoleted in favor of Property names

    private const string _xml_element_DecimalPlaces = "DecimalPlaces";

    #endregion

    #region JSON Property Names

    private const string _json_property_decimalPlaces = "decimalPlaces";

    #endregion

    /// <summary>
    /// Defaults to 2, which differs from the direction format's 3 and matches the default passed to
    /// the JSON writer here.
    /// </summary>
    private int _decimalPlaces = 2;

    #endregion

    #region Properties

    /// <summary>Declares the number of decimal places to present.</summary>
    public int DecimalPlaces
    {
      get { return _decimalPlaces; }
      set
      {
        _decimalPlaces = value;
        RaisePropertyChanged(_xml_element_DecimalPlaces);
      }
    }
    #endregion

    #region Xml

    /// <summary>Reads the XML element.</summary>
    /// <param name="reader">The XmlReader object passed by the project item provider.</param>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base reader runs first; only DecimalPlaces is matched at this level.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_DecimalPlaces)
      {
        _decimalPlaces = reader.ReadBasicElement<int>();
        return true;
      }
      return false;
    }


    /// <summary>Writes the XML elements.</summary>
    /// <param name="writer">The XmlWriter object passed by the project item provider.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_DecimalPlaces, _decimalPlaces, false);

    }
    #endregion

    #region Json

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The value is written against a default of 2, so an omitted member reloads as the field's
      // initial value of 2.
      jObject.AddValueProperty(_json_property_decimalPlaces, _decimalPlaces, 2, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // A missing "decimalPlaces" member leaves the field at its current value.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_decimalPlaces, ref _decimalPlaces);
    }

    /// <summary>Deserializes a CIMScientificNumberFormat object from a Json serialization of the object.</summary>
    /// <param name="json">The Json serialization of the CIMScientificNumberFormat object</param>
    /// <param name="settings">Serialization settings for deserialization of embedded objects,
    /// tracking references and input source tracking.</param>
    /// <returns>The CIMScientificNumberFormat object</returns>
    public static CIMScientificNumberFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMScientificNumberFormat>(json, settings);
    }

    /// <summary>Serializes a CIMScientificNumberFormat object into a Json serialization.</summary>
    /// <returns>The Json serialization of the object</returns>
    /// <param name="settings">Serialization settings for embedded objects and tracking references.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Clone returns a deep clone of a CIMScientificNumberFormat object</summary>
    public CIMScientificNumberFormat Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      // A single Int32 follows the base fields, mirroring the single Write in Serialize.
      base.Deserialize(reader);
      // Fields
      _decimalPlaces = reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id is written only when requested, and the base is called with false so the
      // stream holds one id.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      writer.Write(_decimalPlaces);
    }

    #endregion

    #region General Members

    /// <summary>
    /// This id marks CIMScientificNumberFormat in the binary stream and must not change.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(1065723724, 26976, 18182, 147, 149, 92, 183, 12, 62, 219, 180);

    #endregion

  }
}
