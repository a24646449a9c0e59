namespace ArcGIS.Core.Data
{
  /// <summary>
  /// How a version is reconciled with its target: which version, how conflicts are found and
  /// resolved, and whether a service does it asynchronously.
  /// </summary>
  public sealed class ReconcileOptions
  {
    public ReconcileOptions(Version targetVersion = null)
    {
      TargetVersion = targetVersion;
    }

    /// <summary>The version reconciled against; null for the default version.</summary>
    public Version TargetVersion { get; set; }

    /// <summary>Whether conflicts abort the reconcile or are resolved.</summary>
    public ConflictResolutionMethod ConflictResolutionMethod { get; set; }

    /// <summary>Which side wins a resolved conflict.</summary>
    public ConflictResolutionType ConflictResolutionType { get; set; }

    /// <summary>Whether conflicts are found by row or by column.</summary>
    public ConflictDetectionType ConflictDetectionType { get; set; }

    /// <summary>Whether a service reconciles synchronously or asynchronously.</summary>
    public ServiceSynchronizationType ServiceSynchronizationType { get; set; }
  }

  /// <summary>The result of a reconcile.</summary>
  public sealed class ReconcileResult
  {
    internal ReconcileResult(bool hasConflicts)
    {
      HasConflicts = hasConflicts;
    }

    /// <summary>Whether the reconcile found conflicts.</summary>
    public bool HasConflicts { get; }
  }
}
