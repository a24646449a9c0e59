using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  /// <summary>
  /// The element pane: a tab for each entry of the selection's tree (the element and its parts),
  /// the plug-in of the chosen entry (its options panel, symbol or text symbol) and the menu that
  /// the shown part panel offers. While shown it follows the selected elements of the active
  /// element view (a layout or map view). The entries name their plug-in among the four the pane
  /// holds.
  /// </summary>
  internal partial class ElementDockPaneVM : DockPane
  {
    internal static ElementOptionsPlugInVM ElementOptionsPlugInVM { get; } = new ElementOptionsPlugInVM();

    internal static ElementPartOptionsPlugInVM SubElementOptionsPlugInVM { get; } = new ElementPartOptionsPlugInVM();

    internal static StylePlugInVM StylePlugInVM { get; } = new StylePlugInVM();

    internal static TextSymbolPlugInVM TextSymbolPlugInVM { get; } = new TextSymbolPlugInVM();

    internal static ElementDockPaneVM GetElementDockPane() => FrameworkApplication.DockPaneManager.Find(Constants.ElementDockPane) as ElementDockPaneVM;

    /// <summary>A tab of the pane: one entry of the selection's tree.</summary>
    internal class MainTab
    {
      internal MainTab(SubElement subElement) => SubElement = subElement;

      internal SubElement SubElement { get; }

      public string TabText => SubElement.Caption;
    }

    private MainTab _selectedMainTab;
    private DockPanePlugInVMBase _shownPlugIn;
    private ContextMenu _elementContextMenu;

    public ObservableCollection<MainTab> MainTabs { get; } = new ObservableCollection<MainTab>();

    /// <summary>The tabs' panel items, one a tab in the tabs' order; an options panel hides those it does not offer (IsVisible).</summary>
    public ObservableCollection<object> Tabs { get; } = new ObservableCollection<object>();

    /// <summary>The chosen tab; its entry is the layouts module's current one and its plug-in is shown.</summary>
    public MainTab SelectedMainTab
    {
      get => _selectedMainTab;
      set
      {
        if (!SetProperty(ref _selectedMainTab, value, () => SelectedMainTab))
          return;
        LayoutsModule.SubElement = value?.SubElement;
        ShowPlugIn();
      }
    }

    /// <summary>The plug-in of the chosen entry.</summary>
    public DockPanePlugInVMBase PlugInVM => _selectedMainTab?.SubElement?.PlugInVM;

    /// <summary>The menu of the shown part panel, or null.</summary>
    public ContextMenu ElementContextMenu
    {
      get => _elementContextMenu;
      private set => SetProperty(ref _elementContextMenu, value, () => ElementContextMenu);
    }

    internal void ShowElementContextMenu(ContextMenu menu) => ElementContextMenu = menu;

    internal void HideElementContextMenu() => ElementContextMenu = null;

    /// <summary>
    /// Reads the selection of the active element view again. The tabs are made anew when the
    /// selection's entries change (or with force); the chosen tab keeps the part it had where the
    /// new entries have it, else the first is chosen. The shown plug-in reads the selection again.
    /// </summary>
    internal void Refresh(bool force)
    {
      IElementContainer container = LayoutsModule.ActiveElementView?.ElementContainer;
      string[] names = (container as IElementContainerInternal)?.SelectedElementNames ?? new string[0];
      Element[] elements = names.Select(n => container.FindElement(n) as Element).Where(e => e != null).ToArray();
      var subElements = elements.Length > 0 ? Element.GetSelectedSubElements(container, elements) : null;
      string part = _selectedMainTab?.SubElement?.Part;
      if (force || !ReferenceEquals(subElements, LayoutsModule.SubElements))
      {
        LayoutsModule.SubElements = subElements;
        MainTabs.Clear();
        foreach (SubElement subElement in subElements ?? Enumerable.Empty<SubElement>())
          MainTabs.Add(new MainTab(subElement));
        Tabs.Clear();
        foreach (MainTab tab in MainTabs)
          Tabs.Add(new ElementTabPanelItem(tab.SubElement, tab.SubElement.PlugInVM));
        _selectedMainTab = MainTabs.FirstOrDefault(t => t.SubElement.Part == part) ?? MainTabs.FirstOrDefault();
        LayoutsModule.SubElement = _selectedMainTab?.SubElement;
        NotifyPropertyChanged(() => SelectedMainTab);
      }
      ShowPlugIn();
    }

    /// <summary>Hides the plug-in shown before when another is chosen, and shows the chosen one (again) while the pane is visible.</summary>
    private void ShowPlugIn()
    {
      DockPanePlugInVMBase plugIn = IsVisible ? PlugInVM : null;
      if (_shownPlugIn != null && _shownPlugIn != plugIn)
        _shownPlugIn.OnShow(false);
      _shownPlugIn = plugIn;
      plugIn?.OnShow(true);
      NotifyPropertyChanged(() => PlugInVM);
    }

    protected override void OnShow(bool isVisible)
    {
      if (isVisible)
      {
        ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
        Refresh(true);
      }
      else
      {
        ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
        ShowPlugIn();
      }
    }

    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args) => Refresh(false);
  }
}
