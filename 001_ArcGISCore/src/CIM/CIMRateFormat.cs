using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>Represents the class that is used for formatting rates - for example, miles per gallon, kilometers per hour - for presentation purposes.</summary>
  /// <remarks>
  /// - The CIMNumberFormat object is used primarily when you want to format a number for presentation purposes. For example, in a table, a
  /// number that is 2000000 could be formated using a CIMNumericFormat object so that it is presented as 2 million. The formating object
  /// CIMNumericFormat provides formatting capabilities to specify a suffix, or to specify a factor to scale the number must be multipled by,
  /// and to specify the number of decimal places, and the alignment. The CIMNumberformat does not affect the underlying value of the
  /// number.
  /// </remarks>
  public class CIMRateFormat : CIMNumericFormatBase
  {
    #region Fields

    #region XML Property Names: To be obsoleted in favor of Property names

    private const string _xml_element_Factor = "Factor";
    private const string _xml_element_Label = "Label";

    #endregion

    #region JSON Property Names

    private const string _json_property_factor = "factor";
    private const string _json_property_label = "label";

    #endregion

    /// <summary>
    /// Factor defaults to 1.0, which is the default passed to the JSON writer, so an omitted
    /// "factor" reloads as 1.0.
    /// </summary>
    private double _factor = 1.0;
    private string _label;

    #endregion

    #region Properties

    /// <summary>Declares the scalar factor to multiply the presentations value by.</summary>
    public double Factor
    {
      get { return _factor; }
      set
      {
        _factor = value;
        RaisePropertyChanged(_xml_element_Factor);
      }
    }

    /// <summary>The units label for the rate presented - for example, mpg (miles per gallon).</summary>
    public string Label
    {
      get { return _label; }
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }
    #endregion

    #region Xml

    /// <summary>Reads the XML element.</summary>
    /// <param name="reader">The XmlReader object passed by the project item provider.</param>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements take priority, and the factor and label are matched only after the base
      // declines the element.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_Factor)
      {
        _factor = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }


    /// <summary>Writes the XML elements.</summary>
    /// <param name="writer">The XmlWriter object passed by the project item provider.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Factor, _factor, false);
      writer.WriteElement(_xml_element_Label, _label, false);
    }
    #endregion

    #region Json

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The factor is written subject to the default check against 1.0; the label uses the string
      // overload with true and no settings.
      jObject.AddValueProperty(_json_property_factor, _factor, 1.0, settings);
      jObject.AddValueProperty(_json_property_label, _label, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Absent members keep their current values: 1.0 for the factor and null for the label on a
      // new instance.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_factor, ref _factor);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_label, ref _label);
    }

    /// <summary>Deserializes a CIMRateFormat object from a Json serialization of the object.</summary>
    /// <param name="json">The Json serialization of the CIMRateFormat object</param>
    /// <param name="settings">Serialization settings for deserialization of embedded objects,
    /// tracking references and input source tracking.</param>
    /// <returns>The CIMRateFormat object</returns>
    public static CIMRateFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRateFormat>(json, settings);
    }

    /// <summary>Serializes a CIMRateFormat object into a Json serialization.</summary>
    /// <returns>The Json serialization of the object</returns>
    /// <param name="settings">Serialization settings for embedded objects and tracking references.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>Clone returns a deep clone of a CIMRateFormat object</summary>
    public CIMRateFormat Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      // Order matters: the base fields come first, then the factor as an 8-byte double, then the
      // label with a character-count prefix.
      base.Deserialize(reader);
      // Fields
      _factor = reader.ReadDouble();
      _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the top-level call writes the class id, and the base call is made with false.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // The double is written raw, so reading must use ReadDouble at this exact position.
      writer.Write(_factor);
      BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion

    #region General Members

    /// <summary>
    /// This id identifies CIMRateFormat in the binary form and must stay fixed.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(3446510643u, 48485, 18049, 138, 108, 198, 118, 252, 182, 59, 208);

    #endregion

  }
}
