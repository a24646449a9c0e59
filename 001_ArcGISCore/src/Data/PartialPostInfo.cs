using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// This class is used to help with synchronizing and reconciling partially edited data.
  /// </summary>
  public sealed class PartialPostOptions
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PartialPostOptions"/> class.
    /// </summary>
    public PartialPostOptions()
    {
      // Defaults are synchronous service synchronization and row-level conflict detection.
      ServiceSynchronizationType = ServiceSynchronizationType.Synchronous;
      ConflictDetectionType = ConflictDetectionType.ByRow;
    }

    /// <summary>
    /// Optional selections of rows to target to try to post. If null, all rows are targeted in their respective classes and tables. By default, only the rows belonging to the edit operation that is being saved are targeted to post.
    /// </summary>
    /// <value>Selections specifying partial edits to post.</value>
    public IReadOnlyList<Selection> Selections { get; set; }

    /// <summary>
    /// Handle of the EditService to synchronize for attachments in a named version edits. 
    /// </summary>
    /// <value>The servicesynchronization.</value>
    public ServiceSynchronizationType ServiceSynchronizationType { get; set; }

    /// <summary>
    /// Gets or sets the method used to determine if there are conflicting edits between the two versions that are being reconciled. The default is <see cref="ArcGIS.Core.Data.ConflictDetectionType.ByRow"/>.
    /// </summary>
    /// <value>
    /// How conflict detection is done when reconciling.
    /// </value>
    public ConflictDetectionType ConflictDetectionType { get; set; }
  }

  ///<summary>
  ///Indicates if the edits were posted to the server instance or not.
  ///</summary> 
  public sealed class PartialPostResult
  {
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal PartialPostResult(bool hasConflicts)
    {
      // The result is only built internally and holds one immutable flag.
      HasConflicts = hasConflicts;
    }

    /// <summary>
    /// Indicates if conflicts arose or not.
    /// </summary>
    public bool HasConflicts { get; }
  }
}
