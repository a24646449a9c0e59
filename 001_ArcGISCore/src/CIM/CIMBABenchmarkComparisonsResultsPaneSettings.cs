/*
 * Stores seven settings: a statistics variable and a histogram variable (strings), a
 * regression-line flag, a scatterplot chart type, and three scatterplot field names. It converts
 * them to and from XML, JSON and a binary stream. Each value has a private backing field and a
 * property whose setter raises a change notification. Every reader assigns the backing fields
 * directly, so loading raises no notifications. Each format handles the base-class data first and
 * then these members in one fixed order. The binary reader and writer depend on that order
 * matching, because the stream carries no names.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Extends CIMBAResultsPaneSettings, and in XML, JSON and binary it places its own members after
  /// the base class's data.
  /// </summary>
  public class CIMBABenchmarkComparisonsResultsPaneSettings : CIMBAResultsPaneSettings
  {
    #region Constants

    /// <summary>
    /// These XML element names double as the property-changed names passed by the setters, so
    /// renaming one changes both the XML element and the notification name.
    /// </summary>
    private const string _xml_element_StatisticsVariable = "StatisticsVariable";
    private const string _xml_element_HistogramVariable = "HistogramVariable";
    private const string _xml_element_ShowRegressionLineOnScatterplot = "ShowRegressionLineOnScatterplot";
    private const string _xml_element_ScatterplotChartType = "ScatterplotChartType";
    private const string _xml_element_ScatterplotXAxisField = "ScatterplotXAxisField";
    private const string _xml_element_ScatterplotYAxisField = "ScatterplotYAxisField";
    private const string _xml_element_ScatterplotDotSizeField = "ScatterplotDotSizeField";

    /// <summary>
    /// Deserialize looks up exactly these keys, so JSON written under other names is not read back
    /// into the fields.
    /// </summary>
    private const string _json_property_statisticsVariable = "statisticsVariable";
    private const string _json_property_histogramVariable = "histogramVariable";
    private const string _json_property_showRegressionLineOnScatterplot = "showRegressionLineOnScatterplot";
    private const string _json_property_scatterplotChartType = "scatterplotChartType";
    private const string _json_property_scatterplotXAxisField = "scatterplotXAxisField";
    private const string _json_property_scatterplotYAxisField = "scatterplotYAxisField";
    private const string _json_property_scatterplotDotSizeField = "scatterplotDotSizeField";
    #endregion

    #region CIM NotifyPropertyChanged

    /// <summary>
    /// String members have no initializer and start null until set or loaded.
    /// </summary>
    private string _statisticsVariable;
    public string StatisticsVariable
    {
      get
      {
        return _statisticsVariable;
      }
      set
      {
        // The setter assigns without comparing against the old value, so assigning the same value
        // again still raises a notification; the other setters here behave the same way.
        _statisticsVariable = value;
        RaisePropertyChanged(_xml_element_StatisticsVariable);
      }
    }

    private string _histogramVariable;
    public string HistogramVariable
    {
      get
      {
        return _histogramVariable;
      }
      set
      {
        _histogramVariable = value;
        RaisePropertyChanged(_xml_element_HistogramVariable);
      }
    }

    /// <summary>
    /// Defaults to true, and XML input without this element leaves that default in place, because
    /// ReadXmlElement assigns only when the element is present.
    /// </summary>
    private bool _showRegressionLineOnScatterplot = true;
    public bool ShowRegressionLineOnScatterplot
    {
      get
      {
        return _showRegressionLineOnScatterplot;
      }
      set
      {
        _showRegressionLineOnScatterplot = value;
        RaisePropertyChanged(_xml_element_ShowRegressionLineOnScatterplot);
      }
    }

    /// <summary>
    /// A new instance starts as BubbleChart until a setter or one of the readers replaces it.
    /// </summary>
    private BAScatterplotChartType _scatterplotChartType = BAScatterplotChartType.BubbleChart;
    public BAScatterplotChartType ScatterplotChartType
    {
      get
      {
        return _scatterplotChartType;
      }
      set
      {
        _scatterplotChartType = value;
        RaisePropertyChanged(_xml_element_ScatterplotChartType);
      }
    }

    private string _scatterplotXAxisField;
    public string ScatterplotXAxisField
    {
      get
      {
        return _scatterplotXAxisField;
      }
      set
      {
        _scatterplotXAxisField = value;
        RaisePropertyChanged(_xml_element_ScatterplotXAxisField);
      }
    }

    private string _scatterplotYAxisField;
    public string ScatterplotYAxisField
    {
      get
      {
        return _scatterplotYAxisField;
      }
      set
      {
        _scatterplotYAxisField = value;
        RaisePropertyChanged(_xml_element_ScatterplotYAxisField);
      }
    }

    private string _scatterplotDotSizeField;
    public string ScatterplotDotSizeField
    {
      get
      {
        return _scatterplotDotSizeField;
      }
      set
      {
        _scatterplotDotSizeField = value;
        RaisePropertyChanged(_xml_element_ScatterplotDotSizeField);
      }
    }


    #endregion

    #region XML Methods

    /// <summary>
    /// Called for each child element. The base class gets the first chance; after that, the element
    /// name is compared with this class's constants. It returns true when the element was consumed
    /// and false when neither class recognizes the name.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }


      if (reader.Name == _xml_element_StatisticsVariable)
      {
        // Writing the backing field rather than the property means no change notification fires
        // while loading.
        _statisticsVariable = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_HistogramVariable)
      {
        _histogramVariable = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ShowRegressionLineOnScatterplot)
      {
        _showRegressionLineOnScatterplot = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ScatterplotChartType)
      {
        _scatterplotChartType = reader.ReadBasicElement<BAScatterplotChartType>();
        return true;
      }

      if (reader.Name == _xml_element_ScatterplotXAxisField)
      {
        _scatterplotXAxisField = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ScatterplotYAxisField)
      {
        _scatterplotYAxisField = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ScatterplotDotSizeField)
      {
        _scatterplotDotSizeField = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes the base elements and then all seven of these. ReadXmlElement matches by name, so
    /// this order shapes the output but is not needed for reading back.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_StatisticsVariable, _statisticsVariable);
      writer.WriteElement(_xml_element_HistogramVariable, _histogramVariable);
      writer.WriteElement(_xml_element_ShowRegressionLineOnScatterplot, _showRegressionLineOnScatterplot);
      writer.WriteElement(_xml_element_ScatterplotChartType, _scatterplotChartType);
      writer.WriteElement(_xml_element_ScatterplotXAxisField, _scatterplotXAxisField);
      writer.WriteElement(_xml_element_ScatterplotYAxisField, _scatterplotYAxisField);
      writer.WriteElement(_xml_element_ScatterplotDotSizeField, _scatterplotDotSizeField);
    }

    #endregion

    #region JSON Methods

    /// <summary>
    /// Adds the base properties and then one key per member. Only the boolean call is given the
    /// settings object.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_statisticsVariable, _statisticsVariable, true);
      jObject.AddValueProperty(_json_property_histogramVariable, _histogramVariable, true);
      jObject.AddValueProperty(_json_property_showRegressionLineOnScatterplot, _showRegressionLineOnScatterplot, true, settings);
      // The chart type is stored as its enum name, for example BubbleChart becomes the text
      // "BubbleChart", not a number.
      jObject[_json_property_scatterplotChartType] = _scatterplotChartType.ToString();
      jObject.AddValueProperty(_json_property_scatterplotXAxisField, _scatterplotXAxisField, true);
      jObject.AddValueProperty(_json_property_scatterplotYAxisField, _scatterplotYAxisField, true);
      jObject.AddValueProperty(_json_property_scatterplotDotSizeField, _scatterplotDotSizeField, true);
    }

    /// <summary>
    /// Each call writes into a backing field by ref, so the setters and their notifications are
    /// skipped. The chart type goes through TrySetEnumMember to match the name form that Serialize
    /// writes.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_statisticsVariable, ref _statisticsVariable);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_histogramVariable, ref _histogramVariable);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showRegressionLineOnScatterplot, ref _showRegressionLineOnScatterplot);
      JsonUtils.TrySetEnumMember(jObject, _json_property_scatterplotChartType, ref _scatterplotChartType);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_scatterplotXAxisField, ref _scatterplotXAxisField);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_scatterplotYAxisField, ref _scatterplotYAxisField);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_scatterplotDotSizeField, ref _scatterplotDotSizeField);
    }

    /// <summary>
    /// Parses a JSON string into a new instance through JsonUtils, which ends up in the Deserialize
    /// override above.
    /// </summary>
    public static CIMBABenchmarkComparisonsResultsPaneSettings FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBABenchmarkComparisonsResultsPaneSettings>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a clone of the current CIM object.
    /// </summary>
    /// <returns>Returns a cloned CIM object.</returns>
    public CIMBABenchmarkComparisonsResultsPaneSettings Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    #endregion

    #region Binary Methods

    /// <summary>
    /// A fixed identifier for this type, written ahead of the binary payload when Serialize is
    /// asked to include it.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("b930c5d4-f02c-4726-bacb-58d83ecae4ec");

    /// <summary>
    /// Reads the base data and then each field in exactly the order Serialize writes them. Because
    /// the stream holds no names, reordering, adding or dropping a field on only one side misaligns
    /// every later read. No GUID is read here, so whatever reads this stream has to deal with the
    /// identifier before calling this method.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Each string is read with a length prefix counted in characters, matching the
      // CharacterCount mode used by the writer.
      _statisticsVariable = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _histogramVariable = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _showRegressionLineOnScatterplot = reader.ReadVariantBool(true);
      // The stored Int32 is cast straight to the enum, so any integer in the stream is accepted as
      // a chart type.
      _scatterplotChartType = (BAScatterplotChartType) reader.ReadInt32();
      _scatterplotXAxisField = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _scatterplotYAxisField = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _scatterplotDotSizeField = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Writes this type's GUID only when writeCLSID is true. It then passes false to the base, so
    /// the base writes no identifier of its own and at most one GUID heads the object.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        CLSID.WriteGuid(writer);
      }

      base.Serialize(writer, false);
      _statisticsVariable.WriteString(writer, BinaryUtil.StringSizeType.CharacterCount);
      _histogramVariable.WriteString(writer, BinaryUtil.StringSizeType.CharacterCount);
      _showRegressionLineOnScatterplot.WriteVariantBool(writer);
      // Convert.ToInt32 produces the enum's underlying number, which is the form Deserialize casts
      // back.
      writer.Write(Convert.ToInt32(_scatterplotChartType));
      _scatterplotXAxisField.WriteString(writer, BinaryUtil.StringSizeType.CharacterCount);
      _scatterplotYAxisField.WriteString(writer, BinaryUtil.StringSizeType.CharacterCount);
      _scatterplotDotSizeField.WriteString(writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion
  }
}
