using ArcGIS.Desktop.Drone2Map.Project.Templates;

namespace ArcGIS.Desktop.Drone2Map.Project.Model
{
    /// <summary>
    /// A tile of the new project's product dialog: the product it chooses and its place among the
    /// tiles.
    /// </summary>
    internal class NewProductTypeTileItem : StartPageTileItemBase
    {
        public NewProductTypeTileItem(string title, string description, System.Windows.Controls.Image image,
            Drone2MapProductEnum product, int order, double width, double height)
        {
            Title = title;
            Description = description;
            // The tile shows the picture of the image resource (none when the resource is missing).
            ImageSource = image?.Source;
            Product = product;
            Order = order;
            Width = width;
            Height = height;
        }

        public Drone2MapProductEnum Product { get; }

        /// <summary>
        /// The tiles are shown by this number, lowest first.
        /// </summary>
        public int Order { get; }
    }
}
