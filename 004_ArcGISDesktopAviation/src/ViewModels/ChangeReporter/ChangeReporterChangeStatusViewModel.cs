/*
 * Represents one review-status level in the change reporter tree, holding a CR_ChangeStatus and
 * showing it as text. Expanding the node loads its children through the base GetChildren, with the
 * status text as this node's key value. Load errors are only traced, not shown to the user.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Aviation.Models;
using System;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
  internal sealed class ChangeReporterChangeStatusViewModel : ChangeReporterTreeItemViewModel
  {
    private CR_ChangeStatus _changeStatus;

    public CR_ChangeStatus ChangeStatus
    {
      get { return _changeStatus; }
      private set { _changeStatus = value; }
    }
    /// <summary>
    /// Text used both for display and as this level's value in queries; an unmapped status gives an
    /// empty string, which GetQuery then treats as no status constraint.
    /// </summary>
    public string ChangeStatusString
    {
      get
      {
        switch (_changeStatus)
        {
          case CR_ChangeStatus.ToReview:
            return "ToReview";
          case CR_ChangeStatus.Reviewed:
            return "Reviewed";
          case CR_ChangeStatus.Verified:
            return "Verified";
          default:
            return "";
        }
      }
    }

    public ChangeReporterChangeStatusViewModel(CR_ChangeStatus status, IChangeReporterTreeItem parent) : base(parent)
    {
      Type = TreeItemType.Status;
      IsExpandable = true;
      _changeStatus = status;

      this.PropertyChanged += ChangeReporterChangeStatusViewModel_PropertyChanged;
    }

    private void ChangeReporterChangeStatusViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsExpanded")
      {
        // Loads again only when nothing was loaded yet, so collapsing and re-expanding a filled
        // node does not query again.
        if (Children.Count() > 0 && ChildrenRetrieved)
        {
          return;
        }

        GetChildren();
      }
    }

    private async void GetChildren()
    {
      try
      {
        await GetChildren(ChangeStatusString);
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.TraceError("Failed to retrieve children for status {0}: {1}", ChangeStatusString, ex);
      }
    }

    public void SetStatus(CR_ChangeStatus newstatus)
    {
      ChangeStatus = newstatus;
    }
    public override string ToString()
    {
      return ChangeStatusString;
    }
  }
}
