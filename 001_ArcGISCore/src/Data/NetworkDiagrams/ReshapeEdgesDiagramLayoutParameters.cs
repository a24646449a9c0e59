using System.ComponentModel;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// The parameters for the reshape edges diagram layout.
  /// </summary>
  public sealed class ReshapeEdgesDiagramLayoutParameters : DiagramLayoutParameters
  {
    /// <summary>
    /// The operation to apply to edges during the edge reshape algorithm.
    /// </summary>
    public enum Operation
    {
      /// <summary>
      /// Ensures each line segment is parallel with one of the Cartesian axes.
      /// </summary>
      SquareEdges = 1,
      /// <summary>
      /// Unnecessary vertices are removed.
      /// </summary>
      /// <remarks>Attributed vertices are not removed.</remarks>
      RemoveVertices = 2,
      /// <summary>
      /// Overlapping edges are separated.
      /// </summary>
      SeparateOverlappingEdges = 3,
      /// <summary>
      /// Vertices are removed if the adjacent edges share the same attributes and form an angle greater than a given threshold.
      /// </summary>
      ReduceVerticesByAngle = 4,
      /// <summary>
      /// Edges form a circular arc when they cross each other.
      /// </summary>
      MarkCrossingEdges = 5
    }

    /// <summary>
    /// The position of crossing edges when <see cref="Operation.MarkCrossingEdges"/> is used.
    /// </summary>
    public enum MarkPosition
    {
      /// <summary>
      /// To the left of the intersection.
      /// </summary>
      MarkCrossingLeft = 1,
      /// <summary>
      /// To the right of the intersection.
      /// </summary>
      MarkCrossingRight = 2,
      /// <summary>
      /// To above the intersection.
      /// </summary>
      MarkCrossingAbove = 3,
      /// <summary>
      /// To below the intersection.
      /// </summary>
      MarkCrossingBelow = 4
    }
    /// <summary>
    /// Path preservation is on by default and only affects SquareEdges.
    /// </summary>
    private bool _preservePath = true;
    private bool _preserveContainers = false;
    private double _edgeSpacing = 5;
    private double _segmentSpacing = 5;
    private double _breakpointSpacing = 8.66;
    /// <summary>
    /// In degrees, 0 to 90. It is only read by the RemoveVertices operation.
    /// </summary>
    private double _thresholdAngle = 0;
    /// <summary>
    /// A radius of 5 points gives a 10-point diameter arc. It is used only with MarkCrossingEdges.
    /// </summary>
    private double _circularArcRadius = 5;
    private Operation _operation = Operation.SquareEdges;
    private MarkPosition _position = MarkPosition.MarkCrossingRight;
    /// <summary>
    /// Initialize a new instance of <see cref="ReshapeEdgesDiagramLayoutParameters"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ReshapeEdgesDiagramLayoutParameters()
      : base("ReshapeEdgesDiagramLayout")
    {

    }

    /// <summary>
    /// Gets or sets if the shape of the unsquared line being reshaped to follow is preserved.
    /// </summary>
    /// <value>
    /// True to preserve the shape of the unsquared line.
    /// </value>
    /// <remarks>
    /// When <see cref="Operation.SquareEdges"/> is chosen, it is used for preserving the shape of the unsquared line being reshaped.
    /// </remarks>
    public bool PreservePath
    {
      get { return _preservePath; }
      set { _preservePath = value; }
    }

    /// <summary>
    /// Gets or sets if the existing container vertices and related graphics will be persevered during redesign.
    /// </summary>
    /// <value>
    /// True to preserve the container vertices during the redesign.
    /// </value>
    public bool PreserveContainers
    {
      get { return _preserveContainers; }
      set { _preserveContainers = value; }
    }

    /// <summary>
    /// Gets or sets the threshold angle [in degrees] used when vertices are removed.
    /// </summary>
    /// <value>
    /// A value specifying the allowable angle used to determine if overlapping segment is to be removed. 0 means no segment is removed should two segments fold back on each other.  90 is the maximum value and means all overlapping segments are removed.
    /// </value>
    /// <remarks>
    /// The value is ignored unless <see cref="Operation.RemoveVertices"/> is used.
    /// </remarks>
    public double ThresholdAngle
    {
      get { return _thresholdAngle; }
      set { _thresholdAngle = value; }
    }

    /// <summary>
    /// The distance to shift overlapping edges.
    /// </summary>
    /// <value>
    /// Expected to be in the range [5..500].
    /// </value>
    public double EdgeSpacing
    {
      get { return _edgeSpacing; }
      set { _edgeSpacing = value; }
    }

    /// <summary>
    /// The distance to shift linear portion of unsquared segments [in points].
    /// </summary>
    /// <value>
    /// Expected to be in the range [5..500].
    /// </value>
    public double SegmentSpacing
    {
      get { return _segmentSpacing; }
      set { _segmentSpacing = value; }
    }

    /// <summary>
    /// The distance to shift the end of unsquared segments [in points].
    /// </summary>
    /// <value>
    /// Expected to be in the range [5..500].
    /// </value>
    public double BreakpointSpacing
    {
      get { return _breakpointSpacing; }
      set { _breakpointSpacing = value; }
    }

    /// <summary>
    /// Gets or sets the reshape operation.
    /// </summary>
    public Operation ReshapeOperation
    {
      get { return _operation; }
      set { _operation = value; }
    }

    /// <summary>
    /// Gets or sets the radius [in points] of the circular arc to use for crossing edges.
    /// </summary>
    /// <value>
    /// By default the value is 5, which will create a circle with diameter of 10 points.
    /// </value>
    /// <remarks>
    /// This is only used when <see cref="Operation.MarkCrossingEdges"/> is used.
    /// </remarks>
    public double CircularArcRadius
    {
      get { return _circularArcRadius; }
      set { _circularArcRadius = value; }
    }

    /// <summary>
    /// Gets or sets the location of the circular info (left, right, above or below).
    /// </summary>
    /// <value>
    /// The default value is MarkCrossingRight.
    /// </value>
    /// <remarks>
    /// This parameter is only used when <see cref="ReshapeOperation"/> is <see cref="Operation.MarkCrossingEdges"/>.
    /// </remarks>
    public MarkPosition MarkCrossingPosition
    {
      get { return _position; }
      set { _position = value; }
    }

    internal override string GetLayoutParametersBody()
    {
      // Same alternating key/value format as the other layouts, with every entry led by a comma.
      // Operation and MarkPosition go out as their integer values, which start at 1.
      string result = ", \"are_containers_preserved\", " + _preserveContainers.ToString(culture).ToLowerInvariant() +
                      ", \"reshape_type\", " + ((int)_operation).ToString(culture) +
                      ", \"is_path_preserved\", " + _preservePath.ToString(culture).ToLowerInvariant() +
                      ", \"angle_threshold\", " + _thresholdAngle.ToString(culture) +
                      ", \"shift_between_edge\", " + _edgeSpacing.ToString(culture) +
                      ", \"offset_between_segment\", " + _segmentSpacing.ToString(culture) +
                      ", \"breakpoint\", " + _breakpointSpacing.ToString(culture) +
                      ", \"circular_arc_position\", " + ((int)_position).ToString(culture) +
                      ", \"circular_arc_radius\", " + _circularArcRadius.ToString(culture);
      return result;
    }
  }
}
