using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// The map's explore tool: while it is current, the active view navigates (its viewer pans,
  /// zooms and turns; a click identifies).
  /// </summary>
  public class ExploreTool : Tool
  {
    /// <summary>The tool's id in the configuration.</summary>
    public const string ToolId = "esri_mapping_exploreTool";

    /// <summary>The tool the framework made last.</summary>
    public static ExploreTool Instance { get; protected set; }

    protected string _contextMenu;

    public ExploreTool()
    {
      Instance = this;
    }

    /// <summary>The context menu the tool shows over a view (empty: none).</summary>
    protected virtual string ContextMenu
    {
      get => _contextMenu;
      set => _contextMenu = value;
    }

    /// <summary>Sets the context menu and the toolbar the tool shows over a view.</summary>
    protected void InitContextMenu(string contextMenu, string contextToolbar, object selector)
    {
      _contextMenu = contextMenu;
    }

    /// <summary>Becoming current makes the active view's navigation the explore navigation.</summary>
    protected override Task OnActivateAsync(bool active)
    {
      var view = (FrameworkApplication.Panes?.ActivePane as ViewerPaneViewModel)?.GetActiveView();
      if (active && view?.Navigation is ViewerNavigation navigation)
        navigation.Activate();
      return base.OnActivateAsync(active);
    }
  }
}
