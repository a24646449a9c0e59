using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
  /// <summary>
  /// A session of the reviewer results workspace, shown as a child of the results project item
  /// (type "SessionResources"). The results item keeps the list of its sessions and which one is
  /// the default; the session item is removed through it. While the item is selected, the
  /// session-is-default state tells whether it is the default one.
  /// </summary>
  internal sealed class DataReviewerSessionItem : ProjectItem, IProjectItemEdit, IProjectItemSelected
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

    public void SetDefault(bool isDefault) => IsDefault = isDefault;

    /// <summary>Sets the session-is-default state for the item as selected (or not).</summary>
    internal void UpdateState(bool isSelected)
    {
      if (isSelected && IsDefault)
        FrameworkApplication.State.Activate(Constants.esri_datareviewer_SessionIsDefault);
      else
        FrameworkApplication.State.Deactivate(Constants.esri_datareviewer_SessionIsDefault);
    }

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

    void IProjectItemEdit.SetInvalid(bool isInvalid) => IsInvalid = isInvalid;

    void IProjectItemEdit.SetSourceUri(string uri) { }

    void IProjectItemEdit.SetSourceModifiedTime(TimeInstant lastModifiedTime) { }

    #endregion

    void IProjectItemSelected.Selected() => UpdateState(true);

    void IProjectItemSelected.Unselected() => UpdateState(false);
  }
}
