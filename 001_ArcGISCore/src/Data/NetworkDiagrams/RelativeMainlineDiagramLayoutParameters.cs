using System.ComponentModel;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// The parameters for the relative mainline diagram layout.
  /// </summary>
  public sealed class RelativeMainlineDiagramLayoutParameters : DiagramLayoutParameters
  {
    /// <summary>
    /// The directions the layout is oriented towards.
    /// </summary>
    public enum TreeDirection
    {
      /// <summary>
      /// Design from top to bottom.
      /// </summary>
      FromTopToBottom = 1,
      /// <summary>
      /// Design from left to right.
      /// </summary>
      FromLeftToRight = 2
    }
    private bool _compressAlongDirection = false;
    private double _minimalDistance = 0;
    /// <summary>
    /// Zero by default even though the documented range is (0..1]; it only matters when
    /// CompressAlongDirection is true.
    /// </summary>
    private double _compressionRatio = 0;
    private double _offsetBetweenBranches = 2;
    /// <summary>
    /// In degrees; 0 turns angle breaking off.
    /// </summary>
    private double _breakPointAngle = 45;
    private string _lineAttributeName = "";
    private string _typeAttributeName = "";
    private string _alignmentAttributeName = "";
    private string _lengthAttributeName = "";
    /// <summary>
    /// Null until set; null serializes the same as an empty list.
    /// </summary>
    private string[] _mainlineValues = null;
    private string[] _branchValues = null;
    private string[] _excludedValues = null;
    /// <summary>
    /// Sent as its integer value: 1 for top-to-bottom, 2 for left-to-right. There is no zero
    /// member, so default(TreeDirection) is not a valid direction.
    /// </summary>
    private TreeDirection _direction = TreeDirection.FromLeftToRight;
    /// <summary>
    /// Initialize a new instance of <see cref="RelativeMainlineDiagramLayoutParameters"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RelativeMainlineDiagramLayoutParameters()
      : base("RelativeMainlineDiagramLayout")
    {

    }

    /// <summary>
    /// Gets or sets that shift operation should be done along the direction of the design to cut from unnecessary empty spaces.
    /// </summary>
    public bool CompressAlongDirection
    {
      get { return _compressAlongDirection; }
      set { _compressAlongDirection = value; }
    }

    /// <summary>
    /// When the layout is to be compressed, the compression stops when the total length is reduced to this given value.
    /// </summary>
    public double MinimalDistance
    {
      get { return _minimalDistance; }
      set { _minimalDistance = value; }
    }

    /// <summary>
    /// The space [in point units] to be placed between each distinct arrangement of network segments identified by the line name.
    /// </summary>
    public double OffsetBetweenBranches
    {
      get { return _offsetBetweenBranches; }
      set { _offsetBetweenBranches = value; }
    }

    /// <summary>
    /// An angle value used to break multiple-segment lines.
    /// </summary>
    /// <remarks>
    /// This angle [in degrees] is used when lines are determined to be complex (containing more than 2 points). This allows the line to break at vertices where lines make radical turns.
    /// Setting the angle to zero ignores the angle break and allows complex lines to pass through untouched.
    /// </remarks>
    public double BreakPointAngle
    {
      get { return _breakPointAngle; }
      set { _breakPointAngle = value; }
    }

    /// <summary>
    /// When <see cref="CompressAlongDirection"/> is <b>true</b>, the percentage [in the range (0..1]] the layout is to be scaled.
    /// </summary>
    public double CompressionRatio
    {
      get { return _compressionRatio; }
      set { _compressionRatio = value; }
    }

    /// <summary>
    /// The direction the layout is designed towards.
    /// </summary>
    /// <value>
    /// The default value is from left to right.
    /// </value>
    public TreeDirection Direction
    {
      get { return _direction; }
      set { _direction = value; }
    }

    /// <summary>
    /// The field name used in identifying rows in the network to be rearranged.
    /// </summary>
    public string LineAttributeName
    {
      get { return _lineAttributeName; }
      set { _lineAttributeName = value; }
    }

    /// <summary>
    /// The field name used to determine if network line row is to participate in the design of the diagram.
    /// </summary>
    public string TypeAttributeName
    {
      get { return _typeAttributeName; }
      set { _typeAttributeName = value; }
    }

    /// <summary>
    /// The field name used in diagrams to determine which nodes can vertically align features (usually utility poles).
    /// </summary>
    public string AlignmentAttributeName
    {
      get { return _alignmentAttributeName; }
      set { _alignmentAttributeName = value; }
    }

    /// <summary>
    /// The name of the length attribute.
    /// </summary>
    public string LengthAttributeName
    {
      get { return _lengthAttributeName; }
      set { _lengthAttributeName = value; }
    }

    /// <summary>
    /// A list of line attribute type values designating features to be placed on the mainline.
    /// </summary>
    public string[] MainlineValues
    {
      get { return _mainlineValues; }
      set { _mainlineValues = value; }
    }

    /// <summary>
    /// Joins the values with commas and wraps the whole list in one pair of double quotes, so
    /// {"A","B"} becomes "A,B". A null or empty array gives "" rather than being omitted, and a
    /// value that contains a comma cannot be told apart from two values.
    /// </summary>
    internal string GetPropertyFromVector(string[] vector)
    {
      string values = "";
      if (vector != null)
      {
        for (int i = 0; i < vector.Length; i++)
        {
          if (i > 0)
          {
            values = values + ",";
          }

          values = values + vector[i];
        }
      }

      return "\"" + values + "\"";
    }

    /// <summary>
    /// A list of line attribute type values designating features to be placed on branches.
    /// </summary>
    public string[] BranchValues
    {
      get { return _branchValues; }
      set { _branchValues = value; }
    }

    /// <summary>
    /// A list of line attribute type values designating features to be ignored during the layout rearrangement.
    /// </summary>
    public string[] ExcludedValues
    {
      get { return _excludedValues; }
      set { _excludedValues = value; }
    }

    internal override string GetLayoutParametersBody()
    {
      // Attribute names are wrapped in literal double quotes while numbers and booleans are not. A
      // name that itself contains a double quote is not escaped and will break the quoting.
      string result = ", \"line_attribute\", \"" + _lineAttributeName + "\"" +
                      ", \"mainline_direction\", " + ((int)_direction).ToString(culture) +
                      ", \"offset_between_branches\", " + _offsetBetweenBranches.ToString(culture) +
                      ", \"breakpoint_angle\", " + _breakPointAngle.ToString(culture) +
                      ", \"type_attribute\", \"" + _typeAttributeName + "\"" +
                      ", \"mainline_values\", " + GetPropertyFromVector(_mainlineValues) +
                      ", \"branch_values\", " + GetPropertyFromVector(_branchValues) +
                      ", \"excluded_values\", " + GetPropertyFromVector(_excludedValues) +
                      ", \"is_compressing\", " + _compressAlongDirection.ToString(culture).ToLowerInvariant() +
                      ", \"compression_ratio\", " + _compressionRatio.ToString(culture) +
                      ", \"minimal_distance\", " + _minimalDistance.ToString(culture) +
                      ", \"alignment_attribute\", \"" + _alignmentAttributeName + "\"" +
                      ", \"length_attribute\", \"" + _lengthAttributeName + "\"";
      return result;
    }
  }
}
