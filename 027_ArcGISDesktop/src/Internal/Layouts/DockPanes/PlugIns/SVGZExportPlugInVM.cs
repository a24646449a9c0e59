/*
 * View model for the SVGZ export options, built on the shared export dock-pane base. Refresh
 * records the active pane, loads saved SVGFormat options when initializing, and raises change
 * notifications so bindings reread them. Map and presentation panes share one branch and layout
 * has its own. OutputAsImage forces the font and marker options off, and every setter marks the
 * model modified.
 */
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Export;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
	[SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
	[SuppressMessage("ReSharper", "ClassWithVirtualMembersNeverInherited.Global")]
	internal class SVGZExportPlugInVM : ExportDockPanePlugInVMBase
	{
		private bool _outputAsImage;
		private bool _removeThinLineArtifact;
		private bool _convertCharacterMarkerSymbolsToPolygon;

		protected override bool IsVectorFormat => true;

		public SVGZExportPlugInVM()
		{
			EmbedFonts = true;
			ConvertCharacterMarkerSymbolsToPolygon = false;
		}

		internal override string Caption
		{
			get
			{
				return Properties.Resources.TextSymbolProperties;
			}
		}

		internal override void OnShow(bool show)
		{
		}


		internal override void Refresh(ExportPane exportPane, bool initialize, ExportFormat exportSettings)
		{
			_activePane = exportPane;

			// _initialized is false throughout the refresh and is set true only once every
			// notification has been raised.
			_initialized = false;

			// Map and presentation exports refresh the size and aspect-ratio bindings and may load
			// saved options, but this branch never changes Resolution.
			if (exportPane == ExportPane.Map || exportPane == ExportPane.Presentation)
			{
				NotifyPropertyChanged("LockAspectRatio");
				NotifyPropertyChanged("AspectRatioEnabled");
				NotifyPropertyChanged("Width");
				NotifyPropertyChanged("Height");

				if (initialize && exportSettings != null)
				{
					// The settings must be an SVGFormat, or the as cast yields null and the read
					// throws. Because OutputAsImage is set after EmbedFonts, saved rasterization
					// true forces EmbedFonts false whatever was saved. The conversion flag is read
					// afterwards, so it keeps its saved value.
					EmbedFonts = (exportSettings as SVGFormat).DoEmbedFonts;
					RasterResampleRatio = (int) (exportSettings as SVGFormat).ImageQuality;
					OutputAsImage = (exportSettings as SVGFormat).DoFullRasterization;
					ConvertCharacterMarkerSymbolsToPolygon = (exportSettings as SVGFormat).DoConvertCharacterMarkerSymbolsToPolygon;
					RemoveThinLineArtifact = (exportSettings as SVGFormat).DoRemoveThinLineArtifact;
                    NotifyPropertyChanged("OutputAsImage");
                    NotifyPropertyChanged("EmbedFonts");
                    NotifyPropertyChanged("RasterResampleRatio");
                    NotifyPropertyChanged("RemoveThinLineArtifact");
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
						// With saved settings, the layout branch loads the options but leaves
						// Resolution as it stands; only a missing settings object sets it to 300.
						EmbedFonts = (exportSettings as SVGFormat).DoEmbedFonts;
						RasterResampleRatio = (int) (exportSettings as SVGFormat).ImageQuality;
						OutputAsImage = (exportSettings as SVGFormat).DoFullRasterization;
						ConvertCharacterMarkerSymbolsToPolygon = (exportSettings as SVGFormat).DoConvertCharacterMarkerSymbolsToPolygon;
						RemoveThinLineArtifact = (exportSettings as SVGFormat).DoRemoveThinLineArtifact;
                        NotifyPropertyChanged("OutputAsImage");
                        NotifyPropertyChanged("EmbedFonts");
                        NotifyPropertyChanged("RasterResampleRatio");
                        NotifyPropertyChanged("RemoveThinLineArtifact");
                    }
					else
					{
						Resolution = 300;
					}
				}
				else
				{
					// A non-initializing refresh restores the layout resolution kept in
					// _layoutResolution.
					Resolution = _layoutResolution;
				}
				NotifyPropertyChanged("Resolution");
			}
            // These notifications run for every pane, including any that neither branch handles.
            NotifyPropertyChanged("RasterResampleRatio");
            NotifyPropertyChanged("RasterResampleRatioDPI");
            NotifyPropertyChanged("ExportLayout");
			NotifyPropertyChanged("ExportMap");
			NotifyPropertyChanged("ResolutionTooltip");
			NotifyPropertyChanged("SupportNonVisibleMapLayers");

			_initialized = true;
		}

		internal override bool IsFocused
		{
			get => base.IsFocused;
			set => base.IsFocused = value;
		}

		public bool ExportLayout => _activePane == ExportPane.Layout;

		public bool EmbedFonts { get; set; }

		public bool OutputAsImage
		{
			get
			{
				return _outputAsImage;
			}

			set
			{
				// The field is stored first, so the notification below reports the new
				// SupportNonVisibleMapLayers value.
				_outputAsImage = value;
				if (_outputAsImage)
				{
					EmbedFonts = false;
					NotifyPropertyChanged("EmbedFonts");
					ConvertCharacterMarkerSymbolsToPolygon = false;
				}

                NotifyPropertyChanged("SupportNonVisibleMapLayers");
                // Every assignment sets IsModified, including the ones Refresh makes while loading
                // saved settings.
                IsModified = true;
            }
		}

		public bool RemoveThinLineArtifact
		{
			get
			{
				return _removeThinLineArtifact;
			}

			set
			{
				// No notification is raised here, so callers that change this value must raise
				// RemoveThinLineArtifact themselves, as Refresh does.
				_removeThinLineArtifact = value;
                IsModified = true;
            }
		}

		public string OutputAsImageTooltip => string.Format(Properties.Resources.PDFOutputasImageTooltip, Properties.Resources.ExportDescriptionSvgz);

		/// <summary>
		/// Hidden map layers are offered only while the output is not fully rasterized;
		/// OutputAsImage raises this notification on each change.
		/// </summary>
		public override bool SupportNonVisibleMapLayers => !_outputAsImage;

		public bool ConvertCharacterMarkerSymbolsToPolygon
		{
			get
			{
				return _convertCharacterMarkerSymbolsToPolygon;
			}
			set
			{
				// The forced reset from OutputAsImage also passes through here, so it notifies and
				// sets IsModified as well.
				_convertCharacterMarkerSymbolsToPolygon = value;
				NotifyPropertyChanged("ConvertCharacterMarkerSymbolsToPolygon");
                IsModified = true;
            }
		}
	}
}
