/*
 * View model for the raster functions panel that holds the expanded flag the view binds to. After
 * InitializeAsync it also holds a contents provider built around a gallery view model in
 * function-editor mode.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
	/// <summary>
	/// RasterFunctionsPanelView view model
	/// </summary>
	public class RasterFunctionsPanelViewModel : ViewModelBase
	{
		/// <summary>
		/// Stays null until InitializeAsync succeeds; the view learns of the new value only through
		/// the change notification raised after assignment.
		/// </summary>
		private RasterFunctionUIContentsProvider _rFxContentsProvider = null;
		private bool _expanded = false;

		public RasterFunctionsPanelViewModel()
		{
		}

		public RasterFunctionUIContentsProvider RasterFunctionUIContentsProvider
		{
			get
			{
				return _rFxContentsProvider;
			}
		}

		/// <summary>
		/// gets/sets whether the panel is expanded/unexpanded
		/// </summary>
		public bool Expanded
		{
			get { return _expanded; }
			set
			{
				SetProperty(ref _expanded, value, () => Expanded);
			}
		}

		public async Task InitializeAsync()
		{
			try
			{
				// Instantiate the FxGallery view Model
				RasterFunctionsGalleryViewModel rFxGalleryVM = new RasterFunctionsGalleryViewModel(esriRasterFunctionGalleryViewMode.FunctionEditor);
				// The gallery must finish initializing before the provider wraps it.
				await rFxGalleryVM.InitializeAsync();


				_rFxContentsProvider = new RasterFunctionUIContentsProvider(rFxGalleryVM);

				// notify VieModel that some property has changed
				this.NotifyPropertyChanged(nameof(RasterFunctionUIContentsProvider));
			}
			catch(Exception e)
			{
				// Exceptions are only traced and swallowed, so awaiting callers never see the
				// failure and the provider is not replaced.
				Trace.WriteLine("SidePanelInitialize failed: " + e.Message);
			}
		}
	}
}
