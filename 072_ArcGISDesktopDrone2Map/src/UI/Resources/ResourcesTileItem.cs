/*
 * A start page tile that holds its resource and a command to open the resource's URL; the image is
 * kept only when it is an ImageSource.
 */
using System.Windows.Media;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.UI.Resources
{
    /// <summary>
    /// A start page tile of a learning resource; choosing it opens the resource's page.
    /// </summary>
    internal class ResourcesTileItem : StartPageTileItemBase
    {
        public ResourcesTileItem(string title, string description, object image, StartPageResource resource,
            string automationLabel, string automationId, double width, double height)
        {
            Title = title;
            Description = description;
            ImageSource = image as ImageSource;
            Resource = resource;
            AutomationLabel = automationLabel;
            AutomationId = automationId;
            Width = width;
            Height = height;
            // The command can run only while the resource has a URL that is not blank; a null
            // resource leaves it disabled.
            OpenCommand = new RelayCommand(() => Drone2MapModule.Instance.OpenUrl(Resource?.Url), () => !string.IsNullOrWhiteSpace(Resource?.Url));
        }

        public StartPageResource Resource { get; }

        public RelayCommand OpenCommand { get; }
    }
}
