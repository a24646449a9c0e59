/*
 * Immutable record of one aggregation: the diagram element ID that aggregates, the aggregation
 * type, and the source ID and global ID of the associated item. Only code in the same assembly can
 * create one, and DiagramAggregationEnum.Next builds each instance from the values its interop
 * call returns.
 */
using System;
using System.ComponentModel;
using ArcGIS.Core.Data.Exceptions;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public sealed class DiagramAggregation
  {

    /// <summary>
    /// Zero until the constructor runs. DiagramAggregationEnum never builds an instance where both
    /// this ID and the source ID are zero, because it treats that pair as the end marker.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _aggregatedBy = 0;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private NetworkDiagramAggregationType _aggregationType;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _associatedSourceID = 0;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Guid _associatedGlobalID = Guid.Empty;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramAggregation(int DEID, NetworkDiagramAggregationType aggregationType, int associatedSourceID,
      Guid associatedGlobalID)
    {
      this._aggregatedBy = DEID;
      this._aggregationType = aggregationType;
      this._associatedSourceID = associatedSourceID;
      this._associatedGlobalID = associatedGlobalID;
    }

    public int AggregatedBy
    {
      get { return this._aggregatedBy; }
    }

    public NetworkDiagramAggregationType AggregationType
    {
      get { return this._aggregationType; }
    }

    public int AssociatedSourceID
    {
      get { return this._associatedSourceID; }
    }

    public Guid AssociatedGlobalID
    {
      get { return this._associatedGlobalID; }
    }
  }
}
