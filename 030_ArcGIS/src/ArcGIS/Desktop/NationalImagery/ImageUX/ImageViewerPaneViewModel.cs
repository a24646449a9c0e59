using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NationalImagery.ImageUX
{
    /// <summary>
    /// The image viewer pane (Constants.ImageViewerPaneID), shown by ImageViewerPaneView; it keeps
    /// whether its view is visible.
    /// </summary>
    internal class ImageViewerPaneViewModel : Pane
    {
        private bool _isViewVisible;

        public bool IsViewVisible
        {
            get => _isViewVisible;
            private set => SetProperty(ref _isViewVisible, value, () => IsViewVisible);
        }

        internal void OnVisibilityChanged(bool isVisible)
        {
            IsViewVisible = isVisible;
        }
    }
}
