/*
 * Builds a raster function gallery view model, wraps it in a UI contents provider and exposes that
 * provider through a bindable property. Initialization opens the gallery in function editor mode
 * when an editor is active, then raises change notification for bindings. Uninitialization hides
 * the pane and disposes the provider only once. Help requests use the active contents provider's
 * help ID, else a fixed topic.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
	internal class RasterProcessDockPaneViewModel : DockPane
	{
		private bool _disposedFlag;
		private bool _activated;
		private RasterFunctionUIContentsProvider _rFxUIContentsProvider = null;

		internal RasterProcessDockPaneViewModel()
		{ }

		~RasterProcessDockPaneViewModel()
		{ }

		protected override async Task InitializeAsync()
		{
			try
			{
				await base.InitializeAsync();

				// Dock pane mode is the default; it changes only when the manager reports an
				// active editor.
				var viewMode = esriRasterFunctionGalleryViewMode.DockPane;
				//if an editor is active, go to function editor mode
				var editor = DataSourcesRasterModule.RasterFunctionEditorManager.GetActiveEditor();
				if (editor != null)
					viewMode = esriRasterFunctionGalleryViewMode.FunctionEditor;

				// When you first create the viewmodel all of the data for 
				// it will be set to default values. We need to refresh it
				RasterFunctionsGalleryViewModel rFxGalleryViewModel = new RasterFunctionsGalleryViewModel(viewMode);
				_rFxUIContentsProvider = new RasterFunctionUIContentsProvider(rFxGalleryViewModel);
				await _rFxUIContentsProvider.InitializeAsync();

				// The field was assigned directly instead of through the property setter, so
				// bindings are notified explicitly here.
				NotifyPropertyChanged(() => RasterFunctionUIContentsProvider);
			}
			catch (Exception ex)
			{
				// Failures are only traced, which leaves the provider null or partly initialized.
				Trace.WriteLine(ex.Message);
			}
		}

		protected override Task UninitializeAsync()
		{
			// Makes every call after the first a no-op.
			if (_disposedFlag)
				return Task.FromResult(0);

			this.IsVisible = false;

			((IDisposable)_rFxUIContentsProvider)?.Dispose();

			_disposedFlag = true;

			return base.UninitializeAsync();
		}

		protected override void OnActivate(bool active)
		{
			_activated = active;
			base.OnActivate(_activated);
		}

		protected override void OnHelpRequested()
		{
			// Yields null when there is no provider or no active contents, which falls through to
			// the fixed topic.
			string helpContextID = _rFxUIContentsProvider?.ActiveContentsProvider?.HelpContextID;
			if (!string.IsNullOrWhiteSpace(helpContextID))
				FrameworkApplication.ShowHelpTopic(helpContextID);
			else
				FrameworkApplication.ShowHelpTopic("120001065");
		}

		public RasterFunctionUIContentsProvider RasterFunctionUIContentsProvider
		{
			get { return _rFxUIContentsProvider; }
			set
			{
				SetProperty(ref _rFxUIContentsProvider, value, () => RasterFunctionUIContentsProvider);
			}
		}
	}
}
