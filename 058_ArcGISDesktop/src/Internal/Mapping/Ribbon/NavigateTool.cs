using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// The navigate tool of a viewer pane: becoming current makes the active view's navigation the
  /// one that moves it (pans and zooms).
  /// </summary>
  public class NavigateTool : ViewerPaneToolBase
  {
    protected override Task OnActivateAsync(bool active)
    {
      var view = (FrameworkApplication.Panes?.ActivePane as ViewerPaneViewModel)?.GetActiveView();
      if (active && view?.Navigation is ViewerNavigation navigation)
        navigation.Activate();
      return base.OnActivateAsync(active);
    }
  }
}
