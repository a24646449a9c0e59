/*
 * Backs the EPS export options panel. It builds the compression choices and holds the font
 * embedding, output-as-image and character-marker conversion settings. Refresh reloads these from
 * a saved EPSFormat for the map or layout pane. Turning on output as image clears font embedding
 * and conversion, so the order in which Refresh applies saved values decides which ones survive.
 * Change notifications raised at the end of Refresh make bound controls reread the values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Export;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
	internal class EPSExportPlugInVM : ExportDockPanePlugInVMBase
	{
		#region Private
		private ObservableCollection<ImageCompressionItem> _compressionItems;
		public ImageCompressionItem _selectedImageCompressionItem;
		private bool _outputAsImage;
		private bool _convertCharacterMarkerSymbolsToPolygon;
		#endregion

		protected override bool IsVectorFormat => true;

		public EPSExportPlugInVM()
		{
			// JPEG2000 is not offered here, so a saved compression type not in this list leaves
			// the selection null.
			var imagecompressionItems = new List<ImageCompressionItem>();
			imagecompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionAdaptive, ImageCompression.Adaptive));
			imagecompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionDeflate, ImageCompression.Deflate));
			imagecompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionJPEG, ImageCompression.JPEG));
			imagecompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionLZW, ImageCompression.LZW));
			imagecompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionRLE, ImageCompression.RLE));
			imagecompressionItems.Sort();
			_compressionItems = new ObservableCollection<ImageCompressionItem>(imagecompressionItems);
			// None is inserted after sorting so it sits at index 0.
			_compressionItems.Insert(0, new ImageCompressionItem(ReportRes.ImageCompressionNone, ImageCompression.None));
			NotifyPropertyChanged(@"ImageCompressionItems");
			// Deflate is the default selection for this format.
			_selectedImageCompressionItem = _compressionItems.FirstOrDefault(i => i.Type.Equals(ImageCompression.Deflate));
			NotifyPropertyChanged(@"SelectedImageCompressionItem");
			EmbedFonts = true;
			ConvertCharacterMarkerSymbolsToPolygon = false;
		}

		internal override string Caption => Resources.TextSymbolProperties;

		internal override void OnShow(bool show)
		{
		}

		/// <summary>
		/// exportSettings, when used, must be an EPSFormat; otherwise the as-casts give null and
		/// the reads throw.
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
					EmbedFonts = (exportSettings as EPSFormat).DoEmbedFonts;
					RasterResampleRatio = (int) (exportSettings as EPSFormat).ImageQuality;
					// The map branch goes through the setter while the layout branch writes the
					// field directly; both then notify SelectedImageCompressionItem explicitly.
					SelectedImageCompressionItem = _compressionItems.FirstOrDefault(i =>
						i.Type.Equals((exportSettings as EPSFormat).ImageCompression));
					// Applied after EmbedFonts, so a saved DoFullRasterization of true ends with
					// EmbedFonts false whatever DoEmbedFonts held. The conversion flag is applied
					// afterwards and keeps its saved value.
					OutputAsImage = (exportSettings as EPSFormat).DoFullRasterization;
					ConvertCharacterMarkerSymbolsToPolygon = (exportSettings as EPSFormat).DoConvertCharacterMarkerSymbolsToPolygon;
					NotifyPropertyChanged("EmbedFonts");
					NotifyPropertyChanged("RasterResampleRatio");
					NotifyPropertyChanged("SelectedImageCompressionItem");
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
						EmbedFonts = (exportSettings as EPSFormat).DoEmbedFonts;
						RasterResampleRatio = (int) (exportSettings as EPSFormat).ImageQuality;
						_selectedImageCompressionItem = _compressionItems.FirstOrDefault(i =>
							i.Type.Equals((exportSettings as EPSFormat).ImageCompression));
						OutputAsImage = (exportSettings as EPSFormat).DoFullRasterization;
						ConvertCharacterMarkerSymbolsToPolygon = (exportSettings as EPSFormat).DoConvertCharacterMarkerSymbolsToPolygon;
						NotifyPropertyChanged("EmbedFonts");
						NotifyPropertyChanged("RasterResampleRatio");
						NotifyPropertyChanged("SelectedImageCompressionItem");
						NotifyPropertyChanged("OutputAsImage");
					}
					else
						Resolution = 300;
				}
				else
				{
					// Without initializing, the layout pane restores the stored layout resolution.
					Resolution = _layoutResolution;
				}

				NotifyPropertyChanged("Resolution");
			}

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

		/// <summary>
		/// Auto-property with no notification and no IsModified update, so code that changes it
		/// raises EmbedFonts itself.
		/// </summary>
		public bool EmbedFonts { get; set; }

		public ObservableCollection<ImageCompressionItem> ImageCompressionItems => _compressionItems;

		public ImageCompressionItem SelectedImageCompressionItem
		{
			get => _selectedImageCompressionItem;
			set => SetProperty(ref _selectedImageCompressionItem, value, () => SelectedImageCompressionItem);
		}

		public bool OutputAsImage
		{
			get => _outputAsImage;
			set
			{
				// Fonts and conversion are cleared before the flag is stored; turning the option
				// off restores neither.
				if (value)
				{
					EmbedFonts = false;
					// EmbedFonts raises no notification of its own, so it is raised here.
					NotifyPropertyChanged("EmbedFonts");
					ConvertCharacterMarkerSymbolsToPolygon = false;
				}
				_outputAsImage = value;
				IsModified = true;
			}
		}

		/// <summary>
		/// Inserts the EPS format description into the shared output-as-image tooltip text.
		/// </summary>
		public string OutputAsImageTooltip =>
			string.Format(Resources.PDFOutputasImageTooltip, Resources.ExportDescriptionEps);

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
