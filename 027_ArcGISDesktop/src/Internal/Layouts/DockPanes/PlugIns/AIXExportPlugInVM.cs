/*
 * Backs the AIX export options panel. It builds the image compression choices and holds the font,
 * color profile, JPEG quality and character-marker settings. Refresh reloads these from a saved
 * AIXFormat for the map or layout pane, copying values in through the property setters or straight
 * into fields. It then raises change notifications so bound controls reread everything. The
 * boolean setters mark the settings modified, and choosing a compression type re-evaluates whether
 * the JPEG quality slider is active, which in turn updates the slider opacity.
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
	internal class AIXExportPlugInVM : ExportDockPanePlugInVMBase
	{
		#region Private
		/// <summary>
		/// Compression choices shown to the user: None first, then the other types in the order
		/// given by ImageCompressionItem's own comparison.
		/// </summary>
		private ObservableCollection<ImageCompressionItem> _imageCompressionItems;
		public ImageCompressionItem _selectedImageCompressionItem;
		/// <summary>
		/// Stored preference only; the EmbedColorProfile getter also requires color management to
		/// be enabled.
		/// </summary>
		private bool _embedColorProfile = true;
		private bool _embedFonts;
		private bool _convertCharacterMarkerSymbolsToPolygon;
		#endregion

		protected override bool IsVectorFormat => false;

		public AIXExportPlugInVM()
		{
			var imagecompressionItems = new List<ImageCompressionItem>();
			imagecompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionAdaptive, ImageCompression.Adaptive));
			imagecompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionDeflate, ImageCompression.Deflate));
			imagecompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionJPEG, ImageCompression.JPEG));
			imagecompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionJPEG2000, ImageCompression.JPEG2000));
			imagecompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionLZW, ImageCompression.LZW));
			imagecompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionRLE, ImageCompression.RLE));
			// Sorting before inserting None keeps None at index 0, whatever the sort would place
			// first.
			imagecompressionItems.Sort();
			_imageCompressionItems = new ObservableCollection<ImageCompressionItem>(imagecompressionItems);
			_imageCompressionItems.Insert(0, new ImageCompressionItem(ReportRes.ImageCompressionNone, ImageCompression.None));
			NotifyPropertyChanged(@"ImageCompressionItems");
			// Adaptive is the default selection; the field is set directly, so
			// ShowJPEGQualitySlider is not re-notified here.
			_selectedImageCompressionItem = _imageCompressionItems.FirstOrDefault(i => i.Type.Equals(ImageCompression.Adaptive));
			NotifyPropertyChanged(@"SelectedImageCompressionItem");
			JPEGQuality = 80;
			// This is the value restored when the layout pane is refreshed without initializing,
			// so a new panel falls back to 300.
			_layoutResolution = 300;
			EmbedFonts = true;
			ConvertCharacterMarkerSymbolsToPolygon = false;
		}

		internal override string Caption => Resources.TextSymbolProperties;

		internal override void OnShow(bool show)
		{
		}

		/// <summary>
		/// Reloads the panel for the active pane. When initialize is true and exportSettings is
		/// given, it must be an AIXFormat, because the as-casts otherwise give null and the member
		/// reads throw. _initialized stays false while values are copied in and becomes true again
		/// at the end.
		/// </summary>
		internal override void Refresh(ExportPane exportPane, bool initialize, ExportFormat exportSettings)
		{
			_activePane = exportPane;
			_initialized = false;
			// The map pane keeps its current Resolution; only the layout pane takes Resolution
			// from the saved settings.
			if (exportPane == ExportPane.Map)
			{
				NotifyPropertyChanged("LockAspectRatio");
				NotifyPropertyChanged("AspectRatioEnabled");
				NotifyPropertyChanged("Width");
				NotifyPropertyChanged("Height");

				if (initialize && exportSettings != null)
				{
					EmbedFonts = (exportSettings as AIXFormat).DoEmbedFonts;
					EmbedColorProfile = (exportSettings as AIXFormat).HasColorProfile;
					// Written to the field rather than the setter, so only the explicit
					// SelectedImageCompressionItem notification follows; a saved type missing from
					// the list leaves the selection null.
					_selectedImageCompressionItem = _imageCompressionItems.FirstOrDefault(i =>
						i.Type.Equals((exportSettings as AIXFormat).ImageCompression));
					RasterResampleRatio = (int) (exportSettings as AIXFormat).ImageQuality;
					JPEGQuality = (short) (exportSettings as AIXFormat).ImageCompressionQuality;
					ConvertCharacterMarkerSymbolsToPolygon =
						(exportSettings as AIXFormat).DoConvertCharacterMarkerSymbolsToPolygon;
					NotifyPropertyChanged("EmbedFonts");
					NotifyPropertyChanged("EmbedColorProfile");
					NotifyPropertyChanged("SelectedImageCompressionItem");
					NotifyPropertyChanged("RasterResampleRatio");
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
						EmbedFonts = (exportSettings as AIXFormat).DoEmbedFonts;
						EmbedColorProfile = (exportSettings as AIXFormat).HasColorProfile;
						_selectedImageCompressionItem = _imageCompressionItems.FirstOrDefault(i =>
							i.Type.Equals((exportSettings as AIXFormat).ImageCompression));
						RasterResampleRatio = (int) (exportSettings as AIXFormat).ImageQuality;
						JPEGQuality = (short) (exportSettings as AIXFormat).ImageCompressionQuality;
						ConvertCharacterMarkerSymbolsToPolygon =
							(exportSettings as AIXFormat).DoConvertCharacterMarkerSymbolsToPolygon;
						NotifyPropertyChanged("EmbedFonts");
						NotifyPropertyChanged("EmbedColorProfile");
						NotifyPropertyChanged("SelectedImageCompressionItem");
						NotifyPropertyChanged("RasterResampleRatio");
						NotifyPropertyChanged("JPEGQuality");
					}
					else
						Resolution = 300;
				}
				else
				{
					// Returning to the layout pane without initializing restores the stored layout
					// resolution, for example 300 from the constructor.
					Resolution = _layoutResolution;
				}

				NotifyPropertyChanged("Resolution");
			}

			// Raised for both panes so every bound control rereads its value; JPEGQuality is an
			// auto-property and reaches the view only through this call.
			NotifyPropertyChanged("SelectedImageCompressionItem");
			NotifyPropertyChanged("RasterResampleRatio");
			NotifyPropertyChanged("RasterResampleRatioDPI");
			NotifyPropertyChanged("IsColorManagementEnabled");
			NotifyPropertyChanged("JPEGQuality");
			NotifyPropertyChanged("ExportLayout");
			NotifyPropertyChanged("ExportMap");
			NotifyPropertyChanged("SupportTransparency");
			NotifyPropertyChanged("ResolutionTooltip");
			_initialized = true;
		}

		internal override bool IsFocused
		{
			get => base.IsFocused;
			set => base.IsFocused = value;
		}

		public bool EmbedColorProfile
		{
			// With color management off this reads false even when the stored preference is true;
			// the preference is kept and shows again once color management is enabled.
			get => _embedColorProfile && IsColorManagementEnabled;
			set
			{
				_embedColorProfile = value;
				IsModified = true;
			}
		}

		public bool ExportLayout => _activePane == ExportPane.Layout;

		public override bool SupportTransparency => true;

		#region Image Quality

		public ObservableCollection<ImageCompressionItem> ImageCompressionItems => _imageCompressionItems;

		public ImageCompressionItem SelectedImageCompressionItem
		{
			get => _selectedImageCompressionItem;
			set
			{
				// ShowJPEGQualitySlider is re-notified only when SetProperty reports a change, so
				// reselecting the same item does nothing more.
				if (SetProperty(ref _selectedImageCompressionItem, value,
					() => SelectedImageCompressionItem))
					NotifyPropertyChanged("ShowJPEGQualitySlider");
			}
		}

		public bool EmbedFonts
		{
			get => _embedFonts;
			set
			{
				_embedFonts = value;
				IsModified = true;
			}
		}

		public short JPEGQuality { get; set; }

		public bool ShowJPEGQualitySlider
		{
			get
			{
				// Only JPEG, JPEG2000 and Adaptive use a quality setting; a null selection falls
				// through to false.
				if (_selectedImageCompressionItem?.Type == ImageCompression.JPEG ||
				    _selectedImageCompressionItem?.Type == ImageCompression.JPEG2000 ||
				    _selectedImageCompressionItem?.Type == ImageCompression.Adaptive)
				{
					// Reading this property also sets and notifies SliderOpacity, to 100 when
					// active and .5 when dimmed, so the opacity follows each evaluation.
					SliderOpacity = 100;
					NotifyPropertyChanged("SliderOpacity");
					return true;
				}

				SliderOpacity = .5;
				NotifyPropertyChanged("SliderOpacity");
				return false;
			}
		}

		public double SliderOpacity { get; set; }

		#endregion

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
