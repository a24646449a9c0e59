using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
    /// <summary>
    /// An image of the edited control point: the link measured in it, if any, and the engine's
    /// estimate of where the point lies in it, if any.
    /// </summary>
    internal class ImageLinkEntry : PropertyChangedBase
    {
        private ImageLink _imageLink;

        internal ImageLinkEntry(string imagePath, ImageLink imageLink, ImageLink estimate)
        {
            ImagePath = imagePath;
            _imageLink = imageLink;
            Estimate = estimate;
        }

        public string ImagePath { get; }

        public ImageLink Estimate { get; }

        public ImageLink ImageLink
        {
            get => _imageLink;
            set
            {
                SetProperty(ref _imageLink, value, () => ImageLink);
                NotifyPropertyChanged(() => HasImageLink);
            }
        }

        public bool HasImageLink => ImageLink != null;
    }

    /// <summary>
    /// The image links editor of one control point: its images with their links and estimates; an
    /// estimate can be taken as the image's link and a link removed. The editor's map is driven by
    /// the image links controller.
    /// </summary>
    internal class ImageLinksEditorViewModel : ImageViewerMapViewModel
    {
        private readonly IDroneProject _project;
        private readonly ControlPoint _controlPoint;
        private ImageLinkEntry _selectedImageLinkEntry;

        public ImageLinksEditorViewModel(IDroneProject project, ControlPoint controlPoint)
        {
            _project = project;
            _controlPoint = controlPoint;
            Controller = new ImageLinksViewerMappingController();

            var links = project.ImageLinksCollection?.ImagePoints.Where(x => x.ControlId == controlPoint.Id).ToList();
            var estimates = project.EstimateImageLinksCollection.ImagePoints.Where(x => x.ControlId == controlPoint.Id).ToList();
            var paths = (links ?? Enumerable.Empty<ImageLink>()).Concat(estimates).Select(x => x.ImagePath).Distinct(StringComparer.OrdinalIgnoreCase);
            ImageLinkEntries = new ObservableCollection<ImageLinkEntry>(paths.Select(path => new ImageLinkEntry(path,
                links?.FirstOrDefault(x => string.Equals(x.ImagePath, path, StringComparison.OrdinalIgnoreCase)),
                estimates.FirstOrDefault(x => string.Equals(x.ImagePath, path, StringComparison.OrdinalIgnoreCase)))));
        }

        public ObservableCollection<ImageLinkEntry> ImageLinkEntries { get; }

        /// <summary>The view model of the editor's map, handed over by the view.</summary>
        public ImageViewerMapViewModel MapControlVM { get; set; }

        public ImageLinkEntry SelectedImageLinkEntry
        {
            get => _selectedImageLinkEntry;
            set => SetProperty(ref _selectedImageLinkEntry, value, () => SelectedImageLinkEntry);
        }

        /// <summary>
        /// Takes the engine's estimate as the entry's image link (a new link at the estimated
        /// position) and saves the project's links; nothing for an entry with a link or no estimate.
        /// </summary>
        public Task LinkUsingEstimateAsync(ImageLinkEntry entry)
        {
            var estimate = entry?.Estimate;
            if (estimate == null || entry.HasImageLink)
                return Task.CompletedTask;

            var link = new ImageLink
            {
                Id = Guid.NewGuid().ToString(),
                ControlId = _controlPoint.Id,
                ImagePath = estimate.ImagePath,
                X = estimate.X,
                Y = estimate.Y,
                Scale = estimate.Scale,
                Geolocation = estimate.Geolocation
            };
            _project.ImageLinksCollection.Add(link);
            if (_project.SaveImageLinks(ImageLinksType.Linked))
                _project.ImageLinksCollection.ClearDirtyFlag();
            entry.ImageLink = link;
            _controlPoint.UpdateImageLinkCount(ImageLinkEntries.Count(x => x.HasImageLink));
            return Task.CompletedTask;
        }

        /// <summary>Removes the selected entry's image link from the project.</summary>
        public Task RemoveImageLinkAsync()
        {
            var entry = SelectedImageLinkEntry;
            if (entry?.ImageLink == null)
                return Task.CompletedTask;

            _project.RemoveImageLinks(new[] { entry.ImageLink }, ImageLinksType.Linked);
            entry.ImageLink = null;
            _controlPoint.UpdateImageLinkCount(ImageLinkEntries.Count(x => x.HasImageLink));
            return Task.CompletedTask;
        }
    }
}
