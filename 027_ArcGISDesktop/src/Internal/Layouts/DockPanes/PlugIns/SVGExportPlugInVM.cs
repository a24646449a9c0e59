/*
 * View model for the SVG export options, built on the shared export dock-pane base. Refresh
 * records the active pane, copies saved SVGFormat options into its properties when initializing,
 * and raises change notifications for the bound values. Turning on OutputAsImage clears font
 * embedding and marker conversion, and flips SupportNonVisibleMapLayers.
 */
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Export;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
	[SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
	[SuppressMessage("ReSharper", "ClassWithVirtualMembersNeverInherited.Global")]
	internal class SVGExportPlugInVM : ExportDockPanePlugInVMBase
	{
		private bool _outputAsImage;
		private bool _removeThinLineArtifact;
		private bool _convertCharacterMarkerSymbolsToPolygon;

		protected override bool IsVectorFormat => true;

		/// <summary>
		/// Fonts start embedded. The conversion flag is set through its setter, so a new instance
		/// has already raised that notification and set IsModified.
		/// </summary>
		public SVGExportPlugInVM()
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

			// _initialized stays false for the whole refresh and becomes true only after the last
			// notification.
			_initialized = false;

			if (exportPane == ExportPane.Map)
			{
				NotifyPropertyChanged("LockAspectRatio");
				NotifyPropertyChanged("AspectRatioEnabled");
				NotifyPropertyChanged("Width");
				NotifyPropertyChanged("Height");

				if (initialize && exportSettings != null)
				{
					// exportSettings must be an SVGFormat, because the as cast yields null for any
					// other type and the property read then throws. OutputAsImage is assigned
					// after EmbedFonts, so full rasterization overrides the saved font flag; the
					// conversion flag comes after it and keeps its saved value. Example: embed
					// true, rasterize true, convert true ends as EmbedFonts false and conversion
					// true.
					EmbedFonts = (exportSettings as SVGFormat).DoEmbedFonts;
					RasterResampleRatio = (int) (exportSettings as SVGFormat).ImageQuality;
					OutputAsImage = (exportSettings as SVGFormat).DoFullRasterization;
					ConvertCharacterMarkerSymbolsToPolygon = (exportSettings as SVGFormat).DoConvertCharacterMarkerSymbolsToPolygon;
					RemoveThinLineArtifact = (exportSettings as SVGFormat).DoRemoveThinLineArtifact;
                    // EmbedFonts and RemoveThinLineArtifact raise no notification of their own, so
                    // these calls update their bindings.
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
						// Only the layout branch takes Resolution from the saved settings; the map
						// branch leaves it unchanged.
						Resolution = exportSettings.Resolution;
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
						// With no saved settings, a layout export starts at 300; later
						// non-initializing refreshes restore the value kept in _layoutResolution.
						Resolution = 300;
					}
				}
				else
				{
					Resolution = _layoutResolution;
				}
				NotifyPropertyChanged("Resolution");
			}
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
		
		/// <summary>
		/// Hidden map layers are offered only while the output is not a full image.
		/// </summary>
		public override bool SupportNonVisibleMapLayers => !_outputAsImage;

		public bool EmbedFonts { get; set; }

		public bool OutputAsImage
		{
			get
			{
				return _outputAsImage;
			}
			set
			{
				_outputAsImage = value;
				if (_outputAsImage)
				{
					// Full rasterization forces both options off. Setting it back to false
					// restores neither, so their earlier values are lost.
					EmbedFonts = false;
					NotifyPropertyChanged("EmbedFonts");
					ConvertCharacterMarkerSymbolsToPolygon = false;
				}
				NotifyPropertyChanged("SupportNonVisibleMapLayers");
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
				_removeThinLineArtifact = value;
                IsModified = true;
            }

		}

		public string OutputAsImageTooltip => string.Format(Properties.Resources.PDFOutputasImageTooltip, Properties.Resources.ExportDescriptionSvg);

		public bool ConvertCharacterMarkerSymbolsToPolygon
		{
			get
			{
				return _convertCharacterMarkerSymbolsToPolygon;
			}
			set
			{
				_convertCharacterMarkerSymbolsToPolygon = value;
				NotifyPropertyChanged("ConvertCharacterMarkerSymbolsToPolygon");
                IsModified = true;
            }
		}
	}
}
