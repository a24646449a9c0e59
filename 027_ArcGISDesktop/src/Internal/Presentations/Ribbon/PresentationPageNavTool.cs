using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
  /// <summary>
  /// The presentation pane's page navigation tool (esri_presentations_pageNavigaionTool): the layout
  /// select tool over the active page's elements. The pane activates the last one made when it goes back
  /// to page navigation, as it does the explore tool for a map page.
  /// </summary>
  internal class PresentationPageNavTool : LayoutSelectTool
  {
    /// <summary>The most recently made tool; each new tool replaces it.</summary>
    public static PresentationPageNavTool Instance { get; protected set; }

    public PresentationPageNavTool()
    {
      Instance = this;
    }

    public Task ActivateAsync(bool active)
    {
      return OnActivateAsync(active);
    }
  }
}
