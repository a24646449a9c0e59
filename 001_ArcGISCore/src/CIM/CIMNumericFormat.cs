using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>Represents the class that is used for general-purpose number formating for presentation during table and other interactive interactions.</summary>
  /// <remarks>
  /// - The CIMNumberFormat object is used primarily when you want to format a number for presentation purposes. For example, in a table, a
  /// number that is 2000000 could be formated using a CIMNumericFormat object so that it is presented as 2 million. The formating object
  /// CIMNumericFormat provides formatting capabilities to specify a suffix, or to specify a factor to scale the number must be multipled by,
  /// and to specify the number of decimal places, and the alignment. The CIMNumberformat does not affect the underlying value of the
  /// number.
  /// </remarks>
  public class CIMNumericFormat : CIMNumericFormatBase
  {
    #region Fields

    #region XML Property Names: To be obsoleted in favor of Property names

    private const string _xml_element_Suffix = "Suffix";

    #endregion

    #region JSON Property Names

    private const string _json_property_suffix = "suffix";

    #endregion

    /// <summary>
    /// Suffix has no initialiser and starts as null.
    /// </summary>
    private string _suffix;

    #endregion

    #region Properties

    public string Suffix
    {
      get { return _suffix; }
      set
      {
        _suffix = value;
        RaisePropertyChanged(_xml_element_Suffix);
      }
    }
    #endregion

    #region Xml

    /// <summary>Reads the XML element.</summary>
    /// <param name="reader">The XmlReader object passed by the project item provider.</param>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first, and the suffix is matched only if the base did not take the
      // element.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_Suffix)
      {
        _suffix = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }


    /// <summary>Writes the XML elements.</summary>
    /// <param name="writer">The XmlWriter object passed by the project item provider.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Suffix, _suffix, false);

    }
    #endregion

    #region Json

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The suffix is added with a true flag and no settings argument, unlike the value properties
      // in the sibling classes.
      jObject.AddValueProperty(_json_property_suffix, _suffix, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // When "suffix" is absent the field keeps its current value, which is null on a new
      // instance.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_suffix, ref _suffix);
    }

    /// <summary>Deserializes a CIMNumericFormat object from a Json serialization of the object.</summary>
    /// <param name="json">The Json serialization of the CIMNumericFormat object</param>
    /// <param name="settings">Serialization settings for deserialization of embedded objects,
    /// tracking references and input source tracking.</param>
    /// <returns>The CIMNumericFormat object</returns>
    public static CIMNumericFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMNumericFormat>(json, settings);
    }

    /// <summary>Serializes a CIMNumericFormat object into a Json serialization.</summary>
    /// <returns>The Json serialization of the object</returns>
    /// <param name="settings">Serialization settings for embedded objects and tracking references.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Clone returns a deep clone of a CIMNumericFormat object</summary>
    public CIMNumericFormat Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion

    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      // The suffix follows the base fields and is read with a character-count length prefix that
      // must match the writer.
      base.Deserialize(reader);
      // Fields
      _suffix = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the class id; the base is told not to write one.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // The string is length-prefixed by character count, so readers must use the same size type.
      BinaryUtil.WriteString(_suffix, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion

    #region General Members

    /// <summary>Initializes a new instance of the CIMNumericFormat class.</summary>
    public CIMNumericFormat() { }

    /// <summary>
    /// This id identifies CIMNumericFormat in the binary form and must stay constant.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(698040056, 22336, 19262, 177, 100, 179, 34, 212, 31, 61, 241);

    #endregion

  }
}
