using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NationalImagery.ImageUX;

namespace ArcGIS.Desktop.NationalImagery.ImageUX
{
    /// <summary>
    /// The image viewer pane (Constants.ImageViewerPaneID), shown by ImageViewerPaneView; it keeps
    /// whether its view is visible, and hands its view's contents to the contents pane.
    /// </summary>
    internal class ImageViewerPaneViewModel : Pane, IContentsProvider
    {
        private bool _isViewVisible;
        private ImageViewInternal _imageViewInternal;

        /// <summary>The image view the pane shows.</summary>
        internal ImageViewInternal ImageViewInternal => _imageViewInternal ??= new ImageViewInternal(this);

        public bool ContentsReady => Contents != null;

        public Contents Contents => ImageViewInternal.Contents;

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
