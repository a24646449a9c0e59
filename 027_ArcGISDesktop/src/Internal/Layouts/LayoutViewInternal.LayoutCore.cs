using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts
{
  public partial class LayoutViewInternal
  {
    /// <summary>A link clicked in a drawing alert's detailed message opens as the popups' links do.</summary>
    private static void OnClickHyperlinkInDetailedMessage(object link) => PopupUtilities.OpenLink(link?.ToString());

    /// <summary>Set when the inline edit tool hands back to the auto text tool after a hyperlink is inserted.</summary>
    internal bool IsAutoTextToolActive { get; set; }
  }
}
