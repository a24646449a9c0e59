using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
  /// <summary>
  /// A session of the reviewer results workspace, shown as a child of the results project item
  /// (type "SessionResources"). The results item keeps the list of its sessions and which one is
  /// the default; the session item tells that list when it is made default or removed.
  /// </summary>
  internal sealed class DataReviewerSessionItem : ProjectItem, IProjectItemEdit
  {
    private ReviewerResultsProjectItem _resultsItem;

    internal DataReviewerSessionItem(ItemInfoValue iiv)
      : base(iiv)
    {
    }

    internal Session Session { get; private set; }

    /// <summary>The results workspace that holds the session (the results item's path).</summary>
    internal string SessionWorkspace => _resultsItem?.DataPath;

    internal void Init(Session session, ReviewerResultsProjectItem resultsItem, bool isInvalid)
    {
      Session = session;
      _resultsItem = resultsItem;
      IsInvalid = isInvalid;
      IsDefault = resultsItem?.DefaultSession is Session defaultSession && defaultSession.Equals(session);
    }

    /// <summary>Shows the item as the default session or not.</summary>
    internal void UpdateState(bool isDefault) => IsDefault = isDefault;

    internal Task<bool> RemoveFromProjectAsync() =>
      _resultsItem?.RemoveSessionItemAsync(this) ?? Task.FromResult(false);

    internal void OnRemovedFromProject()
    {
      _resultsItem = null;
      IsDefault = false;
    }

    #region IProjectItemEdit

    void IProjectItemEdit.SetName(string newName) { }

    void IProjectItemEdit.SetPath(string path) { }

    void IProjectItemEdit.SetType(string type) { }

    void IProjectItemEdit.SetDefault(bool isDefault) => UpdateState(isDefault);

    void IProjectItemEdit.SetInvalid(bool isInvalid) => IsInvalid = isInvalid;

    void IProjectItemEdit.SetSourceUri(string uri) { }

    void IProjectItemEdit.SetSourceModifiedTime(TimeInstant lastModifiedTime) { }

    #endregion
  }
}
