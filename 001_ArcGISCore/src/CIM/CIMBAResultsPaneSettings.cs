/*
 * Holds the display settings for a results pane and carries them through three formats. The
 * settings cover whether a top/bottom chart follows layer symbology, how a histogram subset is
 * chosen and binned, the histogram fill symbol, and how the results table is sorted. Each format
 * has a paired writer and reader: XML through WriteXmlElements and ReadXmlElement, JSON through
 * Serialize and Deserialize on a JObject, and a binary stream through the BinaryWriter and
 * BinaryReader overloads. Every pair calls the CIMObject base first and then handles the seven
 * fields in one fixed order. Setters raise a change notification, but the readers assign fields
 * directly.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;


namespace ArcGIS.Core.CIM
{
  /// <summary>
/// Business Analyst results pane settings.
/// </summary>
  public class CIMBAResultsPaneSettings : CIMObject
  {

    /// <summary>
    /// Identifies this type in the binary stream. Serialize writes it ahead of the field data when
    /// writeCLSID is true. The new modifier hides the inherited CLSID, so this type's value is the
    /// one written for it.
    /// </summary>
    internal static new Guid CLSID { get; } = new Guid(0x8FB0A2F3, 0xC390, 0x42AD, 0x9C, 0xA2, 0x1C, 0xA9, 0x61, 0x60, 0xD5, 0x7F);

    #region Constructors
    /// <summary>
    /// Creates a new instance of <see cref="CIMBAResultsPaneSettings"/>
    /// </summary>
    public CIMBAResultsPaneSettings() {}
    #endregion

    #region XML Properties and Element Names
    /// <summary>
    /// Each element name equals its property name, and the setters pass these constants to
    /// RaisePropertyChanged as the changed property's name. Renaming one changes both the XML tag
    /// and the notification name.
    /// </summary>
    private const string _xml_element_MatchTopBottomChartToLayerSymbology = "MatchTopBottomChartToLayerSymbology";
    private const string _xml_element_HistogramSubsetSelectionMethod = "HistogramSubsetSelectionMethod";
    private const string _xml_element_HistogramSubsetSelectionValue = "HistogramSubsetSelectionValue";
    private const string _xml_element_HistogramBinCount = "HistogramBinCount";
    private const string _xml_element_HistogramFillSymbolProperties = "HistogramFillSymbolProperties";
    private const string _xml_element_TableSortDirection = "TableSortDirection";
    private const string _xml_element_TableSortField = "TableSortField";

    /// <summary>
    /// Defaults to true. The JSON writer passes the same true as this property's default, so the
    /// two must change together.
    /// </summary>
    private bool _matchTopBottomChartToLayerSymbology = true;
    /// <summary>
    /// Updates the Best Sites tooltip chart (if configured) to use the site's symbology.
    /// </summary>
    public bool MatchTopBottomChartToLayerSymbology
    {
      get
      {
        return _matchTopBottomChartToLayerSymbology;
      }
      set
      {
        _matchTopBottomChartToLayerSymbology = value;
        RaisePropertyChanged(_xml_element_MatchTopBottomChartToLayerSymbology);
      }
    }

    /// <summary>
    /// Percentage is the default, so the starting HistogramSubsetSelectionValue of 5 means five
    /// percent rather than five objects.
    /// </summary>
    private BAHistogramSubsetSelectionMethod _histogramSubsetSelectionMethod = BAHistogramSubsetSelectionMethod.Percentage;
    /// <summary>
    /// The selection method to use for filtering objects in the attribute table (to unselect objects for use in generating the histogram).
    /// </summary>
    public BAHistogramSubsetSelectionMethod HistogramSubsetSelectionMethod
    {
      get
      {
        return _histogramSubsetSelectionMethod;
      }
      set
      {
        _histogramSubsetSelectionMethod = value;
        RaisePropertyChanged(_xml_element_HistogramSubsetSelectionMethod);
      }
    }

    /// <summary>
    /// No range check is done. The meaning depends on HistogramSubsetSelectionMethod: 5 with
    /// Percentage is 5 of 100 percent, while the same 5 with any other method counts objects.
    /// </summary>
    private double _histogramSubsetSelectionValue = 5;
    /// <summary>
    /// The stopping point to use for filtering the attribute table.
    /// </summary>
    /// <remarks>This value represents a percentage value (0-100) if the <see cref="HistogramSubsetSelectionMethod"/> is <see cref="BAHistogramSubsetSelectionMethod"/>.Percentage; otherwise it represents a count of objects.</remarks>
    public double HistogramSubsetSelectionValue
    {
      get
      {
        return _histogramSubsetSelectionValue;
      }
      set
      {
        _histogramSubsetSelectionValue = value;
        RaisePropertyChanged(_xml_element_HistogramSubsetSelectionValue);
      }
    }

    /// <summary>
    /// Defaults to 8 and is stored without validation, so zero or negative counts are accepted and
    /// carried through every format unchanged.
    /// </summary>
    private int _histogramBinCount = 8;
    /// <summary>
    /// The number of bins to use when creating a histogram.
    /// </summary>
    public int HistogramBinCount
    {
      get
      {
        return _histogramBinCount;
      }
      set
      {
        _histogramBinCount = value;
        RaisePropertyChanged(_xml_element_HistogramBinCount);
      }
    }

    /// <summary>
    /// Starts as null. A null fill is handed as is to WriteElement, AddCIMObjectProperty and
    /// WriteCIMObject.
    /// </summary>
    private CIMChartFillSymbolProperties _histogramFillSymbolProperties;
    /// <summary>
    /// The fill symbol properties to use when creating a histogram.
    /// </summary>
    public CIMChartFillSymbolProperties HistogramFillSymbolProperties
    {
      get
      {
        return _histogramFillSymbolProperties;
      }
      set
      {
        _histogramFillSymbolProperties = value;
        RaisePropertyChanged(_xml_element_HistogramFillSymbolProperties);
      }
    }

    /// <summary>
    /// Not initialized, so it holds the enum's zero value until it is set or read from a stored
    /// document.
    /// </summary>
    private SortOrderType _tableSortDirection;
    /// <summary>
    /// The order by which to sort the results table.
    /// </summary>
    public SortOrderType TableSortDirection
    {
      get
      {
        return _tableSortDirection;
      }
      set
      {
        _tableSortDirection = value;
        RaisePropertyChanged(_xml_element_TableSortDirection);
      }
    }

    /// <summary>
    /// Starts as null, and each serializer receives it unchanged.
    /// </summary>
    private string _tableSortField;
    /// <summary>
    /// The field name by which to sort the results table.
    /// </summary>
    public string TableSortField
    {
      get
      {
        return _tableSortField;
      }
      set
      {
        _tableSortField = value;
        RaisePropertyChanged(_xml_element_TableSortField);
      }
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Reads the XML element.
    /// </summary>
    /// <param name="reader">The XML reader.</param>
    /// <returns>
    ///   <c>true</c> if the current node was handled successfully; otherwise <c>false</c>.
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element, so inherited elements are consumed
      // before the names below are compared.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      else if (reader.Name == _xml_element_MatchTopBottomChartToLayerSymbology)
      {
        // Readers assign the backing fields directly, so loading a document raises no
        // property-changed notifications.
        _matchTopBottomChartToLayerSymbology = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_HistogramSubsetSelectionMethod)
      {
        _histogramSubsetSelectionMethod = reader.ReadBasicElement<BAHistogramSubsetSelectionMethod>();
        return true;
      }
      else if (reader.Name == _xml_element_HistogramSubsetSelectionValue)
      {
        _histogramSubsetSelectionValue = reader.ReadBasicElement<double>();
        return true;
      }
      else if (reader.Name == _xml_element_HistogramBinCount)
      {
        _histogramBinCount = reader.ReadBasicElement<int>();
        return true;
      }
      else if (reader.Name == _xml_element_HistogramFillSymbolProperties)
      {
        _histogramFillSymbolProperties = reader.ReadCIMElement<CIMChartFillSymbolProperties>();
        return true;
      }
      else if (reader.Name == _xml_element_TableSortDirection)
      {
        _tableSortDirection = reader.ReadBasicElement<SortOrderType>();
        return true;
      }
      else if (reader.Name == _xml_element_TableSortField)
      {
        _tableSortField = reader.ReadBasicElement<string>();
        return true;
      }
      // Returning false for an unrecognized name leaves the element to the caller instead of
      // consuming it here.
      return false;
    }

    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The XML writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Writes the base elements first, then this type's elements. ReadXmlElement matches by name,
      // so its branch order does not depend on this writing order.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_MatchTopBottomChartToLayerSymbology, _matchTopBottomChartToLayerSymbology, false);
      writer.WriteElement(_xml_element_HistogramSubsetSelectionMethod, _histogramSubsetSelectionMethod, false);
      writer.WriteElement(_xml_element_HistogramSubsetSelectionValue, _histogramSubsetSelectionValue, false);
      writer.WriteElement(_xml_element_HistogramBinCount, _histogramBinCount, false);
      writer.WriteElement(_xml_element_HistogramFillSymbolProperties, _histogramFillSymbolProperties, false);
      writer.WriteElement(_xml_element_TableSortDirection, _tableSortDirection, false);
      writer.WriteElement(_xml_element_TableSortField, _tableSortField, false);
    }
    #endregion

    #region JSON Properties and Element Names
    private const string _json_property_matchTopBottomChartToLayerSymbology = "matchTopBottomChartToLayerSymbology";
    private const string _json_property_histogramSubsetSelectionMethod = "histogramSubsetSelectionMethod";
    private const string _json_property_histogramSubsetSelectionValue = "histogramSubsetSelectionValue";
    private const string _json_property_histogramBinCount = "histogramBinCount";
    private const string _json_property_histogramFillSymbolProperties = "histogramFillSymbolProperties";
    private const string _json_property_tableSortDirection = "tableSortDirection";
    private const string _json_property_tableSortField = "tableSortField";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_matchTopBottomChartToLayerSymbology, _matchTopBottomChartToLayerSymbology, true, settings);
      // Enums are stored by name through ToString and are always written, with no default
      // comparison. The reader turns the name back through TrySetEnumMember, so stored JSON refers
      // to member names, not numbers.
      jObject[_json_property_histogramSubsetSelectionMethod] = _histogramSubsetSelectionMethod.ToString();
      // The defaults 5D and 8 mirror the field initializers for HistogramSubsetSelectionValue and
      // HistogramBinCount. If an initializer changes, change the matching default here too.
      jObject.AddValueProperty(_json_property_histogramSubsetSelectionValue, _histogramSubsetSelectionValue, 5D, settings);
      jObject.AddValueProperty(_json_property_histogramBinCount, _histogramBinCount, 8, settings);
      jObject.AddCIMObjectProperty(_json_property_histogramFillSymbolProperties, _histogramFillSymbolProperties, settings);
      jObject[_json_property_tableSortDirection] = _tableSortDirection.ToString();
      jObject.AddValueProperty(_json_property_tableSortField, _tableSortField, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Base properties are applied before this type's members, which follow in the same order
      // Serialize adds them.
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_matchTopBottomChartToLayerSymbology, ref _matchTopBottomChartToLayerSymbology);
      jObject.TrySetEnumMember(_json_property_histogramSubsetSelectionMethod, ref _histogramSubsetSelectionMethod);
      jObject.TrySetSimpleMember(_json_property_histogramSubsetSelectionValue, ref _histogramSubsetSelectionValue);
      jObject.TrySetSimpleMember(_json_property_histogramBinCount, ref _histogramBinCount);
      jObject.TrySetCIMObjectMember(_json_property_histogramFillSymbolProperties, ref _histogramFillSymbolProperties, settings);
      jObject.TrySetEnumMember(_json_property_tableSortDirection, ref _tableSortDirection);
      jObject.TrySetSimpleMember(_json_property_tableSortField, ref _tableSortField);
    }
    #endregion

    #region JSON Methods
    /// <summary>
    /// Deserializes a <see cref="CIMBAResultsPaneSettings" /> instance from a JSON string.
    /// </summary>
    /// <param name="json">The JSON string.</param>
    /// <param name="settings">Deserialization settings. See <see cref="JsonDeserializationSettings" /> for more details.</param>
    /// <returns><see cref="CIMBAResultsPaneSettings" /> instance.</returns>
    public static CIMBAResultsPaneSettings FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBAResultsPaneSettings>(json, settings);
    }

    /// <summary>
    /// Serializes this instance of a <see cref="CIMBAResultsPaneSettings" /> to a JSON string.
    /// </summary>
    /// <param name="settings">Serialization settings. See <see cref="JsonSerializationSettings" /> for more details.</param>
    /// <returns>JSON string.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Create a deep copy of this instance of CIMBAResultsPaneSettings
    /// </summary>
    /// <returns>A deep copy of this CIMBAResultsPaneSettings instance.</returns>
    public CIMBAResultsPaneSettings Clone()
    {
      return ProJsonUtils.Clone<CIMBAResultsPaneSettings>(this);
    }
    #endregion

    #region Protected Methods
    #endregion

    #region Private Methods
    #endregion

#region "Binary Reader/Writer"

    /// <summary>
    /// The binary layout has no names or tags, so fields must be read in exactly the order
    /// Serialize writes them: the bool, the method as Int32, the value as Double, the bin count as
    /// Int32, the fill symbol object, the sort direction as Int32, and then the sort field as a
    /// character-counted string. Reordering or adding a field in only one of the two methods shifts
    /// every later read.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _matchTopBottomChartToLayerSymbology = BinaryUtil.ReadVariantBool(reader, true);
      // Enums travel as their Int32 values and are cast back without checking that the number is a
      // defined member.
      _histogramSubsetSelectionMethod = (BAHistogramSubsetSelectionMethod)reader.ReadInt32();
      _histogramSubsetSelectionValue = reader.ReadDouble();
      _histogramBinCount = reader.ReadInt32();
      // The as cast yields null instead of throwing if the stored object is not a
      // CIMChartFillSymbolProperties.
      _histogramFillSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartFillSymbolProperties;
      _tableSortDirection = (SortOrderType)reader.ReadInt32();
      _tableSortField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The CLSID is written only when this object starts its own record. The base call below
      // passes false so the base class adds no identifier of its own.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CIMBAResultsPaneSettings.CLSID, writer);

      base.Serialize(writer, false);
      BinaryUtil.WriteVariantBool(_matchTopBottomChartToLayerSymbology, writer);
      // Convert.ToInt32 gives the enum's underlying number, which Deserialize casts back.
      writer.Write(Convert.ToInt32(_histogramSubsetSelectionMethod));
      writer.Write(_histogramSubsetSelectionValue);
      writer.Write(_histogramBinCount);
      BinaryUtil.WriteCIMObject(_histogramFillSymbolProperties, writer);
      writer.Write(Convert.ToInt32(_tableSortDirection));
      BinaryUtil.WriteString(_tableSortField, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

#endregion

  }
}
