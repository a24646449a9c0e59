namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The schema's data element of a network dataset: the description of a network dataset that
  /// the native item-info service returns as an XML document (read through XmlUtil): its
  /// sources, attributes and their assignments, directions, traffic and properties.
  /// </summary>
  public class DENetworkDataset : DEGeoDataset
  {
    /// <summary>The edge sources.</summary>
    public EdgeFeatureSource[] EdgeFeatureSources { get; set; }

    /// <summary>The junction sources.</summary>
    public JunctionFeatureSource[] JunctionFeatureSources { get; set; }

    /// <summary>The system junction source (at most one).</summary>
    public SystemJunctionSource[] SystemJunctionSources { get; set; }

    /// <summary>The turn sources.</summary>
    public TurnFeatureSource[] TurnFeatureSources { get; set; }

    /// <summary>How the elevation of the sources decides their vertical connectivity.</summary>
    public esriNetworkElevationModel NetworkElevationModel { get; set; }

    /// <summary>The attributes (without evaluators).</summary>
    public NetworkAttribute[] NetworkAttributes { get; set; }

    /// <summary>The attributes with their evaluators.</summary>
    public EvaluatedNetworkAttribute[] EvaluatedNetworkAttributes { get; set; }

    /// <summary>The evaluator assignments of the attributes.</summary>
    public NetworkAssignment[] NetworkAssignments { get; set; }

    /// <summary>The directions settings.</summary>
    public NetworkDirections NetworkDirections { get; set; }

    /// <summary>The historical and live traffic settings.</summary>
    public TrafficData TrafficData { get; set; }

    /// <summary>The further properties of the network dataset.</summary>
    public PropertySet Properties { get; set; }

    /// <summary>Whether the engine read all of the network dataset's properties (false: only part of them).</summary>
    public bool FullPropsRetrieved { get; set; }

    /// <summary>Whether the document gives <see cref="FullPropsRetrieved"/>.</summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool FullPropsRetrievedSpecified { get; set; }
  }
}
