/*
 * Keeps a class-breaks symbology view model and its layer renderer in step in three ways: a symbol
 * patch edited elsewhere is copied into the matching UI container, symbol edits from the
 * scale-range view are written back into the renderer, and a new number format is applied to the
 * break labels. Each method first reads the current renderer on a QueuedTask worker thread and
 * only then changes containers or commits renderer changes. Selection and container changes in
 * LegendUpdated happen under _classBreaksCollectionLock. LegendUpdated and UpdateScaleRanges mark
 * the layer's symbology content provider busy at the start and clear it in finally, passing on
 * whether an exception was traced. NumberFormatChanged rethrows instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	internal partial class ClassbreaksSymbolizerViewModel : SymbolizerViewModelBase, ISymbolApply, IDataErrorInfo, IUnitHandler, ISymbolUnitChangeListener, ISymbolQuery, ISymbologyUpdateColorCallback, ISymbolPatchUpdatedCallback, ISampleSizeUpdated, IQuerySampleSize, IHistogramUpdate
	{
		#region ISymbologyCallback Implementation

		/// <summary>
		/// For the Class Breaks renderer only - the symbol patch had been updated in the editor, in a legend preview
		/// or in the legend section of the Manage Styles
		/// </summary>
		/// <param name="updatedLegendClass"></param>
		public override async Task LegendUpdated(LegendClass updatedLegendClass, bool background)
		{
			// Set to true in the catch and passed to the closing flag call in finally, so the
			// provider learns that the refresh failed.
			bool errorMessage = false;

			try
			{
				// Only foreground calls set the busy flags here and clear them in finally;
				// background calls touch neither.
				if (!background)
				{
					SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
				}
				// Returning here still runs finally, so flags set just above are cleared again.
				if (updatedLegendClass == null || !ViewModelInitialized) return;
				// The legend group is mapped to a CIM group index: 0 holds the breaks, 1 the
				// exclusion class (or the default class when exclusion is hidden), and 2 the
				// default class.
				int legendGroupIndex = SymbolizerUtils.GetCIMUniqueValueGroupIndexFromLegendGroupIndex(SelectedLayer, updatedLegendClass.GroupIndex, CurrentRendererTarget);
				// The same index is used for renderer Breaks and ClassBreaksCollection, so both
				// lists must hold the breaks in the same order.
				int legendClassIndex = updatedLegendClass.ClassIndex;
				CIMClassBreaksRenderer classBreaksRenderer = null;
				CIMClassBreak updateCIMClassBreak = null;
				// The label can come from a different break than the symbol when breaks are listed
				// in descending order.
				CIMClassBreak updatedCIMClassBreakForLabel = null;
				// Alternate symbols are serialized on the worker thread so that the swatch loop
				// further down can render from XML strings.
				var alternateSymbolXMLs = new List<string>();

				IInternalFeatureRendererInfo featureRendererInfo = SelectedLayer as IInternalFeatureRendererInfo;

				//Get the CIM class breaks renderer and symbol, if any.
				await QueuedTask.Run(() =>
				{
					classBreaksRenderer = featureRendererInfo.GetRendererWorkerThread(CurrentRendererTarget) as CIMClassBreaksRenderer;

					//Main group includes the default symbol and any class breaks
					//Get the main symbol, legend class index is a zero-based index, custom symbols are at the end.
					//Upper and lower bounds included in the label might be different but for the class breaks symbol rule, but the relative order in the list is what matters.
					//SO: 2-3, 3-4, 4-5 will be displayed as 3-4 Green, Custom1 and 4-5 Green, Custom2. Apply changed to ascending order.
					if (legendGroupIndex == 0 && legendClassIndex < classBreaksRenderer.Breaks.Count())
					{
						updateCIMClassBreak = classBreaksRenderer.Breaks[legendClassIndex];
						updatedCIMClassBreakForLabel = updateCIMClassBreak;
						if (!classBreaksRenderer.ShowInAscendingOrder)
						{
							// Mirrors the index for descending display: with 3 breaks and
							// legendClassIndex 0, the label comes from Breaks[2] while the symbol
							// stays Breaks[0].
							updatedCIMClassBreakForLabel = classBreaksRenderer.Breaks[classBreaksRenderer.Breaks.Length - legendClassIndex - 1];
						}

						if (updateCIMClassBreak != null && updateCIMClassBreak.AlternateSymbols != null && updateCIMClassBreak.AlternateSymbols.Count() > 0)
						{
							for (int i = 0; i < updateCIMClassBreak.AlternateSymbols.Count(); i++)
							{
								alternateSymbolXMLs.Add(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(updateCIMClassBreak.AlternateSymbols[i]));
							}
						}
					}
				});

				// The active view's colour settings are used for every patch and swatch, so images
				// match the view's colour management.
				ColorManagementSettings colorMgmtSettings = Utilities.GetColorManagementSettingsFromActiveView();
				var colorSettingsArgs = Utilities.CreateSettingsArgsFromColorMgmtSettings(false, colorMgmtSettings);

				// Holding the lock keeps selection changes and container lookups from overlapping
				// other edits of the class breaks collections.
				lock (_classBreaksCollectionLock)
				{
					//Clear all previous selection
					foreach (var selectedClassBreak in SelectedClassBreaksCollection)
					{
						// Each container is deselected before the list is cleared, so no row keeps
						// a stale IsSelected flag.
						selectedClassBreak.IsSelected = false;
					}
					SelectedClassBreaksCollection.Clear();
					SelectedClassBreak = null;

					//Exclusion group, or the default group when no exclusion is shown
					if (legendGroupIndex == 1)
					{
						// Group 1 is the exclusion class only while exclusion is shown; otherwise
						// it is handled as the default class.
						if (ShowExclusion)
						{
							ClassBreakContainer classBreakUVContainer = null;

							try
							{
								// A failed lookup is treated like a missing container, and the
								// method then returns without selecting anything.
								classBreakUVContainer = ClassBreaksCollection.FirstOrDefault(val => val.IsExcluded);
							}
							catch { }


							if (classBreakUVContainer == null)
								return;

							classBreakUVContainer.IsSelected = true;
							// The image comes from the edited legend class, while symbol, label
							// and fill colour are read from the renderer's exclusion members.
							classBreakUVContainer.SymbolImage = updatedLegendClass.GetPatchForColorSettings(colorMgmtSettings);
							classBreakUVContainer.SymbolReference = classBreaksRenderer.ExclusionSymbol;
							classBreakUVContainer.Label = classBreaksRenderer.ExclusionLabel;
							if (classBreaksRenderer.ExclusionSymbol != null && classBreaksRenderer.ExclusionSymbol.Symbol != null)
							{
								classBreakUVContainer.FillColor = classBreaksRenderer.ExclusionSymbol.Symbol.GetColor();
							}

							SelectedClassBreak = classBreakUVContainer;
							// The Contains check keeps the same container from being added twice
							// to the selection list.
							if (!SelectedClassBreaksCollection.Contains(SelectedClassBreak))
							{
								SelectedClassBreaksCollection.Add(SelectedClassBreak);
							}
							// Returns inside the lock, so the break row update below never runs
							// for the exclusion group.
							return;
						}

						// Group 1 selects the default class only when UseDefaultSymbol is on;
						// otherwise nothing is selected and the method returns.
						if (UseDefaultSymbol)
						{
							ClassBreakContainer defaultBreakContainer = null;

							try
							{
								defaultBreakContainer = ClassBreaksCollection.FirstOrDefault(val => val.IsDefaultBreak);
							}
							catch { }

							if (defaultBreakContainer == null)
								return;

							defaultBreakContainer.IsSelected = true;
							defaultBreakContainer.SymbolImage = updatedLegendClass.GetPatchForColorSettings(colorMgmtSettings);
							defaultBreakContainer.Label = classBreaksRenderer.DefaultLabel;
							defaultBreakContainer.SymbolReference = classBreaksRenderer.DefaultSymbol;
							if (classBreaksRenderer.DefaultSymbol != null && classBreaksRenderer.DefaultSymbol.Symbol != null)
							{
								defaultBreakContainer.FillColor = classBreaksRenderer.DefaultSymbol.Symbol.GetColor();
							}

							SelectedClassBreak = defaultBreakContainer;
							if (!SelectedClassBreaksCollection.Contains(SelectedClassBreak))
							{
								SelectedClassBreaksCollection.Add(SelectedClassBreak);
							}
						}
						return;
					}

					//Default group
					if (legendGroupIndex == 2)
					{
						// Same steps as the default branch of group 1, for the case where the
						// legend reports the default class as its own group.
						if (UseDefaultSymbol)
						{
							ClassBreakContainer classBreakUVContainer = null;

							try
							{
								classBreakUVContainer = ClassBreaksCollection.FirstOrDefault(val => val.IsDefaultBreak);
							}
							catch { }


							if (classBreakUVContainer == null)
								return;

							classBreakUVContainer.IsSelected = true;
							classBreakUVContainer.SymbolImage = updatedLegendClass.GetPatchForColorSettings(colorMgmtSettings);
							classBreakUVContainer.Label = classBreaksRenderer.DefaultLabel;
							classBreakUVContainer.SymbolReference = classBreaksRenderer.DefaultSymbol;
							if (classBreaksRenderer.DefaultSymbol != null && classBreaksRenderer.DefaultSymbol.Symbol != null)
							{
								classBreakUVContainer.FillColor = classBreaksRenderer.DefaultSymbol.Symbol.GetColor();
							}

							SelectedClassBreak = classBreakUVContainer;
							if (!SelectedClassBreaksCollection.Contains(SelectedClassBreak))
							{
								SelectedClassBreaksCollection.Add(SelectedClassBreak);
							}
						}
						return;
					}

				}

				// Null when the group was not 0 or legendClassIndex was not below the Breaks
				// count, so no break row is touched.
				if (updateCIMClassBreak == null) return;

				// These container updates run outside the lock.
				ClassBreaksCollection[legendClassIndex].SymbolImage = (updatedLegendClass.GetPatchForColorSettings(colorMgmtSettings));
				ClassBreaksCollection[legendClassIndex].IsSelected = true;
				ClassBreaksCollection[legendClassIndex].SymbolReference = updateCIMClassBreak.Symbol;
				// The label comes from the break chosen for the label, which may be the mirrored
				// one.
				ClassBreaksCollection[legendClassIndex].Label = updatedCIMClassBreakForLabel.Label;
				if (updateCIMClassBreak.Symbol != null && updateCIMClassBreak.Symbol.Symbol != null)
				{
					ClassBreaksCollection[legendClassIndex].FillColor = updateCIMClassBreak.Symbol.Symbol.GetColor();
				}

				//update the alternate symbols
				if (updateCIMClassBreak.AlternateSymbols != null && ClassBreaksCollection[legendClassIndex].ScaleValuesCollection != null && ClassBreaksCollection[legendClassIndex].ScaleValuesCollection.Count > 0)
				{
					// The main entry gets the legend patch and label; below, alternate symbol i is
					// written to entry i + 1, so the main symbol is taken to sit at entry 0.
					var mainSymbolContainer = ClassBreaksCollection[legendClassIndex].ScaleValuesCollection.FirstOrDefault(val => val.IsMainSymbol is true);
					mainSymbolContainer.SymbolImage = updatedLegendClass.GetPatchForColorSettings(colorMgmtSettings);
					mainSymbolContainer.Label = updatedLegendClass.Label;
					mainSymbolContainer.SymbolReference = updateCIMClassBreak.Symbol;

					//Get the swatches on the background thread.
					await QueuedTask.Run(() =>
					{
						// alternateSymbolXMLs was filled from this same break's AlternateSymbols,
						// so index i lines up in both lists.
						for (int i = 0; i < updateCIMClassBreak.AlternateSymbols.Count(); i++)
						{
							ClassBreaksCollection[legendClassIndex].ScaleValuesCollection[i + 1].SymbolReference = updateCIMClassBreak.AlternateSymbols[i];
							// Swatch size depends on whether the layer uses real-world symbol
							// sizes and on the break's patch and custom patch.
							var querySampleSize = SymbolizerUtils.QuerySymbolPatchSize(alternateSymbolXMLs[i], featureRendererInfo.UsesRealWorldSymbolSizes, updateCIMClassBreak.Patch, updateCIMClassBreak.CustomPatch);

							//Width and Height are swapped below.
							//Since the context is patch swatches and these are square, there is no real diff and no issues with 
							//Bounds checks in native code.

							int swatchHeight = querySampleSize.Item1;
							int swatchWidth = querySampleSize.Item2;

							var shapeArgs = CreatePatchShapeArgs(featureRendererInfo,
																 updateCIMClassBreak.Patch,
																 updateCIMClassBreak.CustomPatch,
																 swatchHeight,
																 swatchWidth);
							// The preview uses the layer's transparency and the view's colour
							// settings, so it matches the main patch.
							var buffer = SymbolUtil.GenerateStyleItemPreviewBuffer(alternateSymbolXMLs[i], shapeArgs, null, colorSettingsArgs, false, SelectedLayer.Transparency);
							// When the buffer is null or empty, the entry keeps its previous
							// image.
							if (buffer != null && buffer.GetSize() != 0)
							{
								ClassBreaksCollection[legendClassIndex].ScaleValuesCollection[i + 1].SymbolImage = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize(), swatchWidth, swatchHeight);
								// Freezing lets the bitmap made on the worker thread be used by
								// the UI thread.
								ClassBreaksCollection[legendClassIndex].ScaleValuesCollection[i + 1].SymbolImage.Freeze();
							}
						}
					});
				}

				// The edited break row becomes the current selection, added at most once.
				lock (_classBreaksCollectionLock)
				{
					this.SelectedClassBreak = ClassBreaksCollection[legendClassIndex];
					if (!SelectedClassBreaksCollection.Contains(SelectedClassBreak))
					{
						SelectedClassBreaksCollection.Add(SelectedClassBreak);
					}
				}

				// Histogram colours are refreshed on the UI thread, and only after the histogram
				// view has been shown at least once.
				if (_histogramViewShownAtleastOnce)
				{
					Utilities.RunOnUIThread(() =>
					{
						UpdateHistogramColors(colorMgmtSettings);
					});
				}
			}
			catch (Exception ex)
			{
				// The exception is traced and not rethrown; the error flag carries the failure to
				// the provider in finally.
				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");
				errorMessage = true;
			} 
			finally
			{
				// Mirrors the opening call, and also runs after every early return above.
				if (!background)
				{
					SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
				}
			}
		}


		#endregion

		#region ISymbolPatchUpdatedCallback

		/// <summary>
		/// Writes symbol edits from scale-range containers back into the class breaks renderer. It
		/// keeps only ClassBreakContainer items and reads the renderer on the worker thread. It
		/// serializes the renderer before any change, then replaces the default, exclusion and main
		/// break symbols, recording the old and the new symbol XML for each. The alternate symbols
		/// of the break are replaced as well, and everything is committed through UpdateCIMAsync.
		/// </summary>
		internal async Task UpdateScaleRanges(IList<UVCBContainerBase> symbolizerContainers)
		{
			// Set in the catch so the closing flag call reports failure.
			bool errorMessage = false;

			try
			{
				//Unique values only operation from scale range view.
				if (IsGraduatedSymbol || symbolizerContainers.Count() == 0) return;

				// Containers of other types are dropped; if none remain, the method returns before
				// the busy flags are set.
				var containersToUpdate = new List<ClassBreakContainer>(symbolizerContainers.OfType<ClassBreakContainer>());

				// finally still runs on this return and clears the busy flags.
				if (containersToUpdate == null || containersToUpdate.Count == 0)  return;
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);

				IInternalFeatureRendererInfo featureRendererInfo = GetFeatureRendererInfo("UpdateScaleRanges");
				CIMClassBreaksRenderer classBreaksSymbolizer = null;
				ICIMPayload currentRendererPayload = null;
				//Change to symbol, so need the new symbol and the prior symbol.
				var symbolsXml = new List<string>();
				// The old and new XML lists are filled in the same order (default, exclusion,
				// main), so entries pair up by position.
				var _oldSymbolsXML = new List<string>();

				await QueuedTask.Run(() =>
				{
					// A missing or non-class-breaks renderer throws here, and the catch below
					// traces the exception.
					classBreaksSymbolizer = featureRendererInfo.GetRendererWorkerThread(CurrentRendererTarget) as CIMClassBreaksRenderer;
					if (classBreaksSymbolizer == null)
					{
						throw new Exception("UpdateScaleRanges : Class breaks symbolizer is null");
					}

					// Serialized before any change, so the payload holds the renderer as it was
					// before the edits below.
					currentRendererPayload = ArcGIS.Desktop.Mapping.MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(classBreaksSymbolizer, CIMPayloadFormat.XML);
					if (currentRendererPayload == null)
					{
						throw new Exception("UpdateScaleRanges : Class breaks symbolizer is null");
					}

					//update the default symbol
					var defaultSymbolContainer = containersToUpdate.FirstOrDefault(val => val.IsDefaultBreak is true);
					if (defaultSymbolContainer != null)
					{
						_oldSymbolsXML.Add(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(classBreaksSymbolizer.DefaultSymbol));
						classBreaksSymbolizer.DefaultSymbol = defaultSymbolContainer.SymbolReference;
						symbolsXml.Add(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(defaultSymbolContainer.SymbolReference));
					}

					var exclusionSymbolContainer = containersToUpdate.FirstOrDefault(val => val.IsExcluded is true);
					if (exclusionSymbolContainer != null)
					{
						_oldSymbolsXML.Add(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(classBreaksSymbolizer.ExclusionSymbol));
						classBreaksSymbolizer.ExclusionSymbol = exclusionSymbolContainer.SymbolReference;
						symbolsXml.Add(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(exclusionSymbolContainer.SymbolReference));
					}

					// The main symbol of a break row must be neither the default container nor the
					// exclusion container.
					var mainSymbolContainer = containersToUpdate.FirstOrDefault(val => (val.IsMainSymbol is true && val.IsExcluded is false && val.IsDefaultBreak is false));
					//Main symbol and any alternate symbols. The visualized symbols in the classes gallery are always in order
					//e.g. 2-3. Green, Custom1. 3-4 Green, Custom2, 4-5 Green
					//However For each symbol in the XML pane is - 2-3, 4-5, 3-4 - for the above example
					//This is due to that arrangement allowing for the % OIDs histogram label display.
					if (mainSymbolContainer != null)
					{
						//Find the class break index.
						int classIndex = ClassBreaksCollection.IndexOf(mainSymbolContainer);

						//Main symbol
						_oldSymbolsXML.Add(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(classBreaksSymbolizer.Breaks[classIndex].Symbol));
						// classIndex is the container's position in ClassBreaksCollection, so that
						// list must follow the order of Breaks.
						classBreaksSymbolizer.Breaks[classIndex].Symbol = mainSymbolContainer.SymbolReference;
						symbolsXml.Add(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(mainSymbolContainer.SymbolReference));

						//Alternate symbols
						IList<ClassBreakContainer> alternateContainers = containersToUpdate.Where(x => x.IsMainSymbol is false).ToList();

						//update the alternate symbols
						if (alternateContainers.Count > 0)
						{
							// Alternate symbols keep the order of the containers in
							// containersToUpdate.
							var updateAltSymbols = new CIMSymbolReference[alternateContainers.Count];
							for (int i = 0; i < alternateContainers.Count; i++)
							{
								updateAltSymbols[i] = alternateContainers[i].SymbolReference;
							}

							// Replaces the whole alternate symbol array of the break with the
							// alternate containers passed in.
							classBreaksSymbolizer.Breaks[classIndex].AlternateSymbols = updateAltSymbols;
						}
						else
						{
							//Unset previous
							classBreaksSymbolizer.Breaks[classIndex].AlternateSymbols = null;
						}
					}

				});
				// Commits the changed renderer along with the prior payload, the paired symbol XML
				// lists and the scale-range message.
				await UpdateCIMAsync(classBreaksSymbolizer, currentRendererPayload,_oldSymbolsXML, symbolsXml, false, null, SymbolizerRes.ClassBreaksScaleRangeOperationMessage);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- UpdateScaleRanges : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- UpdateScaleRanges : end ---");
				errorMessage = true;
			}
			finally
			{
				// Always clears the busy flags, including after the early returns.
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
			}
		}

		#endregion

		#region NumberFormat

		/// <summary>
		/// Callback from the class breaks symbolizer number format control.
		/// Fetch the read-only class breaks symbolizer to get the original number format.
		/// Update the readonly class breaks symbolizer  with the new number format.
		/// Tweaked version of the UpdateClassValues method
		/// </summary>
		/// <param name="updatedNumberFormat"></param>
		internal async Task NumberFormatChanged(CIMNumberFormat updatedNumberFormat, string identifier = null)
		{
			// Unlike the other callbacks, exceptions here are traced and then rethrown to the
			// caller.
			try
			{
				if (!ViewModelInitialized)
				{
					// Before the view model is initialized, the method returns without changing
					// the format or the labels.
					await Task.FromResult(0);
					return;
				}

				//updates inline label
				var featureRendererInfo = GetFeatureRendererInfo("NumberFormatChanged");
				CIMClassBreaksRenderer classBreaksSymbolizer = null;
				// The renderer is read so that its current NumberFormat can be passed on as the
				// previous format.
				await QueuedTask.Run(() =>
				{
					classBreaksSymbolizer = featureRendererInfo.GetRendererWorkerThread(CurrentRendererTarget) as CIMClassBreaksRenderer;
					if (classBreaksSymbolizer == null)
					{
						throw new Exception(String.Format("{0}: Class breaks symbolizer is null", "NumberFormatChanged"));
					}
				});

				// The view model's format is set before the labels are rewritten.
				this.NumberFormat = updatedNumberFormat;

				//App and UX tests don't support seeing the progress dialog.
				var layerSymbologyContentProvider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer, false);
				// With a content provider and outside test mode, labels are rewritten through a
				// provider operation; otherwise the module call below does it directly, without
				// progress.
				if (layerSymbologyContentProvider is not null && FrameworkApplication.TestMode is false)
				{
					var operation = new ClassBreakSymbolizerLabelFromNumberFormatOperation(SelectedLayer, 
																						updatedNumberFormat,
																						classBreaksSymbolizer.NumberFormat, 
																						identifier, 
																						CurrentRendererTarget);
					await layerSymbologyContentProvider.DoOperation(operation);
				}
				else
				{
					//FOR UX and BROWSER TEST & .IV files.
					await MappingModule.UpdateRendererClassBreakLabels(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, updatedNumberFormat, 
						UseClassBreaksPropertiesFrom.Renderer, identifier, CurrentRendererTarget, Progressor.None);
					
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");
				// Rethrows after tracing, so callers see the original exception.
				throw;
			}
		}

		#endregion
	}
}
