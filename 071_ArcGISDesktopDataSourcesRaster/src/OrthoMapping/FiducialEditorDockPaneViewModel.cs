/*
 * Hosts one fiducial-editor view model at a time in a dock pane and passes the pane's lifecycle on
 * to it. ActivateAsync swaps the current view model: it deactivates the old one, then hands the
 * stored map controls to the new one and activates it. Map controls arrive through
 * SetViewerControl and reach only a view model set after that call. OnShow copies visibility into
 * IsHidden and forwards it to the current view model.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Controls;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal class FiducialEditorDockPaneViewModel : DockPane
    {
        /// <summary>
        /// A one-shot hook. It is awaited after the base initialization and then cleared, so each
        /// assignment runs at most once.
        /// </summary>
        internal static Func<Task> OnInitializedCallback;

        public bool IsHidden { get; private set; } = true;

        private MapControl _viewerControl;

        private MapControl[] _viewerControls;

        public FiducialEditorDockPaneViewModel()
        {

        }

        public bool HasValidVM { get; private set; } = false;

        /// <summary>
        /// View model for the view containing the map controls.
        /// Also used for showing and hiding the dock pane.
        /// </summary>
        public FiducialEditorViewModel FiducialEditorVM { get; private set; } = null;

        public async Task ActivateAsync(FiducialEditorViewModel vm, bool activate)
        {
            // Activation comes before the identity check, so passing the current view model again
            // still activates the pane.
            if (vm is not null && activate)
                Activate();

            if (FiducialEditorVM == vm)
            {
                return;
            }

            // The old view model is deactivated before it is replaced, so the two are never active
            // together.
            if (FiducialEditorVM != null)
            {
                await FiducialEditorVM.DeactivateAsync();
            }

            FiducialEditorVM = vm;

            HasValidVM = FiducialEditorVM != null;

            this.NotifyPropertyChanged(nameof(HasValidVM));
            this.NotifyPropertyChanged(nameof(FiducialEditorVM));

            if (FiducialEditorVM is not null)
            {
                FiducialEditorVM.SetViewerControl(_viewerControl, _viewerControls);

                await FiducialEditorVM.ActivateAsync();
            }
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            if (OnInitializedCallback != null)
                await OnInitializedCallback();

            OnInitializedCallback = null;
        }

        protected override Task UninitializeAsync()
        {
            return base.UninitializeAsync();
        }

        protected override async void OnShow(bool isVisible)
        {
            // Only a visible show clears IsHidden; OnHidden sets it back to true.
            IsHidden = !isVisible;

            base.OnShow(isVisible);

            if (FiducialEditorVM is not null)
            {
                await FiducialEditorVM.OnShowAsync(isVisible);
            }
        }

        protected override void OnActivate(bool isActive)
        {
            base.OnActivate(isActive);
        }

        protected override void OnHidden()
        {
            IsHidden = true;
            base.OnHidden();
        }

        public void SetViewerControl(MapControl viewer, MapControl[] viewers)
        {
            this._viewerControl = viewer;
            this._viewerControls = viewers;
        }
    }
}
