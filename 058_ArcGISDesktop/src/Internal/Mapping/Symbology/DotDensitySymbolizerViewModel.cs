/*
 * Drives the dot density symbology pane for the selected layer. It either builds a new dot density
 * renderer for a layer that has none, or reads an existing one into the view model's properties.
 * Both paths take the busy flag, call the renderer service inside QueuedTask.Run and build
 * DotDensityContainerCollection. That collection holds one container per field, then an empty
 * container, then an exclusion container when one is added. Later edits, such as label changes, go
 * through UpdateCIMAsync. It serializes the layer's current renderer and the edited one, then
 * submits them as an undoable operation through the layer's symbology content provider, or updates
 * the layer directly when there is no provider or in test mode. ViewModelInitialized gates this:
 * LabelUpdated ignores calls until one of the two setup paths has finished and set it.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.Diagnostics;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	internal partial class DotDensitySymbolizerViewModel : SymbolizerViewModelBase, ISymbolApply, IUnitHandler, ISymbologyUpdateColorCallback, ISymbolPatchUpdatedCallback,
		IDotDensityChartItemContainerCallback, ISampleSizeUpdated, IQuerySampleSize
	{
		/// <summary>
		/// Set during init from whether the renderer's ExclusionClause is non-empty. An exclusion
		/// container is built only when this and _showExcludedValues are both true.
		/// </summary>
		private bool _rendererHasExcludedValues = false;
		/// <summary>
		/// Read only in InitUIFromExistingRenderer, where it must be true, together with
		/// _rendererHasExcludedValues, for the exclusion container and its warning.
		/// </summary>
		private bool _showExcludedValues;
		/// <summary>
		/// Holds the background symbol XML returned by the interop result; both setup paths
		/// overwrite it.
		/// </summary>
		private string _backgroundSymbolRefXML;
		/// <summary>
		/// True only while InitUIFromExistingRenderer runs; its finally block resets it even when
		/// the method fails.
		/// </summary>
		private bool _intializingFromRenderer = false;
		/// <summary>
		/// Read with a null-conditional, so when it or its scales manager is null, ZoomScale is
		/// left unchanged by both setup paths.
		/// </summary>
		public MapViewInternal MapView { get; }
		/// <summary>
		/// Collection of dot density chart item containers
		/// </summary>
		public ArcGIS.Desktop.Internal.Core.ThreadSafeObservableCollection<DotDensityChartItemContainer> DotDensityContainerCollection { get; set; }

		/// <summary>
		/// Background symbol image
		/// </summary>
		public ImageSource BackgroundSymbolImage { get; set; }

		/// <summary>
		/// Specified dot size
		/// </summary>
		public double DotSize { get; set; }

		/// <summary>
		/// Specified dot value
		/// </summary>
		public double DotValue { get; set; }

		/// <summary>
		/// Current specified color ramp
		/// </summary>
		public ColorRampItem CurrentColorRamp { get; set; }

		/// <summary>
		/// Current specified dot sample size
		/// </summary>
		public int SampleSize { get; set; }

		/// <summary>Only records the value, as the class breaks page does; it does not regenerate the dots.</summary>
		void ISampleSizeUpdated.SetSampleSize(int sampleSize)
		{
			SampleSize = sampleSize;
		}

		/// <summary>
		/// Returns the stored value, which reflects the last SetSampleSize call or the SampleSize
		/// read in InitUIFromExistingRenderer; CreateDotDensityRenderer does not set it.
		/// </summary>
		int IQuerySampleSize.QuerySampleSize() => SampleSize;

		/// <summary>
		/// Current specified random seed
		/// </summary>
		public int RandomSeed { get; set; }

		/// <summary>
		/// Number of dots label (the background dot symbol's label)
		/// </summary>
		public string DotDensitySymbolLabel { get; set; }

		/// <summary>
		/// Unit dot symbol represents label
		/// </summary>
		public string DotDensityUnit { get; set; }

		/// <summary>
		/// Check box for keeping the density maintained.
		/// </summary>
		public bool MaintainDensity { get; set; }

		/// <summary>
		/// 	<para>
		/// 		<c>Optional</c>Zoom scale. Specified when <see cref="MaintainDensity"/> is set to <c>true</c>, otherwise <c>null</c>.
		/// 	</para>
		/// </summary>
		public Scale ZoomScale { get; set; }

		/// <summary>
		/// Includes symbol representing features with attributes that do not match the rule for the dot density renderer in the symbology section.
		/// </summary>
		public bool ShowExclusion { get; set; }

		/// <summary>
		/// Creates a dot density renderer for a layer that uses another renderer type, fills the
		/// view model from it, builds the first field container and the empty container, then
		/// submits the new renderer. Failures are logged and only flagged; they do not propagate to
		/// the caller.
		/// </summary>
		private async Task CreateDotDensityRenderer(string identifier)
		{
			// Guards against building a second renderer once the view model is already set up.
			if (ViewModelInitialized) return;

			// Returns before the try block, so ClearBusy and the provider release in finally do
			// not run when busy was not acquired here.
			if (!SetBusy()) return;

			// init with no busy checks
			bool errorMessage = false;
			// Carries a user-facing message to the finally block; paths that throw leave it null
			// and only set errorMessage.
			string message = null;
			try
			{
				//Set whether we need to ask the current doc to stash/restore the current content
				//This depends on whether we have already changed the style renderer or not.
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true);

				// Debug builds stop here; other builds throw, and the catch block logs the
				// exception.
				Debug.Assert(SelectedLayer != null);
				if (SelectedLayer == null)
					throw new Exception("DotDensitySymbolizerViewModel CreateDotDensityRenderer : SelectedLayer is null");

				// Binds featureRendererInfo for the later renderer, picker and patch calls.
				if (!(SelectedLayer is IInternalFeatureRendererInfo featureRendererInfo))
					throw new Exception("DotDensitySymbolizerViewModel CreateDotDensityRenderer : IInternalFeatureRendererInfo is null");

				// A layer that already has a dot density renderer is rejected; the exception lands
				// in the catch block, so no message is shown.
				var renderer = await featureRendererInfo.GetRendererAsync(CurrentRendererTarget);
				if (renderer is CIMDotDensityRenderer)
					throw new Exception("DotDensitySymbolizerViewModel CreateDotDensityRenderer : SelectedLayer already uses a dot density renderer.");

				SymbologyPickerProps = ArcGIS.Desktop.Internal.Mapping.CommonControls.RendererPickerProperties.CreateFromFeatureRendererInfo(featureRendererInfo, FeatureRendererType.DotDensityRenderer, CurrentRendererTarget);

				// For an invalid data source, the method returns with a message; finally still
				// reports it and releases the provider.
				if (!SymbolizerUtils.IsLayerValid(SelectedLayer))
				{
					message = SymbolizerRes.LayerInvalidSource;
					errorMessage = true;
					ViewModelInitialized = false;
					return;
				}

				// Patch shapes are initialized before the renderer service is called.
				await InitPatchShapeCollection(featureRendererInfo);

				CIMDotDensityRenderer newDotDensitySymbolizer = null;
				IDotDensityInterop dotDensityResult = null;
				bool noFieldAvailable = false;
				ICIMPayload oldSymbolLayerDrawingPayload = null;

				// Stays -1 when no map view is active; that value is passed to
				// SetupDotDensityRenderer.
				int activeMapViewID = -1;
				if (MappingModule.ActiveMapViewInternal != null)
					activeMapViewID = MappingModule.ActiveMapViewInternal.ViewerID;

				// Captured inside the worker-thread lambda so the undo item below can restore the
				// layer's feature sort settings.
				string featureSortInfosXML = string.Empty;
				// The layer definition and renderer service calls run on the worker thread. Their
				// results come back through the captured locals, which are read only after the
				// await.
				await QueuedTask.Run(() =>
				{
					featureSortInfosXML = SymbolizerUtils.GetFeatureSortInfoXML(SelectedLayer);

					MappingModule.Current.RendererService.SetupDotDensityRenderer(
						 SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, activeMapViewID,
						 SymbolizerUtils.GetMapScale(), out noFieldAvailable, out dotDensityResult);

					// The updated renderer payload is deserialized into a CIM object so its
					// settings can be copied into the view model.
					if (dotDensityResult != null)
					{
						newDotDensitySymbolizer = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMDotDensityRenderer>(dotDensityResult.GetUpdatedRendererPayload());
					}

					// The layer's existing SymbolLayerDrawing is kept as an XML payload so the
					// undo operation can put it back.
					var cifgdf = SelectedLayer.GetDefinition() as CIMGeoFeatureLayerBase;
					if (cifgdf?.SymbolLayerDrawing != null)
						oldSymbolLayerDrawingPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(cifgdf.SymbolLayerDrawing, CIMPayloadFormat.XML);
				});


				// Setup reports that no usable field exists; the method returns with a message and
				// ViewModelInitialized stays false.
				if (noFieldAvailable)
				{
					message = SymbolizerRes.DotDensityNoField;
					errorMessage = true;
					return;
				}

				// Both the interop result and the deserialized renderer are needed for the steps
				// below; either being null ends setup through the catch block.
				if (dotDensityResult == null || newDotDensitySymbolizer == null)
					throw new Exception("DotDensitySymbolizerViewModel CreateDotDensityRenderer  : SetupDotDensityRenderer failed");

				CurrentColorRamp = new ColorRampItem(newDotDensitySymbolizer.ColorRamp);
				DotSize = newDotDensitySymbolizer.DotSize;
				DotValue = newDotDensitySymbolizer.DotValue;
				DotDensityUnit = newDotDensitySymbolizer.UnitLabel;
				DotDensitySymbolLabel = newDotDensitySymbolizer.SymbolLabel;
				RandomSeed = newDotDensitySymbolizer.RandomSeed;
				ShowExclusion = newDotDensitySymbolizer.UseExclusionSymbol;
				// The label preview is refreshed after the unit and symbol labels are set, but
				// before MaintainDensity and ZoomScale.
				UpdateLabelPreview();
				MaintainDensity = newDotDensitySymbolizer.MaintainDensity;
				var mapScaleManager = MapView?.MapScalesManager;
				if (mapScaleManager != null)
				{
					// A reference scale of 0 turns off MaintainDensity and falls back to the
					// view's current zoom. For example, with ReferenceScale 0 and the view at
					// 1:50,000, ZoomScale becomes FindScale(50000).
					var scale = newDotDensitySymbolizer.ReferenceScale;
					if (0d == scale)
					{
						newDotDensitySymbolizer.MaintainDensity = false;
						MaintainDensity = false;
						scale = MapView.ZoomScale.Value;
					}
					ZoomScale = mapScaleManager.FindScale(scale);
				}
				_backgroundSymbolRefXML = dotDensityResult.GetDefaultBackgroundSymbolXML();
				BackgroundSymbolImage = BitmapUtil.CreateBitmapFromBuffer(dotDensityResult.GetDefaultBackgroundBuffer(), dotDensityResult.GetDefaultBackgroundBufferSize());
				var imagePreviewsInterop = dotDensityResult.GetImagePreviewBuffers();
				// Only one preview is read, and only field index 0 becomes a container; the
				// renderer produced by setup is used with its first field name and label.
				var firstImage = BitmapUtil.CreateBitmapFromBuffer(imagePreviewsInterop[0].GetBuffer(), imagePreviewsInterop[0].GetSize());
				// ValueExpressionInfos may be null; the container then gets a null expression
				// instead of indexing into it.
				DotDensityChartItemContainer newContainer = new DotDensityChartItemContainer(SelectedLayer as FeatureLayer, newDotDensitySymbolizer.FieldNames[0], newDotDensitySymbolizer.FieldLabels[0], 
						newDotDensitySymbolizer.ValueExpressionInfos != null ?	newDotDensitySymbolizer.ValueExpressionInfos[0] : null, dotDensityResult.GetDefaultSymbolXML(), firstImage, this);
				// The empty container receives the field already in use as its excluded-fields
				// list.
				List<string> excludedFields = new List<string>() { newDotDensitySymbolizer.FieldNames[0] };
				DotDensityChartItemContainer emptyContainer = new DotDensityChartItemContainer(SelectedLayer as FeatureLayer, string.Empty, string.Empty, null, null, null, this, excludedFields, DotDensityChartItemType.EmptyContainer);
				// Field containers come before the empty container, which is added last;
				// LabelUpdated relies on collection indices matching FieldLabels positions.
				DotDensityContainerCollection.AddEx(newContainer, true);
				DotDensityContainerCollection.AddEx(emptyContainer, true);
				// The color palette is initialized after the containers exist.
				await InitColorPalette(this);

				var lcsProvider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
				// With a content provider, outside test mode, the change is wrapped in an undoable
				// SymbolizerUpdateOperation. Otherwise the renderer is written directly, with no
				// undo entry.
				if (lcsProvider != null && !FrameworkApplication.TestMode)
				{
					// The old item uses the caller's identifier, while the new item below uses
					// GetIdentifier(). It also carries the previous renderer type, sort info and
					// SymbolLayerDrawing payload so undo can restore them.
					FeatureRendererUpdateItem oldRendererItem = new FeatureRendererUpdateItem(identifier);
					oldRendererItem.SymbolizerPayload = dotDensityResult.GetCurrentRendererPayload();
					oldRendererItem.SymbologyDockPaneViewModelType = "Basic";
					oldRendererItem.RendererType = (SelectedLayer as IInternalFeatureRendererInfo).GetRendererType(CurrentRendererTarget);
					oldRendererItem.SymbolLayerDrawingPayload = oldSymbolLayerDrawingPayload;
					oldRendererItem.FeatureSortInfosXML = featureSortInfosXML;

					//get the updated UI values so this is stored with the undo
					FeatureRendererUpdateItem newRendererItem = new FeatureRendererUpdateItem(GetIdentifier());
					newRendererItem.SymbolizerPayload = dotDensityResult.GetUpdatedRendererPayload();
					newRendererItem.SymbologyDockPaneViewModelType = oldRendererItem.SymbologyDockPaneViewModelType;
					newRendererItem.RendererType = FeatureRendererType.DotDensityRenderer;
					var updateOperation = new SymbolizerUpdateOperation(SelectedLayer, oldRendererItem, newRendererItem, SymbolizerRes.DotDensityCreatedOperationMessage, CurrentRendererTarget);
					await lcsProvider.DoOperation(updateOperation);
				}
				else
					await MappingModule.Internal.UpdateRendererAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, dotDensityResult.GetUpdatedRendererPayload(), GetIdentifier(), CurrentRendererTarget);

				// Set only after the renderer has been submitted; every early return and exception
				// leaves the view model uninitialized.
				ViewModelInitialized = true;
			}
			catch (Exception ex)
			{
				// Exceptions are only traced and flagged; the message stays whatever was set
				// before the failure.
				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");

				errorMessage = true;
			}
			finally
			{
				//Release the current document if appropriate
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, message, false);
				// Runs on every path after busy was acquired, including early returns, so the pane
				// is never left busy by this method.
				ClearBusy();
			}
		}

		/// <summary>
		/// Rebuilds the UI state and containers from the layer's current dot density renderer. With
		/// refresh, the view model state is reset first. With background, the provider flags are
		/// not set at the start, and at the end only an error message, if any, is reported.
		/// </summary>
		private async Task InitUIFromExistingRenderer(bool refresh, bool background)
		{
			string message = null;
			bool errorMessage = false;
			CIMDotDensityRenderer dotDensityRenderer = null;
			IDotDensityInterop dotDensityResult = null;
			string appendErrorMessage;
			bool busySet = false;
			// This returns before the try block, so nothing is cleared, released or reported when
			// busy was never acquired.
			if (!SetBusy()) return;
			// Recorded so finally clears busy only when it was acquired; the early return above
			// already skips finally.
			busySet = true;
			_intializingFromRenderer = true;
			try
			{
				// init with no busy checks
				bool currentValueOfViewModelInitialized = ViewModelInitialized;

				//Background doesn't happen on layer selection binding (with busy check)
				if (!background)
				{
					//Set whether we need to ask the current doc to stash/restore the current content
					//This depends on whether we have already changed the style renderer or not.
					SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, false, errorMessage, message, true);
				}

				Debug.Assert(SelectedLayer != null);
				if (SelectedLayer == null)
					throw new Exception("DotDensitySymbolizerViewModel InitUIFromExistingRenderer : SelectedLayer is null");

				var exclusionContainer = DotDensityContainerCollection.FirstOrDefaultEx(x => x.ContainerType == DotDensityChartItemType.ExclusionContainer);
				UpdateLabelPreview();

				if (!(SelectedLayer is IInternalFeatureRendererInfo featureRendererInfo))
					throw new Exception("DotDensitySymbolizerViewModel InitUIFromExistingRenderer : SelectedLayer does not implement IInternalFeatureRendererInfo.");

				// Only layers whose renderer for the current target is dot density are accepted.
				if (featureRendererInfo.GetRendererType(CurrentRendererTarget) != FeatureRendererType.DotDensityRenderer)
					throw new Exception("DotDensitySymbolizerViewModel InitUIFromExistingRenderer : FeatureRendererType is not Dot density.");

				// With refresh, ResetViewModelState is awaited before the picker properties and
				// containers are rebuilt.
				if (refresh)
					await ResetViewModelState();

				SymbologyPickerProps = ArcGIS.Desktop.Internal.Mapping.CommonControls.RendererPickerProperties.CreateFromFeatureRendererInfo(featureRendererInfo, FeatureRendererType.DotDensityRenderer, CurrentRendererTarget);

				// Read on the calling thread and used later for the exclusion symbol's preview
				// patch.
				ColorManagementSettings colorSettings = Utilities.GetColorManagementSettingsFromActiveView();

				await QueuedTask.Run(() =>
				{

					// This exception is thrown inside the worker-thread lambda; it surfaces at the
					// await and is handled by the catch block below.
					dotDensityRenderer = featureRendererInfo.GetRendererWorkerThread(CurrentRendererTarget) as CIMDotDensityRenderer;
					if (dotDensityRenderer == null)
						throw new Exception("DotDensitySymbolizerViewModel InitUIFromExistingRenderer");

					var rendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(dotDensityRenderer, CIMPayloadFormat.XML);

					// Asks the renderer service for symbol references and preview images, using
					// the layer's real-world symbol size setting and transparency.
					MappingModule.Current.RendererService.QuerySymbolRefsForDotDensityRenderer(rendererPayload, featureRendererInfo.UsesRealWorldSymbolSizes, SelectedLayer.Transparency, out dotDensityResult);
				});

				if (dotDensityResult == null)
					throw new Exception("DotDensitySymbolizerViewModel InitUIFromExistingRenderer : QuerySymbolRefsForDotDensityRenderer failed");

				var imagePreviewsInterop = dotDensityResult.GetImagePreviewBuffers();
				if (imagePreviewsInterop == null)
					throw new Exception("DotDensitySymbolizerViewModel InitUIFromExistingRenderer : QuerySymbolRefsForDotDensityRenderer failed");

				await InitPatchShapeCollection(featureRendererInfo);

				CurrentColorRamp = new ColorRampItem(dotDensityRenderer.ColorRamp);
				DotSize = dotDensityRenderer.DotSize;
				DotValue = dotDensityRenderer.DotValue;
				// Unlike CreateDotDensityRenderer, this path copies SampleSize from the renderer.
				SampleSize = dotDensityRenderer.SampleSize;
				DotDensityUnit = dotDensityRenderer.UnitLabel;
				DotDensitySymbolLabel = dotDensityRenderer.SymbolLabel;
				RandomSeed = dotDensityRenderer.RandomSeed;
				ShowExclusion = dotDensityRenderer.UseExclusionSymbol;
				MaintainDensity = dotDensityRenderer.MaintainDensity;
				_rendererHasExcludedValues = !String.IsNullOrEmpty(dotDensityRenderer.ExclusionClause);
				var mapScaleManager = MapView?.MapScalesManager;
				if (mapScaleManager != null)
				{
					var scale = dotDensityRenderer.ReferenceScale;
					// Same rule as in creation: a reference scale of 0 disables MaintainDensity
					// and uses the view's current zoom scale.
					if (0d == scale)
					{
						dotDensityRenderer.MaintainDensity = false;
						MaintainDensity = false;
						scale = MapView.ZoomScale.Value;
					}
					ZoomScale = mapScaleManager.FindScale(scale);
				}

				// The last preview is used as the background image, and previews from index 0 up
				// are used per field. For example, with 3 fields and 4 previews, indices 0 to 2
				// are fields and 3 is the background.
				int numPreviews = imagePreviewsInterop.Length;
				BackgroundSymbolImage = BitmapUtil.CreateBitmapFromBuffer(imagePreviewsInterop[numPreviews - 1].GetBuffer(), imagePreviewsInterop[numPreviews - 1].GetSize());
				_backgroundSymbolRefXML = dotDensityResult.GetDefaultBackgroundSymbolXML();
				string[] symbolReferences = dotDensityResult.GetSymbolReferences();

				IList<string> labels = null;
				// labels is non-null only when the renderer has no field labels. Field names then
				// stand in as labels and are written back to the renderer at the end.
				if (dotDensityRenderer.FieldLabels == null || (dotDensityRenderer.FieldLabels.Count() == 0))
				{
					labels = new List<string>();
				}

				// Containers are built in a separate collection, and the property is replaced with
				// the complete list in one assignment on the UI thread.
				var tempDotDensityCollection = new ArcGIS.Desktop.Internal.Core.ThreadSafeObservableCollection<DotDensityChartItemContainer>();

				string fieldLabelName = string.Empty;
				// Checks whether the renderer references fields the layer no longer has; the
				// result replaces the message and controls whether generated labels are written
				// back.
				var invalidFieldNames = await QueuedTask.Run(() =>
				{
					return MappingModule.Current.MapAuthoringService.
						DoesFeatureRendererUseInvalidFields(SelectedLayer.ProjectID, SelectedLayer.URI, true, false, false, CurrentRendererTarget);
				});

				for (int i = 0; i < dotDensityRenderer.FieldNames.Count(); i++)
				{
					var fieldPreviewImage = BitmapUtil.CreateBitmapFromBuffer(imagePreviewsInterop[i].GetBuffer(), imagePreviewsInterop[i].GetSize());
					if (labels != null)
					{
						labels.Add(dotDensityRenderer.FieldNames[i]);
						fieldLabelName = dotDensityRenderer.FieldNames[i];
					}
					else
					{
						fieldLabelName = dotDensityRenderer.FieldLabels[i];
					}

					List<string> excludedFields = null;
					// Each field container excludes every other field name. For example, with
					// fields A, B and C, the container at i = 1 gets A and C; any duplicate of the
					// current name is dropped too.
					var subset = dotDensityRenderer.FieldNames.Where(val => val != dotDensityRenderer.FieldNames[i]);
					if (subset != null)
						excludedFields = subset.ToList();

					CIMExpressionInfo valueExpressionInfo = null;
					// ValueExpressionInfos may be null or shorter than FieldNames; fields without
					// an entry get a null expression.
					if (dotDensityRenderer.ValueExpressionInfos != null && dotDensityRenderer.ValueExpressionInfos.Length > i)
						valueExpressionInfo = dotDensityRenderer.ValueExpressionInfos[i];
					DotDensityChartItemContainer newContainer = new DotDensityChartItemContainer(SelectedLayer as FeatureLayer, dotDensityRenderer.FieldNames[i], fieldLabelName,
						valueExpressionInfo, symbolReferences[i], fieldPreviewImage, this, excludedFields);
					tempDotDensityCollection.AddEx(newContainer, true);
				}

				// The trailing empty container excludes all field names the renderer already uses.
				List<string> emptyNames = dotDensityRenderer.FieldNames.ToList();
				DotDensityChartItemContainer emptyContainer = new DotDensityChartItemContainer(SelectedLayer as FeatureLayer, string.Empty, string.Empty, null, null, null, this, emptyNames, DotDensityChartItemType.EmptyContainer);
				tempDotDensityCollection.AddEx(emptyContainer, true);

				if (_showExcludedValues && _rendererHasExcludedValues)
				{
					// The exclusion warning is added only for foreground loads; background
					// refreshes still build the container.
					if (!background)
					{
						message = string.IsNullOrEmpty(message) ? SymbolizerRes.RendererExclusionWarning :
																message + Environment.NewLine + SymbolizerRes.RendererExclusionWarning;
						errorMessage = true;
					}
					var symbolXml = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(dotDensityRenderer.ExclusionSymbol);
					ImageSource exclusionPreviewImage = null;

					// When the layer's legend has a second group with a class, that class's patch
					// is used. Otherwise a 20 by 16 preview is generated from the exclusion
					// symbol, if it has XML, and the image stays null when it has none.
					if (SelectedLayer != null && SelectedLayer.LegendGroups.Count > 1 && SelectedLayer.LegendGroups[1].LegendClasses.Count > 0)
					{
						//the layers legend is synced directly after dot density symbolizer is changed
						//therefore we can pull the symbol directly from the layers legend
						exclusionPreviewImage = SelectedLayer.LegendGroups[1].LegendClasses[0].GetPatchForColorSettings(colorSettings);
					}
					else
					{
						//if the symbol exists, we can request a preview
						if (!string.IsNullOrEmpty(symbolXml))
						{
							var result = await MappingModule.GeneratePreviewBufferFromSymbol(dotDensityRenderer.ExclusionSymbol, CreatePatchShapeArgs(featureRendererInfo, dotDensityRenderer.ExclusionSymbolPatch, dotDensityRenderer.ExclusionSymbolCustomPatch, 20, 16),
							featureRendererInfo.UsesRealWorldSymbolSizes, colorSettings, SelectedLayer.Transparency, Progressor.None);

							exclusionPreviewImage = BitmapUtil.CreateBitmapFromBuffer(result.GetBuffer(), result.GetSize());
						}
					}
					var exclusionCategoryInfo = new DotDensityChartItemContainer(SelectedLayer as FeatureLayer, dotDensityRenderer.ExclusionLabel,
							dotDensityRenderer.ExclusionLabel, null, symbolXml, exclusionPreviewImage, this, null, DotDensityChartItemType.ExclusionContainer,
							GetPatchShapeViewModel(featureRendererInfo, dotDensityRenderer.ExclusionSymbolPatch));
					tempDotDensityCollection.AddEx(exclusionCategoryInfo, true);
				}

				// Assigning on the UI thread replaces the whole bound collection at once.
				await Utilities.StartOnUIThread(() =>
					{
						DotDensityContainerCollection = tempDotDensityCollection;
					}
				, DispatcherPriority.Normal);

				//Set the diagnostic message to be reported - if any
				if (invalidFieldNames == true)
				{
					message = SymbolizerRes.PrimarySymbologyInvalidField;
					errorMessage = true;
				}

				// An invalid source replaces the message and returns, so the palette is not
				// refreshed and ViewModelInitialized is not set.
				if (!SymbolizerUtils.IsLayerValid(SelectedLayer))
				{
					message = SymbolizerRes.LayerInvalidSource;
					errorMessage = true;
					return;
				}

				// Refresh calls, or calls on an already initialized view model, refresh the
				// palette; a first load initializes it.
				await Utilities.StartOnUIThread(async () =>
				{
					// refresh view model on refresh from cim init from layer during background listen refresh from CIM
					if (refresh || currentValueOfViewModelInitialized)
						await RefreshColorPalette();
					else
						await InitColorPalette(this);
				});
				//If there is no problem with the field names and field labels do not exists
				if ((invalidFieldNames is false) && (labels != null))
				{
					dotDensityRenderer.FieldLabels = labels.ToArray();
					await UpdateCIMAsync(dotDensityRenderer, SymbolizerRes.DotDensityFieldLabelOperationMessage);
				}

				ViewModelInitialized = true;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");

				errorMessage = true;
			}
			finally
			{
				// Error reporting is skipped once disposed, but busy set here is always cleared.
				_intializingFromRenderer = false;
				// After disposal, messages and provider release are skipped, but the busy flag
				// below is still cleared.
				if (!Disposed)
				{
					//Update the error message
					//Note - we need to append any error regarding the color field
					appendErrorMessage = SymbolizerUtils.AppendToSymbologyContentProvideErrorMessage(SelectedLayer, message);

					//Release the current document if appropriate
					if (!background)
						SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage || !string.IsNullOrEmpty(appendErrorMessage), appendErrorMessage, false);
					else if (!string.IsNullOrEmpty(appendErrorMessage))
						SymbolizerUtils.LayerSymbologyContentProviderErrorMessage(SelectedLayer, true, appendErrorMessage);
				}
				//busy check with no init
				if (busySet)
					ClearBusy();
			}
		}

		/// <summary>
		/// Copies an edited container label into the renderer and submits it. The exclusion
		/// container maps to ExclusionLabel; any other container maps by its collection index to
		/// FieldLabels. For example, a container at index 2 updates FieldLabels[2].
		/// </summary>
		internal async Task LabelUpdated(DotDensityChartItemContainer container)
		{
			if (!ViewModelInitialized)
				return;

			// Containers not in the collection are ignored.
			int index = DotDensityContainerCollection.IndexOfEx(container);
			if (index == -1)
				return;

			CIMDotDensityRenderer dotDensityRenderer = await GetDotDensityRenderer("DotDensitySymbolizerViewModel - LabelUpdated");
			bool labelUpdated = false;
			if (container.ContainerType == DotDensityChartItemType.ExclusionContainer)
			{
				// A submission happens only when the text differs under an invariant-culture
				// comparison, so unchanged labels create no undo entries.
				if (String.Compare(dotDensityRenderer.ExclusionLabel, container.Label, StringComparison.InvariantCulture) != 0)
				{
					dotDensityRenderer.ExclusionLabel = container.Label;
					labelUpdated = true;
				}
			}
			//Make sure the index is valid, it should always be except for the current default container as it is temoporarily removed from the collection
			else if (index < dotDensityRenderer.FieldLabels.Count() && (String.Compare(dotDensityRenderer.FieldLabels[index], container.Label, StringComparison.InvariantCulture) != 0))
			{
				dotDensityRenderer.FieldLabels[index] = container.Label;
				labelUpdated = true;
			}

			if (!labelUpdated)
				return;

			// Provider flags are set right before the update so the operation is recorded against
			// the layer's symbology content.
			SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, false, null, true);
			await UpdateCIMAsync(dotDensityRenderer, "Dot density field labels updated");
		}

		/// <summary>
		/// Assigns DotValue while ViewModelInitialized is temporarily false, then restores the
		/// previous flag value; QueryStatistics uses this to apply a computed value.
		/// </summary>
		private void SetDotValue(double value)
		{
			bool currentValueOfViewModelInitialized = ViewModelInitialized;
			ViewModelInitialized = false;
			DotValue = value;
			ViewModelInitialized = currentValueOfViewModelInitialized;
		}

		/// <summary>
		/// Returns null when the layer lacks IInternalFeatureRendererInfo. It throws, with the
		/// caller's name in the message, when the current renderer is not dot density.
		/// </summary>
		private async Task<CIMDotDensityRenderer> GetDotDensityRenderer(string methodName)
		{
			if (!(SelectedLayer is IInternalFeatureRendererInfo featureRendererInfo))
				return null;

			var dotDensityRenderer = await featureRendererInfo.GetRendererAsync(CurrentRendererTarget) as CIMDotDensityRenderer;
			Debug.Assert(dotDensityRenderer != null);
			if (dotDensityRenderer == null)
				throw new Exception(string.Format("{0}: Dot density renderer is null", methodName));

			return dotDensityRenderer;
		}

		/// <summary>
		/// Makes ValueExpressionInfos at least as long as FieldNames by appending new
		/// CIMExpressionInfo entries, and replaces null entries with empty ones. For example, 3
		/// fields with [X, null] become [X, new, new]. Nothing changes when there are no fields or
		/// when both lengths already match, and a longer list is not trimmed.
		/// </summary>
		private void ResizeValueExpressionInfos(CIMDotDensityRenderer renderer)
		{
			int numFields = 0;
			if (renderer.FieldNames != null)
				numFields = renderer.FieldNames.Length;

			if (numFields == 0)
				return;

			int numExpressions = renderer.ValueExpressionInfos != null ? renderer.ValueExpressionInfos.Length : 0;

			if (numFields != numExpressions)
			{
				List<CIMExpressionInfo> expressionList = renderer.ValueExpressionInfos != null ? new List<CIMExpressionInfo>(renderer.ValueExpressionInfos) : new List<CIMExpressionInfo>();
				while (numFields > expressionList.Count)
					expressionList.Add(new CIMExpressionInfo());

				//null value exps are causing errors in the renderer.  Prevent null values in list.
				for (int i = 0; i < expressionList.Count; i++)
				{
					if (expressionList[i] == null)
						expressionList[i] = new CIMExpressionInfo();
				}
				renderer.ValueExpressionInfos = expressionList.ToArray();
			}
		}

		/// <summary>
		/// Asks the renderer service for statistics on the given renderer in the active map view
		/// and applies the returned dot value. With no active view, or a null result, DotValue is
		/// left as it is.
		/// </summary>
		private async Task QueryStatistics(CIMDotDensityRenderer updatedRenderer)
		{
			if (MappingModule.ActiveMapViewInternal == null)
				return;

			int activeMapViewID = MappingModule.ActiveMapViewInternal.ViewerID;

			IDotDensityInterop dotDensityResult = null;
			await QueuedTask.Run(() =>
			{
				// Serialization and the service call run on the worker thread; the result is read
				// back after the await.
				var rendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer, CIMPayloadFormat.XML);

				MappingModule.Current.RendererService.QueryDotDensityRendererStatistics(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, activeMapViewID,
					rendererPayload, out dotDensityResult);
			});

			if (dotDensityResult != null)
			{
				SetDotValue(dotDensityResult.GetDotValue());
			}
		}

		/// <summary>
		/// Treats the layer's current renderer as the old state and the given renderer as the new
		/// state. Both are serialized on the worker thread and submitted, through the provider as
		/// an undoable operation or directly. A non-empty refreshIdentifier replaces
		/// GetIdentifier() on both items.
		/// </summary>
		internal async Task UpdateCIMAsync(CIMDotDensityRenderer updatedRenderer, string operationName, string refreshIdentifier = null)
		{
			CIMDotDensityRenderer currentRenderer = await GetDotDensityRenderer("DotDensitySymbolizerViewModel - UpdateCIMAsync");
			ICIMPayload updatedRendererPayload = null;
			ICIMPayload currentRendererPayload = null;
			await QueuedTask.Run(() =>
			{
				currentRendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(currentRenderer, CIMPayloadFormat.XML);
				updatedRendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer, CIMPayloadFormat.XML);
			});
			
			var lcsProvider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
			if (lcsProvider != null && !FrameworkApplication.TestMode)
			{
				FeatureRendererUpdateItem oldRendererItem = new FeatureRendererUpdateItem(string.IsNullOrEmpty(refreshIdentifier) ? GetIdentifier() : refreshIdentifier);
				oldRendererItem.SymbolizerPayload = currentRendererPayload;
				oldRendererItem.SymbologyDockPaneViewModelType = "Basic";
				// The old item records the layer's actual renderer type, while the new item is
				// always marked as dot density.
				oldRendererItem.RendererType = (SelectedLayer as IInternalFeatureRendererInfo).GetRendererType(CurrentRendererTarget);

				//get the updated UI values so this is stored with the undo
				FeatureRendererUpdateItem newRendererItem = new FeatureRendererUpdateItem(string.IsNullOrEmpty(refreshIdentifier) ? GetIdentifier() : refreshIdentifier);
				newRendererItem.SymbolizerPayload = updatedRendererPayload;
				newRendererItem.SymbologyDockPaneViewModelType = oldRendererItem.SymbologyDockPaneViewModelType;
				newRendererItem.RendererType = FeatureRendererType.DotDensityRenderer;
				var updateOperation = new SymbolizerUpdateOperation(SelectedLayer, oldRendererItem, newRendererItem, operationName, CurrentRendererTarget);
				await lcsProvider.DoOperation(updateOperation);
			}
			else
				await MappingModule.Internal.UpdateRendererAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, updatedRendererPayload, string.IsNullOrEmpty(refreshIdentifier) ? GetIdentifier() : refreshIdentifier, CurrentRendererTarget);
		}
	}
}
