using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
  /// <summary>
  /// The element pane's options plug-in of a part of an element (a legend item, a table frame
  /// field, a grid): it shows the panel of the chosen entry as the element's options plug-in does.
  /// </summary>
  internal class ElementPartOptionsPlugInVM : DockPanePlugInVMBase
  {
    private ElementPanelVMBase _panelVM;

    public ElementPanelVMBase PanelVM
    {
      get => _panelVM;
      private set => SetProperty(ref _panelVM, value, () => PanelVM);
    }

    internal override string Caption => Resources.Options;

    internal override async void OnShow(bool show) => PanelVM = await ElementOptionsPlugInVM.ShowPanelAsync(PanelVM, show, IsStyle);
  }
}
