using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.Topology
{
  /// <summary>
  /// Details of a feature generated, or modified in a topology event.
  /// </summary>
  public sealed class FeatureInfo
  {
    /// <summary>
    /// The name of the feature class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly string _featureClassName;

    /// <summary>
    /// The object id of the feature.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Int64 _objectID;

    /// <summary>
    /// Initializes a new instance of the <see cref="FeatureInfo"/> class.
    /// </summary>
    /// <param name="featureClassName">Name of the feature class.</param>
    /// <param name="objectID">The object id.</param>
    /// <param name="topology">The topology.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal FeatureInfo(string featureClassName, Int64 objectID, Topology topology)
    {
      _featureClassName = featureClassName;
      _objectID = objectID;
      // Topology may be null; GetFeature then throws rather than returning null.
      Topology = topology;
    }

    /// <summary>
    /// Gets the topology.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Topology Topology { get; }

    /// <summary>
    /// Gets the name of the feature class.
    /// </summary>
    /// <value>
    /// The name of the feature class.
    /// </value>
    public string FeatureClassName
    {
      get { return _featureClassName; }
    }

    /// <summary>
    /// Gets the object id.
    /// </summary>
    /// <value>
    /// The object id.
    /// </value>
    public Int64 ObjectID
    {
      get { return _objectID; }
    }

    /// <summary>
    /// Gets the underlying feature based on the class name and object id.
    /// </summary>
    /// <returns>
    /// The requested feature.
    /// </returns>
    /// <exception cref="System.NotSupportedException">This operation is not supported because the underlying topology type is not a geodatabase topology or a feature service topology.</exception>
    public Feature GetFeature()
    {
      // A null topology marks a kind of topology that cannot fetch features, so a clear exception
      // is thrown here.
      if (Topology == null)
      {
        throw new NotSupportedException("This operation is not supported because the underlying topology type is not a geodatabase topology or a feature service topology.");
      }

      // The feature is looked up by class name and object ID each time this is called.
      return Topology.GetFeatureInternal(FeatureClassName, ObjectID);
    }
  }
}
