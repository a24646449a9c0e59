/*
 * Ties a report element name to a field name, with a number format and a statistic flag, and moves
 * these four values through XML, JSON and a binary stream. Each reader and writer hands off to the
 * CIMObject base first, then handles its own members in one fixed order. Setters raise change
 * notifications, while the readers assign fields directly and so raise none.
 */
using System;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public  class CIMReportElementFieldProperties : CIMObject  {
    
    #region Static
    internal static readonly Guid CLSID = new Guid("b748f1a1-2984-47cf-be13-7433bf30a3c8");
    #endregion Static

    #region XmlElements
    private const string _xml_element_Element = "Element";
    private const string _xml_element_Field = "Field";
    private const string _xml_element_Format = "Format";
    private const string _xml_element_Statistic = "Statistic";
    #endregion XmlElements

    #region JsonProperties
    private const string _json_property_element = "element";
    private const string _json_property_field = "field";
    private const string _json_property_format = "format";
    private const string _json_property_statistic = "statistic";
    #endregion JsonProperties

    private string _element;
    private string _field;
    private CIMNumberFormat _format;
    /// <summary>
    /// The only member held by value, so it is never null. It holds the enum's zero value until it
    /// is set or read.
    /// </summary>
    private FieldStatisticsFlag _statistic;

    public string Element
    {
      get { return _element; }
      set
      {
        _element = value;
        RaisePropertyChanged(_xml_element_Element);
      }
    }

    public string Field
    {
      get { return _field; }
      set
      {
        _field = value;
        RaisePropertyChanged(_xml_element_Field);
      }
    }

    public CIMNumberFormat Format
    {
      get { return _format; }
      set
      {
        _format = value;
        RaisePropertyChanged(_xml_element_Format);
      }
    }

    public FieldStatisticsFlag Statistic
    {
      get { return _statistic; }
      set
      {
        _statistic = value;
        RaisePropertyChanged(_xml_element_Statistic);
      }
    }

    /// <summary>
    /// Tries the base first, then the four names here. False tells the caller that the element
    /// belongs to neither.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Element)
      {
        _element = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Field)
      {
        _field = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Format)
      {
        _format = reader.ReadCIMElement<CIMNumberFormat>();
        return true;
      }
      if (reader.Name == _xml_element_Statistic)
      {
        _statistic = reader.ReadBasicElement<FieldStatisticsFlag>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Element, _element, false);
      writer.WriteElement(_xml_element_Field, _field, false);
      writer.WriteElement(_xml_element_Format, _format, false);
      writer.WriteElement(_xml_element_Statistic, _statistic, false);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_element, _element, true);
      jObject.AddValueProperty(_json_property_field, _field, true);
      jObject.AddCIMObjectProperty(_json_property_format, _format, settings);
      // Written as text with ToString rather than through a helper, so JSON holds the enum's text
      // form, not its number. TrySetEnumMember parses it back on read.
      jObject[_json_property_statistic] = _statistic.ToString();
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_element, ref _element);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_field, ref _field);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMNumberFormat>(jObject, _json_property_format, ref _format, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember<FieldStatisticsFlag>(jObject, _json_property_statistic, ref _statistic);
    }

    #region ReportElementFieldProperties From/To JSON

    public static CIMReportElementFieldProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMReportElementFieldProperties>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    public CIMReportElementFieldProperties Clone()
    {
      return ProJsonUtils.Clone<CIMReportElementFieldProperties>(this);
    }
    #endregion ReportElementFieldProperties From/To JSON

        #region Binary Serialization Support
        /// <summary>
        /// Reads in the same order Serialize writes: two strings, the format object, then the
        /// statistic as a 32-bit integer cast back to the enum. The cast does not check that the
        /// integer matches a defined value.
        /// </summary>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);

            _element = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            _field = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            // Yields a null format when the object read is null or is not a CIMNumberFormat.
            _format = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMNumberFormat;
            _statistic = (ArcGIS.Core.CIM.FieldStatisticsFlag)reader.ReadInt32();
        }

        /// <summary>
        /// Only this type's CLSID is written, because the base gets false. Both strings must use
        /// the same CharacterCount size mode as Deserialize.
        /// </summary>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(ArcGIS.Core.CIM.CIMReportElementFieldProperties.CLSID, writer);
            
            base.Serialize(writer, false);

            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_element, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_field, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_format, writer);
            // Convert.ToInt32 turns the enum into its integer, so it fills the four bytes that
            // Deserialize reads back with ReadInt32.
            writer.Write(System.Convert.ToInt32(_statistic));
        }
        #endregion
    }
}
