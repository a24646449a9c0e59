/*
 * Mutable holder of selected object IDs, split into junction, edge and container arrays. Each
 * array is null until it is set. The properties store and return the caller's array itself, so
 * later changes to that array are visible here.
 */
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  public sealed class DiagramElementSelection
  {

    [EditorBrowsable(EditorBrowsableState.Never)]
    private long[] _junctionOIDs;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private long[] _edgeOIDs;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private long[] _containerOIDs;

    public DiagramElementSelection()
    {
    }

    public long[] SelectedJunctions
    {
      get { return _junctionOIDs; }
      set { _junctionOIDs = value; }
    }

    public long[] SelectedEdges
    {
      get { return _edgeOIDs; }
      set { _edgeOIDs = value; }
    }

    public long[] SelectedContainers
    {
      get { return _containerOIDs; }
      set { _containerOIDs = value; }
    }
  }
}
