using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// A route edit tool in the gallery: its caption, the tool name the gallery's click dispatches on,
    /// its tooltip, its icon's name and whether it can be chosen.
    /// </summary>
    internal class RouteEditToolGalleryItem : GalleryItem
    {
        public RouteEditToolGalleryItem(string text, string toolName, string tooltip, string icon, bool isEnabled)
            : base(text, icon, tooltip)
        {
            ToolName = toolName;
            IsEnabled = isEnabled;
        }

        public string ToolName { get; }

        public bool IsEnabled { get; }
    }
}
