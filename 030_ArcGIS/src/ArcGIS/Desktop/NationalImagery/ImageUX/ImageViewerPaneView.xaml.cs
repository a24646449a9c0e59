/*
 * Builds an image viewer pane view, gives each instance a sequential id, initializes the embedded
 * viewer control on first load, and forwards visibility changes to its view model.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.NationalImagery.ImageUX
{
    /// <summary>
    /// Interaction logic for ImageViewerPaneView.xaml
    /// </summary>
    internal partial class ImageViewerPaneView : ArcGIS.Desktop.Internal.Mapping.ViewerPaneView
    {
        /// <summary>
        /// Shared by all instances; the first view gets 0, the next 1.
        /// </summary>
        private static int _nextID;

        public ImageViewerPaneView()
        {
            _id = _nextID++;

            InitializeComponent();
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing here limits Initialize to the first Loaded, even if the view reloads.
            this.Loaded -= OnLoaded;
            ImageViewerControl.Initialize();
        }

        private DelayedInvoker _delayedRefresh = new DelayedInvoker(200);

        private void ScrollBar_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        private void ScrollBar_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var viewModel = this.DataContext as ImageViewerPaneViewModel;
        }

        void ViewerPaneView_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var dataContext = this.DataContext as ImageViewerPaneViewModel;
            // Skipped when the data context is unset or another type.
            dataContext?.OnVisibilityChanged(this.IsVisible);
        }
    }
}
