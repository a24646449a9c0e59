/*
 * Backs the EMF export options panel, holding the output-as-image and character-marker conversion
 * settings. Refresh reloads these from a saved EMFFormat for the map or layout pane. Turning on
 * output as image clears the conversion option, and both setters mark the settings modified.
 */
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Export;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
	internal class EMFExportPlugInVM : ExportDockPanePlugInVMBase
	{
		#region Private
		private bool _outputAsImage;
		private bool _convertCharacterMarkerSymbolsToPolygon;
		#endregion

		protected override bool IsVectorFormat => true;

		public EMFExportPlugInVM()
		{
			ConvertCharacterMarkerSymbolsToPolygon = false;
		}

		internal override string Caption => Resources.TextSymbolProperties;

		internal override void OnShow(bool show)
		{
		}

		/// <summary>
		/// When initializing with settings, exportSettings must be an EMFFormat; otherwise the
		/// as-casts give null and the reads throw.
		/// </summary>
		internal override void Refresh(ExportPane exportPane, bool initialize, ExportFormat exportSettings)
		{
			_activePane = exportPane;
			_initialized = false;
			if (exportPane == ExportPane.Map)
			{
				NotifyPropertyChanged("LockAspectRatio");
				NotifyPropertyChanged("AspectRatioEnabled");
				NotifyPropertyChanged("Width");
				NotifyPropertyChanged("Height");

				if (initialize && exportSettings != null)
				{
					RasterResampleRatio = (int) (exportSettings as EMFFormat).ImageQuality;
					// OutputAsImage is applied before the conversion flag, so the saved conversion
					// value is what remains even when DoFullRasterization is true.
					OutputAsImage = (exportSettings as EMFFormat).DoFullRasterization;
					ConvertCharacterMarkerSymbolsToPolygon =
						(exportSettings as EMFFormat).DoConvertCharacterMarkerSymbolsToPolygon;
					NotifyPropertyChanged("OutputAsImage");
				}

				NotifyPropertyChanged("Resolution");
				NotifyPropertyChanged("CanPreview");
			}
			else if (exportPane == ExportPane.Layout)
			{
				if (initialize)
				{
					if (exportSettings != null)
					{
						Resolution = exportSettings.Resolution;
						RasterResampleRatio = (int) (exportSettings as EMFFormat).ImageQuality;
						OutputAsImage = (exportSettings as EMFFormat).DoFullRasterization;
						ConvertCharacterMarkerSymbolsToPolygon =
							(exportSettings as EMFFormat).DoConvertCharacterMarkerSymbolsToPolygon;
						NotifyPropertyChanged("OutputAsImage");
					}
					else
						Resolution = 300;
				}
				else
				{
					// Without initializing, the layout pane restores its stored layout resolution.
					Resolution = _layoutResolution;
				}

				NotifyPropertyChanged("Resolution");
			}

			// Raised for both panes so bound controls reread their values after the copy.
			NotifyPropertyChanged("RasterResampleRatio");
			NotifyPropertyChanged("RasterResampleRatioDPI");
			NotifyPropertyChanged("ExportLayout");
			NotifyPropertyChanged("ExportMap");
			NotifyPropertyChanged("ResolutionTooltip");
			_initialized = true;
		}

		internal override bool IsFocused
		{
			get => base.IsFocused;
			set => base.IsFocused = value;
		}

		public bool ExportLayout => _activePane == ExportPane.Layout;

		public bool OutputAsImage
		{
			get => _outputAsImage;
			set
			{
				_outputAsImage = value;
				// Only turning the option on forces conversion off; turning it off leaves
				// conversion as it was.
				if (_outputAsImage)
				{
					ConvertCharacterMarkerSymbolsToPolygon = false;
				}
				IsModified = true;
			}
		}

		/// <summary>
		/// Inserts the EMF format description into the shared output-as-image tooltip text.
		/// </summary>
		public string OutputAsImageTooltip =>
			string.Format(Resources.PDFOutputasImageTooltip, Resources.ExportDescriptionEmf);

		#region PDF Settings

		public bool ConvertCharacterMarkerSymbolsToPolygon
		{
			get => _convertCharacterMarkerSymbolsToPolygon;
			set
			{
				_convertCharacterMarkerSymbolsToPolygon = value;
				NotifyPropertyChanged(@"ConvertCharacterMarkerSymbolsToPolygon");
				IsModified = true;
			}
		}

		#endregion
	}
}
