using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Data.Exceptions;
using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.UtilityNetwork.NetworkDiagrams
{
  /// <summary>
  /// Represents a definition with information about an aggregation in a diagram image.
  /// </summary>
  /// <remarks>Use the <see cref="NetworkDiagram.GetDiagramAggregations"/> method to get information about object aggregations in the diagram image.</remarks>
  public sealed class DiagramAggregation
  {
    #region private members
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _aggregatedBy;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private NetworkDiagramAggregationType _aggregationType;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _associatedSourceID;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Guid _associatedGlobalID;
    #endregion private members

    #region constructors
    /// <summary>
    /// DEID is the ID of the aggregating diagram element, and it is what AggregatedBy returns.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramAggregation(int DEID, NetworkDiagramAggregationType aggregationType, int associatedSourceID, Guid associatedGlobalID)
    {
      _aggregatedBy = DEID;
      _aggregationType = aggregationType;
      _associatedSourceID = associatedSourceID;
      _associatedGlobalID = associatedGlobalID;
    }
    #endregion constructors

    #region public properties
    /// <summary>
    /// Gets the ID of the diagram element that was an aggregator element in the aggregation relationship.
    /// </summary>
    public int AggregatedBy 
    {
      get
      {
        return _aggregatedBy;
      }
    }

    /// <summary>
    /// Gets the aggregation type.
    /// </summary>
    public NetworkDiagramAggregationType AggregationType 
    {
      get
      {
        return _aggregationType;
      }
    }

    /// <summary>
    /// Gets the network feature's source ID that was the aggregated feature in the aggregation relationship.
    /// </summary>
    public int AssociatedSourceID 
    {
      get
      {
        return _associatedSourceID;
      }
    }

    /// <summary>
    /// Gets the network feature's global ID that was the aggregated feature in the aggregation relationship.
    /// </summary>
    public Guid AssociatedGlobalID 
    {
      get
      {
        return _associatedGlobalID;
      }
    }
    #endregion public properties
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  /// <exclude/>
  internal class DiagramAggregationEnum : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    #region Constructors
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramAggregationEnum(IntPtr datasetHandle)
    {
      // A zero handle is rejected here, so every enumerator built by this constructor is attached.
      if (datasetHandle == IntPtr.Zero)
        throw new ArgumentNullException("datasetHandle");

      this.Attach(datasetHandle);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DiagramAggregationEnum()
    {
    }

    #endregion Constructors

    /// <summary>
    /// Returns null once the native side signals the end. Native COM errors are turned into
    /// geodatabase exceptions.
    /// </summary>
    internal DiagramAggregation Next()
    {
      ValidateCall();
      try
      {

        Guid associatedGlobalID;
        int DEID, associatedSourceID;
        NetworkDiagramAggregationType aggregationType;
        Interop.DiagramAggregationEnum.DiagramAggregationEnum_Next(
          this.Handle, out DEID, out aggregationType, out associatedSourceID, out associatedGlobalID);
        // The end of the sequence is detected by a DEID of 0, whatever the aggregation type.
        if (DEID == 0) // No more elements
          return null;
        else
          return new DiagramAggregation(DEID, aggregationType, associatedSourceID, associatedGlobalID);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}
