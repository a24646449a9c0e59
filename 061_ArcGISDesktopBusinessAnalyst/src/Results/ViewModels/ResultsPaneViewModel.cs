using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Results.Common;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels
{
  /// <summary>
  /// The results pane: the first of its components that supports the selected layer gives the
  /// caption and the tabs (charts, tables) that the pane shows for that layer.
  /// </summary>
  public class ResultsPaneViewModel : DockPane
  {
    public const string DockPaneID = "esri_businessAnalyst_ResultsPaneViewModel";

    private ResultsPaneComponent _activeComponent;
    private ResultsPaneCaptionViewModel _activeTab;

    public static ResultsPaneViewModel Instance => FrameworkApplication.DockPaneManager.Find(DockPaneID) as ResultsPaneViewModel;

    /// <summary>
    /// The components that can show a layer's results, asked in order.
    /// </summary>
    public IList<ResultsPaneComponent> Components { get; } = new List<ResultsPaneComponent>();

    public ObservableCollection<ResultsPaneCaptionViewModel> Tabs { get; } = new ObservableCollection<ResultsPaneCaptionViewModel>();

    public ResultsPaneCaptionViewModel ActiveTab
    {
      get => _activeTab;
      set => SetProperty(ref _activeTab, value);
    }

    public Layer Layer { get; private set; }

    public bool IsLayerValid => _activeComponent?.IsLayerValid == true;

    public string ErrorMessage => _activeComponent?.ErrorMessage;

    /// <summary>
    /// Shows the results pane of the layer selected in the contents, focusing it when asked.
    /// </summary>
    public static void ViewResultsPane(bool focus)
    {
      ResultsPaneViewModel pane = Instance;
      if (pane == null)
        return;
      pane.Activate(focus);
      _ = pane.UpdateAsync(MapView.Active?.GetSelectedLayers().FirstOrDefault());
    }

    /// <summary>
    /// Reloads the tabs of the layer that the visible pane shows, keeping the active tab's place.
    /// </summary>
    public static Task UpdateResultsPaneActivewTabAsync()
    {
      ResultsPaneViewModel pane = Instance;
      if (pane == null || !pane.IsVisible || pane.Layer == null)
        return Task.CompletedTask;
      return pane.UpdateAsync(pane.Layer, pane.Tabs.IndexOf(pane.ActiveTab));
    }

    public async Task UpdateAsync(Layer layer, int tabIndex = -1)
    {
      foreach (ResultsPaneComponent component in Components)
      {
        (bool isSupportedLayer, Layer supportedLayer) = await component.IsSupportedLayerAsync(layer);
        if (!isSupportedLayer)
          continue;
        _activeComponent = component;
        Layer = supportedLayer;
        Caption = component.GetCaption(supportedLayer);
        SetTabs(await component.GetResultPaneTabsAsync(supportedLayer));
        ActiveTab = Tabs.ElementAtOrDefault(tabIndex >= 0 ? tabIndex : component.StartTabIndex) ?? Tabs.FirstOrDefault();
        OnIsLayerValidChanged();
        return;
      }
      _activeComponent = null;
      Layer = null;
      SetTabs(Enumerable.Empty<ResultsPaneCaptionViewModel>());
      ActiveTab = null;
      OnIsLayerValidChanged();
    }

    /// <summary>
    /// Called by the active component when its layer becomes valid or invalid.
    /// </summary>
    public void OnIsLayerValidChanged()
    {
      NotifyPropertyChanged(nameof(IsLayerValid));
      NotifyPropertyChanged(nameof(ErrorMessage));
    }

    private void SetTabs(IEnumerable<ResultsPaneCaptionViewModel> tabs)
    {
      Tabs.Clear();
      foreach (ResultsPaneCaptionViewModel tab in tabs ?? Enumerable.Empty<ResultsPaneCaptionViewModel>())
        Tabs.Add(tab);
    }
  }
}
