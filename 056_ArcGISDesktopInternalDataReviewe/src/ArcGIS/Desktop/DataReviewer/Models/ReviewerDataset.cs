using System.Collections.Generic;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataReviewer;

namespace ArcGIS.Desktop.DataReviewer.Models
{
  /// <summary>
  /// Represents a dataset containing reviewer information.
  /// </summary>
  /// <remarks>
  /// <para>
  /// A <see cref="ReviewerDataset"/> instance contains all the tables related to validation properties (e.g. rules and error information).
  /// </para>
  /// <para>
  /// <c>ReviewerDataset</c> instances are created using the <see cref="ReviewerWorkspace.OpenReviewerDataset(string)"/> method.<br />
  /// </para>
  /// <para>
  /// A <c>ReviewerDataset</c> instance does not contain the data being validated. The data the validation process visits is represented by <see cref="Datastore"/> instances, one for each source loaded into the session.
  /// </para>
  /// </remarks>
  [System.Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.vendor.example/data-reviewer/migrating-to-attribute-rules/", false, DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.vendor.example/data-reviewer/migrating-to-attribute-rules/")]
  public sealed class ReviewerDataset
  {
    private readonly ArcGIS.Desktop.Internal.DataReviewer.ReviewerWorkspaceManager _manager;
    private readonly string _reviewerDatabasePath;

    /// <summary>
    /// Construction is internal, so callers get instances from the reviewer workspace; both
    /// arguments are checked before any field is set, so a half-built instance is never kept.
    /// </summary>
    internal ReviewerDataset(ArcGIS.Desktop.Internal.DataReviewer.ReviewerWorkspaceManager manager, string geodatabasePath)
    {
      System.ArgumentNullException.ThrowIfNull(manager, "manager");
      // Rejects a null, empty or whitespace-only path up front rather than letting the later
      // session query fail on it.
      ArcGIS.Desktop.Internal.DataReviewer.ExceptionUtil.ThrowIfWhiteSpace(geodatabasePath, "geodatabasePath");

      _manager = manager;
      // Only the path is stored; the database is not opened here, so an invalid path surfaces on
      // the first call that queries it.
      _reviewerDatabasePath = geodatabasePath;
    }

    /// <summary>
    /// Returns all the sessions in the dataset.
    /// </summary>
    /// <returns>The list of sessions in the dataset.</returns>
    [System.Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.vendor.example/data-reviewer/migrating-to-attribute-rules/", false, DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.vendor.example/data-reviewer/migrating-to-attribute-rules/")]
    public IEnumerable<Session> GetSessions()
    {
      // Each call queries the manager again and nothing is cached, so sessions added later show up
      // on the next call. The null second argument is passed as is.
      return _manager.GetSessions(_reviewerDatabasePath, null);
    }
  }
}
