using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.CIM
{
  /// <summary>A point layer based criterion.</summary>
  /// <remarks>
  /// <para>Include this object in a cell criterion list to add point layer-based data to the suitability analysis.</para>
  /// </remarks>
  public class CIMBAPointLayerBasedCriterion : CIMBASuitabilityAnalysisCriterion
  {
    private const string _xml_element_DataSource = @"DataSource";
    private const string _xml_element_SiteLayerIdField = @"SiteLayerIdField";
    private const string _xml_element_PointLayerDataConnection = @"PointLayerDataConnection";
    private const string _xml_element_PointCriterionType = @"PointCriterionType";
    private const string _xml_element_WeightField = @"WeightField";
    private const string _xml_element_StatisticsType = @"StatisticsType";
    private const string _xml_element_DistanceUnits = @"DistanceUnits";
    private const string _xml_element_UseTimeUnits = @"UseTimeUnits";
    private const string _xml_element_TimeUnits = @"TimeUnits";
    private const string _xml_element_TravelModeId = @"TravelModeId";
    private const string _xml_element_UseNetworkDistance = @"UseNetworkDistance";
    private const string _xml_element_SiteCentersLayerDataConnection = @"SiteCentersLayerDataConnection";
    private const string _xml_element_SiteCentersLayerId = @"SiteCentersLayerId";
    private const string _xml_element_CutoffDistance = @"CutoffDistance";
    private const string _json_property_dataSource = @"dataSource";
    private const string _json_property_siteLayerIdField = @"siteLayerIdField";
    private const string _json_property_pointLayerDataConnection = @"pointLayerDataConnection";
    private const string _json_property_pointCriterionType = @"pointCriterionType";
    private const string _json_property_weightField = @"weightField";
    private const string _json_property_statisticsType = @"statisticsType";
    private const string _json_property_distanceUnits = @"distanceUnits";
    private const string _json_property_useTimeUnits = @"useTimeUnits";
    private const string _json_property_timeUnits = @"timeUnits";
    private const string _json_property_travelModeId = @"travelModeId";
    private const string _json_property_useNetworkDistance = @"useNetworkDistance";
    private const string _json_property_siteCentersLayerDataConnection = @"siteCentersLayerDataConnection";
    private const string _json_property_siteCentersLayerId = @"siteCentersLayerId";
    private const string _json_property_cutoffDistance = @"cutoffDistance";
    private string _dataSource;
    private string _siteLayerIdField;
    private CIMStandardDataConnection _pointLayerDataConnection;
    /// <summary>
    /// These initializers are the values a criterion keeps when XML or JSON omits the element. The
    /// binary reader assigns every field, so they never survive a binary load.
    /// </summary>
    private BAPointCriterionType _pointCriterionType = BAPointCriterionType.Count;
    private string _weightField;
    private BAPointStatisticsType _statisticsType = BAPointStatisticsType.Sum;
    private ArcGIS.Core.Geometry.LinearUnit _distanceUnits;
    private bool _useTimeUnits;
    private esriTimeUnits _timeUnits = esriTimeUnits.esriTimeUnitsMinutes;
    private string _travelModeId;
    private bool _useNetworkDistance;
    private CIMStandardDataConnection _siteCentersLayerDataConnection;
    private string _siteCentersLayerId;
    private double _cutoffDistance;
    /// <summary>Point feature layer's source</summary>
    public string DataSource
    {
      // Each setter raises change notification with the XML element name, so renaming an element
      // constant also changes the notified property name.
      get { return _dataSource; }
      set
      {
        _dataSource = value;
        RaisePropertyChanged(_xml_element_DataSource);
      }
    }
    /// <summary>Point layer's diagram site id sort field</summary>
    public string SiteLayerIdField
    {
      get { return _siteLayerIdField; }
      set
      {
        _siteLayerIdField = value;
        RaisePropertyChanged(_xml_element_SiteLayerIdField);
      }
    }
    /// <summary>Data connection to the point feature layer used by this criterion.</summary>
    public CIMStandardDataConnection PointLayerDataConnection
    {
      get { return _pointLayerDataConnection; }
      set
      {
        _pointLayerDataConnection = value;
        RaisePropertyChanged(_xml_element_PointLayerDataConnection);
      }
    }
    /// <summary>Point criterion type.</summary>
    public BAPointCriterionType PointCriterionType
    {
      get { return _pointCriterionType; }
      set
      {
        _pointCriterionType = value;
        RaisePropertyChanged(_xml_element_PointCriterionType);
      }
    }
    /// <summary>The weight field when the point criterion type is BAPointCriterionType.Weight or BAPointCriterionType.Int.</summary>
    public string WeightField
    {
      get { return _weightField; }
      set
      {
        _weightField = value;
        RaisePropertyChanged(_xml_element_WeightField);
      }
    }
    /// <summary>Point statistics type.</summary>
    public BAPointStatisticsType StatisticsType
    {
      get { return _statisticsType; }
      set
      {
        _statisticsType = value;
        RaisePropertyChanged(_xml_element_StatisticsType);
      }
    }
    /// <summary>Distance units of the criterion.  This property is only used, and required, if PointCriterionType is BAPointCriterionType.Count</summary>
    public ArcGIS.Core.Geometry.LinearUnit DistanceUnits
    {
      get { return _distanceUnits; }
      set
      {
        _distanceUnits = value;
        RaisePropertyChanged(_xml_element_DistanceUnits);
      }
    }
    /// <summary> When true, the TimeUnits will be used as the unit for the distance cutoff, if false the LinearUnit specified in DistanceUnits will be used as the unit for cutoff distance.
    /// </summary>
    public bool UseTimeUnits
    {
      get { return _useTimeUnits; }
      set
      {
        _useTimeUnits = value;
        RaisePropertyChanged(_xml_element_UseTimeUnits);
      }
    }
    /// <summary>Time units of the criterion.  This property is only used, and required, if PointCriterionType is not BAPointCriterionType.Count. </summary>
    public esriTimeUnits TimeUnits
    {
      get { return _timeUnits; }
      set
      {
        _timeUnits = value;
        RaisePropertyChanged(_xml_element_TimeUnits);
      }
    }
    /// <summary>
    /// This will be used to determine if internal network travel model will be used for the calculation of network distance 
    /// to the point layer objects.
    /// </summary>
    public string TravelModeId
    {
      get { return _travelModeId; }
      set
      {
        _travelModeId = value;
        RaisePropertyChanged(_xml_element_TravelModeId);
      }
    }
    /// <summary> When true, the network distance measured from the site centers layer will be used for the calculation of the distance 
    ///  to the point layer objects, if false Euclidean distance will be used instead. In both cases either TravelModeId or SiteCentersLayerId 
    ///  (or both) need to be set based  on whether using internal network travel model or when using external network travel model.
    /// </summary>
    public bool UseNetworkDistance
    {
      get { return _useNetworkDistance; }
      set
      {
        _useNetworkDistance = value;
        RaisePropertyChanged(_xml_element_UseNetworkDistance);
      }
    }
    /// <summary>In cases where criterion is measured from network allowing usage of external network, the SiteCentersLayerDataConnection provides the connection
    /// properties to the point feature layer used by this criterion.</summary>
    public CIMStandardDataConnection SiteCentersLayerDataConnection
    {
      get { return _siteCentersLayerDataConnection; }
      set
      {
        _siteCentersLayerDataConnection = value;
        RaisePropertyChanged(_xml_element_SiteCentersLayerDataConnection);
      }
    }
    /// <summary>In cases where criterion is measured from network allowing usage of external network, the SiteCentersLayerId provides the
    /// uniquely identifying ID of the point feature layer used by this criterion. </summary>
    public string SiteCentersLayerId
    {
      get { return _siteCentersLayerId; }
      set
      {
        _siteCentersLayerId = value;
        RaisePropertyChanged(_xml_element_SiteCentersLayerId);
      }
    }
    /// <summary>Scores of 0 will be assigned to cells further than this distance from a point layer object.  0 indicates no cutoff.  </summary>
    public double CutoffDistance
    {
      get { return _cutoffDistance; }
      set
      {
        _cutoffDistance = value;
        RaisePropertyChanged(_xml_element_CutoffDistance);
      }
    }
    /// <summary>
    /// The base class gets the first chance at each element. Returning false for a name that
    /// matches nothing here lets the caller deal with unknown elements.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      if (reader.Name == _xml_element_DataSource)
      {
        _dataSource = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_SiteLayerIdField)
      {
        _siteLayerIdField = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_PointLayerDataConnection)
      {
        _pointLayerDataConnection = reader.ReadCIMElement<CIMStandardDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_PointCriterionType)
      {
        _pointCriterionType = reader.ReadBasicElement<BAPointCriterionType>();
        return true;
      }
      if (reader.Name == _xml_element_WeightField)
      {
        _weightField = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_StatisticsType)
      {
        _statisticsType = reader.ReadBasicElement<BAPointStatisticsType>();
        return true;
      }
      if (reader.Name == _xml_element_DistanceUnits)
      {
        // Distance units are a geometry unit, not a CIM object, so they go through the geometry
        // reader. WriteXmlElements pairs this with WriteGeometryElement.
        _distanceUnits = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>();
        return true;
      }
      if (reader.Name == _xml_element_UseTimeUnits)
      {
        _useTimeUnits = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_TimeUnits)
      {
        _timeUnits = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }
      if (reader.Name == _xml_element_TravelModeId)
      {
        _travelModeId = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_UseNetworkDistance)
      {
        _useNetworkDistance = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_SiteCentersLayerDataConnection)
      {
        _siteCentersLayerDataConnection = reader.ReadCIMElement<CIMStandardDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_SiteCentersLayerId)
      {
        _siteCentersLayerId = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_CutoffDistance)
      {
        _cutoffDistance = reader.ReadBasicElement<double>();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Base elements are written before this class's elements, and the fields follow the same order
    /// as the property list.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_DataSource, _dataSource);
      writer.WriteElement(_xml_element_SiteLayerIdField, _siteLayerIdField);
      writer.WriteElement(_xml_element_PointLayerDataConnection, _pointLayerDataConnection);
      writer.WriteElement(_xml_element_PointCriterionType, _pointCriterionType);
      writer.WriteElement(_xml_element_WeightField, _weightField);
      writer.WriteElement(_xml_element_StatisticsType, _statisticsType);
      writer.WriteGeometryElement(_xml_element_DistanceUnits, _distanceUnits);
      writer.WriteElement(_xml_element_UseTimeUnits, _useTimeUnits);
      writer.WriteElement(_xml_element_TimeUnits, _timeUnits);
      writer.WriteElement(_xml_element_TravelModeId, _travelModeId);
      writer.WriteElement(_xml_element_UseNetworkDistance, _useNetworkDistance);
      writer.WriteElement(_xml_element_SiteCentersLayerDataConnection, _siteCentersLayerDataConnection);
      writer.WriteElement(_xml_element_SiteCentersLayerId, _siteCentersLayerId);
      writer.WriteElement(_xml_element_CutoffDistance, _cutoffDistance);
    }
    /// <summary>
    /// Base properties come first. String values are passed true and booleans false to
    /// AddValueProperty, so how an empty value is treated differs by kind.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_dataSource, _dataSource, true);
      jObject.AddValueProperty(_json_property_siteLayerIdField, _siteLayerIdField, true);
      jObject.AddCIMObjectProperty(_json_property_pointLayerDataConnection, _pointLayerDataConnection, settings);
      // The three enums are written as their names through ToString and assigned directly, so they
      // are always present in the JSON, even when they hold the default. The literal key must stay
      // equal to the matching _json_property constant that Deserialize reads.
      jObject[@"pointCriterionType"] = _pointCriterionType.ToString();
      jObject.AddValueProperty(_json_property_weightField, _weightField, true);
      jObject[@"statisticsType"] = _statisticsType.ToString();
      jObject.AddExternalObjectProperty(_json_property_distanceUnits, _distanceUnits, settings);
      jObject.AddValueProperty(_json_property_useTimeUnits, _useTimeUnits, false, settings);
      jObject[@"timeUnits"] = _timeUnits.ToString();
      jObject.AddValueProperty(_json_property_travelModeId, _travelModeId, true);
      jObject.AddValueProperty(_json_property_useNetworkDistance, _useNetworkDistance, false, settings);
      jObject.AddCIMObjectProperty(_json_property_siteCentersLayerDataConnection, _siteCentersLayerDataConnection, settings);
      jObject.AddValueProperty(_json_property_siteCentersLayerId, _siteCentersLayerId, true);
      // 0.0 is passed as the default, which matches CutoffDistance's meaning of 0 as no cutoff.
      jObject.AddValueProperty(_json_property_cutoffDistance, _cutoffDistance, 0.0, settings);
    }
    /// <summary>
    /// Every field is set through a TrySet helper, so the initializers above are the starting
    /// values for any member the helpers do not assign.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_dataSource, ref _dataSource);
      jObject.TrySetSimpleMember(_json_property_siteLayerIdField, ref _siteLayerIdField);
      jObject.TrySetCIMObjectMember(_json_property_pointLayerDataConnection, ref _pointLayerDataConnection, settings);
      // Enums are read by member name, which matches the ToString form that Serialize writes.
      jObject.TrySetEnumMember(_json_property_pointCriterionType, ref _pointCriterionType);
      jObject.TrySetSimpleMember(_json_property_weightField, ref _weightField);
      jObject.TrySetEnumMember(_json_property_statisticsType, ref _statisticsType);
      jObject.TrySetExternalObjectMember<ArcGIS.Core.Geometry.LinearUnit>(_json_property_distanceUnits, ref _distanceUnits);
      jObject.TrySetSimpleMember(_json_property_useTimeUnits, ref _useTimeUnits);
      jObject.TrySetEnumMember(_json_property_timeUnits, ref _timeUnits);
      jObject.TrySetSimpleMember(_json_property_travelModeId, ref _travelModeId);
      jObject.TrySetSimpleMember(_json_property_useNetworkDistance, ref _useNetworkDistance);
      jObject.TrySetCIMObjectMember(_json_property_siteCentersLayerDataConnection, ref _siteCentersLayerDataConnection, settings);
      jObject.TrySetSimpleMember(_json_property_siteCentersLayerId, ref _siteCentersLayerId);
      jObject.TrySetSimpleMember(_json_property_cutoffDistance, ref _cutoffDistance);
    }
    /// <summary>Initializes a new instance of the <see cref="CIMBAPointLayerBasedCriterion"/> class from the given JSON string.</summary>
    /// <param name="json">
    /// The JSON representation of a CIMBAPointLayerBasedCriterion instance.  This JSON must only be a single CIMBAPointLayerBasedCriterion, and 
    /// not a base class or any other derived type.
    /// </param>
    /// <param name="settings">The JSON deserialization settings.</param>
    /// <remarks>Throws ArgumentException if the JSON is "$type": CIMBAPointLayerBasedCriterion</remarks>
    public static CIMBAPointLayerBasedCriterion FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBAPointLayerBasedCriterion>(json, settings);
    }
    /// <summary>
    /// Serializes the current instance as a JSON string.  Any properties whose value is null or the default value will be omitted.
    /// </summary>
    /// <param name="settings">The JSON serialization settings.</param>
    /// <returns>A JSON string representation of the object.</returns>
    /// <remarks>
    /// WARNING: Care should be taken when passing the resulting string to any CIM SetDefinition (or similar) methods, as those methods may not
    /// correctly interpret the default values for any omitted properties.  For general serialization, however, it is often what is desired.
    /// If you prefer a serialized string to include default values, use the JsonSerializationSettings with <paramref name="settings"/>
    /// and set IncludeDefaultValues to true.
    /// </remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    public CIMBAPointLayerBasedCriterion Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    /// <summary>
    /// Identifies this type in the binary format, and serialized data depends on it, so it must
    /// never change. Serialize writes it ahead of the fields, while Deserialize below does not read
    /// it back.
    /// </summary>
    internal static System.Guid CLSID { get; } = new Guid(3861654169, (ushort)45848, (ushort)19961, 156, 129, 144, 42, 144, 53, 110, 58);
    /// <summary>
    /// The binary layout carries no field names, so this read order must match the write order in
    /// Serialize exactly, field for field and type for type. Adding, removing or reordering a field
    /// breaks every stored stream.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _dataSource = reader.ReadString(ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _siteLayerIdField = reader.ReadString(ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      // The as cast gives null when the stored object is some other type, instead of throwing.
      _pointLayerDataConnection = reader.ReadCIMObject() as CIMStandardDataConnection;
      // Enums are stored as their Int32 values, so renumbering an enum member changes what old
      // data means. The cast does not check the range, so an unknown number is kept as-is.
      _pointCriterionType = (BAPointCriterionType)reader.ReadInt32();
      _weightField = reader.ReadString(ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _statisticsType = (BAPointStatisticsType)reader.ReadInt32();
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadUnit(ref _distanceUnits, reader);
      // Booleans use the variant form, not BinaryWriter's single byte. Reader and writer must
      // agree on this.
      _useTimeUnits = reader.ReadVariantBool(true);
      _timeUnits = (esriTimeUnits)reader.ReadInt32();
      _travelModeId = reader.ReadString(ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _useNetworkDistance = reader.ReadVariantBool(true);
      _siteCentersLayerDataConnection = reader.ReadCIMObject() as CIMStandardDataConnection;
      _siteCentersLayerId = reader.ReadString(ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _cutoffDistance = reader.ReadDouble();
    }
    /// <summary>
    /// Only the most-derived type writes its CLSID, so base.Serialize gets false to stop a second
    /// id appearing in the stream.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        CLSID.WriteGuid(writer);
      }
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_dataSource, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_siteLayerIdField, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_pointLayerDataConnection, writer);
      writer.Write((int)_pointCriterionType);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_weightField, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      writer.Write((int)_statisticsType);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteUnit(_distanceUnits, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useTimeUnits, writer);
      writer.Write((int)_timeUnits);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_travelModeId, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_useNetworkDistance, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_siteCentersLayerDataConnection, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_siteCentersLayerId, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_cutoffDistance);
    }
  }
}
