/*
 * Hosts a pane with three tabs for project favorites, system tools and portal tools, each a
 * SubItemBase wrapped in a PanelHeader. The tab list hides the portal tab unless a framework state
 * is active, and the active tab sets the pane title. locate picks a tab for a tool and activates
 * it only when that tab can select the tool.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using static QuaneniaSoftware.Windows.Extensions.ListExtensions;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal class MainPageViewModel : TabPaneBase
  {
    #region Private Fields

    private header[] _tabs;
    private header _activeTab;
    #endregion Private Fields

    #region Public Constructors

    /// <summary>
    /// Evaluated on every binding read. The portal tab is dropped unless the state is active, and
    /// when it is shown it is refreshed on each read.
    /// </summary>
    public IEnumerable<object> Tabs => _tabs.Where(it => { if (it.Item is PortalItems portal) { if (!FrameworkApplication.State.Contains("esri_geoprocessing_ShowPortal")) return false; portal.refresh(); } return true; });
    public object ActiveTab
    {
      get => _activeTab;
      set
      {
        if (SetProperty(ref _activeTab, value as header))
        {
          _activeTab = value as header;
          Title = _activeTab.Item.Title;
          _activeTab.Item.X++;
        }
      }
    }

    public void update_tabs()
    {
      NotifyPropertyChanged("Tabs");
    }

    public MainPageViewModel()
    {
      _tabs = new header[] { new header(new ProjectFavoritesItems()),
                             new header(new SystemItems()),
                             new header(new PortalItems()) };
      // Every tab's busy callback is routed to this pane's SetBusy, so any tab can drive the
      // pane's busy indicator.
      Array.ForEach(_tabs, it => { it.Item._busy = (b) => SetBusy(b); });
    }

    public async Task<bool> locate(ToolInfo tool)
    {
      // The indexes depend on the order in the constructor: 2 is the portal tab and 1 is the
      // system tab.
      header tab = _tabs[SysToolsUtil.isPortal(tool) ? 2 : 1];
      bool found = await (tab.Item as toolItemsBase).select_by(tool);
      if (found)
        ActiveTab = tab;
      return found;
    }
    #endregion Public Constructors

    private class header : PanelHeader
    {
      public header(SubItemBase it)
      {
        Item = it;
        ID = it.GetType().Name;
      }

      public SubItemBase Item { get; private set; }
      public override string Text { get => Item.Title; set { } }
    }
  }
}
