/*
 * Presents a selectable table-of-contents node with the localized charts label, placed under a map
 * member's node. Until IsInit is set, each expand or collapse publishes a
 * LayerChartNodeExpandedEvent on the UI dispatcher with the parent member's URI, then runs the
 * base expansion; once set, it only updates the expanded flag and raises its change notification.
 */
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using System.Windows;


namespace ArcGIS.Desktop.Charts
{
  public class ChartNodeTOCViewModel : TOCItemViewModel, IDisposable
  {
    public override string[] LabelsForKeySearch { get; } = new string[] { Local.Charts };

    public ChartNodeTOCViewModel(TOCControlViewModel control, ITreeViewRootNode root, TreeViewItemViewModel parent)
      : base(control, root, parent, false)
    {
      // Starting uninitialized sends expansions through the event-publishing path.
      IsInit = false;
      _contextMenuID = "esri_charts_chartNodeTOCMenu";
    }

    public override void Dispose()
    {
      base.Dispose();
    }

    public override bool IsSelectable
    {
      get { return true; }
    }

    internal bool IsInit { get; set; }

    public override async Task ExpandAsync(bool value)
    {
      // Requests for the current state return early, so no duplicate event is published.
      if (value == _isExpanded)
        return;

      if (!IsInit)
      {
        // The parent node's model must be a MapMember for its URI to be read below.
        var mapMember = ((TOCItemViewModel)Parent).Model as MapMember;
        await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
          LayerChartNodeExpandedEvent.Publish(new LayerChartNodeExpandedEventArgs(mapMember.URI, value));
        }));
        await base.ExpandAsync(value);
      }
      else
      {
        _isExpanded = value;
        NotifyPropertyChanged("IsExpanded");
      }
    }

    public string Name
    {
      get { return Local.Charts; }
    }
  }
}
