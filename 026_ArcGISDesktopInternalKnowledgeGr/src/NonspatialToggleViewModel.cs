using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Views;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Search;
using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Ribbon toggle that shows or hides non-spatial items on the current link chart.
  /// </summary>
  internal class NonspatialToggleViewModel : CustomControl
  {
    NonspatialToggleViewModel()
    {
      // Both events re-read IsChecked, so the toggle follows a change of active view and a change
      // of the setting made elsewhere.
      ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
      LinkChartValueUpdatedEvent.Subscribe(OnLinkChartValueUpdated);
    }

    private void OnLinkChartValueUpdated(LinkChartValueUpdatedEventArgs obj)
    {
      // Only the ShowNonspatial property matters; other link chart value updates are ignored.
      if (obj.LinkChartValueUpdated is LinkChartValueUpdated.NonspatialDataDisplay)
      {
        NotifyPropertyChanged(nameof(IsChecked));
      }
    }

    private void OnActiveMapViewChanged(ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEventArgs obj)
    {
      NotifyPropertyChanged(nameof(IsChecked));
    }

    public bool IsChecked
    {
      // Reads false when no module is loaded or no link chart is current.
      get => KnowledgeGraphModule.Current?.GetShowNonspatialForCurrentLinkChart() ?? false;
      set
      {
        SetIsChecked(value);
      }
    }

    /// <summary>
    /// Because KnowledgeGraphModule.Current is async, when you call with no await, there seems to be a slight delay
    /// in updating the UI. If you update UI synchronously, then when this method finishes
    /// executing it looks like the UI updates as we want it to.
    /// </summary>
    internal async void SetIsChecked(bool isChecked)
    {
      // When Current is null this awaits a null task and throws inside async void, where the
      // caller cannot catch it.
      await (KnowledgeGraphModule.Current?.SetShowNonspatialForCurrentLinkChart(isChecked));
    }
  }
}
