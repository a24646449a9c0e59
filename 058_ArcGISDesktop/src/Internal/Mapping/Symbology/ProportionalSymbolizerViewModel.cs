/*
 * Drives the proportional-symbol renderer page of the symbology pane. It builds its UI state
 * either from a layer's existing CIMProportionalRenderer or by creating a new one, then keeps
 * preview images, labels and colors in step as the renderer changes. Renderer reads and symbol
 * previews run on QueuedTask, and the resulting buffers become bitmaps that are assigned to bound
 * properties after the await. Most entry points bracket their work with
 * SetLayerSymbologyContentProviderFlags so the pane sees an updating state and, on failure, an
 * error flag; two of them also hold the busy flag through SetBusy and ClearBusy. The three
 * _editing flags record which of the default, exclusion or background symbol is being changed
 * before ApplySymbols or the base picker runs, and Dispose releases commands and event
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Core.Internal.CIM;


namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	internal partial class ProportionalSymbolizerViewModel : SymbolizerViewModelBase, ISymbolApply, ISymbolQuery, ISymbologyUpdateColorCallback, ISymbolPatchUpdatedCallback, 
																				IUnitHandler, ISymbolUnitChangeListener, ISampleSizeUpdated, IQuerySampleSize, IHistogramUpdate
	{

		#region Private Members

		/// <summary>
		/// Names of WPF Visibility values, stored as strings in FlanneryVisibility and
		/// BackgroundVisibility rather than as the enum.
		/// </summary>
		private const string c_VisibilityVisible = "Visible";
		private const string c_VisibilityCollapsed = "Collapsed";


		/// <summary>
		/// Set by UpdateSymbolAsync for group -3; ShowSymbolPickerAsync clears it and never sets
		/// it, so only that path marks the background symbol as the one being replaced.
		/// </summary>
		private bool _editingBackgroundSymbol;
		/// <summary>
		/// Set when group -1 reaches UpdateSymbolAsync, or when the picker opens on the
		/// default-symbol legend group while UseDefaultSymbol is on.
		/// </summary>
		private bool _editingDefaultSymbol;
		/// <summary>
		/// Symbol for excluded values; LegendUpdated recolors it in place when the exclusion legend
		/// class changes color.
		/// </summary>
		private CIMSymbolReference _exclusionSymbol;
		/// <summary>
		/// Set for group -2 in UpdateSymbolAsync, or by the picker for the other-symbol group, or
		/// for the default-symbol group when UseDefaultSymbol is off.
		/// </summary>
		private bool _editingExclusionSymbol;

		/// <summary>
		/// Commands bound by the view; Dispose calls Disconnect on every one of them without a null
		/// check, so each must be assigned before disposal.
		/// </summary>
		private RelayCommand _symbolImageClickedCmd;
		private RelayCommand _backgroundSymbolImageClickedCmd;
		private RelayCommand _showExcludedValuesCmd;
		private RelayCommand _defaultSymbolImageClickedCmd;
		private RelayCommand _exclusionSymbolImageClickedCmd;
		private RelayCommand _reverseOrderCmd;
		private RelayCommand _copyStatisticsCmd;
		private RelayCommand _editBreakFieldExpressionCmd;
		private RelayCommand _unitNameChangedCmd;
		private RelayCommand _defaultLabelDescriptionCmd;
		private RelayCommand _exclusionLabelDescriptionCmd;
		private RelayCommand _regenerateClassesCmd;
		private RelayCommand _isSizeBoundedUpdatedCmd;
		private RelayCommand _drawProportionalSymbolsAboveAllLayersCmd;
		private RelayCommand _customPatchShapePickerCmd;
		private RelayCommand _histogramBinsChangedCmd;
		private RelayCommand _updateLegendHeadingCmd;

		/// <summary>
		/// Value that SampleSize is reset to on each InitializeAsync run that gets past the
		/// initialized and busy checks.
		/// </summary>
		private const int c_defaultSampleSize = 10000;
		/// <summary>
		/// Replaced with a new CIMNumericFormat during initialization.
		/// </summary>
		private CIMNumberFormat _numberFormat;

		#endregion // Private Members


		/// <summary>
		/// Written through ISampleSizeUpdated and read back through IQuerySampleSize, so both
		/// interfaces share this one value.
		/// </summary>
		public int SampleSize { get; set; }

		/// <summary>Only records the value, as the class breaks page does; it does not regenerate the classes.</summary>
		void ISampleSizeUpdated.SetSampleSize(int sampleSize)
		{
			SampleSize = sampleSize;
		}

		int IQuerySampleSize.QuerySampleSize() => SampleSize;

		public bool AscendingOrder { get; set; }

		public FieldsPickerProperties FieldPickerProps { get; set; }

		public FieldsPickerProperties NormalizationFieldPickerProps { get; set; }

		/// <summary>
		/// Get-only; Dispose detaches its PropertyChanged handler and the StopValueChanged handler
		/// of each stop it holds.
		/// </summary>
		public HistogramProperties HistogramProperties { get; }



		/// <summary>
		/// Collapsed for line features and Visible otherwise, set during InitializeAsync.
		/// </summary>
		public string FlanneryVisibility { get; set; }
		/// <summary>
		/// Visible only for polygon features.
		/// </summary>
		public string BackgroundVisibility { get; set; }

		/// <summary>
		/// Decides in LegendUpdated whether a color change on the default-symbol legend group
		/// recolors the default symbol (true) or the exclusion symbol (false, and only when
		/// ShowExclusion is on).
		/// </summary>
		public bool NullValuesEnabled { get; set; }
		/// <summary>
		/// Initialized to red.
		/// </summary>
		public CIMColor SelectedFillColor { get; set; }




		/// <summary>
		/// Regenerates the four symbol previews so they reflect the layer's current Transparency.
		/// When background is true the pane is not put into its updating state, and any error text
		/// is shown through the layer error message instead of the pane flags. Does nothing before
		/// initialization or when SetBusy reports false.
		/// </summary>
		public async override Task LayerTransparencyUpdated(bool background = false)
		{
			if (!ViewModelInitialized)
				return;

			string message = null;
			bool errorMessage = false;
			bool busySet = false;
			try
			{
				// The early return still passes through finally, but busySet stays false, so
				// ClearBusy is not called for a hold this call never took.
				if (!SetBusy())
				{
					return;
				}
				busySet = true;

				if (!background)
				{
					//Let the associated Pane know we are updating.
					SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, false, errorMessage, message, false, null);
				}

				// These throws land in the catch below, so a missing layer or a wrong renderer
				// type ends as an error flag on the pane rather than an exception to the caller.
				if (SelectedLayer == null)
					throw new Exception("ProportionalSymbolizerViewModel LayerTransparencyUpdated : SelectedLayer is null");

				var featureLayer = SelectedLayer as IInternalFeatureRendererInfo;

				if (featureLayer.GetRendererType(CurrentRendererTarget) != FeatureRendererType.ProportionalRenderer)
					throw new Exception("ProportionalSymbolizerViewModel LayerTransparencyUpdated : FeatureRendererType is not ProportionalRenderer.");

				IPreviewBufferInterop defaultSymbolInterop = null;
				IPreviewBufferInterop currentSymbolInterop = null;
				IPreviewBufferInterop backgroundSymbolInterop = null;
				IPreviewBufferInterop exclusionSymbolInterop = null;

				// Read before entering QueuedTask and captured by the lambda.
				var colorMgmtSettings = Utilities.GetColorManagementSettingsFromActiveView();
				// Only the CIM reads and preview rendering run on the worker thread; the buffers
				// leave through the locals declared above and become bitmaps after the await.
				await QueuedTask.Run(() =>
				{
					var proportionalRend = featureLayer.GetRendererWorkerThread(CurrentRendererTarget) as CIMProportionalRenderer;

					// Default and exclusion symbols use their own patch and custom patch from the
					// renderer with the same two size arguments, while the min and background
					// symbols get an empty PatchShapeArgs.
					if (proportionalRend.DefaultSymbol != null)
					{
						//DefaultSymbol patch
						var patchArgs = CreatePatchShapeArgs(featureLayer, proportionalRend.DefaultSymbolPatch, proportionalRend.DefaultSymbolCustomPatch, 20, 16);
						defaultSymbolInterop = SymbolizerUtils.GenerateSymbolPreviews_Sync(proportionalRend.DefaultSymbol, patchArgs, featureLayer.UsesRealWorldSymbolSizes, colorMgmtSettings, SelectedLayer.Transparency);
					}

					// The min symbol's preview feeds CurrentSymbolImage.
					if (proportionalRend.MinSymbol != null)
					{
						//CurrentSymbol patch
						currentSymbolInterop = SymbolizerUtils.GenerateSymbolPreviews_Sync(proportionalRend.MinSymbol, new PatchShapeArgs() { }, featureLayer.UsesRealWorldSymbolSizes, colorMgmtSettings, SelectedLayer.Transparency);
					}

					if (proportionalRend.BackgroundSymbol != null)
					{
						//Background symbol patch
						backgroundSymbolInterop = SymbolizerUtils.GenerateSymbolPreviews_Sync(proportionalRend.BackgroundSymbol, new PatchShapeArgs() { }, featureLayer.UsesRealWorldSymbolSizes, colorMgmtSettings, SelectedLayer.Transparency);
					}

					if (proportionalRend.ExclusionSymbol != null)
					{
						//Exclusion symbol patch
						var patchArgs = CreatePatchShapeArgs(featureLayer, proportionalRend.ExclusionSymbolPatch, proportionalRend.ExclusionSymbolCustomPatch, 20, 16);							
						exclusionSymbolInterop = SymbolizerUtils.GenerateSymbolPreviews_Sync(proportionalRend.ExclusionSymbol, patchArgs, featureLayer.UsesRealWorldSymbolSizes, colorMgmtSettings, SelectedLayer.Transparency);
					}
				});

				// A null or zero-size buffer leaves the existing image and its size untouched, so
				// an absent symbol keeps its previous preview.
				if (defaultSymbolInterop != null && defaultSymbolInterop.GetSize() != 0)
				{
					var backgroundImageSource = ArcGIS.Desktop.Internal.Framework.Utilities.BitmapUtil.CreateBitmapFromBuffer(defaultSymbolInterop.GetBuffer(), defaultSymbolInterop.GetSize());
					// Freezing makes the bitmap read-only, which lets WPF use it on threads other
					// than the one that created it.
					backgroundImageSource.Freeze();

					this.DefaultSymbolImage = backgroundImageSource;
					this.DefaultSymbolImageHeight = DefaultSymbolImage.Height;
					this.DefaultSymbolImageWidth = DefaultSymbolImage.Width;
				}

				if (currentSymbolInterop != null && currentSymbolInterop.GetSize() != 0)
				{
					var currentImageSource = ArcGIS.Desktop.Internal.Framework.Utilities.BitmapUtil.CreateBitmapFromBuffer(currentSymbolInterop.GetBuffer(), currentSymbolInterop.GetSize());
					currentImageSource.Freeze();

					this.CurrentSymbolImage = currentImageSource;
					this.CurrentSymbolImageHeight = CurrentSymbolImage.Height;
					this.CurrentSymbolImageWidth = CurrentSymbolImage.Width;
				}

				if (backgroundSymbolInterop != null && backgroundSymbolInterop.GetSize() != 0)
				{
					var backgroundImageSource = ArcGIS.Desktop.Internal.Framework.Utilities.BitmapUtil.CreateBitmapFromBuffer(backgroundSymbolInterop.GetBuffer(), backgroundSymbolInterop.GetSize());
					backgroundImageSource.Freeze();

					this.BackgroundSymbolImage = backgroundImageSource;
					this.BackgroundSymbolImageHeight = BackgroundSymbolImage.Height;
					this.BackgroundSymbolImageWidth = BackgroundSymbolImage.Width;
				}

				if (exclusionSymbolInterop != null && exclusionSymbolInterop.GetSize() != 0)
				{
					var exclusionImageSource = ArcGIS.Desktop.Internal.Framework.Utilities.BitmapUtil.CreateBitmapFromBuffer(exclusionSymbolInterop.GetBuffer(), exclusionSymbolInterop.GetSize());
					exclusionImageSource.Freeze();

					this.ExclusionSymbolImage = exclusionImageSource;
					this.ExclusionSymbolImageHeight = ExclusionSymbolImage.Height;
					this.ExclusionSymbolImageWidth = ExclusionSymbolImage.Width;
				}

			}
			catch (System.Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
				System.Diagnostics.Trace.WriteLine(ex.Message);
				System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");

				errorMessage = true;
			}
			finally
			{
				// After disposal the pane is not told anything. ClearBusy still runs once SetBusy has.
				if (!Disposed)
				{
					// A non-empty result from combining the layer's content-provider error text
					// with message is treated as an error even when nothing threw in this call.
					string symbologyContentProviderMessage = SymbolizerUtils.AppendToSymbologyContentProvideErrorMessage(SelectedLayer, message);
					if (!background)
					{
						//Let the associated Pane know we are done updating.
						SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage || !string.IsNullOrEmpty(symbologyContentProviderMessage), symbologyContentProviderMessage, false, null);
					}
					else if (!string.IsNullOrEmpty(symbologyContentProviderMessage))
					{
						//Display the layer error message
						SymbolizerUtils.LayerSymbologyContentProviderErrorMessage(SelectedLayer, true, symbologyContentProviderMessage);
					}
				}

                if (busySet)
                    ClearBusy();
			}
		}

		/// <summary>
		/// Replaces one symbol by serializing symbolRef and sending it through ApplySymbols,
		/// initializing first if needed. Negative group indices pick a special symbol: -1 default,
		/// -2 exclusion, -3 background; any other value sets no flag. The flags are only set here,
		/// never cleared, so one left on by an earlier call stays on.
		/// </summary>
		public async override Task UpdateSymbolAsync(int groupIndex, int symbolIndex, CIMSymbolReference symbolRef)
		{
			if (!ViewModelInitialized)
			{
				await InitializeAsync();
			}

			if (groupIndex == -1)
			{
				_editingDefaultSymbol = true;
			}
			else if (groupIndex == -2)
			{
				_editingExclusionSymbol = true;
			}
			else if (groupIndex == -3)
			{
				_editingBackgroundSymbol = true;
			}

			var apply = (ISymbolApply)this;
			// The inner await finishes serializing before the list is built, so ApplySymbols
			// receives a one-item list holding the serialized symbol reference.
			await apply.ApplySymbols(new List<string>()
				{ await ArcGIS.Desktop.Internal.Models.Utilities.Util.SerializeCIMObjectAsync(symbolRef) });
		}

		/// <summary>
		/// Applies a color change made on a legend class to the matching symbol held by this view
		/// model and refreshes that symbol's image. Nothing happens for a null class or before
		/// initialization.
		/// </summary>
		public async override Task LegendUpdated(LegendClass updatedLegendClass, bool background)
		{
			if (updatedLegendClass == null)
				return;

			if (!ViewModelInitialized)
				return;

			bool errorMessage = false;
			try
			{
				if (!background)
				{
					//Let the associated Pane know we are updating.
					SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
				}

				var colorXmlString = updatedLegendClass.ColorXML;
				// The class color arrives as XML and is deserialized on the worker thread; a null
				// result returns early, which still runs finally and ends the pane's updating
				// state.
				var updatedCIMColor = await QueuedTask.Run(() => ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMColor>(colorXmlString));

				if (updatedCIMColor == (CIMColor)null)
					return;

				var featureRendererInfo = GetFeatureRendererInfo();

				var colorMgmtSettings = Utilities.GetColorManagementSettingsFromActiveView();

				// Converts legend group numbering to the renderer's; the branches below compare
				// against the CIM value.
				int groupIndex = SymbolizerUtils.GetCIMUniqueValueGroupIndexFromLegendGroupIndex(this.SelectedLayer, updatedLegendClass.GroupIndex, CurrentRendererTarget);
				// The default-symbol group holds either the null-value symbol or, when null values
				// are off, the exclusion symbol. Example: a DefaultSymbol index with
				// NullValuesEnabled false and ShowExclusion true skips the default branch and
				// recolors _exclusionSymbol; with ShowExclusion also false no branch matches and
				// nothing changes.
				if (groupIndex == (int)ProportionalGroupOption.BoundedSymbol) // bounded symbol represented by group index = 0
				{
					// Recolors the template symbol in place, rebuilds CurrentSymbolImage from it,
					// then repaints the histogram colors on the UI thread.
					if (_templateSymbol != null)
					{
						_templateSymbol.Symbol.SetColor(updatedCIMColor);
					}

					var previewTemplateSymbol = await MappingModule.GeneratePreviewBufferFromSymbol(_templateSymbol, new PatchShapeArgs(), featureRendererInfo.UsesRealWorldSymbolSizes,
																colorMgmtSettings, SelectedLayer.Transparency, Progressor.None);

					if (previewTemplateSymbol != null && previewTemplateSymbol.GetSize() != 0)
					{
						this.CurrentSymbolImage = ArcGIS.Desktop.Internal.Framework.Utilities.BitmapUtil.CreateBitmapFromBuffer(previewTemplateSymbol.GetBuffer(), previewTemplateSymbol.GetSize());
					}

					await Utilities.StartOnUIThread(() => { UpdateHistogramColors(); }, System.Windows.Threading.DispatcherPriority.Normal, true);
				}
				else if (groupIndex == (int)ProportionalGroupOption.DefaultSymbol && NullValuesEnabled)
				{
					if (_defaultSymbolRef != null)
					{
						_defaultSymbolRef.Symbol.SetColor(updatedCIMColor);
					}

					// The patch comes from the legend class for the active color settings, so no
					// separate preview rendering is needed; the label is copied along with it.
					DefaultSymbolImage = updatedLegendClass.GetPatchForColorSettings(colorMgmtSettings);
					DefaultSymbolImage.Freeze();
					DefaultSymbolLabel = updatedLegendClass.Label;
				}
				else if (groupIndex == (int)ProportionalGroupOption.DefaultSymbol && !NullValuesEnabled && ShowExclusion)
				{
					if (_exclusionSymbol != null)
					{
						_exclusionSymbol.Symbol.SetColor(updatedCIMColor);
					}

					ExclusionSymbolImage = updatedLegendClass.GetPatchForColorSettings(colorMgmtSettings);
					ExclusionSymbolImage.Freeze();
					ExclusionLabel = updatedLegendClass.Label;
				}
				else if (groupIndex == (int)ProportionalGroupOption.OtherSymbol)
				{
					if (_exclusionSymbol != null)
					{
						_exclusionSymbol.Symbol.SetColor(updatedCIMColor);
					}

					ExclusionSymbolImage = updatedLegendClass.GetPatchForColorSettings(colorMgmtSettings);
					ExclusionSymbolImage.Freeze();
					ExclusionLabel = updatedLegendClass.Label;
				}
			}
			catch (System.Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
				System.Diagnostics.Trace.WriteLine(ex.Message);
				System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");

				errorMessage = true;
			}
			finally
			{
				// Runs on the early returns as well, so a foreground update always leaves the
				// pane's updating state, with the error flag set only when an exception was
				// caught.
				if (!background)
				{
					//Let the associated Pane know we are done updating.
					SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
				}
			}
		}

		/// <summary>
		/// With garbageCollector false, releases managed resources: the color palette, every
		/// command, the field-picker, histogram and stop handlers, the three map event
		/// subscriptions and the unit handler registration. A second call returns at once, and
		/// base.Dispose runs in both modes.
		/// </summary>
		public override void Dispose(bool garbageCollector)
		{
			if (Disposed)
				return;

			if (!garbageCollector)
			{
				//clean up managed objects
				DisposeColorPalette(this);

				_symbolImageClickedCmd.Disconnect();
				_defaultSymbolImageClickedCmd.Disconnect();
				_exclusionSymbolImageClickedCmd.Disconnect();
				_backgroundSymbolImageClickedCmd.Disconnect();
				_showExcludedValuesCmd.Disconnect();
				_reverseOrderCmd.Disconnect();
				_copyStatisticsCmd.Disconnect();
				_editBreakFieldExpressionCmd.Disconnect();
				_unitNameChangedCmd.Disconnect();
				_defaultLabelDescriptionCmd.Disconnect();
				_exclusionLabelDescriptionCmd.Disconnect();
				_regenerateClassesCmd.Disconnect();
				_isSizeBoundedUpdatedCmd.Disconnect();
				_drawProportionalSymbolsAboveAllLayersCmd.Disconnect();
				_customPatchShapePickerCmd.Disconnect();
				_histogramBinsChangedCmd.Disconnect();
				_updateLegendHeadingCmd.Disconnect();

				if (FieldPickerProps != null)
					FieldPickerProps.PropertyChanged -= FieldPickerProps_PropertyChanged;

				if (NormalizationFieldPickerProps != null)
					NormalizationFieldPickerProps.PropertyChanged -= NormalizationFieldPickerProps_PropertyChanged;

				if (HistogramProperties != null)
				{
					HistogramProperties.PropertyChanged -= HistogramProperties_PropertyChanged;
					if (HistogramProperties.Stops != null)
					{
						foreach (var stop in HistogramProperties.Stops)
							stop.StopValueChanged -= stop_StopValueChanged;
					}
				}

				MapPropertyChangedEvent.Unsubscribe(OnMapPropertyChanged);
				LayerFieldDescriptionChangedEvents.Unsubscribe(OnLayerFieldDescriptionChanged);
				MapMemberConnectionStatusReconnectedEvent.Unsubscribe(OnMapMemberReconnected);

				// Unregistration is queued on the UI thread and not awaited, so it may complete
				// after base.Dispose has run.
				Util.NonAwaitCall(() =>
				{
					return Utilities.StartOnUIThread(() =>
					{
						SymbolEditorUnits.UnregisterHandler(this);
					}, System.Windows.Threading.DispatcherPriority.Normal, true);
				}
									);

			}
			base.Dispose(garbageCollector);
		}

		/// <summary>
		/// Initialize view from selected layer
		/// </summary>
		public override async Task InitializeAsync(string identifier = null)
		{
			// Runs at most once per view model: an initialized model returns at once, as does one
			// where SetBusy reports false. Defaults are set before the renderer is read, and
			// base.InitializeAsync runs last. Exceptions are only traced; unlike the update
			// methods, no error flag reaches the pane.
			bool busySet = false;
			try
			{
				if (ViewModelInitialized)
					return;

				if (!SetBusy())
				{
					return;
				}
				busySet = true;

				SelectedFillColor = ColorFactory.Instance.RedRGB;
				SampleSize = c_defaultSampleSize;
				AscendingOrder = true;
				_numberFormat = new CIMNumericFormat();

				InitUnitsList(true);

				if (IsLineFeature())
				{
					FlanneryVisibility = c_VisibilityCollapsed;
				}
				else
				{
					FlanneryVisibility = c_VisibilityVisible;
				}

				BackgroundVisibility = (IsPolygonFeature() ? c_VisibilityVisible : c_VisibilityCollapsed);

				// Does layer already have a renderer?
				var featureRendererInfo = GetFeatureRendererInfo();

				// An existing proportional renderer is loaded as it stands; any other renderer
				// type sends identifier to CreateNewProportionalRenderer instead.
				if (featureRendererInfo.GetRendererType(CurrentRendererTarget) == FeatureRendererType.ProportionalRenderer)
				{
					await InitUIFromExistingRenderer();
				}
				else
				{
					await CreateNewProportionalRenderer(identifier);
				}
				await base.InitializeAsync();
			}
			catch (System.Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin InitializeAsync ---");
				System.Diagnostics.Trace.WriteLine(ex.Message);
				System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end InitializeAsync ---");
			}
			finally
			{
				if (busySet)
					ClearBusy();
			}
		}

		/// <summary>
		/// Reloads the UI from the current renderer, passing true and the background flag. It is
		/// skipped only when the model is uninitialized and the layer is invalid, so an initialized
		/// model refreshes even if the layer check would fail.
		/// </summary>
		public override async Task Refresh(bool background = false)
		{
			if (!ViewModelInitialized && !SymbolizerUtils.IsLayerValid(SelectedLayer))
				return;

			await InitUIFromExistingRenderer(true, background);
		}

		/// <summary>
		/// Records which special symbol the picker will edit before the base class opens it; the
		/// background flag is always cleared here and never set.
		/// </summary>
		public override async Task ShowSymbolPickerAsync(LegendClass selectedLegendClass, int symbolIndex = -1)
		{
			if (selectedLegendClass == null)
				return;

			_editingBackgroundSymbol = false;
			_editingDefaultSymbol = false;
			_editingExclusionSymbol = false;

			bool useDefaultSymbol = false;
			if (ViewModelInitialized)
			{
				// Before initialization the renderer's own UseDefaultSymbol is read instead of the
				// view model property.
				useDefaultSymbol = UseDefaultSymbol;
			}
			else
			{
				var csVersion = await (SelectedLayer as IInternalFeatureRendererInfo).GetRendererAsync(CurrentRendererTarget) as CIMProportionalRenderer;
				useDefaultSymbol = csVersion.UseDefaultSymbol;
			}

			int cimVersionGroupIndex = SymbolizerUtils.GetCIMUniqueValueGroupIndexFromLegendGroupIndex(this.SelectedLayer, selectedLegendClass.GroupIndex, CurrentRendererTarget);
			// Example: a DefaultSymbol group with UseDefaultSymbol false sets the exclusion flag,
			// since that group then holds the exclusion symbol.
			if (cimVersionGroupIndex == (int)ProportionalGroupOption.DefaultSymbol)
			{
				if (useDefaultSymbol)
				{
					_editingDefaultSymbol = true;
				}
				else
				{
					_editingExclusionSymbol = true;
				}
			}
			else if (cimVersionGroupIndex == (int)ProportionalGroupOption.OtherSymbol)
			{
				_editingExclusionSymbol = true;
			}

			await base.ShowSymbolPickerAsync(selectedLegendClass);
		}

		/// <summary>
		/// Applies a patch-shape change for the default or exclusion symbol. The legend group is 1
		/// for the default symbol; for the exclusion symbol it is 1 without a default symbol and 2
		/// with one, and the class index is always 0. Returns without work when the same view model
		/// instance is passed as old and new, or when the targeted symbol is turned off.
		/// </summary>
		internal async Task SelectedPatchShapeChanged(PatchShapeViewModel oldPatchShapeVM, PatchShapeViewModel updatedPatchShapeVM, bool defaultSymbol)
		{
			if (!ViewModelInitialized)
				return;

			if (oldPatchShapeVM == updatedPatchShapeVM)
				return;

			bool errorMessage = false;
			try
			{
				//Let the associated Pane know we are updating. Clears the error message
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);

				var legendGroupIndex = -1;
				var legendClassIndex = 0;

				var featureRendererInfo = GetFeatureRendererInfo();

				if (defaultSymbol)
				{
					// These returns happen inside try, so finally still clears the updating state
					// set above.
					if (!UseDefaultSymbol)
						return;

					legendGroupIndex = 1;
				}
				else
				{
					if (!ShowExclusion)
						return;

					if (!UseDefaultSymbol)
					{
						legendGroupIndex = 1;
					}
					else
					{
						legendGroupIndex = 2;
					}
				}

				// Item1 is the patch shape value and Item2 the custom legend patch payload; both
				// old and new are resolved so the operation can carry each pair.
				var oldPatchShapeAndCustomLegendPatch = await GetPatchShapeAndCustomLegendPatchFromPatchShapeVM(oldPatchShapeVM, featureRendererInfo);
				var updatedPatchShapeAndCustomLegendPatch = await GetPatchShapeAndCustomLegendPatchFromPatchShapeVM(updatedPatchShapeVM, featureRendererInfo);

				var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(this.SelectedLayer);
				// With a content provider outside test mode, the change goes through an
				// UpdateSymbolPatchShapeOperation holding old and new values; otherwise the
				// renderer service is called directly on the worker thread with only the new
				// values.
				if (provider != null && !FrameworkApplication.TestMode)
				{
					var op = new UpdateSymbolPatchShapeOperation(
																this.SelectedLayer,
																new int[] { legendGroupIndex },
																new int[] { legendClassIndex },
																new int[] { oldPatchShapeAndCustomLegendPatch.Item1 },
																new int[] { updatedPatchShapeAndCustomLegendPatch.Item1 },
																GetIdentifier(),
																CurrentRendererTarget,
																this,
																new ICIMPayload[] { oldPatchShapeAndCustomLegendPatch.Item2 },
																new ICIMPayload[] { updatedPatchShapeAndCustomLegendPatch.Item2 });
					await provider.DoOperation(op);
				}
				else
					await QueuedTask.Run(() => MappingModule.Current.RendererService.UpdateSymbolPatchShape(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
						new int[] { legendGroupIndex }, new int[] { legendClassIndex }, new int[] { updatedPatchShapeAndCustomLegendPatch.Item1 },
						new ICIMPayload[] { updatedPatchShapeAndCustomLegendPatch.Item2 }, GetIdentifier(), CurrentRendererTarget, this));
			}
			catch (System.Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("--- Symbology dock pane  : begin ---");
				System.Diagnostics.Trace.WriteLine(ex.Message);
				System.Diagnostics.Trace.WriteLine("--- Symbology dock pane  : end ---");

				errorMessage = true;
			}
			finally
			{
				// Always clears the updating state, with the error flag set only if an exception
				// was caught.
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
			}
		}
	}
}
