/*
 * Pushes dot density renderer edits (color ramp, dot size, dot value, masking, exclusion patch
 * shape, field order) back to the selected layer, and refreshes the preview images and symbol XML
 * held by the chart item containers. Most update methods follow one shape. They return early until
 * the view model is initialized and raise the layer symbology content provider's busy flags. They
 * take the current renderer from GetDotDensityRenderer and change it. They commit it as an
 * undoable dock pane operation, through UpdateCIMAsync, or straight through the renderer service.
 * Finally they lower the flags and report whether an exception was traced. Renderer service calls
 * run inside QueuedTask.Run, and container selection changes are guarded by
 * _dotDensitySelectedItemsLock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using LocalizableStrings=ArcGIS.Desktop.Internal.Mapping.LocalResources.SymbolizerRes;

using ArcGIS.Desktop.Internal.Core;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;

using ArcGIS.Desktop.Internal.DesktopService;

using System.Windows.Media;
using ArcGIS.Desktop.Core;
using System.Windows.Interop;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	internal partial class DotDensitySymbolizerViewModel : SymbolizerViewModelBase, ISymbolApply, IUnitHandler, ISymbologyUpdateColorCallback, ISymbolPatchUpdatedCallback, IDotDensityChartItemContainerCallback, ISampleSizeUpdated, IQuerySampleSize
	{
		#region Methods
		/// <summary>
		/// Applies CurrentColorRamp to the selected classes, then reads the renderer back from the
		/// layer to refresh each default container's symbol XML and preview image. Undo support
		/// comes from SymbolizerColorRampOperation when a dock pane view model exists outside test
		/// mode. Otherwise the ramp is written directly through UpdateRendererColorSchemeAsync.
		/// </summary>
		internal async Task ColorRampSelectionChanged()
		{
			// Stays false when the busy flags are raised; the catch sets it so the finally block
			// reports the failure when it lowers the flags.
			bool errorMessage = false;

			try
			{
				// Returning here still runs the finally block, so the flags are lowered even
				// though they were never raised.
				if (!ViewModelInitialized)
					return;

				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer,
					true, true, errorMessage, null, true, null);

				var selectedItemIds = new List<FeatureRendererSelectedItem>();
				foreach (var container in SelectedDotDensityContainers)
				{
					if (container.IsSelected)
					{
						FeatureRendererSelectedItem item = new FeatureRendererSelectedItem();
						item.GroupIndex = 0;
						// The class index is the container's position in the full collection, so
						// selecting the third container yields ClassIndex 2 in group 0.
						item.ClassIndex = DotDensityContainerCollection.IndexOf(container);
						selectedItemIds.Add(item);
					}
				}
				selectedItemIds.Sort();

				var symbologyDockPaneVM = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer, false);
				if (symbologyDockPaneVM != null && !FrameworkApplication.TestMode)
				{
					var renderer = await GetDotDensityRenderer("DotDensitySymbolizerViewModel - ColorRampSelectionChanged");
					// Both the new ramp and the renderer's current ramp are passed, so the
					// operation holds the before and after state.
					var colorScheme = new SymbolizerColorRampOperation(SelectedLayer, 
						CurrentColorRamp.ColorRamp, renderer.ColorRamp, 
						PolygonSymbolColorTarget.Fill, PolygonSymbolColorTarget.Fill,
						GetIdentifier(), CurrentRendererTarget,			                                              
						LocalizableStrings.DotDensityColorSchemeOperationMessage, false,
						selectedItemIds);
					await symbologyDockPaneVM.DoOperation(colorScheme);
				}
				else
				{
					await MappingModule.UpdateRendererColorSchemeAsync(
						SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
						CurrentColorRamp.ColorRamp, PolygonSymbolColorTarget.Fill,
						GetIdentifier(), CurrentRendererTarget,
						Progressor.None, selectedItemIds);
				}

				var featureRendererInfo = SelectedLayer as IInternalFeatureRendererInfo;

				IDotDensityInterop dotDensityResult = null;
				// Runs after the commit, so the serialized renderer already carries the new
				// colors; a null service result throws and ends in the catch below.
				await QueuedTask.Run(() =>
				{
					var currRenderer = (SelectedLayer as FeatureLayer).GetRenderer();
					var currRendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(currRenderer, CIMPayloadFormat.XML);

					MappingModule.Current.RendererService.QuerySymbolRefsForDotDensityRenderer(currRendererPayload,
						featureRendererInfo.UsesRealWorldSymbolSizes, SelectedLayer.Transparency, out dotDensityResult);
					if (dotDensityResult == null)
						throw new Exception("DotDensitySymbolizerViewModel ColorRampSelectionChanged : Renderer is null");
				});

				var dotDensityImageBuffers = dotDensityResult.GetImagePreviewBuffers();
				if (dotDensityImageBuffers == null)
					throw new Exception($"{nameof(DotDensitySymbolizerViewModel)} : ColorRampSelectionChanged failed");

				string[] dotDensitySymbolRefs = dotDensityResult.GetSymbolReferences();
				// Stops one short of the buffer count, so four buffers update containers 0 to 2;
				// symbol references are read with the same index.
				for (int i = 0; i < dotDensityImageBuffers.Length - 1; i++)
				{
					// Database returns an empty image for the exclusion symbol
					var container = DotDensityContainerCollection.ElementAtEx(i);
					container.SymbolReferenceXml = dotDensitySymbolRefs[i];
					container.SymbolImage = BitmapUtil.CreateBitmapFromBuffer(dotDensityImageBuffers[i].GetBuffer(), dotDensityImageBuffers[i].GetSize());
				}
			}
			catch (Exception ex)
			{
				// Exceptions are only traced and flagged, never rethrown, so the awaited task
				// still completes normally for callers.
				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");
				errorMessage = true;
			}
			finally
			{
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer,
					false, false, errorMessage, null, false, null);
			}
		}

		/// <summary>
		/// Rebuilds the combined dot symbol for the new DotSize from the default containers' symbol
		/// XML and the background symbol. It re-queries the previews, then commits the renderer
		/// with UpdateCIMAsync. When the service returns an empty symbol string, the previews are
		/// left alone, but the new DotSize is still committed with the old symbol.
		/// </summary>
		internal async Task DotSizeChanged()
		{
			bool errorMessage = false;

			try
			{
				if (!ViewModelInitialized)
					return;

				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer,
						true, true, errorMessage, null, true, null);

				var renderer = await GetDotDensityRenderer("DotDensitySymbolizerViewModel - DotSizeChanged");
				// Same instance as renderer; every change below is made on the object that
				// UpdateCIMAsync later commits.
				var currentRenderer = renderer;
				currentRenderer.DotSize = DotSize;

				IList<string> dotDensitySymbolRefs = null;
				// Only DefaultContainer entries feed the combined symbol, so the exclusion
				// container is left out.
				dotDensitySymbolRefs = DotDensityContainerCollection.SelectEx(x => x.SymbolReferenceXml, x => x.ContainerType == DotDensityChartItemType.DefaultContainer);

				CIMSymbolReference newDotDensitySymbolRef = null;
				var featureRendererInfo = (SelectedLayer as IInternalFeatureRendererInfo);
				await QueuedTask.Run(() =>
				{
					string dotDensitySymbol;
					MappingModule.Current.RendererService.CreateDotDensitySymbol(dotDensitySymbolRefs.ToArray(),
					_backgroundSymbolRefXML,
					DotSize, out dotDensitySymbol);
		
					if (!String.IsNullOrEmpty(dotDensitySymbol))
					{
						//get the CIMSymbolReference from symbol string
						newDotDensitySymbolRef = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(dotDensitySymbol, false);

						// Assigned before serializing, so the preview query below sees the rebuilt
						// symbol at the new size.
						currentRenderer.DotDensitySymbol = newDotDensitySymbolRef;

						IDotDensityInterop dotDensityInterop = null;
						var currRendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil
							.Serialize(currentRenderer, CIMPayloadFormat.XML);
						MappingModule.Current.RendererService.QuerySymbolRefsForDotDensityRenderer(currRendererPayload,
							featureRendererInfo.UsesRealWorldSymbolSizes, SelectedLayer.Transparency, out dotDensityInterop);
						if (dotDensityInterop == null)
							throw new Exception("DotDensitySymbolizerViewModel Initialize : Renderer is null");

						var dotDensityImageBuffers = dotDensityInterop.GetImagePreviewBuffers();
						if (dotDensityImageBuffers == null)
							throw new Exception("Show default symbols : UpdateCBRendererDefaultSymbol failed!");

						var symbolRefs = dotDensityInterop.GetSymbolReferences();
						// Same bound as in ColorRampSelectionChanged: the final buffer is skipped.
						for (int i = 0; i < dotDensityImageBuffers.Length - 1; i++)
						{
							// Database returns an empty image for the exclusion symbol
							var container = DotDensityContainerCollection.ElementAtEx(i);
							container.SymbolImage = BitmapUtil.CreateBitmapFromBuffer(
								dotDensityImageBuffers[i].GetBuffer(),
								dotDensityImageBuffers[i].GetSize());
							container.SymbolReferenceXml = symbolRefs[i];
						}
					}
				});

				await UpdateCIMAsync(currentRenderer,
					LocalizableStrings.DotDensityDotSizeOperationMessage);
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
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer,
					false, false, errorMessage, null, false, null);
			}
		}

		/// <summary>
		/// Sets the new DotValue on the renderer and commits it. The initialization check sits
		/// outside the try, so an early return here leaves the busy flags untouched.
		/// </summary>
		internal async Task DotValueChanged()
		{
			if (!ViewModelInitialized)
				return;

			bool errorMessage = false;
			try
			{
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer,
						true, true, errorMessage, null, true, null);

				var renderer = await GetDotDensityRenderer("DotDensitySymbolizerViewModel - DotSizeChanged");
				renderer.DotValue = DotValue;
				await UpdateCIMAsync(renderer, LocalizableStrings.DotDensityDotValueOperationMessage);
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
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer,
					false, false, errorMessage, null, false, null);
			}
		}

		/// <summary>
		/// Clears the background-updating flag and every container's symbol-selected mark, then
		/// empties the selection under the lock. The containers' IsSelected values are left as they
		/// are.
		/// </summary>
		private void ResetUpdatingStates()
		{
			this._isBackgroundSymbolUpdating = false;
			foreach (var container in DotDensityContainerCollection)
			{
				container.IsSymbolSelected = false;
			}

			lock (_dotDensitySelectedItemsLock)
			{
				this.SelectedDotDensityContainers.Clear();
				this.SelectedDotDensityContainer = null;
			}
		}

		/// <summary>
		/// Unlike ResetUpdatingStates, resets IsSelected only on containers that are currently
		/// selected, and leaves IsSymbolSelected alone.
		/// </summary>
		private void ClearSelectedItems()
		{
			lock (_dotDensitySelectedItemsLock)
			{
				foreach (var container in this.SelectedDotDensityContainers)
				{
					container.IsSelected = false;
				}
				this.SelectedDotDensityContainers.Clear();
				this.SelectedDotDensityContainer = null;
			}
		}

		/// <summary>
		/// Keeps the color scheme's class count at the number of default containers, with a floor
		/// of three. Two containers give 3 and five give 5. A null result leaves NumberOfClasses
		/// unchanged.
		/// </summary>
		private void UpdateNumberOfClassesForColorScheme()
		{
			var defaultContainers = DotDensityContainerCollection.WhereEx(val => val.ContainerType == DotDensityChartItemType.DefaultContainer);
			if (defaultContainers == null)
				return;

			else if (defaultContainers.Count <= 2)
				this.NumberOfClasses = 3;
			else
				this.NumberOfClasses = defaultContainers.Count;
		}
		
		/// <summary>
		/// Writes the three masking properties and commits them. The renderer is fetched before the
		/// flags are raised, but a failure there still passes through the finally block.
		/// </summary>
		internal async Task UpdateMasking(bool useMasking, string maskingLayer, bool excludeDotsFromMaskedArea)
		{
			if (!ViewModelInitialized)
				return;

			bool errorMessage = false;
			try
			{
				var renderer = await GetDotDensityRenderer("DotDensityRendererViewModel - UpdateMasking");
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer,
					true, true, errorMessage, null, true, null);
				renderer.UseMasking = useMasking;
				renderer.MaskingLayer = useMasking ? maskingLayer : string.Empty; // masking layer is disabled if useMasking = false
				renderer.ExcludeDotsFromMaskedArea = excludeDotsFromMaskedArea;
				await UpdateCIMAsync(renderer, LocalizableStrings.DotDensityMaskingPropsOperationMessage);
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
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer,
					false, false, errorMessage, null, false, null);
			}
		}

		/// <summary>
		/// Builds the combined dot symbol from the containers' symbol XML in the given order,
		/// together with the background symbol and DotSize. The result is assigned even when the
		/// service returns an empty string, in which case DotDensitySymbol becomes null.
		/// </summary>
		private async Task UpdateRendererSymbols(IList<DotDensityChartItemContainer> orderedContainers, CIMDotDensityRenderer renderer)
		{
			string[] dotDensitySymbolRefs = orderedContainers.Select(x => x.SymbolReferenceXml).ToArray();
			CIMSymbolReference newDotDensitySymbolRef = null;
			await QueuedTask.Run(() =>
			{
				string dotDensitySymbol;
				MappingModule.Current.RendererService.CreateDotDensitySymbol(dotDensitySymbolRefs,
					_backgroundSymbolRefXML,
					DotSize, out dotDensitySymbol);

				if (!String.IsNullOrEmpty(dotDensitySymbol))
				{
					//get the CIMSymbolReference from symbol string
					newDotDensitySymbolRef = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(dotDensitySymbol, false);
				}
			});

			renderer.DotDensitySymbol = newDotDensitySymbolRef;
		}

		/// <summary>
		/// Makes renderer slot i describe orderedContainers[i]. The slot gets the container's label
		/// and either its field name or its Arcade expression. FieldLabels and FieldNames must
		/// already hold at least as many entries as there are containers. Optional symbolRefs and
		/// symbolImages are applied only at indexes they cover.
		/// </summary>
		private void ReorderRendererFieldsAndExpressions(IList<DotDensityChartItemContainer> orderedContainers, CIMDotDensityRenderer renderer,
			string[] symbolRefs = null, ImageSource[] symbolImages = null)
		{
			if (orderedContainers == null || renderer == null)
				return;

			// Expression slots are written below, so the expression array is sized first whenever
			// any container uses one; without this the null check further down throws.
			if (orderedContainers.Any(x => x.HasNonEmptyExpression))
				ResizeValueExpressionInfos(renderer);

			for (var i = 0; i < orderedContainers.Count(); i++)
			{
				var container = orderedContainers[i];

				if (symbolRefs != null && symbolRefs.Length > i)
					container.SymbolReferenceXml = symbolRefs[i];
				if (symbolImages != null && symbolImages.Length > i)
					container.SymbolImage = symbolImages[i];

				renderer.FieldLabels[i] = container.Label;
				if (container.HasNonEmptyExpression)
				{
					if (renderer.ValueExpressionInfos == null)
						throw new Exception("Renderer's ValueExpressionInfos array cannot be null.");

					// An expression-driven slot carries no field name, so the name is blanked and
					// the expression is stored in the parallel array.
					renderer.FieldNames[i] = string.Empty;
					renderer.ValueExpressionInfos[i] = container.DotDensityExpression;
				}
				else
				{
					renderer.FieldNames[i] = container.FieldPickerProps.SelectedFieldName;

					// A field-driven slot has any stale expression at that index replaced by an
					// empty CIMExpressionInfo; slots past the array's end are skipped.
					if (renderer.ValueExpressionInfos != null && renderer.ValueExpressionInfos.Count() > i)
						renderer.ValueExpressionInfos[i] = new CIMExpressionInfo();
				}
			}
		}

		#endregion

        #region ISymbologyUpdateColorCallback
        /// <summary>
        /// Pie aggregate thresholds have no effect on this renderer, so the callback completes at
        /// once.
        /// </summary>
        public Task PieAggregateThresholdUpdated(DotDensityChartItemContainer container)
		{
			//do nothing
			return Task.CompletedTask;
		}

		public bool ArcadeExpressionSupported()
		{
			return true;
		}

		/// <summary>
		/// Lets container callbacks read the renderer target that this view model is editing.
		/// </summary>
		public RendererTarget SelectedRendererTarget
		{
			get
			{
				return CurrentRendererTarget;
			}
		}
		#endregion

		#region ISymbolPatchUpdatedCallback
		/// <summary>
		/// Applies a new patch shape to the exclusion symbol's legend class. It passes only when
		/// the view model is initialized, the two patch view models differ, the container is the
		/// exclusion container and exclusion is shown. Both patch view models are converted to a
		/// patch shape value and a custom legend patch payload. The undoable operation gets old and
		/// new values, while the direct service call gets only the new ones.
		/// </summary>
		public async Task ExclusionPatchShapeChanged(DotDensityChartItemContainer container, PatchShapeViewModel oldPatchShapeVM, PatchShapeViewModel updatedPatchShapeVM)
		{
			if (!ViewModelInitialized)
				return;

			// When the old and updated view models compare equal there is nothing to apply.
			if (oldPatchShapeVM == updatedPatchShapeVM)
				return;

			if (container.ContainerType != DotDensityChartItemType.ExclusionContainer)
				return;

			if (!ShowExclusion)
				return;

			bool errorMessage = false;
			try
			{
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer,
					true, true, errorMessage, null, true, null);

				var featureRendererInfo = SelectedLayer as IInternalFeatureRendererInfo;

				//QueryLayerLegendGroups just return 1 group, therefore we need to do additional work to
				//  Query the LegendGroup that represents the last group (exclusion symbols)
				var legendGroups = await SymbolizerUtils.QueryLayerLegendGroupsBasedOnRendererTarget(SelectedLayer, CurrentRendererTarget);
				if (legendGroups == null)
					throw new Exception($"{nameof(DotDensitySymbolizerViewModel)} ExclusionPatchShapeChanged : QueryLayerLegendGroupsBasedOnRendererTarget failed");
				else if (legendGroups.Count < 2) // need 2 groups to support and exlusion symbols (extra group added are for exclusion)
					throw new Exception($"{nameof(DotDensitySymbolizerViewModel)} ExclusionPatchShapeChanged : QueryLayerLegendGroupsBasedOnRendererTarget failed");

				var legendGroup = legendGroups[1];
				if (legendGroup == null)
					throw new Exception($"{nameof(DotDensitySymbolizerViewModel)} ExclusionPatchShapeChanged : legendGroup is null");
				if (legendGroup.LegendClasses == null)
					throw new Exception($"{nameof(DotDensitySymbolizerViewModel)} ExclusionPatchShapeChanged  : legend classes are null");

				// The first class of the exclusion group is taken as the exclusion symbol; its
				// group and class indexes address the patch update.
				var legendClass = legendGroup.LegendClasses.FirstOrDefault();
				if (legendClass == null)
					throw new Exception($"{nameof(DotDensitySymbolizerViewModel)} ExclusionPatchShapeChanged : legend class is null");

				// Item1 is the patch shape value and Item2 the custom legend patch payload, paired
				// index for index in the calls below.
				var oldPatchShapeAndCustomLegendPatch = await GetPatchShapeAndCustomLegendPatchFromPatchShapeVM(oldPatchShapeVM, featureRendererInfo);
				var updatedPatchShapeAndCustomLegendPatch = await GetPatchShapeAndCustomLegendPatchFromPatchShapeVM(updatedPatchShapeVM, featureRendererInfo);

				var symbologyDockPaneVM = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer, false);
				if ((symbologyDockPaneVM != null) && (!FrameworkApplication.TestMode))
				{
					var updateSymbolPatchShapeOperation = new UpdateSymbolPatchShapeOperation(SelectedLayer,
					   new int[] { legendClass.GroupIndex }, new int[] { legendClass.ClassIndex },
					   new int[] { oldPatchShapeAndCustomLegendPatch.Item1 }, new int[] { updatedPatchShapeAndCustomLegendPatch.Item1 },
					   GetIdentifier(), CurrentRendererTarget, this,
					   new ICIMPayload[] { oldPatchShapeAndCustomLegendPatch.Item2 }, new ICIMPayload[] { updatedPatchShapeAndCustomLegendPatch.Item2 });
					await symbologyDockPaneVM.DoOperation(updateSymbolPatchShapeOperation);
				}
				else
				{
					// Outside the dock pane or in test mode the shape is written straight through
					// the renderer service, with no undo entry.
					await QueuedTask.Run(() =>
					{
						MappingModule.Current.RendererService.UpdateSymbolPatchShape(
							SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
							new int[] { legendClass.GroupIndex }, new int[] { legendClass.ClassIndex },
							new int[] { updatedPatchShapeAndCustomLegendPatch.Item1 }, new ICIMPayload[] { updatedPatchShapeAndCustomLegendPatch.Item2 },
							GetIdentifier(), CurrentRendererTarget, this);
					});
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- DotDensitySymbolizerViewModel : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- DotDensitySymbolizerViewModel : end ---");
				errorMessage = true;
			}
			finally
			{
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer,
					false, false, errorMessage, null, false, null);
			}

		}
		#endregion ISymbolPatchUpdatedCallback

		#region IDotDensityChartItemContainerCallback

		/// <summary>
		/// Exclusion containers use the same custom patch picker as the rest of the symbolizer.
		/// </summary>
		public Task<PatchShapeViewModel> GetExclusionCustomPatchShapeViewModelFromPicker()
		{
			return this.GetCustomPatchShapeViewModelFromPicker();
		}

		#endregion
	}

}
