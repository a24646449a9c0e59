/*
 * Holds the settings for reconciling a version against a target version: conflict detection and
 * resolution, whether to post, and selections for a partial post. The target-version constructor
 * chains to the parameterless one for defaults, then stores the target.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
   public sealed class ReconcileDescription
  {
    [EditorBrowsable(EditorBrowsableState.Never)] 
    private Version _targetVersion;
    public ReconcileDescription()
    {
      ConflictDetectionType = ConflictDetectionType.ByRow;
      ConflictResolutionType = ConflictResolutionType.FavorEditVersion;
      ConflictResolutionMethod = ConflictResolutionMethod.Continue;
    }

    public ReconcileDescription(Version targetVersion)
      : this()
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(targetVersion, nameof (targetVersion));
      _targetVersion = targetVersion;
    }

    public ConflictDetectionType ConflictDetectionType { get; set; }

    public ConflictResolutionType ConflictResolutionType { get; set; }

    public ConflictResolutionMethod ConflictResolutionMethod { get; set; }

    public bool WithPost { get; set; }

    /// <summary>
    /// Read-only; stays null after the parameterless constructor, since only the other constructor
    /// assigns the field.
    /// </summary>
    public Version TargetVersion
    {
      get
      {
        return _targetVersion;
      }
    }

    public List<Selection> PartialPostSelections { get; set; }
  }
}
