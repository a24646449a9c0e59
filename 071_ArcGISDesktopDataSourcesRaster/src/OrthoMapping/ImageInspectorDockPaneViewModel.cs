/*
 * Hosts an image inspector view model inside a dockable pane and keeps its activation in step with
 * the pane. Activate shows the pane when asked, deactivates whatever inspector is held, stores the
 * given one and activates it. Hiding the pane deactivates the held inspector.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal class ImageInspectorDockPaneViewModel : DockPane
    {
        private ImageInspectorViewModel _imgInspectorVM;
        public ImageInspectorDockPaneViewModel()
        {
        }

        /// <summary>
        /// The activate flag only decides whether the pane itself is shown; the given inspector is
        /// stored and activated either way. Passing null deactivates and clears the current one,
        /// and passing the same inspector again deactivates and then reactivates it.
        /// </summary>
        public void Activate(ImageInspectorViewModel imgInspectorVM, bool activate)
        {
            if ((imgInspectorVM != null) && activate)
            {
                Activate();
            }

            if (ImageInspectorVM != null)
            {
                ImageInspectorVM.Deactivate();
            }

            if (ImageInspectorVM != imgInspectorVM)
            {
                ImageInspectorVM = imgInspectorVM;
            }

            if (ImageInspectorVM != null)
            {
                ImageInspectorVM.Activate();
            }
        }

        protected override Task InitializeAsync()
        {
            return base.InitializeAsync();
        }

        protected override Task UninitializeAsync()
        {
            return base.UninitializeAsync();
        }

        protected override void OnHidden()
        {
            // The inspector stays stored after hiding, so the next Activate call deactivates it
            // once more before any swap.
            ImageInspectorVM?.Deactivate();
            base.OnHidden();
        }

        public ImageInspectorViewModel ImageInspectorVM
        {
            get { return _imgInspectorVM; }
            // SetProperty raises the change notification so bound views see the new inspector;
            // being private, only Activate can replace it.
            private set { SetProperty(ref _imgInspectorVM, value, () => ImageInspectorVM); }
        }
    }
}
