/*
 * Backs the PDF options of the export pane: it holds the PDF settings the user edits and raises
 * change notifications so the bound controls stay in step. The constructor builds the
 * image-compression and layer/attribute choice lists and sets the defaults. Refresh is called when
 * the pane switches between map, layout, presentation and report, and reloads values from a
 * PDFFormat on initialisation. Simulate overprint, output as image and embed fonts are linked
 * through their setters, and the three PropertyChanged handlers re-apply that link when the source
 * colour model changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Export;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Mapping;
using Resources = ArcGIS.Desktop.Internal.Layouts.Properties.Resources;


namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
    internal class PDFExportPlugInVM : ExportDockPanePlugInVMBase
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PDFExportPlugInVM" /> class.
        /// </summary>
        public PDFExportPlugInVM()
        {
            // The six real compression choices are gathered first so they can be sorted together,
            // using ImageCompressionItem's own ordering.
            List<ImageCompressionItem> imageCompressionItems = new List<ImageCompressionItem>();
            imageCompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionAdaptive, ImageCompression.PDFAdaptive));
            imageCompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionDeflate, ImageCompression.PDFDeflate));
            imageCompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionJPEG, ImageCompression.PDFJPEG));
            imageCompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionJPEG2000, ImageCompression.PDFJPEG2000));
            imageCompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionLZW, ImageCompression.PDFLZW));
            imageCompressionItems.Add(new ImageCompressionItem(ReportRes.ImageCompressionRLE, ImageCompression.PDFRLE));
            imageCompressionItems.Sort();
            _imageCompressionItems = new ObservableCollection<ImageCompressionItem>(imageCompressionItems);
            // None is inserted after sorting so it always sits at index 0, whatever order the sort
            // gives the rest.
            _imageCompressionItems.Insert(0, new ImageCompressionItem(ReportRes.ImageCompressionNone, ImageCompression.PDFNone));
            NotifyPropertyChanged(() => ImageCompressionItems);

            // JPEG 2000 is the default compression; the field is written directly, so
            // ShowJPEGQualitySlider is not notified at this point.
            _selectedImageCompressionItem = _imageCompressionItems.FirstOrDefault(i => i.Type == ImageCompression.PDFJPEG2000);
            NotifyPropertyChanged(() => SelectedImageCompressionItem);

			// The list order matters: positions 0, 1 and 2 match the integers that
			// SelectedLayerAndAttribute maps to None, LayersOnly and LayersAndAttributes.
			LayerAndAttributesList.Add(ReportRes.ExportLayerOptionsNone);
			LayerAndAttributesList.Add(ReportRes.ExportLayerOptionsLayersOnly);
			LayerAndAttributesList.Add(ReportRes.ExportLayerOptionsLayersAndFeatureAttributes);

			SelectedLayerAndAttribute = (int)LayersAndAttributes.LayersOnly;
			JPEGQuality = 80;
			// _layoutResolution is the value Refresh restores for layout, presentation and report
			// when it is not initialising from saved settings.
			_layoutResolution = 300;
			CompressVectorGraphics = true;
			EmbedFonts = true;
			ExportGeoreferenceInformation = true;
			SimulateOverprint = false;
		}

		internal override string Caption => Resources.TextSymbolProperties;

		#region Event Handlers

		internal override void OnShow(bool show)
		{
		}

		/// <summary>
		///     Called when a property on the layout has changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
		internal override void _layout_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// This handler, _map_PropertyChanged and Presentation_PropertyChanged run the same
			// steps; only a ColorModel change matters, because both enabled-state properties
			// depend on SourceColorModel.
			if (e.PropertyName == "ColorModel")
			{
				NotifyPropertyChanged(() => IsOutputAsImageEnabled);
				NotifyPropertyChanged(() => IsSimulateOverprintEnabled);

				//This is to handle the scenario where it was turned on previously and the source color model has changed to RGB
				//from CMYK.
				if (_simulateOverprint)
					if (SourceColorModel == ColorModel.CMYK)
					{
						// The field is written instead of the OutputAsImage property, because that
						// setter would set SimulateOverprint back to false and clear EmbedFonts.
						_outputAsImage = true;
						NotifyPropertyChanged(() => OutputAsImage);
					}
			}
		}

		internal override void _map_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ColorModel")
			{
				NotifyPropertyChanged(() => IsOutputAsImageEnabled);
				NotifyPropertyChanged(() => IsSimulateOverprintEnabled);

				//This is to handle the scenario where it was turned on previously and the source color model has changed to RGB
				//from CMYK.
				if (_simulateOverprint)
					if (SourceColorModel == ColorModel.CMYK)
					{
						_outputAsImage = true;
						NotifyPropertyChanged(() => OutputAsImage);
					}
			}
		}

		internal override void Presentation_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ColorModel")
			{
				NotifyPropertyChanged(() => IsOutputAsImageEnabled);
				NotifyPropertyChanged(() => IsSimulateOverprintEnabled);

				//This is to handle the scenario where it was turned on previously and the source color model has changed to RGB
				//from CMYK.
				if (_simulateOverprint)
					if (SourceColorModel == ColorModel.CMYK)
					{
						_outputAsImage = true;
						NotifyPropertyChanged(() => OutputAsImage);
					}
			}
		}

		#endregion

		/// <summary>
		/// The active pane is stored first because ExportLayout, ExportReport, ExpandedByDefault
		/// and the enabled-state getters read it during the notifications below.
		/// </summary>
		internal override void Refresh(ExportPane exportPane
			, bool initialize
			, ExportFormat exportSettings)
		{
			_activePane = exportPane;
			Connect();
			// The flag is cleared while values are reloaded and set again only after every
			// notification at the end has been raised.
			_initialized = false;

			if (exportPane == ExportPane.Map)
			{
				// A count of 2 means the attributes option was removed earlier for a tagged-PDF
				// layout or presentation, so it is added back for maps.
				if (LayerAndAttributesList.Count() == 2)
					LayerAndAttributesList.Add(ReportRes.ExportLayerOptionsLayersAndFeatureAttributes);

				NotifyPropertyChanged(() => LockAspectRatio);
				NotifyPropertyChanged(() => AspectRatioEnabled);
				NotifyPropertyChanged(() => Width);
				NotifyPropertyChanged(() => Height);

				// On this path Resolution is not read from the settings; it is only re-notified
				// below.
				if (initialize && exportSettings != null)
				{
					// Each line repeats the as-cast; settings of another type give null and throw
					// on the member access.
					OutputAsImage = (exportSettings as PDFFormat).DoFullRasterization;
					EmbedFonts = (exportSettings as PDFFormat).DoEmbedFonts;
					SelectedLayerAndAttribute = (int)(exportSettings as PDFFormat).LayersAndAttributes;
					EmbedColorProfile = (exportSettings as PDFFormat).HasColorProfile;
					// The compression field is written directly and FirstOrDefault yields null
					// when no item has the saved type, which ShowJPEGQualitySlider treats as no
					// slider.
					_selectedImageCompressionItem = _imageCompressionItems.FirstOrDefault(i => i.Type == (exportSettings as PDFFormat).ImageCompression);
					RasterResampleRatio = (int)(exportSettings as PDFFormat).ImageQuality;
					JPEGQuality = (short)(exportSettings as PDFFormat).ImageCompressionQuality;
					CompressVectorGraphics = (exportSettings as PDFFormat).DoCompressVectorGraphics;
					SimulateOverprint = (exportSettings as PDFFormat).DoSimulateOverprint;
					ConvertCharacterMarkerSymbolsToPolygon = (exportSettings as PDFFormat).DoConvertCharacterMarkerSymbolsToPolygon;
					RemoveThinLineArtifact = (exportSettings as PDFFormat).DoRemoveThinLineArtifact;

					NotifyPropertyChanged(() => OutputAsImage);
					NotifyPropertyChanged(() => EmbedFonts);
					NotifyPropertyChanged(() => SelectedLayerAndAttribute);
					NotifyPropertyChanged(() => EmbedColorProfile);
					NotifyPropertyChanged(() => SelectedImageCompressionItem);
					NotifyPropertyChanged(() => RasterResampleRatio);
					NotifyPropertyChanged(() => CompressVectorGraphics);
					NotifyPropertyChanged(() => JPEGQuality);
					NotifyPropertyChanged(() => RemoveThinLineArtifact);

				}
				NotifyPropertyChanged(() => Resolution);
				NotifyPropertyChanged(() => CanPreview);
			}
			else if (exportPane == ExportPane.Layout
					 || exportPane == ExportPane.Presentation)
			{
				if (initialize)
				{
					if (exportSettings != null)
					{
						//Remove the layers and attributes option if we are exporting to tagged PDF
						if (LayerAndAttributesList.Count == 3 && (exportSettings as PDFFormat).IncludeAccessibilityTags)
						{
							if (SelectedLayerAndAttribute == (int)LayersAndAttributes.LayersAndAttributes)
							{
								SelectedLayerAndAttribute = (int)LayersAndAttributes.LayersOnly;
							}

							// The position removed is the integer value of the LayersAndAttributes
							// enum member.
							LayerAndAttributesList.RemoveAt((int)LayersAndAttributes.LayersAndAttributes);
						}

						// Resolution is assigned before OutputAsImage, so its setter's side
						// effects on EmbedFonts and SimulateOverprint happen before those two
						// values are reloaded from the settings.
						Resolution = exportSettings.Resolution;
						OutputAsImage = (exportSettings as PDFFormat).DoFullRasterization;
						EmbedFonts = (exportSettings as PDFFormat).DoEmbedFonts;
						SelectedLayerAndAttribute = (int)(exportSettings as PDFFormat).LayersAndAttributes;
						EmbedColorProfile = (exportSettings as PDFFormat).HasColorProfile;
						_selectedImageCompressionItem = _imageCompressionItems.FirstOrDefault(i => i.Type == (exportSettings as PDFFormat).ImageCompression);
						RasterResampleRatio = (int)(exportSettings as PDFFormat).ImageQuality;
						JPEGQuality = (short)(exportSettings as PDFFormat).ImageCompressionQuality;
						CompressVectorGraphics = (exportSettings as PDFFormat).DoCompressVectorGraphics;
						SimulateOverprint = (exportSettings as PDFFormat).DoSimulateOverprint;
						ConvertCharacterMarkerSymbolsToPolygon = (exportSettings as PDFFormat).DoConvertCharacterMarkerSymbolsToPolygon;
						RemoveThinLineArtifact = (exportSettings as PDFFormat).DoRemoveThinLineArtifact;

						NotifyPropertyChanged(() => LayerAndAttributesList);
						NotifyPropertyChanged(() => OutputAsImage);
						NotifyPropertyChanged(() => EmbedFonts);
						NotifyPropertyChanged(() => SelectedLayerAndAttribute);
						NotifyPropertyChanged(() => EmbedColorProfile);
						NotifyPropertyChanged(() => SelectedImageCompressionItem);
						NotifyPropertyChanged(() => RasterResampleRatio);
						NotifyPropertyChanged(() => CompressVectorGraphics);
						NotifyPropertyChanged(() => JPEGQuality);
						NotifyPropertyChanged(() => RemoveThinLineArtifact);
					}
					else
					{
						// With no saved settings a first refresh falls back to 300.
						Resolution = 300;
					}
				}
				else
				{
					Resolution = _layoutResolution;

					// On a non-initialising refresh the tagged-PDF removal still runs, but only
					// when settings were passed in.
					if (exportSettings != null && LayerAndAttributesList.Count() == 3 && (exportSettings as PDFFormat).IncludeAccessibilityTags)
					{
						if (SelectedLayerAndAttribute == (int)LayersAndAttributes.LayersAndAttributes)
						{
							SelectedLayerAndAttribute = (int)LayersAndAttributes.LayersOnly;
						}

						LayerAndAttributesList.RemoveAt((int)LayersAndAttributes.LayersAndAttributes);
					}
				}

				NotifyPropertyChanged(() => Resolution);
			}
			else if (exportPane == ExportPane.Report)
			{
				if (initialize)
				{
					if (exportSettings != null)
					{
						Resolution = exportSettings.Resolution;
						OutputAsImage = (exportSettings as PDFFormat).DoFullRasterization;
						EmbedFonts = (exportSettings as PDFFormat).DoEmbedFonts;
						// -1 matches no case in the SelectedLayerAndAttribute setter, so the
						// previous enum value is kept; the setter still raises its notifications
						// and sets IsModified.
						SelectedLayerAndAttribute = -1;
						EmbedColorProfile = (exportSettings as PDFFormat).HasColorProfile;
						_selectedImageCompressionItem = _imageCompressionItems.FirstOrDefault(i => i.Type == (exportSettings as PDFFormat).ImageCompression);
						RasterResampleRatio = (int)(exportSettings as PDFFormat).ImageQuality;
						CompressVectorGraphics = (exportSettings as PDFFormat).DoCompressVectorGraphics;
						JPEGQuality = (short)(exportSettings as PDFFormat).ImageCompressionQuality;

						//Not supported in the report
						SimulateOverprint = false;
						ExportGeoreferenceInformation = false;

						NotifyPropertyChanged(() => OutputAsImage);
						NotifyPropertyChanged(() => EmbedFonts);
						NotifyPropertyChanged(() => SelectedLayerAndAttribute);
						NotifyPropertyChanged(() => EmbedColorProfile);
						NotifyPropertyChanged(() => SelectedImageCompressionItem);
						NotifyPropertyChanged(() => RasterResampleRatio);
						NotifyPropertyChanged(() => CompressVectorGraphics);
					}
					else
					{
						Resolution = 300;
					}
				}
				else
				{
					Resolution = _layoutResolution;
				}

				NotifyPropertyChanged(() => Resolution);
			}

			// These notifications run for every pane type, so bindings that depend on _activePane
			// or the source colour model are re-read after any switch.
			NotifyPropertyChanged(() => SelectedImageCompressionItem);
			NotifyPropertyChanged(() => RasterResampleRatio);
			NotifyPropertyChanged(() => RasterResampleRatioDPI);
			NotifyPropertyChanged(() => IsColorManagementEnabled);
			NotifyPropertyChanged(() => CanExportMapInformation);
			NotifyPropertyChanged(() => IsSimulateOverprintEnabled);
			NotifyPropertyChanged(() => IsOutputAsImageEnabled);
			NotifyPropertyChanged(() => RemoveThinLineArtifact);
			NotifyPropertyChanged(() => ExportLayout);
			NotifyPropertyChanged(() => ExportMap);
			NotifyPropertyChanged(() => ExportReport);
			NotifyPropertyChanged(() => ResolutionTooltip);
			NotifyPropertyChanged(() => SupportTransparency);
			NotifyPropertyChanged(() => ExpandedByDefault);
			_initialized = true;
		}

		protected override bool IsVectorFormat => true;

		internal override bool IsFocused
		{
			get { return base.IsFocused; }
			set { base.IsFocused = value; }
		}
		#region Input/Output Properties

		/// <summary>
		/// Only the report pane starts with its options collapsed.
		/// </summary>
		public override bool ExpandedByDefault => (_activePane != ExportPane.Report);

		private bool _embedColorProfile = true;

		public bool EmbedColorProfile
		{
			// The stored choice is kept, but it reads as false whenever colour management is
			// disabled, and comes back when colour management is enabled again.
			get { return (_embedColorProfile && IsColorManagementEnabled); }
			set
			{
				_embedColorProfile = value;
				IsModified = true;
			}
		}

		public bool ExportLayout
		{
			get { return _activePane == ExportPane.Layout; }
		}

		public override bool SupportTransparency
		{
			get { return true; }
		}

		public bool ExportReport
		{
			get { return _activePane == ExportPane.Report; }
		}

		private bool _outputAsImage;

		public bool OutputAsImage
		{
			get
			{
				return _outputAsImage;
			}
			set
			{
				_outputAsImage = value;
				// Turning image output on clears EmbedFonts and SimulateOverprint. Turning it off
				// restores neither; the two dependent enabled states are re-notified in both
				// cases.
				if (_outputAsImage)
				{
					NotifyPropertyChanged(() => ExportGeoreferenceInformation);

					//When exporting as an image the embed fonts is not used so is forced to false
					EmbedFonts = false;
					NotifyPropertyChanged(() => EmbedFonts);

					//To reduce complexity in code - if outputting as an image we cannot also enable simulate overprint
					SimulateOverprint = false;
				}
				NotifyPropertyChanged(() => IsIncludeNonVisibleMapLayersEnabled);
				NotifyPropertyChanged(() => CanExportMapInformation);
				IsModified = true;
			}
		}

		public bool IsOutputAsImageEnabled
		{
			get
			{
				//Lets only show the checkbox if it is relevant and if the user tries to be smart - show the checkbox with True object state
				//so they know their preference is not valid for this mapframe
				if (SimulateOverprint)
				{
					// The checkbox is disabled when overprint is on and the source is CMYK,
					// which is the case where rasterization was forced on.
					return (SourceColorModel != ColorModel.CMYK);
				}
				return true;
			}
		}

		public bool IsSimulateOverprintEnabled
		{
			get
			{
				//Since report can pick up map frame layouts which set simulate overprint to true
				//and we don't support it in report, we need to disable this option in case it has values
				//from layout map frames.
				if (!ExportReport)
				{
					return (SourceColorModel == ColorModel.CMYK);
				}
				return false;
			}
		}

		public bool CanExportMapInformation
		{
			// Map information needs vector output, so it is unavailable when rasterising and in
			// reports.
			get { return (!OutputAsImage && !ExportReport); }
		}

		public bool CanExportGeoreferenceInformation
		{
			get { return (!ExportReport); }
		}

		public ObservableCollection<ImageCompressionItem> ImageCompressionItems
		{
			get { return _imageCompressionItems; }
		}

		private ObservableCollection<ImageCompressionItem> _imageCompressionItems;

		/// <summary>
		/// Refresh writes this field directly, bypassing the setter below.
		/// </summary>
		public ImageCompressionItem _selectedImageCompressionItem;

		public ImageCompressionItem SelectedImageCompressionItem
		{
			get { return _selectedImageCompressionItem; }
			set
			{
				// SetProperty reports whether the value changed, so ShowJPEGQualitySlider is
				// re-notified only on a real change.
				if (SetProperty(ref _selectedImageCompressionItem, value, () => SelectedImageCompressionItem))
					NotifyPropertyChanged(() => ShowJPEGQualitySlider);
			}
		}

		private ObservableCollection<string> _layerAndAttributeList = new ObservableCollection<string>();

		public ObservableCollection<string> LayerAndAttributesList
		{
			get { return _layerAndAttributeList; }
		}

		public LayersAndAttributes _selectedLayerAndAttributes;

		/// <summary>
		/// Bridges the combo box index and the LayersAndAttributes enum. The getter returns 0 for
		/// any enum value not listed.
		/// </summary>
		public int SelectedLayerAndAttribute
		{
			get
			{
				int returnVal = 0;
				switch (_selectedLayerAndAttributes)
				{
					case LayersAndAttributes.None:
						returnVal = 0;
						break;
					case LayersAndAttributes.LayersOnly:
						returnVal = 1;
						break;
					case LayersAndAttributes.LayersAndAttributes:
						returnVal = 2;
						break;
				}
				return returnVal;
			}
			set
			{
				// Indexes outside 0 to 2 leave the stored enum unchanged, although the
				// notifications and IsModified below still happen.
				switch (value)
				{
					case 0:
						_selectedLayerAndAttributes = LayersAndAttributes.None;
						break;
					case 1:
						_selectedLayerAndAttributes = LayersAndAttributes.LayersOnly;
						break;
					case 2:
						_selectedLayerAndAttributes = LayersAndAttributes.LayersAndAttributes;
						break;
				}
				NotifyPropertyChanged(() => SelectedLayerAndAttribute);
				NotifyPropertyChanged(() => IsIncludeNonVisibleMapLayersEnabled);
				IsModified = true;
			}
		}

		private bool _embedFonts;

		public bool EmbedFonts
		{
			get { return _embedFonts; }
			set
			{
				_embedFonts = value;
				IsModified = true;
			}
		}

		private bool _exportGeoreferenceInformation;

		public bool ExportGeoreferenceInformation
		{
			get { return (_exportGeoreferenceInformation); }
			set
			{
				_exportGeoreferenceInformation = value;
				IsModified = true;
			}
		}

		private bool _compressVectorGraphics;

		public bool CompressVectorGraphics
		{
			get { return _compressVectorGraphics; }
			set
			{
				_compressVectorGraphics = value;
				IsModified = true;
			}
		}

		private bool _removeThinLineArtifact;

		public bool RemoveThinLineArtifact
		{
			get { return _removeThinLineArtifact; }
			set
			{
				_removeThinLineArtifact = value;
				IsModified = true;
			}
		}

		/// <summary>
		/// Unlike the other options, this auto-property raises no notification and does not set
		/// IsModified, so Refresh notifies it explicitly.
		/// </summary>
		public short JPEGQuality { get; set; }

		public bool ShowJPEGQualitySlider
		{
			get
			{
				// Only JPEG, JPEG 2000 and adaptive use the quality value. A null selection fails
				// all three tests and hides the slider.
				if (_selectedImageCompressionItem?.Type == ImageCompression.PDFJPEG ||
					_selectedImageCompressionItem?.Type == ImageCompression.PDFJPEG2000 ||
					_selectedImageCompressionItem?.Type == ImageCompression.PDFAdaptive)
				{
					// Reading this getter also sets SliderOpacity and raises its notification, so
					// the slider is shown at full opacity or dimmed to .5 each time the binding
					// re-reads it.
					SliderOpacity = 100;
					NotifyPropertyChanged(() => SliderOpacity);
					return true;
				}
				else
				{
					SliderOpacity = .5;
					NotifyPropertyChanged(() => SliderOpacity);
					return false;
				}
			}
		}

		public double SliderOpacity { get; set; }

		public string OutputAsImageTooltip
		{
			get
			{
				// The PDF format description is placed into the tooltip template.
				return string.Format(Resources.PDFOutputasImageTooltip, Resources.ExportDescriptionPdf);
			}
		}
		private bool _simulateOverprint = false;
		public bool SimulateOverprint
		{
			get { return (_simulateOverprint); }
			set
			{
				_simulateOverprint = value;
				IsModified = true;

				// Example: setting true with a CMYK source forces _outputAsImage to true by
				// writing the field, so EmbedFonts is left as it was. With an RGB source, or when
				// setting false, image output is untouched.
				if (_simulateOverprint)
					if (SourceColorModel == ColorModel.CMYK)
					{
						_outputAsImage = true;
						NotifyPropertyChanged(() => OutputAsImage);
					}

				NotifyPropertyChanged(() => SimulateOverprint);
				NotifyPropertyChanged(() => IsOutputAsImageEnabled);
				NotifyPropertyChanged(() => ExportGeoreferenceInformation);
				NotifyPropertyChanged(() => CanExportGeoreferenceInformation);
			}
		}

		public bool IsIncludeNonVisibleMapLayersEnabled
		{
			get
			{
				// True only when some layer option is chosen, output is vector, and the pane is
				// not a presentation.
				if (_selectedLayerAndAttributes != LayersAndAttributes.None &&
					!_outputAsImage &&
					!ExportPresentation)
				{
					return true;
				}
				return false;
			}
		}
		private bool _convertCharacterMarkerSymbolsToPolygon;

		public bool ConvertCharacterMarkerSymbolsToPolygon
		{
			get { return (_convertCharacterMarkerSymbolsToPolygon); }
			set
			{
				_convertCharacterMarkerSymbolsToPolygon = value;
				NotifyPropertyChanged(() => ConvertCharacterMarkerSymbolsToPolygon);
				IsModified = true;

			}
		}
		#endregion
	}
}
