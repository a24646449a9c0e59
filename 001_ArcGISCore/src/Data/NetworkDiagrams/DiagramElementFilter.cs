/*
 * Mutable set of three switches that select which diagram element kinds a search covers:
 * junctions, edges and containers. Every switch starts as true, and each can be set through the
 * constructor's optional arguments or changed later through its property.
 */
using System.ComponentModel;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
    /// <summary>
    /// Diagram filter for the type of features to be searched.
    /// </summary>
    /// <remarks>
    ///<para>New in version 3.7</para>
    /// </remarks>
  public sealed class DiagramElementFilter
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _browseJunctions = true;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _browseEdges = true;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _browseContainers = true;

    /// <summary>
    /// With no arguments, all three kinds are selected. For example, new
    /// DiagramElementFilter(browseEdges: false) keeps junctions and containers only.
    /// </summary>
    public DiagramElementFilter(bool browseJunctions = true, bool browseEdges = true, bool browseContainers = true)
    {
      _browseJunctions = browseJunctions;
      _browseEdges = browseEdges;
      _browseContainers = browseContainers;
    }

    public bool BrowseJunctions
    {
      get { return _browseJunctions; }
      set { _browseJunctions = value; }
    }

    public bool BrowseEdges
    {
      get { return _browseEdges; }
      set { _browseEdges = value; }
    }

    public bool BrowseContainers
    {
      get { return _browseContainers; }
      set { _browseContainers = value; }
    }
  }
}
