/*
 * Holds the settings of a scatter chart series (marker and trend-line symbol objects, trend fit
 * type and order, two flags, bubble size bounds, and three aggregation counts) and moves them to
 * and from XML, JSON and a binary encoding. Every format path hands off to the CIMChartSeries base
 * first, then handles this type's eleven members in one fixed order. Property setters store the
 * new value and raise a change notification named after the member's XML element. FromJson, ToJson
 * and Clone hand the work to the JsonUtils and ProJsonUtils helpers.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Adds scatter-specific members on top of CIMChartSeries. The base must handle its own members
	/// before this class handles its members in every format.
	/// </summary>
	public class CIMChartScatterSeries : CIMChartSeries
	{

    #region XML constants

    /// <summary>
    /// These element names are also the names passed to RaisePropertyChanged in the setters.
    /// Renaming one changes both the XML layout and the notification that listeners receive.
    /// </summary>
    private const string _xml_element_MarkerSymbolProperties = "MarkerSymbolProperties";
    private const string _xml_element_ShowTrendLine = "ShowTrendLine";
    private const string _xml_element_TrendLineSymbolProperties = "TrendLineSymbolProperties";
    private const string _xml_element_TrendLineFitType = "TrendLineFitType";
    private const string _xml_element_TrendOrder = "TrendOrder";
    private const string _xml_element_ShowTrendEquation = "ShowTrendEquation";
    private const string _xml_element_BubbleMinimumSize = "BubbleMinimumSize";
    private const string _xml_element_BubbleMaximumSize = "BubbleMaximumSize";
    private const string _xml_element_VisualAggregationThreshold = "VisualAggregationThreshold";
    private const string _xml_element_VisualAggregationGridRowCount = "VisualAggregationGridRowCount";
    private const string _xml_element_VisualAggregationGridColumnCount = "VisualAggregationGridColumnCount";

    #endregion

    #region JSON constants

    /// <summary>
    /// JSON uses camelCase names that differ from the XML element names. Changing one breaks
    /// reading of JSON that was written under the old name.
    /// </summary>
    private const string _json_property_markerSymbolProperties = "markerSymbolProperties";
    private const string _json_property_showTrendLine = "showTrendLine";
    private const string _json_property_trendLineSymbolProperties = "trendLineSymbolProperties";
    private const string _json_property_trendLineFitType = "trendLineFitType";
    private const string _json_property_trendOrder = "trendOrder";
    private const string _json_property_showTrendEquation = "showTrendEquation";
    private const string _json_property_bubbleMinimumSize = "bubbleMinimumSize";
    private const string _json_property_bubbleMaximumSize = "bubbleMaximumSize";
    private const string _json_property_visualAggregationThreshold = "visualAggregationThreshold";
    private const string _json_property_visualAggregationGridRowCount = "visualAggregationGridRowCount";
    private const string _json_property_visualAggregationGridColumnCount = "visualAggregationGridColumnCount";

    #endregion

    #region Members

    private CIMChartMarkerSymbolProperties _markerSymbolProperties;
    private bool _showTrendLine;
    private CIMChartLineSymbolProperties _trendLineSymbolProperties;
    private ChartTrendLineFitType _trendLineFitType;
    /// <summary>
    /// The same value 2 is passed as the JSON default in Serialize, so change both together.
    /// </summary>
    private int _trendOrder = 2;
    private bool _showTrendEquation;
    private double _bubbleMinimumSize;
    private double _bubbleMaximumSize;
    /// <summary>
    /// The threshold and grid-count defaults are repeated as the double defaults 10000.0 and 100.0
    /// in JSON Serialize and must stay in step with these initializers.
    /// </summary>
    private long _visualAggregationThreshold = 10000L;
    private long _visualAggregationGridRowCount = 100L;
    private long _visualAggregationGridColumnCount = 100L;

    #endregion

    #region XML deserialization

    /// <summary>
    /// Read the child elements of a CIMChartScatterSeries instance from XML.
    /// </summary>
    /// <param name="reader">XmlReader</param>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base gets the first look at each element. Any name it claims is never seen by the
      // checks below, so base and derived element names must not overlap.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      // Elements are matched by exact, case-sensitive comparison of reader.Name. Each match reads
      // one value and returns true, so only one branch runs per element.
      if (reader.Name == _xml_element_MarkerSymbolProperties)
      {
        _markerSymbolProperties = reader.ReadCIMElement<CIMChartMarkerSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_ShowTrendLine)
      {
        _showTrendLine = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_TrendLineSymbolProperties)
      {
        _trendLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
        return true;
      }

      if (reader.Name == _xml_element_TrendLineFitType)
      {
        _trendLineFitType = reader.ReadBasicElement<ChartTrendLineFitType>();
        return true;
      }

      // If no TrendOrder element appears, the field keeps its initializer value of 2. Likewise the
      // aggregation fields keep 10000 and 100 when their elements are absent.
      if (reader.Name == _xml_element_TrendOrder)
      {
        _trendOrder = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_ShowTrendEquation)
      {
        _showTrendEquation = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_BubbleMinimumSize)
      {
        _bubbleMinimumSize = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_BubbleMaximumSize)
      {
        _bubbleMaximumSize = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_VisualAggregationThreshold)
      {
        _visualAggregationThreshold = reader.ReadBasicElement<long>();
        return true;
      }

      if (reader.Name == _xml_element_VisualAggregationGridRowCount)
      {
        _visualAggregationGridRowCount = reader.ReadBasicElement<long>();
        return true;
      }

      if (reader.Name == _xml_element_VisualAggregationGridColumnCount)
      {
        _visualAggregationGridColumnCount = reader.ReadBasicElement<long>();
        return true;
      }

      // Returning false means neither the base nor this class recognized the element, and the
      // caller must deal with it.
      return false;
    }

    #endregion

    #region XML serialization

    /// <summary>
    /// Write the child elements of a CIMChartScatterSeries to XML.
    /// </summary>
    /// <param name="writer">XmlWriter</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, then this class's elements in the same order that the XML
      // constants are declared.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_MarkerSymbolProperties, _markerSymbolProperties, false);
      writer.WriteElement(_xml_element_ShowTrendLine, _showTrendLine, false);
      writer.WriteElement(_xml_element_TrendLineSymbolProperties, _trendLineSymbolProperties, false);
      writer.WriteElement(_xml_element_TrendLineFitType, _trendLineFitType, false);
      writer.WriteElement(_xml_element_TrendOrder, _trendOrder, false);
      writer.WriteElement(_xml_element_ShowTrendEquation, _showTrendEquation, false);
      writer.WriteElement(_xml_element_BubbleMinimumSize, _bubbleMinimumSize, false);
      writer.WriteElement(_xml_element_BubbleMaximumSize, _bubbleMaximumSize, false);
      writer.WriteElement(_xml_element_VisualAggregationThreshold, _visualAggregationThreshold, false);
      writer.WriteElement(_xml_element_VisualAggregationGridRowCount, _visualAggregationGridRowCount, false);
      writer.WriteElement(_xml_element_VisualAggregationGridColumnCount, _visualAggregationGridColumnCount, false);
    }

    #endregion

    #region JSON serialization

    /// <summary>
    /// Serialize as a JSON object.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_markerSymbolProperties, _markerSymbolProperties, settings);
      jObject.AddValueProperty(_json_property_showTrendLine, _showTrendLine, false, settings);
      jObject.AddCIMObjectProperty(_json_property_trendLineSymbolProperties, _trendLineSymbolProperties, settings);
      // The fit type is always written, as its enum name string, instead of going through
      // AddValueProperty with a default the way the other scalars do. Deserialize reads it back
      // with TrySetEnumMember.
      jObject[_json_property_trendLineFitType] = _trendLineFitType.ToString();
      jObject.AddValueProperty(_json_property_trendOrder, _trendOrder, 2, settings);
      jObject.AddValueProperty(_json_property_showTrendEquation, _showTrendEquation, false, settings);
      jObject.AddValueProperty(_json_property_bubbleMinimumSize, _bubbleMinimumSize, 0.0d, settings);
      jObject.AddValueProperty(_json_property_bubbleMaximumSize, _bubbleMaximumSize, 0.0d, settings);
      // The three long counts are converted to double before they are added, so the defaults
      // passed here are double literals too. For example, 100L becomes 100.0 and is compared
      // against 100.0d.
      jObject.AddValueProperty(_json_property_visualAggregationThreshold, (double)_visualAggregationThreshold, 10000.0d, settings);
      jObject.AddValueProperty(_json_property_visualAggregationGridRowCount, (double)_visualAggregationGridRowCount, 100.0d, settings);
      jObject.AddValueProperty(_json_property_visualAggregationGridColumnCount, (double)_visualAggregationGridColumnCount, 100.0d, settings);
    }

    #endregion

    #region JSON deserialization

    /// <summary>
    /// Deserialize values from a JSON object
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // The base reads first, then each member is looked up by its camelCase name with a TrySet
      // helper that matches its kind: CIM object, simple value, or enum.
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_markerSymbolProperties, ref _markerSymbolProperties, settings);
      jObject.TrySetSimpleMember(_json_property_showTrendLine, ref _showTrendLine);
      jObject.TrySetCIMObjectMember(_json_property_trendLineSymbolProperties, ref _trendLineSymbolProperties, settings);
      // This is the read side of the fit type, which Serialize stores as a name string rather than
      // a number.
      jObject.TrySetEnumMember(_json_property_trendLineFitType, ref _trendLineFitType);
      jObject.TrySetSimpleMember(_json_property_trendOrder, ref _trendOrder);
      jObject.TrySetSimpleMember(_json_property_showTrendEquation, ref _showTrendEquation);
      jObject.TrySetSimpleMember(_json_property_bubbleMinimumSize, ref _bubbleMinimumSize);
      jObject.TrySetSimpleMember(_json_property_bubbleMaximumSize, ref _bubbleMaximumSize);
      jObject.TrySetSimpleMember(_json_property_visualAggregationThreshold, ref _visualAggregationThreshold);
      jObject.TrySetSimpleMember(_json_property_visualAggregationGridRowCount, ref _visualAggregationGridRowCount);
      jObject.TrySetSimpleMember(_json_property_visualAggregationGridColumnCount, ref _visualAggregationGridColumnCount);
    }

    #endregion

    #region JSON object converter
    /// <summary>
    /// Instantiate a new CIMChartScatterSeries object from a JSON string.
    /// </summary>
    public static CIMChartScatterSeries FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // JsonUtils performs the parse and builds the instance. The optional settings may be null.
      return JsonUtils.FromJson<CIMChartScatterSeries>(json, settings);
    }

    /// <summary>
    /// Serialize the CIMChartScatterSeries object to a JSON string.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Clone
    /// <summary>
    /// Clone the CIMChartScatterSeries object.
    /// </summary>
    public CIMChartScatterSeries Clone()
    {
      // The copy is made by ProJsonUtils and is typed back to CIMChartScatterSeries.
      return ProJsonUtils.Clone<CIMChartScatterSeries>(this);
    }
    #endregion
    #region Properties

    /// <summary>
    /// Each setter assigns without comparing old and new values, so setting the same value still
    /// raises the notification, named with the XML element constant.
    /// </summary>
    public CIMChartMarkerSymbolProperties MarkerSymbolProperties
    {
        get
        {
            return _markerSymbolProperties;
        }
        set
        {
            _markerSymbolProperties = value;
            RaisePropertyChanged(_xml_element_MarkerSymbolProperties);
        }
    }


    public bool ShowTrendLine
    {
        get
        {
            return _showTrendLine;
        }
        set
        {
            _showTrendLine = value;
            RaisePropertyChanged(_xml_element_ShowTrendLine);
        }
    }


    public CIMChartLineSymbolProperties TrendLineSymbolProperties
    {
        get
        {
            return _trendLineSymbolProperties;
        }
        set
        {
            _trendLineSymbolProperties = value;
            RaisePropertyChanged(_xml_element_TrendLineSymbolProperties);
        }
    }


    public ChartTrendLineFitType TrendLineFitType
    {
        get
        {
            return _trendLineFitType;
        }
        set
        {
            _trendLineFitType = value;
            RaisePropertyChanged(_xml_element_TrendLineFitType);
        }
    }


    /// <summary>
    /// Any int is accepted here; the setter applies no range check.
    /// </summary>
    public int TrendOrder
    {
        get
        {
            return _trendOrder;
        }
        set
        {
            _trendOrder = value;
            RaisePropertyChanged(_xml_element_TrendOrder);
        }
    }


    public bool ShowTrendEquation
    {
        get
        {
            return _showTrendEquation;
        }
        set
        {
            _showTrendEquation = value;
            RaisePropertyChanged(_xml_element_ShowTrendEquation);
        }
    }


    /// <summary>
    /// The minimum and maximum bubble sizes are stored independently, and nothing here enforces
    /// that the minimum is no larger than the maximum.
    /// </summary>
    public double BubbleMinimumSize
    {
        get
        {
            return _bubbleMinimumSize;
        }
        set
        {
            _bubbleMinimumSize = value;
            RaisePropertyChanged(_xml_element_BubbleMinimumSize);
        }
    }


    public double BubbleMaximumSize
    {
        get
        {
            return _bubbleMaximumSize;
        }
        set
        {
            _bubbleMaximumSize = value;
            RaisePropertyChanged(_xml_element_BubbleMaximumSize);
        }
    }


    public long VisualAggregationThreshold
    {
        get
        {
            return _visualAggregationThreshold;
        }
        set
        {
            _visualAggregationThreshold = value;
            RaisePropertyChanged(_xml_element_VisualAggregationThreshold);
        }
    }


    public long VisualAggregationGridRowCount
    {
        get
        {
            return _visualAggregationGridRowCount;
        }
        set
        {
            _visualAggregationGridRowCount = value;
            RaisePropertyChanged(_xml_element_VisualAggregationGridRowCount);
        }
    }


    public long VisualAggregationGridColumnCount
    {
        get
        {
            return _visualAggregationGridColumnCount;
        }
        set
        {
            _visualAggregationGridColumnCount = value;
            RaisePropertyChanged(_xml_element_VisualAggregationGridColumnCount);
        }
    }

    #endregion

    /// <summary>
    /// Deserialize a CIMObject from a binary encoding.
    /// </summary>
    /// <param name="reader">BinaryReader</param>
    internal override void Deserialize(BinaryReader reader)
    {
      // The binary format has no names or tags, so fields are read strictly by position. This
      // sequence must mirror Serialize exactly; adding, removing or reordering one field shifts
      // every later read.
      base.Deserialize(reader);
        // The "as" cast yields null instead of throwing when the object read is not a
        // CIMChartMarkerSymbolProperties.
        _markerSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartMarkerSymbolProperties;
        _showTrendLine = BinaryUtil.ReadVariantBool(reader, true);
        _trendLineSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
        // The fit type is read as a 4-byte integer and cast to the enum, pairing with
        // Convert.ToInt32 on the write side.
        _trendLineFitType = (ChartTrendLineFitType)reader.ReadInt32();
        _trendOrder = reader.ReadInt32();
        _showTrendEquation = BinaryUtil.ReadVariantBool(reader, true);
        // BinaryReader reads 8 bytes for each double and each Int64, and 4 bytes for each Int32,
        // matching the BinaryWriter overloads used in Serialize.
        _bubbleMinimumSize = reader.ReadDouble();
        _bubbleMaximumSize = reader.ReadDouble();
        _visualAggregationThreshold = reader.ReadInt64();
        _visualAggregationGridRowCount = reader.ReadInt64();
        _visualAggregationGridColumnCount = reader.ReadInt64();
    }

    /// <summary>
    /// Serialize a CIMChartScatterSeries as a binary encoding.
    /// </summary>
    /// <param name="writer">BinaryWriter</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only when writeCLSID is true. The base is then called with false, so
      // within this call only this type's GUID can be emitted, and it comes before all member
      // data.
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);
        // Write order must stay identical to the read order in Deserialize(BinaryReader), because
        // the reader relies on position alone.
        BinaryUtil.WriteCIMObject(_markerSymbolProperties, writer);
        BinaryUtil.WriteVariantBool(_showTrendLine, writer);
        BinaryUtil.WriteCIMObject(_trendLineSymbolProperties, writer);
        // Convert.ToInt32 turns the enum into its underlying integer value, which is written as 4
        // bytes.
        writer.Write(System.Convert.ToInt32(_trendLineFitType));
        writer.Write(_trendOrder);
        BinaryUtil.WriteVariantBool(_showTrendEquation, writer);
        writer.Write(_bubbleMinimumSize);
        writer.Write(_bubbleMaximumSize);
        // The three counts are written as 8-byte longs here, unlike JSON, where they are converted
        // to double.
        writer.Write(_visualAggregationThreshold);
        writer.Write(_visualAggregationGridRowCount);
        writer.Write(_visualAggregationGridColumnCount);
    }

    #region CLSID
    /// <summary>
    /// Identifies this type in the binary encoding and is written ahead of the member data when
    /// writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } =
    new Guid(0x6a44d3cb, 0x46a3, 0x4556, 0xab, 0x8f, 0xb9, 0xc2, 0x41, 0x1b, 0x20, 0x43);
    #endregion
	}
}
