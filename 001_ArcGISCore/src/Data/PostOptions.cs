using ArcGIS.Core.Data.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// This class is used to help with synchronizing and reconciling edited data.
  /// </summary>
  public sealed class PostOptions
  {
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Version _targetVersion;

    /// <summary>
    /// Initializes a new instance of the <see cref="PostOptions"/> class.
    /// </summary>
    public PostOptions()
    {
      // Only the synchronization type has a default; the target version stays null with this
      // constructor.
      ServiceSynchronizationType = ServiceSynchronizationType.Synchronous;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PostOptions"/> class using the version specified.
    /// </summary>
    /// <param name="targetVersion">Specifies the target version to be posted to.</param>
    /// <exception cref="ArgumentNullException">If <paramref name="targetVersion"/> is null.</exception>
    public PostOptions(Version targetVersion) : this()
    {
      // A version is required with this overload; use the parameterless one to leave the target
      // unset.
      GeodatabaseUtil.ThrowIfArgumentIsNull(targetVersion, "targetVersion");

      _targetVersion = targetVersion;
    }

    /// <summary>
    /// Optional select set of rows to target to try to post. If null, all rows are targeted in their respective classes and tables. By default, only the rows belonging to the edit operation that is being saved are targeted to post.
    /// </summary>
    /// <value>Indicates which rows have been posted.</value>
    [Obsolete("PartialPostSelections is deprecated at 3.7. Please use PartialPostOptions instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public List<Selection> PartialPostSelections { get; set; }

    /// <summary>
    /// Handle of the EditService to synchronize for attachments in a named version edits. 
    /// </summary>
    /// <value>The servicesynchronization.</value>
    public ServiceSynchronizationType ServiceSynchronizationType { get; set; }

    /// <summary>
    /// Returns the target version to be posted. If this target version is specified and it is a Default version, the Post operation will always succeed and is not a destructive reconcile.
    /// This is conceptually equivalent to a '.post' message to a versioned table except the the name of the geodatabase version is variable.
    /// </summary>
    public Version TargetVersion
    {
      get
      {
        return _targetVersion;
      }
    }
  }
}
