namespace ArcGIS.Core.Data.Analyst3D
{
  /// <summary>
  /// A surface constraint of a LAS dataset: a feature class whose features shape the surface (its
  /// lines, areas or points, their height and tag fields and how they apply).
  /// </summary>
  public sealed class SurfaceConstraint
  {
    internal SurfaceConstraint(string dataSourceName, string workspacePath, string uid, string heightField,
                               string tagField, int surfaceType)
    {
      DataSourceName = dataSourceName;
      WorkspacePath = workspacePath;
      UID = uid;
      HeightField = heightField;
      TagField = tagField;
      SurfaceType = surfaceType;
    }

    /// <summary>Gets the name of the feature class.</summary>
    public string DataSourceName { get; }

    /// <summary>Gets the path of the workspace of the feature class.</summary>
    public string WorkspacePath { get; }

    /// <summary>Gets the unique identifier of the constraint.</summary>
    public string UID { get; }

    /// <summary>Gets the field that holds the heights; empty when the shapes' Z values are used.</summary>
    public string HeightField { get; }

    /// <summary>Gets the field that holds the tags.</summary>
    public string TagField { get; }

    /// <summary>Gets how the features apply to the surface (the native surface type code).</summary>
    public int SurfaceType { get; }
  }
}
