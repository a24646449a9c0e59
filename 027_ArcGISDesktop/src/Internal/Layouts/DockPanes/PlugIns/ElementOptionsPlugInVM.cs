using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Styles;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
  /// <summary>
  /// The element pane's options plug-in of an element: it shows the panel of the chosen entry's
  /// panel type, one panel an entry, made and kept on the entry when first shown; in style mode
  /// the panel that the active catalog style makes.
  /// </summary>
  internal class ElementOptionsPlugInVM : DockPanePlugInVMBase
  {
    private ElementPanelVMBase _panelVM;

    public ElementPanelVMBase PanelVM
    {
      get => _panelVM;
      private set => SetProperty(ref _panelVM, value, () => PanelVM);
    }

    internal override string Caption => Resources.Options;

    internal override async void OnShow(bool show) => PanelVM = await ShowPanelAsync(PanelVM, show, IsStyle);

    /// <summary>
    /// Lets the shown panel go and, to show, shows the panel of the chosen entry (or of the active
    /// style), which then takes the selection anew; returns the panel shown after.
    /// </summary>
    internal static async Task<ElementPanelVMBase> ShowPanelAsync(ElementPanelVMBase shown, bool show, bool isStyle)
    {
      if (shown != null)
        await shown.OnShowAsync(false);
      if (!show)
        return shown;
      ElementPanelVMBase panel = isStyle ? shown ?? CatalogStyleManager.ActiveStylePlugIn?.CreatePanel() : GetPanel(LayoutsModule.SubElement);
      if (panel != null)
        await panel.OnShowAsync(true);
      return panel;
    }

    private static ElementPanelVMBase GetPanel(SubElement subElement)
    {
      if (subElement?.PanelType == null)
        return null;
      if (subElement.DefaultPanelVM is not ElementPanelVMBase panel)
      {
        panel = Activator.CreateInstance(subElement.PanelType) as ElementPanelVMBase;
        panel?.Create();
        subElement.DefaultPanelVM = panel;
      }
      return panel;
    }
  }
}
