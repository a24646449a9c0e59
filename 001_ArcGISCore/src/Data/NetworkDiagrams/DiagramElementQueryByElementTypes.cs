using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
    /// <summary>
    /// Filter to query by diagram element type(s)
    /// </summary>
    /// <remarks>
    /// <para>New in version 3.7</para>
    /// </remarks>
  public class DiagramElementQueryByElementTypes
  {
    public DiagramElementQueryByElementTypes() { }

    public bool QueryDiagramJunctionElement { get; set; }

    public bool QueryDiagramEdgeElement { get; set; }

    public bool QueryDiagramContainerElement { get; set; }
  }

  /// <summary>
  /// Filter to query diagram elements by an extent.
  /// </summary>
  /// <remarks>
  /// <para>New in version 3.7</para>
  /// </remarks>
  public class DiagramElementQueryByExtent : DiagramElementQueryByElementTypes
  {
    /// <summary>
    /// Inherits the element-type switches, so the extent applies only to the kinds that are
    /// enabled.
    /// </summary>
    public DiagramElementQueryByExtent() { }

    public Envelope ExtentOfInterest { get; set; }

    /// <summary>
    /// If true it will query diagram elements in the diagram along with any  connected diagram element that
    /// may or may not be in the specified extent/area
    /// </summary>
    public bool AddContents { get; set; }
  }

  /// <summary>
  /// Filter to query diagram elements by OIDs
  /// </summary>
  /// <remarks>
  /// <para>New in version 3.7</para>
  /// </remarks>
  public class DiagramElementQueryByObjectIDs
  {
    public DiagramElementQueryByObjectIDs() { }

    /// <summary>
    /// If true it will query all diagram elements who's diagram element Id is associated with a feature who's OID is passed in the input OID list
    /// </summary>
    public bool AddContents { get; set; }

    /// <summary>
    /// If true it will query all diagram elements connected to any diagram element that
    /// is associated with a feature who's OID is part of the input OID list
    /// </summary>
    public bool AddConnected { get; set; }

    /// <summary>
    /// The three OID lists are independent and may be left null.
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<long> JunctionObjectIDs { get; set; }

    public System.Collections.Generic.IReadOnlyList<long> ContainerObjectIDs { get; set; }

    public System.Collections.Generic.IReadOnlyList<long> EdgeObjectIDs { get; set; }
  }
}
