using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>The layout of the open panes, which a project keeps with its views.</summary>
  public static partial class FrameworkApplication
  {
    /// <summary>
    /// The open panes as XML, in the order they opened: &lt;Panes&gt; with one &lt;Pane&gt; a pane (its
    /// ID, content, caption, and whether it is the active one).
    /// </summary>
    public static string GetPaneOnlyState()
    {
      var panes = new XElement("Panes");
      if (Panes != null)
      {
        foreach (Pane pane in Panes)
          panes.Add(new XElement("Pane",
            new XAttribute("ID", pane.ID ?? string.Empty),
            new XAttribute("ContentID", pane.ContentID ?? string.Empty),
            new XAttribute("Caption", pane.Caption ?? string.Empty),
            new XAttribute("IsActive", pane.IsActive)));
      }
      return panes.ToString(SaveOptions.DisableFormatting);
    }
  }
}
