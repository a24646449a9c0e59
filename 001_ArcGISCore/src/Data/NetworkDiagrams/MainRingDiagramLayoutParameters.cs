using System.ComponentModel;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// The parameters for the main ring diagram layout.
  /// </summary>
  public sealed class MainRingDiagramLayoutParameters : DiagramLayoutParameters
  {
    /// <summary>
    /// The connection type used for edges in the sub tree.
    /// </summary>
    public enum EdgeType
    {
      /// <summary>
      /// A straight line between nodes.
      /// </summary>
      Regular = 0,

      /// <summary>
      /// Line segments must be parallel with the sub-tree direction.
      /// </summary>
      Orthogonal = 1,
      /// <summary>
      /// Curved lines in the shape of circular arcs.
      /// </summary>
      Curved = 2
    }

    /// <summary>
    /// The shape of the layout.
    /// </summary>
    public enum MainRingType
    {
      /// <summary>
      /// A rectangle.
      /// </summary>
      Rectangle = 0,

      /// <summary>
      /// An ellipse.
      /// </summary>
      Ellipse = 1
    }

    /// <summary>
    /// The shape of the sub-tree used in the layout design.
    /// </summary>
    public enum TreeType
    {
      /// <summary>
      /// The main line is based upon the left-most branch.
      /// </summary>
      LeftMainLine = 0,
      /// <summary>
      /// The main line is based upon the right-most branch.
      /// </summary>
      RightMainLine = 1,
      /// <summary>
      /// The main line is based upon the longest branch.
      /// </summary>
      MainLine = 2,
      /// <summary>
      /// Automatically chooses the best tree to minimize the total length of the tree.
      /// </summary>
      SmartTree = 4
    }
    /// <summary>
    /// Defaults here are the values sent when a caller sets nothing: an ellipse ring 50 wide and 20
    /// high, smart sub-trees, regular edges, and a break point 30% along the main line.
    /// </summary>
    private bool _absoluteUnit = false;
    private bool _preserveContainers = false;
    private double _offset = 0;
    private EdgeType _edgeType = EdgeType.Regular;
    /// <summary>
    /// Relative factors of the positive area unless AbsoluteUnit is true, in which case these are
    /// used as exact sizes.
    /// </summary>
    private double _ringHeight = 20;
    private double _ringWidth = 50;
    private double _perpendicularSpacing = 2;
    private double _alongSpacing = 2;
    /// <summary>
    /// Expected in [0..1]; nothing here clamps it, so an out-of-range value is passed through
    /// unchanged.
    /// </summary>
    private double _breakPointPosition = 0.3;
    private MainRingType _ringType = MainRingType.Ellipse;
    private TreeType _treeType = TreeType.SmartTree;

    /// <summary>
    /// Initialize a new instance of <see cref="MainRingDiagramLayoutParameters"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public MainRingDiagramLayoutParameters()
      : base("MainRingDiagramLayout")
    {
    }

    /// <summary>
    /// Determine if the ring width and height are in absolute units.
    /// </summary>
    /// <remarks>
    /// When <b>true</b>, the positive area the layout will be used exactly. If the positive area is smaller than the ring width and height, the vertices will overlap.
    /// When <b>false</b>, the ring width and height are used as factors of the positive area.
    /// </remarks>
    public bool AbsoluteUnit
    {
      get { return _absoluteUnit; }
      set { _absoluteUnit = value; }
    }

    /// <summary>
    /// Gets or sets if the existing container vertices will be preserved during redesign.
    /// </summary>
    public bool PreserveContainers
    {
      get { return _preserveContainers; }
      set { _preserveContainers = value; }
    }

    /// <summary>
    /// Gets or sets the amount to shift the layout geometry.
    /// </summary>
    /// <remarks>The offset is applied to both the x and y coordinate.  A positive value will shift right and up, while a negative value will shift left and down.</remarks>
    public double Offset
    {
      get { return _offset; }
      set { _offset = value; }
    }

    /// <summary>
    /// The height of the layout in relative units.
    /// </summary>
    /// <value>
    /// The default value is 20.
    /// </value>
    public double RingHeight
    {
      get { return _ringHeight; }
      set { _ringHeight = value; }
    }

    /// <summary>
    /// The width of the layout in relative units.
    /// </summary>
    /// <value>
    /// The default value is 50.
    /// </value>
    public double RingWidth
    {
      get { return _ringWidth; }
      set { _ringWidth = value; }
    }

    /// <summary>
    /// The space to place between consecutive subtrees, measured in the direction parallel with the main line.
    /// </summary>
    /// <value>
    /// The default value is 2.
    /// </value>
    public double SubTreeAlongSpacing
    {
      get { return _alongSpacing; }
      set { _alongSpacing = value; }
    }

    /// <summary>
    /// The space to place between consecutive subtrees, measured in the direction perpendicular with the main line.
    /// </summary>
    /// <value>
    /// The default value is 2.
    /// </value>
    public double SubTreePerpendicularSpacing
    {
      get { return _perpendicularSpacing; }
      set { _perpendicularSpacing = value; }
    }

    /// <summary>
    /// The position of the break point along the main line.
    /// </summary>
    /// <remarks>The value must be in the range [0..1] with 0 corresponding to the left/top end of the tree, and 1 corresponding to the right/bottom end of the tree.</remarks>
    public double BreakPointPosition
    {
      get { return _breakPointPosition; }
      set { _breakPointPosition = value; }
    }

    /// <summary>
    /// The type of edges to use for representing the sub-trees.
    /// </summary>
    public EdgeType SubTreeEdgeType
    {
      get { return _edgeType; }
      set { _edgeType = value; }
    }

    /// <summary>
    /// The shape of the outer boundary for the ring.
    /// </summary>
    public MainRingType RingType
    {
      get { return _ringType; }
      set { _ringType = value; }
    }

    /// <summary>
    /// The shape of the sub-tree used to distribute the vertices.
    /// </summary>
    public TreeType SubtreeType
    {
      get { return _treeType; }
      set { _treeType = value; }
    }

    internal override string GetLayoutParametersBody()
    {
      // The body is a flat list of alternating quoted key names and values, each pair led by a
      // comma so it can be appended directly after whatever the base class writes first. Keys and
      // their order are what the layout reads, so renaming or reordering them changes the request.
      string result = ", \"is_unit_absolute\", " + _absoluteUnit.ToString(culture).ToLowerInvariant() +
                      ", \"are_containers_preserved\", " + _preserveContainers.ToString(culture).ToLowerInvariant() +
                      ", \"ring_width\", " + _ringWidth.ToString(culture) +
                      ", \"ring_height\", " + _ringHeight.ToString(culture) +
                      ", \"perpendicular\", " + _perpendicularSpacing.ToString(culture) +
                      ", \"along\", " + _alongSpacing.ToString(culture) +
                      ", \"ring_type\", " + ((int)_ringType).ToString(culture) +
                      ", \"tree_type\", " + ((int)_treeType).ToString(culture) +
                      ", \"edge_display_type\", " + ((int)_edgeType).ToString(culture) +
                      ", \"breakpoint_position\", " + _breakPointPosition.ToString(culture) +
                      ", \"offset\", " + _offset.ToString(culture);
      return result;
    }
  }
}
