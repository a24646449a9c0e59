using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>How a network dataset decides the vertical connectivity of its sources.</summary>
  public enum esriNetworkElevationModel
  {
    /// <summary>Coincident ends connect at any elevation.</summary>
    esriNEMNone,
    /// <summary>Elevation fields of the sources decide.</summary>
    esriNEMElevationFields,
    /// <summary>The z coordinates of the sources decide.</summary>
    esriNEMZCoordinates
  }

  /// <summary>A feature class or table that a network dataset builds elements from.</summary>
  public abstract class NetworkSource
  {
    /// <summary>The ID of the source in the network dataset.</summary>
    public int ID { get; set; }

    /// <summary>The name of the source's class.</summary>
    public string Name { get; set; }

    /// <summary>The ID of the source's class.</summary>
    public int ClassID { get; set; }

    /// <summary>The type of the elements that the source builds.</summary>
    public esriNetworkElementType ElementType { get; set; }

    /// <summary>The directions settings of the source.</summary>
    public NetworkSourceDirections NetworkSourceDirections { get; set; }

    /// <summary>The further properties of the source.</summary>
    public PropertySet Properties { get; set; }
  }

  /// <summary>A line feature class that builds edges.</summary>
  public class EdgeFeatureSource : NetworkSource
  {
    /// <summary>The connectivity policies of the source.</summary>
    public PropertySet Connectivity { get; set; }

    /// <summary>The elevation field at the start of the lines.</summary>
    public string FromElevationFieldName { get; set; }

    /// <summary>The elevation field at the end of the lines.</summary>
    public string ToElevationFieldName { get; set; }
  }

  /// <summary>A point feature class that builds junctions.</summary>
  public class JunctionFeatureSource : NetworkSource
  {
    /// <summary>The connectivity policies of the source.</summary>
    public PropertySet Connectivity { get; set; }

    /// <summary>The elevation field of the points.</summary>
    public string ElevationFieldName { get; set; }
  }

  /// <summary>The junctions that the network dataset makes itself where no junction source stands.</summary>
  public class SystemJunctionSource : NetworkSource
  {
  }

  /// <summary>A turn feature class that builds turns.</summary>
  public class TurnFeatureSource : NetworkSource
  {
  }

  /// <summary>The directions settings of a network source.</summary>
  public class NetworkSourceDirections
  {
    /// <summary>The field holding the administrative area.</summary>
    public string AdminAreaFieldName { get; set; }

    /// <summary>The shield settings, kept as read.</summary>
    public Shields Shields { get; set; }

    /// <summary>The sets of street name fields, by priority.</summary>
    public StreetNameFields[] StreetNameFields { get; set; }

    /// <summary>The fields mapped to the directions keys.</summary>
    public DirectionsFieldMapping[] FieldMappings { get; set; }

    /// <summary>The landmarks reported along the way.</summary>
    public DirectionsLandmarkSource[] LandmarkEventSources { get; set; }

    /// <summary>The landmarks reported at maneuvers.</summary>
    public DirectionsLandmarkSource[] LandmarkManeuverSources { get; set; }
  }

  /// <summary>
  /// The road shield settings of a network source. The directions pages hand them on unchanged,
  /// so their XML content is kept as read.
  /// </summary>
  public class Shields
  {
    /// <summary>The attributes as read.</summary>
    [XmlAnyAttribute]
    public XmlAttribute[] Attributes { get; set; }

    /// <summary>The child elements as read.</summary>
    [XmlAnyElement]
    public XmlElement[] Elements { get; set; }
  }

  /// <summary>A set of fields that together give the name of a street.</summary>
  public class StreetNameFields
  {
    /// <summary>The order of the set among the source's sets.</summary>
    public int Priority { get; set; }

    /// <summary>The language of the names.</summary>
    public string LanguageFieldName { get; set; }

    /// <summary>The full name.</summary>
    public string FullNameFieldName { get; set; }

    /// <summary>The direction before the name.</summary>
    public string PrefixDirectionFieldName { get; set; }

    /// <summary>The type before the name.</summary>
    public string PrefixTypeFieldName { get; set; }

    /// <summary>The base name.</summary>
    public string StreetNameFieldName { get; set; }

    /// <summary>The direction after the name.</summary>
    public string SuffixDirectionsFieldName { get; set; }

    /// <summary>The type after the name.</summary>
    public string SuffixTypeFieldName { get; set; }

    /// <summary>The direction of a highway.</summary>
    public string HighwayDirectionFieldName { get; set; }
  }

  /// <summary>The fields of a source that give a directions key along, against or without the digitized direction.</summary>
  public class DirectionsFieldMapping
  {
    /// <summary>The directions key.</summary>
    public string KeyName { get; set; }

    /// <summary>The field read along the digitized direction.</summary>
    public string AlongFieldName { get; set; }

    /// <summary>The field read against the digitized direction.</summary>
    public string AgainstFieldName { get; set; }

    /// <summary>The field read in either direction.</summary>
    public string UndirectedFieldName { get; set; }
  }

  /// <summary>A feature class whose features are reported as landmarks in directions.</summary>
  public class DirectionsLandmarkSource
  {
    /// <summary>The landmarks' feature class.</summary>
    public string FeatureClassName { get; set; }

    /// <summary>The field with the landmark's label.</summary>
    public string LabelFieldName { get; set; }

    /// <summary>The field with the landmark's level.</summary>
    public string LevelFieldName { get; set; }

    /// <summary>Whether landmarks are found by distance rather than by reference.</summary>
    public bool UseSpatialSearch { get; set; }

    /// <summary>The search distance.</summary>
    public double SearchTolerance { get; set; }

    /// <summary>The units of the search distance.</summary>
    public ArcGIS.Core.CIM.esriUnits SearchToleranceUnits { get; set; }
  }

  /// <summary>The directions settings of a network dataset.</summary>
  public class NetworkDirections
  {
    /// <summary>The length units of the directions' output.</summary>
    public ArcGIS.Core.CIM.esriNetworkAttributeUnits DefaultOutputLengthUnits { get; set; }

    /// <summary>The attribute giving lengths.</summary>
    public string LengthAttributeName { get; set; }

    /// <summary>The attribute giving travel times.</summary>
    public string TimeAttributeName { get; set; }

    /// <summary>The attribute giving road classes.</summary>
    public string RoadClassAttributeName { get; set; }

    /// <summary>The signposts' feature class.</summary>
    public string SignpostFeatureClassName { get; set; }

    /// <summary>The table linking signposts to streets.</summary>
    public string SignpostStreetsTableName { get; set; }

    /// <summary>The attributes mapped to the directions keys.</summary>
    public DirectionsAttributeMapping[] AttributeMappings { get; set; }
  }

  /// <summary>An attribute that gives a directions key.</summary>
  public class DirectionsAttributeMapping
  {
    /// <summary>The directions key.</summary>
    public string KeyName { get; set; }

    /// <summary>The attribute.</summary>
    public string AttributeName { get; set; }
  }

  /// <summary>An attribute of a network dataset.</summary>
  [XmlInclude(typeof(EvaluatedNetworkAttribute))]
  public class NetworkAttribute
  {
    /// <summary>The ID of the attribute.</summary>
    public int ID { get; set; }

    /// <summary>The name of the attribute.</summary>
    public string Name { get; set; }

    /// <summary>The type of the attribute's values.</summary>
    public esriNetworkAttributeDataType DataType { get; set; }

    /// <summary>The units of the attribute's values.</summary>
    public esriNetworkAttributeUnits2 Units { get; set; }

    /// <summary>What the attribute is used for.</summary>
    public esriNetworkAttributeUsageType UsageType { get; set; }

    /// <summary>Whether analyses use the attribute unless told otherwise.</summary>
    public bool UseByDefault { get; set; }

    /// <summary>Whether the attribute's values depend on the time of day.</summary>
    public bool TimeAware { get; set; }

    /// <summary>Further settings of the attribute kept for its users.</summary>
    public PropertySet UserData { get; set; }

    /// <summary>The parameters of the attribute.</summary>
    public NetworkAttributeParameter[] AttributeParameters { get; set; }
  }

  /// <summary>An attribute whose values evaluators give.</summary>
  public class EvaluatedNetworkAttribute : NetworkAttribute
  {
  }

  /// <summary>A parameter of a network attribute.</summary>
  public class NetworkAttributeParameter
  {
    /// <summary>The name of the parameter.</summary>
    public string Name { get; set; }

    /// <summary>The variant type of the parameter's values.</summary>
    public int VarType { get; set; }

    /// <summary>What the parameter is used for.</summary>
    public esriNetworkAttributeParameterUsageType ParameterUsageType { get; set; }

    /// <summary>The value given to the parameter.</summary>
    public object Value { get; set; }

    /// <summary>The value of the parameter when none is given.</summary>
    public object DefaultValue { get; set; }
  }

  /// <summary>
  /// The evaluator that gives an attribute's values: by default for an element type, or for a
  /// source in one edge direction.
  /// </summary>
  public class NetworkAssignment
  {
    /// <summary>The ID of the assignment.</summary>
    public int ID { get; set; }

    /// <summary>Whether the assignment is the default of an element type.</summary>
    public bool IsDefault { get; set; }

    /// <summary>The attribute.</summary>
    public string NetworkAttributeName { get; set; }

    /// <summary>The element type of a default assignment.</summary>
    public esriNetworkElementType? NetworkElementType { get; set; }

    /// <summary>Whether the element type is given.</summary>
    [XmlIgnore]
    public bool NetworkElementTypeSpecified { get; set; }

    /// <summary>The source of a source assignment.</summary>
    public string NetworkSourceName { get; set; }

    /// <summary>The edge direction of a source assignment.</summary>
    public esriNetworkEdgeDirection NetworkEdgeDirection { get; set; }

    /// <summary>The class ID of the evaluator.</summary>
    public string NetworkEvaluatorCLSID { get; set; }

    /// <summary>The evaluator's settings.</summary>
    public PropertySet NetworkEvaluatorData { get; set; }
  }

  /// <summary>The historical and live traffic settings of a network dataset.</summary>
  public class TrafficData
  {
    /// <summary>The table of speed profiles.</summary>
    public string ProfilesTableName { get; set; }

    /// <summary>The length of a time slice of the profiles.</summary>
    public int TimeSliceDurationInMinutes { get; set; }

    /// <summary>The start time of the first time slice.</summary>
    public DateTime FirstTimeSliceStartTime { get; set; }

    /// <summary>The profiles' field of the first time slice.</summary>
    public string FirstTimeSliceFieldName { get; set; }

    /// <summary>The profiles' field of the last time slice.</summary>
    public string LastTimeSliceFieldName { get; set; }

    /// <summary>The table joining edges to profiles.</summary>
    public string JoinTableName { get; set; }

    /// <summary>The join table's field of the base travel time.</summary>
    public string JoinTableBaseTravelTimeFieldName { get; set; }

    /// <summary>The units of the base travel time.</summary>
    public esriNetworkAttributeUnits2 JoinTableBaseTravelTimeUnits { get; set; }

    /// <summary>The join table's field of the base speed.</summary>
    public string JoinTableBaseSpeedFieldName { get; set; }

    /// <summary>The units of the base speed.</summary>
    public esriNetworkAttributeUnits2 JoinTableBaseSpeedUnits { get; set; }

    /// <summary>The join table's profile ID fields, by day.</summary>
    public string[] JoinTableProfileIDFieldNames { get; set; }

    /// <summary>The table joining edges to the live traffic's TMC codes.</summary>
    public string DynamicTrafficTableName { get; set; }

    /// <summary>The field with the TMC codes.</summary>
    public string DynamicTrafficTMCFieldName { get; set; }

    /// <summary>Where the live traffic comes from.</summary>
    public TrafficFeedLocation TrafficFeedLocation { get; set; }
  }

  /// <summary>Where live traffic comes from.</summary>
  [XmlInclude(typeof(TrafficFeedDirectory))]
  [XmlInclude(typeof(TrafficFeedGPService))]
  public abstract class TrafficFeedLocation
  {
  }

  /// <summary>Live traffic read from a directory.</summary>
  public class TrafficFeedDirectory : TrafficFeedLocation
  {
    /// <summary>The directory.</summary>
    public string TrafficDirectory { get; set; }
  }

  /// <summary>Live traffic fetched by a geoprocessing service.</summary>
  public class TrafficFeedGPService : TrafficFeedLocation
  {
    /// <summary>The connection to the server.</summary>
    public PropertySet ConnectionProperties { get; set; }

    /// <summary>The service.</summary>
    public string ServiceName { get; set; }

    /// <summary>The service's task.</summary>
    public string TaskName { get; set; }
  }

  /// <summary>The delay of turns of one angle from one road category onto another, across a third.</summary>
  public class NetworkGlobalTurnDelayCategory : INotifyPropertyChanged
  {
    private esriNetworkTurnAngleCategory _angleCategory;
    private esriNetworkRoadCategory _fromRoadCategory;
    private esriNetworkRoadCategory _toRoadCategory;
    private esriNetworkRoadCategory _crossRoadCategory;
    private double _seconds;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>The angle of the turn.</summary>
    public esriNetworkTurnAngleCategory AngleCategory
    {
      get => _angleCategory;
      set => Set(ref _angleCategory, value, nameof(AngleCategory));
    }

    /// <summary>The category of the road turned from.</summary>
    public esriNetworkRoadCategory FromRoadCategory
    {
      get => _fromRoadCategory;
      set => Set(ref _fromRoadCategory, value, nameof(FromRoadCategory));
    }

    /// <summary>The category of the road turned onto.</summary>
    public esriNetworkRoadCategory ToRoadCategory
    {
      get => _toRoadCategory;
      set => Set(ref _toRoadCategory, value, nameof(ToRoadCategory));
    }

    /// <summary>The category of the road crossed.</summary>
    public esriNetworkRoadCategory CrossRoadCategory
    {
      get => _crossRoadCategory;
      set => Set(ref _crossRoadCategory, value, nameof(CrossRoadCategory));
    }

    /// <summary>The delay in seconds.</summary>
    public double Seconds
    {
      get => _seconds;
      set => Set(ref _seconds, value, nameof(Seconds));
    }

    private void Set<T>(ref T field, T value, string propertyName)
    {
      if (Equals(field, value))
        return;
      field = value;
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
