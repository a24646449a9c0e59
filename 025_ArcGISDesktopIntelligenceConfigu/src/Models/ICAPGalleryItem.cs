using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    /// <summary>
    /// A geoprocessing tool in one of this part's tool galleries: its caption, the tool's path
    /// ("toolbox.ToolName"), its image path, its description and the gallery group it stands in.
    /// </summary>
    internal class ICAPGalleryItem : GalleryItem
    {
        public ICAPGalleryItem(string text, string toolPath, string imagePath, string tooltip, string group)
            : base(text, imagePath, tooltip, group)
        {
            ToolPath = toolPath;
        }

        public string ToolPath { get; }
    }
}
