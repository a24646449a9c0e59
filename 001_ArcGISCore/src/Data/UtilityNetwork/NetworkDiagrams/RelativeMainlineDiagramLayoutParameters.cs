using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.NetworkDiagrams
{
  /// <summary>
  /// Layout options for a mainline tree layout. The values are serialized into a comma-separated
  /// name/value string by GetLayoutParametersBody, so every property ends up as text in that
  /// string.
  /// </summary>
  public sealed class RelativeMainlineDiagramLayoutParameters : DiagramLayoutParameters
  {
    /// <summary>
    /// The numeric values are written as integers into the "mainline_direction" entry, so
    /// renumbering them changes what the layout receives.
    /// </summary>
    public enum TreeDirection
    {
      FromTopToBottom = 1,
      FromLeftToRight = 2
    }

    #region private variables
    private bool _compressAlongDirection;
    private double _minimalDistance;
    private double _compressionRatio;
    private string[] _mainlineValues;
    private string[] _branchValues;
    private string[] _excludedValues;
    /// <summary>
    /// Defaults written out when the caller sets nothing: a branch offset of 2 and a breakpoint
    /// angle of 45.
    /// </summary>
    private double _offsetBetweenBranches = 2;
    private double _breakPointAngle = 45;
    /// <summary>
    /// Attribute names default to empty rather than null, so the body string always holds a pair of
    /// quotes for them.
    /// </summary>
    private string _lineAttributeName = "";
    private string _typeAttributeName = "";
    private string _alignmentAttributeName = "";
    private string _lengthAttributeName = "";
    private TreeDirection _direction = TreeDirection.FromLeftToRight;
    #endregion private variables

    #region constructors
    /// <summary>
    /// Create a new set of parameters for use with a <see cref="NetworkDiagram"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public RelativeMainlineDiagramLayoutParameters()
      : base("RelativeMainlineDiagramLayout")
    {
    }
    #endregion constructors

    #region public methods

    /// <summary>
    /// Performs compression along the tree direction. 
    /// </summary>
    public bool CompressAlongDirection
    {
      get
      {
        return _compressAlongDirection;
      }
      set
      {
        _compressAlongDirection = value;
      }
    }

    /// <summary>
    /// If compressAlongDirection is set to TRUE, the tool will compress connecting lines along the updated 
    /// mainline position and will not increase them beyond this value.
    /// </summary>
    public double MinimalDistance
    {
      get
      {
        return _minimalDistance;
      }
      set
      {
        _minimalDistance = value;
      }
    }

    /// <summary>
    /// Specifies the distance between branches that run parallel to the mainline. 
    /// </summary>
    public double OffsetBetweenBranches
    {
      get
      {
        return _offsetBetweenBranches;
      }
      set
      {
        _offsetBetweenBranches = value;
      }
    }

    /// <summary>
    /// Specifies whether new lines are added at the end of linear features or the angle between the original and the changed route. 
    /// </summary>
    public double BreakPointAngle
    {
      get
      {
        return _breakPointAngle;
      }
      set
      {
        _breakPointAngle = value;
      }
    }

    /// <summary>
    /// If compressAlongDirection is set to TRUE, the tool will compress connecting lines along the updated mainline position to this value. 
    /// </summary>
    public double CompressionRatio
    {
      get
      {
        return _compressionRatio;
      }
      set
      {
        _compressionRatio = value;
      }
    }
 
    /// <summary>
    /// Determines if the tree direction is vertical or horizontal
    /// </summary>
    public TreeDirection Direction
    {
      get
      {
        return _direction;
      }
      set
      {
        _direction = value;
      }
    }

    /// <summary>
    /// Written between double quotes with no escaping, so a name holding a quote character would
    /// break the quoting of the body string.
    /// </summary>
    public string LineAttributeName
    {
      get
      {
        return _lineAttributeName;
      }
      set
      {
        _lineAttributeName = value;
      }
    }

    public string TypeAttributeName
    {
      get
      {
        return _typeAttributeName;
      }
      set
      {
        _typeAttributeName = value;
      }
    }

    public string AlignmentAttributeName
    {
      get
      {
        return _alignmentAttributeName;
      }
      set
      {
        _alignmentAttributeName = value;
      }
    }

    public string LengthAttributeName
    {
      get
      {
        return _lengthAttributeName;
      }
      set
      {
        _lengthAttributeName = value;
      }
    }

    /// <summary>
    /// A null array is written as an empty quoted value, the same as an empty array.
    /// </summary>
    public string[] MainlineValues
    {
      get
      {
        return _mainlineValues;
      }
      set
      {
        _mainlineValues = value;
      }
    }

    /// <summary>
    /// Joins the values with commas and wraps the result in double quotes. For example, {"A","B"}
    /// gives "A,B" and null gives "". Values are not escaped, so a value containing a comma cannot
    /// be told apart from two values.
    /// </summary>
    internal string GetPropertyFromVector(string[] vector)
    {
      string whereClause = "";
      if (vector != null)
      {
        int length = vector.Length;
        for (var count = 0; count < length; count++)
        {
          if (count > 0)
            whereClause += ",";
          whereClause += vector[count];
        }
      }
      return "\"" + whereClause + "\"";
    }

    public string[] BranchValues
    {
      get
      {
        return _branchValues;
      }
      set
      {
        _branchValues = value;
      }
    }
 
    public string[] ExcludedValues
    {
      get
      {
        return _excludedValues;
      }
      set
      {
        _excludedValues = value;
      }
    }
     
    #endregion public methods

    #region  internal members

    /// <summary>
    /// Each entry is written as a quoted key, a comma, then the value, and every entry starts with
    /// a comma so it can be appended after the base part. Numbers and booleans go through the
    /// shared culture so that decimal separators do not vary with the user's locale. The order of
    /// the entries is fixed here.
    /// </summary>
    internal override string GetLayoutParametersBody()
    {
     return ", \"line_attribute\", " + "\"" + _lineAttributeName + "\"" +
      ", \"mainline_direction\", " + "" + ((int)_direction).ToString(culture) + "" +
      ", \"offset_between_branches\", " + "" + _offsetBetweenBranches.ToString(culture) + "" +
      ", \"breakpoint_angle\", " + "" + _breakPointAngle.ToString(culture) + "" +
      ", \"type_attribute\", " + "\"" + _typeAttributeName + "\"" +
      ", \"mainline_values\", " + GetPropertyFromVector(_mainlineValues) +  
      ", \"branch_values\", " + GetPropertyFromVector(_branchValues) +  
      ", \"excluded_values\", " + GetPropertyFromVector(_excludedValues) +  
      ", \"is_compressing\", " + "" + _compressAlongDirection.ToString(culture) + "" +
      ", \"compression_ratio\", " + "" + _compressionRatio.ToString(culture) + "" +
      ", \"minimal_distance\", " + "" + _minimalDistance.ToString(culture) + "" +
      ", \"alignment_attribute\", " + "\"" + _alignmentAttributeName + "\"" +
      ", \"length_attribute\", " + "\"" + _lengthAttributeName + "\"";
    }
    #endregion internal members
  }
}
