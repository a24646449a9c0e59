using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core;
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data.UtilityNetwork;

using ArcGIS.Core.Data;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// Holds the object IDs of the junction, container and edge elements of a network diagram.
  /// </summary>
  public sealed class DiagramElementObjectIDs
  {
    /// <summary>
    /// Constructs a DiagramElementObjectIDs object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public DiagramElementObjectIDs() { }

    /// <summary>
    /// Sets/gets the object IDs of the junction elements.
    /// </summary>
    public IReadOnlyList<long> JunctionObjectIDs { get; set; }

    /// <summary>
    /// Sets/gets the object IDs of the container elements.
    /// </summary>
    public IReadOnlyList<long> ContainerObjectIDs { get; set; }

    /// <summary>
    /// Sets/gets the object IDs of the edge elements.
    /// </summary>
    public IReadOnlyList<long> EdgeObjectIDs { get; set; }
  }

    /// <summary>
    /// Base class inherited by all different layout parameters specific to each layout type.
    /// </summary>
    public abstract class DiagramLayoutParameters
    {
      [EditorBrowsable(EditorBrowsableState.Never)]
      private string _layoutName;
      /// <summary>
      /// Every number is formatted with en-US so the decimal separator is always '.', for example
      /// 0.3 becomes "0.3". Under a culture that uses ',' it would become "0,3" and split into an
      /// extra list item in the comma-separated property set.
      /// </summary>
      protected System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");

      /// <summary>
      /// Each subclass returns its items as ", \"key\", value" pairs. The leading ", " is required
      /// because the items are appended directly after the "is_active" pair.
      /// </summary>
      internal abstract string GetLayoutParametersBody();

      internal DiagramLayoutParameters(string layoutName)
      {
        _layoutName = layoutName;
      }

      internal string LayoutName { get { return _layoutName; } }
      /// <summary>
      /// Built fresh on every read, so it reflects the current property values. The layout is
      /// header, then "is_active", false, then the subclass body, then footer. For the grid
      /// defaults this starts {"type": "PropertySet", "propertySetItems": ["is_active", false,
      /// "cell_width", 2, "cell_height", 2, ...]}.
      /// </summary>
      internal string LayoutParameters
      {
        get
        {
          return GetPropertySetHeader() + "\"is_active\", false" + GetLayoutParametersBody() +
            GetPropertySetFooter();
        }
      }

      internal string GetPropertySetHeader()
      {
        // Opens the property-set object and its item list; GetPropertySetFooter closes both, so
        // the two must change together.
        return "{\"type\": \"PropertySet\", \"propertySetItems\": [";
      }

      internal string GetPropertySetFooter()
      {
        return "]}";
      }
    }

    /// <summary>
    /// Resolves Cross edge for Angle-Directed diagram layout.
    /// </summary>
    public sealed class AngleDirectedDiagramLayoutParameters : DiagramLayoutParameters
    {
      /// <summary>
      /// Resolved Cross edges in 4,8,or 12 directions.
      /// </summary>
      public enum Directions
      {
        /// <summary>
        /// 4 directions to solve cross edges
        /// </summary>
        FourDirections = 4,

        /// <summary>
        /// 8 directions to solve cross edges
        /// </summary>
        EightDirections = 8,

        /// <summary>
        /// 12 directions to solve cross edges
        /// </summary>
        TwelveDirections = 12,
      };

      /// <summary>
      /// Enum values are the direction counts themselves, so the cast in GetLayoutParametersBody
      /// emits 4, 8 or 12.
      /// </summary>
      private Directions _numberOfDirections = Directions.EightDirections;
      /// <summary>
      /// No bounds are enforced here; zero or negative counts are passed through unchanged.
      /// </summary>
      private int _numberOfIterations = 1;
      private bool _preserveContainers;

      /// <summary>
      /// Constructs an AngleDirectedDiagramLayoutParameters object.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public AngleDirectedDiagramLayoutParameters() : base("AngleDirectedDiagramLayout") { }

      /// <summary>
      /// Number of iterations to apply before laying out the diagram.
      /// </summary>
      public int NumberOfIterations
      {
        get { return _numberOfIterations; }
        set { _numberOfIterations = value; }
      }

      /// <summary>
      /// Indicates whether to preserve the containers in the diagram.
      /// </summary>
      public bool PreserveContainers
      {
        get { return _preserveContainers; }
        set { _preserveContainers = value; }
      }

      /// <summary>
      /// Specifies if 4,8,or 12 directions are used to solve cross edges 
      /// </summary>
      public Directions NumberOfDirections
      {
        get { return _numberOfDirections; }
        set { _numberOfDirections = value; }
      }


      internal override string GetLayoutParametersBody()
      {
        // Keys are written in a fixed order and values are not quoted. NumberOfDirections is cast
        // to its integer value, for example EightDirections gives "8".
        return ", \"iterations_number\", " + _numberOfIterations.ToString(culture) +
          ", \"are_containers_preserved\", " + _preserveContainers.ToString(culture).ToLowerInvariant() +
          ", \"number_of_directions\", " + ((int)_numberOfDirections).ToString(culture);
      }
    }

    /// <summary>
    /// Specifies if containers will be preserved in Compression diagram layout.
    /// </summary>
    public sealed class CompressionDiagramLayoutParameters : DiagramLayoutParameters
    {
      /// <summary>
      /// Specifies the vertex removal rules, defining whether the vertices are removed within or outside 
      /// a container. The vertices may reside inside containers or may be outside (but inside parent
      /// containers).
      /// </summary>
      public enum VertexRule
      {
        /// <summary>
        /// Removes describing features that do not modify topological relationships and all vertices of 
        /// an edge inside all group of edges. 
        /// </summary>
        AllVertices = 1,

        /// <summary>
        /// Removes describing vertices that do not modify topological relationships in all containers, on
        /// an edge. Retains outermost vertices, top level of vertices. Vertices are removed from a 
        /// containter if they are missing from the parent container.
        /// </summary>
        AllOuterVertices = 2,

        /// <summary>
        /// Removes describing vertices that do not modify topological relationships in all containers.
        /// Retains outermost vertices except the first outermost vertex that is at the pod of commodity
        /// (source/head)
        /// </summary>
        AllOuterVerticesExceptTheFirstOne = 3
      };

      /// <summary>
      /// Defaults are distance 20, the AllOuterVertices rule, and containers preserved.
      /// </summary>
      private double _maxDistanceForGrouping = 20;
      private VertexRule _vertexRemovalRule = VertexRule.AllOuterVertices;
      private bool _preserveContainers = true;


      /// <summary>
      ///construct a CompressionDiagramLayoutParameters object, part of
      ///CompressionDiagramLayout
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public CompressionDiagramLayoutParameters() : base("CompressionDiagramLayout") { }

      /// <summary>
      ///Sets/gets the maximum distance between points to group them as a single
      ///point. The distance is measured under a stone diagram assumption, in which
      ///x and y are equally important, and x-distance = y-distance after layout.
      /// </summary>
      public double MaxDistanceForGrouping
      {
        get { return _maxDistanceForGrouping; }
        set { _maxDistanceForGrouping = value; }
      }

      /// <summary>
      ///Sets/Gets the rules of removing describing vertices on an edge.
      /// </summary>
      public VertexRule VertexRemovalRule
      {
        get { return _vertexRemovalRule; }
        set { _vertexRemovalRule = value; }
      }

      /// <summary>
      ///Sets/gets whether containers of features in the diagram remain unchanged.
      /// </summary>
      public bool PreserveContainers
      {
        get { return _preserveContainers; }
        set { _preserveContainers = value; }
      }


      internal override string GetLayoutParametersBody()
      {
        // VertexRule is written as its integer value from 1 to 3, so renumbering the enum changes
        // what the engine receives.
        return ", \"grouping_distance\", " + _maxDistanceForGrouping.ToString(culture) +
          ", \"are_containers_preserved\", " + _preserveContainers.ToString(culture).ToLowerInvariant() +
          ", \"vertices_removal_rule\", " + ((int)_vertexRemovalRule).ToString(culture);
      }
    }

    /// <summary>
    /// Force directed diagram layout algorithm which moves elements with respect to forces between them
    /// </summary>
    public sealed class ForceDirectedDiagramLayoutParameters : DiagramLayoutParameters
    {
      /// <summary>
      /// Type of edges that is drawn
      /// </summary>
      public enum EdgeType
      {
        /// <summary>
        ///Circular or regular edge type.
        /// </summary>
        Regular = 0,

        /// <summary>
        ///Orthogonal edge type.
        /// </summary>
        Orthogonal = 1,

        ///<summary>
        ///Curved edge type
        ///</summary>
        Curved = 2,
      }

      /// <summary>
      ///Controls the degree of freedom of each feature when a layout is applied, where high 
      ///degree of freedom allows features to move toward their optimal position without 
      ///constraints, while low degree of freedom restricts the features' moving distance.
      /// </summary>
      public enum Freedom
      {
        /// <summary>
        ///Low degree of freedom
        /// </summary>
        Low = 1,

        /// <summary>
        ///Medium degree of freedom
        /// </summary>
        Medium = 2,

        /// <summary>
        ///High degree of freedom
        /// </summary>
        High = 3
      };

      /// <summary>
      /// Defaults are 20 iterations, repel factor 1, breakpoint 0.3, Low freedom and Regular edges.
      /// Regular is the zero-valued default of EdgeType.
      /// </summary>
      private int _numberOfIterations = 20;
      private double _repelFactor = (double)1;
      /// <summary>
      /// Written as a plain fraction, for example 0.3, not as 30, even though the summary describes
      /// it as a percentage.
      /// </summary>
      private double _breakPointPosition = (double)0.3;
      private bool _preserveContainers;
      private Freedom _degreeOfFreedom = Freedom.Low;
      private EdgeType _edgeType;

      /// <summary>
      /// Constructs a constructor ForceDirectedDiagramLayoutParameters object.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public ForceDirectedDiagramLayoutParameters() : base("ForceDirectedDiagramLayout") { }

      /// <summary>
      ///Sets/gets the number of iterations to apply before laying out the diagram.
      /// </summary>
      public int NumberOfIterations
      {
        get { return _numberOfIterations; }
        set { _numberOfIterations = value; }
      }

      /// <summary>
      ///Set/gets whether to preserve containers in the diagram.
      /// </summary>
      public bool PreserveContainers
      {
        get { return _preserveContainers; }
        set { _preserveContainers = value; }
      }

      /// <summary>
      ///Sets/gets the repel factor for the repulsive force between features.
      /// </summary>
      public double RepelFactor
      {
        get { return _repelFactor; }
        set { _repelFactor = value; }
      }

      /// <summary>
      ///Sets/gets the breakpoint position for the curved edge, defined as a 
      ///percentage of the whole length, from 0% at the start of the curved edge
      ///to 100% at the end of the edge.
      /// </summary>
      public double BreakPointPosition
      {
        get { return _breakPointPosition; }
        set { _breakPointPosition = value; }
      }

      /// <summary>
      ///Sets/gets the degree of freedom of edges
      /// </summary>
      public Freedom DegreeOfFreedom
      {
        get { return _degreeOfFreedom; }
        set { _degreeOfFreedom = value; }
      }

      /// <summary>
      ///Sets/Gets the edge type
      /// </summary>
      public EdgeType EdgeTypes
      {
        get { return _edgeType; }
        set { _edgeType = value; }
      }


      internal override string GetLayoutParametersBody()
      {
        // Freedom is written as 1 to 3 and EdgeType as 0 to 2, both as raw integer values, so the
        // enum numbering is part of the output format.
        return ", \"iterations_number\", " + _numberOfIterations.ToString(culture) +
          ", \"are_containers_preserved\", " + _preserveContainers.ToString(culture).ToLowerInvariant() +
          ", \"repel_factor\", " + _repelFactor.ToString(culture) +
          ", \"degree_freedom\", " + ((int)_degreeOfFreedom).ToString(culture) +
          ", \"edge_display_type\", " + ((int)_edgeType).ToString(culture) +
          ", \"breakpoint_position\", " + _breakPointPosition.ToString(culture);
      }
    }

    /// <summary>
    /// Use existing geographical locations for regenerated diagram where possible.
    /// </summary>
    public sealed class GeoPositionsDiagramLayoutParameters : DiagramLayoutParameters
    {
      /// <summary>
      /// Defaults to true, so edges are restored unless the caller clears this flag.
      /// </summary>
      private bool _restoreEdgesGeographicPositions = true;

      /// <summary>
      ///Constructs a GeoPositionDiagramLayoutParameters object
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public GeoPositionsDiagramLayoutParameters() : base("GeoPositionsDiagramLayout") { }

      /// <summary>
      ///Sets/gets whether edges retain their geographical location after generate or regenerate layout operation or not.
      /// </summary>
      public bool RestoreEdgesGeographicPositions
      {
        get { return _restoreEdgesGeographicPositions; }
        set { _restoreEdgesGeographicPositions = value; }
      }


      internal override string GetLayoutParametersBody()
      {
        // This layout adds a single item after "is_active".
        return ", \"restore_edges_geo_positions\", " + _restoreEdgesGeographicPositions.ToString(culture).ToLowerInvariant();
      }
    }

    /// <summary>
    /// Description of GridDiagramLayoutParameters.
    /// </summary>
    public sealed class GridDiagramLayoutParameters : DiagramLayoutParameters
    {
      /// <summary>
      /// Cell width and height both default to 2. Values are written as given, without any
      /// positivity check.
      /// </summary>
      private double _cellWidth = 2;
      private double _cellHeight = 2;
      private bool _preserveContainers;

      /// <summary>
      /// Constructs a GridDiagramLayoutParameters object.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public GridDiagramLayoutParameters() : base("GridDiagramLayout") { }

      /// <summary>
      ///Sets/gets the grid cell width
      /// </summary>
      public double CellWidth
      {
        get { return _cellWidth; }
        set { _cellWidth = value; }
      }

      /// <summary>
      ///Sets/gets the grid cell height
      /// </summary>
      public double CellHeight
      {
        get { return _cellHeight; }
        set { _cellHeight = value; }
      }

      /// <summary>
      ///Sets/gets whether containers in the diagram are preserved
      /// </summary>
      public bool PreserveContainers
      {
        get { return _preserveContainers; }
        set { _preserveContainers = value; }
      }


      internal override string GetLayoutParametersBody()
      {
        return ", \"cell_width\", " + _cellWidth.ToString(culture) + ", \"cell_height\", " +
          _cellHeight.ToString(culture) + ", \"are_containers_preserved\", " + _preserveContainers.ToString(culture).ToLowerInvariant();
      }
    }


    /// <summary>
    /// LinearDispatchDiagramLayout algorithm adjusts the distance between points by repeatedly
    /// processing all points until a specific requirement is met.  This involves horizontally
    /// and vertically “dispatching” points along their respective edges from adjacent
    /// points in order to meet the required minimum and maximum distances between points.
    /// </summary>
    public sealed class LinearDispatchDiagramLayoutParameters : DiagramLayoutParameters
    {
      /// <summary>
      /// Specifies whether junctions comply with evenly spaced shifts or user defined, iterative shifts.
      /// </summary>
      public enum Placement
      {
        /// <summary>
        /// Sets points with equally spaced shifts for all edges between minimumShift and maximumShift
        /// </summary>
        EqualDistance = 1,
        /// <summary>
        /// Sets points according to the user-defined shift for edges subgraphs with multiple branches.
        /// </summary>
        UserDefinedDistance = 2,
        /// <summary>
        /// Sets points iteratively while attempting to minimize the total shifting distance' and therefore 
        /// any undesirable edge displacements.
        /// </summary>
        IterativeDistance = 3
      };

      private bool _absoluteUnit;
      private bool _moveLeaves;
      private bool _expandLeaves;
      /// <summary>
      /// Defaults are 5 iterations, minimum, maximum and leaves shifts of 2, the main path
      /// preserved, and EqualDistance placement.
      /// </summary>
      private int _numberOfIterations = 5;
      private double _minimumShift = 2;
      /// <summary>
      /// Minimum and maximum shift are not checked against each other; a minimum larger than the
      /// maximum is emitted as is.
      /// </summary>
      private double _maximumShift = 2;
      private double _leavesShift = 2;
      private bool _preservePath = true;
      private Placement _placement = Placement.EqualDistance;


      /// <summary>
      /// Constructs a LinearDispatchDiagramLayoutParameters object.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public LinearDispatchDiagramLayoutParameters() : base("LinearDispatchDiagramLayout") { }

      /// <summary>
      /// Sets/gets the iteration how junctions are placed.
      /// </summary>
      public Placement JunctionsPlacement
      {
        get { return _placement; }
        set { _placement = value; }
      }

      /// <summary>
      /// Sets/gets the number of iterations to apply before laying out the diagram.
      /// </summary>
      public int NumberOfIterations
      {
        get { return _numberOfIterations; }
        set { _numberOfIterations = value; }
      }

      /// <summary>
      /// Sets/gets the minimum buffer of shift for edge subgraphs
      /// </summary>
      public double MinimumShift
      {
        get { return _minimumShift; }
        set { _minimumShift = value; }
      }

      /// <summary>
      /// Sets/gets the maximum buffer of shift for edge subgraphs
      /// </summary>
      public double MaximumShift
      {
        get { return _maximumShift; }
        set { _maximumShift = value; }
      }

      /// <summary>
      /// Sets/gets the extension length of the edge subgraphs with single branch
      /// </summary>
      public double LeavesShift
      {
        get { return _leavesShift; }
        set { _leavesShift = value; }
      }

      /// <summary>
      /// Sets/gets whether set true to use absolute unit, or otherwise relative unit by percentage.
      /// </summary>
      public bool AbsoluteUnit
      {
        get { return _absoluteUnit; }
        set { _absoluteUnit = value; }
      }

      /// <summary>
      /// Sets/gets whether to preserves main path unchanged
      /// </summary>
      public bool PreservePath
      {
        get { return _preservePath; }
        set { _preservePath = value; }
      }

      /// <summary>
      /// Sets/gets whether to move single-branch edge subgraphs/leaves toward source
      /// </summary>
      public bool MoveLeaves
      {
        get { return _moveLeaves; }
        set { _moveLeaves = value; }
      }

      /// <summary>
      /// Sets/gets whether displaces edge subgraphs toward destination
      /// </summary>
      public bool ExpandLeaves
      {
        get { return _expandLeaves; }
        set { _expandLeaves = value; }
      }


      internal override string GetLayoutParametersBody()
      {
        // LeavesShift is written under the key "expand_shift", and Placement is written as its
        // integer value from 1 to 3.
        return ", \"is_unit_absolute\", " + _absoluteUnit.ToString(culture).ToLowerInvariant() +
          ", \"junction_placement_type\", " + ((int)_placement).ToString(culture) +
          ", \"minimum_shift\", " + _minimumShift.ToString(culture) +
          ", \"maximum_shift\", " + _maximumShift.ToString(culture) +
          ", \"expand_shift\", " + _leavesShift.ToString(culture) +
          ", \"iterations_number\", " + _numberOfIterations.ToString(culture) +
          ", \"is_path_preserved\", " + _preservePath.ToString(culture).ToLowerInvariant() +
          ", \"are_leaves_moved\", " + _moveLeaves.ToString(culture).ToLowerInvariant() +
          ", \"are_leaves_expanded\", " + _expandLeaves.ToString(culture).ToLowerInvariant();
      }
    }

    /// <summary>
    /// The partial overlapping edges diagram layout offsets the specified edge using a gap offset as
    /// specified and optimizes the partial overlapping edges to reduce crossings and create an easier to read
    /// diagram.
    /// </summary>
    public sealed class PartialOverlappingEdgesDiagramLayoutParameters : DiagramLayoutParameters
    {
      private bool _optimizeEdges;
      /// <summary>
      /// Defaults are offset 0.5, buffer width 1, and edge optimization off.
      /// </summary>
      private double _offset = (double)0.5;
      private double _bufferWidth = (double)1;

      /// <summary>
      /// Constructs a PartialOverlappingEdgesDiagramLayoutParameters object.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public PartialOverlappingEdgesDiagramLayoutParameters() : base("PartialOverlappingEdgesDiagramLayout") { }

      /// <summary>
      ///Sets/Gets whether to optimize edge direction to reduce crossings in the diagram.
      /// </summary>
      public bool OptimizeEdges
      {
        get { return _optimizeEdges; }
        set { _optimizeEdges = value; }
      }

      /// <summary>
      ///Sets/Gets the edge offset for the space between partially overlapping edges.
      /// </summary>
      public double Offset
      {
        get { return _offset; }
        set { _offset = value; }
      }

      /// <summary>
      ///Sets/Gets the minimum edge buffer to identify overlapping edges.
      /// </summary>
      public double BufferWidth
      {
        get { return _bufferWidth; }
        set { _bufferWidth = value; }
      }


      internal override string GetLayoutParametersBody()
      {
        return ", \"offset\", " + _offset.ToString(culture) +
          ", \"buffer_width\", " + _bufferWidth.ToString(culture) +
          ", \"optimize_edges\", " + _optimizeEdges.ToString(culture).ToLowerInvariant();
      }
    }

    /// <summary>
    /// The SpatialDispatchDiagramLayoutParameters algorithm tries to minimize the perpendicular difference
    /// between the original geographic distance and the distance in the network diagram.
    /// </summary>
    public sealed class SpatialDispatchDiagramLayoutParameters : DiagramLayoutParameters
    {
      /// <summary>
      /// Defaults are 5 iterations and a maximum shift factor of 2.
      /// </summary>
      private int _numberOfIterations = 5;
      private double _maximumShiftFactor = 2;
      private bool _preserveContainers;

      /// <summary>
      /// Constructs a SpatialDispatchDiagramLayoutParameters object.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public SpatialDispatchDiagramLayoutParameters() : base("SpatialDispatchDiagramLayout") { }

      /// <summary>
      ///Sets/gets the number of iterations to apply before laying out the diagram.
      /// </summary>
      public int NumberOfIterations
      {
        get { return _numberOfIterations; }
        set { _numberOfIterations = value; }
      }

      /// <summary>
      ///Sets/gets the maximum shift for junctions during the processing of each iteration
      /// </summary>
      public double MaximumShiftFactor
      {
        get { return _maximumShiftFactor; }
        set { _maximumShiftFactor = value; }
      }

      /// <summary>
      ///Sets/gets whether to preserve containers in a diagram
      /// </summary>
      public bool PreserveContainers
      {
        get { return _preserveContainers; }
        set { _preserveContainers = value; }
      }


      internal override string GetLayoutParametersBody()
      {
        return ", \"iterations_number\", " + _numberOfIterations.ToString(culture) +
          ", \"are_containers_preserved\", " + _preserveContainers.ToString(culture).ToLowerInvariant() +
          ", \"maximum_shift_factor\", " + _maximumShiftFactor.ToString(culture);
      }
    }

    /// <summary>
    /// MainLineTreeDiagramLayoutParameters creates the network diagram graphic by arranging features
    /// hierarchically in a tree structure; the main line of features occupies one level and the branches 
    /// linked to the main line occupy the next level.
    /// </summary>
    public sealed class MainLineTreeDiagramLayoutParameters : DiagramLayoutParameters
    {
      /// <summary>
      /// LeftSideOfMainLine: set all branches on the left side of main line
      /// RightSideOfMainLine: set all branches on the right side of main line
      /// BothSidesOfMainLine: set branches to alternate between both sides of main line
      /// </summary>
      public enum BranchPlacement
      {
        /// <summary>
        ///LeftSideOfMainLine: set all branches on the left side of main line
        /// </summary>
        LeftSideOfMainLine = 0,
        /// <summary>
        ///RightSideOfMainLine: set all branches on the right side of main line
        /// </summary>
        RightSideOfMainLine = 1,
        /// <summary>
        ///BothSidesOfMainLine: set branches to alternate between both sides of main line
        /// </summary>
        BothSidesOfMainLine = 2
      };

      /// <summary>
      ///Type of edges that is drawn
      /// </summary>
      public enum EdgeType
      {
        ///<summary>
        ///Circular or regular edge type.
        /// </summary>
        Regular = 0,

        ///<summary>
        ///Orthogonal edge type.
        ///</summary>
        Orthogonal = 1,

        ///<summary>
        ///Curved edge type
        ///</summary>
        Curved = 2
      }

      /// <summary>
      ///Direction of tree where joining point between each branch and main lines will be perpendicular.
      /// </summary>
      public enum TreeDirection
      {
        ///<summary>
        ///Tree direction from right to left main lines are vertical
        ///</summary>
        FromRightToLeft = 0,

        ///<summary>
        ///Tree direction from top to bottom main lines are hozizontal
        ///</summary>
        FromTopToBottom = 1,

        ///<summary>
        ///Tree direction from left to right main lines are vertical
        ///</summary>
        FromLeftToRight = 2,

        ///<summary>
        ///Tree direction from bottom to top main lines are horizontal
        ///</summary>
        FromBottomToTop = 3
      }

      /// <summary>
      /// Defaults are along and perpendicular spacing 2, disjoined graph spacing 4, breakpoint 0.3,
      /// LeftToRight direction, branches on both sides, and offset 0.
      /// </summary>
      private double _alongSpacing = 2;
      private double _perpendicularSpacing = 2;
      private double _disjoinedGraphSpacing = 4;
      private double _breakPointPosition = (double)0.3;
      private bool _absoluteUnit;
      private TreeDirection _direction = TreeDirection.FromLeftToRight;
      private bool _preserveContainers;
      private double _offset;
      private BranchPlacement _placement = BranchPlacement.BothSidesOfMainLine;
      private EdgeType _edgeType;

      /// <summary>
      /// Constructs a MainLineTreeDiagramLayoutParameters object.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public MainLineTreeDiagramLayoutParameters() : base("MainLineTreeDiagramLayout") { }

      /// <summary>
      ///Sets/gets whether the offset is absolute or relative.
      /// </summary>
      public bool AbsoluteUnit
      {
        get { return _absoluteUnit; }
        set { _absoluteUnit = value; }
      }

      /// <summary>
      ///Sets/gets whether containers in the diagram are preserved
      /// </summary>
      public bool PreserveContainers
      {
        get { return _preserveContainers; }
        set { _preserveContainers = value; }
      }

      /// <summary>
      ///Sets/gets the along spacing for the diagram
      /// </summary>
      public double AlongSpacing
      {
        get { return _alongSpacing; }
        set { _alongSpacing = value; }
      }

      /// <summary>
      ///Sets/gets the offset at the beginning of the trunk
      /// </summary>
      public double Offset
      {
        get { return _offset; }
        set { _offset = value; }
      }

      /// <summary>
      ///Sets/gets the perpendicular spacing for the diagram
      /// </summary>
      public double PerpendicularSpacing
      {
        get { return _perpendicularSpacing; }
        set { _perpendicularSpacing = value; }
      }

      /// <summary>
      ///Sets/gets the disjoined graph spacing for the diagram
      /// </summary>
      public double DisjoinedGraphSpacing
      {
        get { return _disjoinedGraphSpacing; }
        set { _disjoinedGraphSpacing = value; }
      }

      /// <summary>
      ///Sets/gets the breakpoint position for the curved edge, defined as a 
      ///percentage of the whole length, from 0% at the start of the curved edge
      ///to 100% at the end of the edge.
      /// </summary>
      public double BreakPointPosition
      {
        get { return _breakPointPosition; }
        set { _breakPointPosition = value; }
      }

      /// <summary>
      ///Sets/gets the tree direction
      /// </summary>
      public TreeDirection Direction
      {
        get { return _direction; }
        set { _direction = value; }
      }

      /// <summary>
      ///Sets/gets branch placement for the diagram (Left, Right, or BothSides)
      /// </summary>
      public BranchPlacement Placement
      {
        get { return _placement; }
        set { _placement = value; }
      }

      /// <summary>
      ///Sets/Gets the edge type
      /// </summary>
      public EdgeType EdgeTypes
      {
        get { return _edgeType; }
        set { _edgeType = value; }
      }


      internal override string GetLayoutParametersBody()
      {
        // Direction is written as 0 to 3, Placement as 0 to 2 and EdgeType as 0 to 2, all as raw
        // integers. The spacing values go under the short keys "perpendicular", "along" and
        // "disjoined_graph".
        return ", \"is_unit_absolute\", " + _absoluteUnit.ToString(culture).ToLowerInvariant() +
          ", \"are_containers_preserved\", " + _preserveContainers.ToString(culture).ToLowerInvariant() +
          ", \"tree_direction\", " + ((int)_direction).ToString(culture) +
          ", \"branches_placement\", " + ((int)_placement).ToString(culture) +
          ", \"perpendicular\", " + _perpendicularSpacing.ToString(culture) +
          ", \"along\", " + _alongSpacing.ToString(culture) +
          ", \"disjoined_graph\", " + _disjoinedGraphSpacing.ToString(culture) +
          ", \"edge_display_type\", " + ((int)_edgeType).ToString(culture) +
          ", \"breakpoint_position\", " + _breakPointPosition.ToString(culture) +
          ", \"offset\", " + _offset.ToString(culture);
      }
    }

    /// <summary>
    /// RadialTreeDiagramLayoutParameters creates the network diagram graphic by arranging features radially away from the root 
    /// of the tree geometry.
    /// </summary>
    /// <remarks>
    /// Features are arranged in circular levels from the root of the tree geometry. Children of the main line occupy the "initial radius" level
    /// and the branches linked to the main line occupy the next level.
    /// </remarks>
    public sealed class RadialTreeDiagramLayoutParameters : DiagramLayoutParameters
    {
      /// <summary>
      /// Defaults are initial radius 5, disjoined graph spacing 10 and radius factor 1.
      /// </summary>
      private double _initialRadius = 5;
      private double _disjoinedGraphSpacing = 10;
      private double _radiusFactor = 1;
      private bool _absoluteUnit;
      private bool _preserveContainers;

      /// <summary>
      /// Constructs a RadialTreeDiagramLayoutParameters object.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public RadialTreeDiagramLayoutParameters() : base("RadialTreeDiagramLayout") { }

      /// <summary>
      ///Sets/gets whether the offset is absolute or relative. 
      /// </summary>
      public bool AbsoluteUnit
      {
        get { return _absoluteUnit; }
        set { _absoluteUnit = value; }
      }

      /// <summary>
      ///Set/gets whether containers in the diagram are preserved
      /// </summary>
      public bool PreserveContainers
      {
        get { return _preserveContainers; }
        set { _preserveContainers = value; }
      }

      /// <summary>
      ///Sets/gets the initial radius of features in the diagram
      /// </summary>
      public double InitialRadius
      {
        get { return _initialRadius; }
        set { _initialRadius = value; }
      }

      /// <summary>
      ///Sets/gets radius factor for the diagram
      /// </summary>
      public double RadiusFactor
      {
        get { return _radiusFactor; }
        set { _radiusFactor = value; }
      }

      /// <summary>
      ///Sets/gets disjoined graph spacing for the diagram
      /// </summary>
      public double DisjoinedGraphSpacing
      {
        get { return _disjoinedGraphSpacing; }
        set { _disjoinedGraphSpacing = value; }
      }


      internal override string GetLayoutParametersBody()
      {
        return ", \"is_unit_absolute\", " + _absoluteUnit.ToString(culture).ToLowerInvariant() +
          ", \"are_containers_preserved\", " + _preserveContainers.ToString(culture).ToLowerInvariant() +
          ", \"initial_radius\", " + _initialRadius.ToString(culture) +
          ", \"disjoined_graph\", " + _disjoinedGraphSpacing.ToString(culture) +
          ", \"radius_factor\", " + _radiusFactor.ToString(culture);
      }
    }

    /// <summary>
    /// SmartTreeDiagramLayoutParameters creates the network diagram graphic by arranging features hierarchically in a tree structure;
    /// The default direction of the tree is from left to right.
    /// </summary>
    public sealed class SmartTreeDiagramLayoutParameters : DiagramLayoutParameters
    {
      /// <summary>
      /// Element type of selected attribute
      /// </summary>
      public enum EElementType
      {
        /// <summary>
        /// The selected element type for Smart tree is junction.
        /// </summary>
        Junction = 0,

        /// <summary>
        /// The selected element type for Smart tree is edge.
        /// </summary>
        Edge = 1
      };

      /// <summary>
      ///Sorting the attribute values in decreasing or increasing order.
      /// </summary>
      public enum ESortingOrder
      {
        ///<summary>
        ///Sort values in decreasing order
        /// </summary>
        Decreasing = 0,

        ///<summary>
        /// Sort values in increasing order
        /// </summary>
        Increasing = 1
      }

      ///<summary>
      ///Type of edges that is drawn
      /// </summary>
      public enum EdgeType
      {
        ///<summary>
        ///Circular or regular edge type.
        /// </summary>
        Regular = 0,

        ///<summary>
        ///Orthogonal edge type.
        ///</summary>
        Orthogonal = 1,

        ///<summary>
        ///Curved edge type
        ///</summary>
        Curved = 2,
      }

      ///<summary>
      ///Direction of the root of the tree to place all its descendents
      ///</summary>
      public enum TreeDirection
      {
        ///<summary>
        ///Tree direction from right to left  for main lines, which are placed vertically.
        ///</summary>
        FromRightToLeft = 0,

              ///<summary>
              ///Tree direction from top to bottom for main lines, which are placed horizontally.
              ///</summary>
              FromTopToBottom = 1,

              ///<summary>
              ///Tree direction from left to right for main lines, which are placed vertically.
              ///</summary>
              FromLeftToRight = 2,

              ///<summary>
              ///Tree direction from bottom to top for main lines, which are placed horizontally.
              ///</summary>
              FromBottomToTop = 3,
      };


      /// <summary>
      /// Defaults match the main-line tree, plus subtree spacing 2. Branch ordering is off, with an
      /// empty attribute name and Increasing sort order.
      /// </summary>
      private double _subtreeSpacing = 2;
      private double _alongSpacing = 2;
      private double _perpendicularSpacing = 2;
      private double _disjoinedGraphSpacing = 4;
      private double _breakPointPosition = (double)0.3;
      private bool _absoluteUnit;
      private TreeDirection _direction = TreeDirection.FromLeftToRight;
      private bool _preserveContainers;
      private double _offset;
      private bool _orderTreeBranches;
      private EElementType _attributeAvailability;
      /// <summary>
      /// Starts as an empty string instead of null, so an unset name still encodes to a value.
      /// </summary>
      private string _attributeName = "";
      private ESortingOrder _attributeSortOrder = ESortingOrder.Increasing;
      private EdgeType _edgeType;


      /// <summary>
      /// Contructs a SmartTreeDiagramLayoutParameters object.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public SmartTreeDiagramLayoutParameters() : base("SmartTreeDiagramLayout") { }

      /// <summary>
      ///Sets/gets whether the offset is absolute or relative.
      /// </summary>         
      public bool AbsoluteUnit
      {
        get { return _absoluteUnit; }
        set { _absoluteUnit = value; }
      }

      /// <summary>
      ///Sets/gets whether to preserve containers in the network diagram.
      /// </summary>
      public bool PreserveContainers
      {
        get { return _preserveContainers; }
        set { _preserveContainers = value; }
      }

      /// <summary>
      ///Sets/gets the offset at the beginning of the tree in the diagram
      /// </summary>
      public double Offset
      {
        get { return _offset; }
        set { _offset = value; }
      }

      /// <summary>
      ///Sets/gets the diagonal distance between multi branches from the trunk
      /// </summary>
      public double SubtreeSpacing
      {
        get { return _subtreeSpacing; }
        set { _subtreeSpacing = value; }
      }

      /// <summary>
      ///Sets/gets the spacing features along a tree branch
      /// </summary>
      public double AlongSpacing
      {
        get { return _alongSpacing; }
        set { _alongSpacing = value; }
      }

      /// <summary>
      ///Sets/gets the spacing of perpendicular features along the main trunk
      /// </summary>
      public double PerpendicularSpacing
      {
        get { return _perpendicularSpacing; }
        set { _perpendicularSpacing = value; }
      }

      /// <summary>
      ///Sets/gets the disjoined graph spacing for smart tree layout
      /// </summary>
      public double DisjoinedGraphSpacing
      {
        get { return _disjoinedGraphSpacing; }
        set { _disjoinedGraphSpacing = value; }
      }

      /// <summary>
      ///Sets/gets the breakpoint position for the curved edge, defined as a 
      ///percentage of the whole length, from 0% at the start of the curved edge
      ///to 100% at the end of the edge.
      /// </summary>
      public double BreakPointPosition
      {
        get { return _breakPointPosition; }
        set { _breakPointPosition = value; }
      }

      /// <summary>
      ///Sets/gets tree branch direction for the diagram
      /// </summary>
      public TreeDirection Direction
      {
        get { return _direction; }
        set { _direction = value; }
      }

      /// <summary>
      ///Sets/Gets the edge type
      /// </summary>
      public EdgeType EdgesType
      {
        get { return _edgeType; }
        set { _edgeType = value; }
      }

      /// <summary>
      ///Order the branches of related features
      /// </summary>
      public bool OrderTreeBranches
      {
        get { return _orderTreeBranches; }
        set { _orderTreeBranches = value; }
      }

      /// <summary>
      ///Sets/gets the attribute availability for sorting diagram elements in a geodatabase.
      /// </summary>
      public EElementType AttributeAvailability
      {
        get { return _attributeAvailability; }
        set { _attributeAvailability = value; }
      }

      /// <summary>
      ///Sets/gets the attribute used for sorting the diagram elements.
      /// </summary>
      public String AttributeName
      {
        get { return _attributeName; }
        // Any string is stored; it is encoded only when the property set is built, so quotes or
        // backslashes in the name are acceptable here.
        set { _attributeName = value; }
      }

      /// <summary>
      ///Specifies the sorting order
      /// </summary>
      public ESortingOrder AttributeSortOrder
      {
        get { return _attributeSortOrder; }
        set { _attributeSortOrder = value; }
      }


      internal override string GetLayoutParametersBody()
      {
        // EElementType and ESortingOrder are written as 0 or 1. This is the only body with a
        // string value.
        return ", \"is_unit_absolute\", " + _absoluteUnit.ToString(culture).ToLowerInvariant() +
          ", \"are_containers_preserved\", " + _preserveContainers.ToString(culture).ToLowerInvariant() +
          ", \"subtree\", " + _subtreeSpacing.ToString(culture) +
          ", \"tree_direction\", " + ((int)_direction).ToString(culture) +
          ", \"perpendicular\", " + _perpendicularSpacing.ToString(culture) +
          ", \"along\", " + _alongSpacing.ToString(culture) +
          ", \"disjoined_graph\", " + _disjoinedGraphSpacing.ToString(culture) +
          ", \"edge_display_type\", " + ((int)_edgeType).ToString(culture) +
          ", \"breakpoint_position\", " + _breakPointPosition.ToString(culture) +
          ", \"offset\", " + _offset.ToString(culture) +
          ", \"order_tree_branches\", " + OrderTreeBranches.ToString(culture).ToLowerInvariant() +
          ", \"attribute_availability\", " + ((int)_attributeAvailability).ToString(culture) +
          ", \"attribute_name\", " + System.Web.HttpUtility.JavaScriptStringEncode(_attributeName, true) +
          ", \"attribute_sort_order\", " + ((int)_attributeSortOrder).ToString(culture);
      }
    }

    /// <summary>
    /// The visual hierarchy of features is revealed by rotating every feature in the hierarchy away from its parent.
    /// </summary>
    public sealed class RotateTreeDiagramLayoutParameters : DiagramLayoutParameters
    {
      private bool _rotateJunction;
      private bool _preserveContainers;
      /// <summary>
      /// The angle defaults to 45 and is written as given, without any range check.
      /// </summary>
      private double _rotationAngle = (double)45;

      /// <summary>
      /// Constructs a RotateTreeDiagramLayoutParameters object.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public RotateTreeDiagramLayoutParameters() : base("RotateTreeDiagramLayout") { }

      /// <summary>
      ///Sets/gets whether to preserve containers in the diagram layout
      /// </summary>
      public bool PreserveContainers
      {
        get { return _preserveContainers; }
        set { _preserveContainers = value; }
      }

      /// <summary>
      /// Sets/gets whether to rotate as third junction edge.
      /// </summary>
      public bool RotateJunction
      {
        get { return _rotateJunction; }
        set { _rotateJunction = value; }
      }

      /// <summary>
      ///Sets/gets the angle of rotation for all rotated features
      /// </summary>
      public double Rotation
      {
        get { return _rotationAngle; }
        set { _rotationAngle = value; }
      }


      internal override string GetLayoutParametersBody()
      {
        // RotateJunction is written under the key "rotation_junction", after the angle.
        return ", \"are_containers_preserved\", " + _preserveContainers.ToString(culture).ToLowerInvariant() +
          ", \"rotation_angle\", " + _rotationAngle.ToString(culture) +
          ", \"rotation_junction\", " + _rotateJunction.ToString(culture).ToLowerInvariant();
      }
    }
}
