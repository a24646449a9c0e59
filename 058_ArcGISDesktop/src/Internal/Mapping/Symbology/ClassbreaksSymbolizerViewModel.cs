/*
 * Applies serialized symbols picked in the symbology pane to the selected layer's class breaks
 * renderer, through ApplySymbols. The method first switches off the layer's SLD content provider
 * flags and restores them in the finally block, so the restore also runs after an early return or
 * a caught exception. When the view model is not initialized, or no breaks, template or background
 * update is pending, one symbol replaces the symbol of the selected legend class. Otherwise the
 * method replaces the template symbol, the background symbol, or each pending break's symbol, then
 * commits the edited renderer with UpdateCIMAsync. Exceptions are traced, not rethrown.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Threading;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  partial class ClassbreaksSymbolizerViewModel : SymbolizerViewModelBase, ISymbolApply, IDataErrorInfo, IUnitHandler, ISymbolUnitChangeListener, ISymbolQuery, ISymbologyUpdateColorCallback, ISymbolPatchUpdatedCallback,
    ISampleSizeUpdated, IQuerySampleSize, IHistogramUpdate
  {
    #region ISymbolApply Members

    async Task ISymbolApply.ApplySymbols(List<string> symbolsXml)
    {
      // Stays false unless the catch block runs; the finally block passes it to
      // SetLayerSymbologyContentProviderFlags when the flags are restored.
      bool errorMessage = false;
      try
      {
        // Captured once at the start, so every later await in this method works with the same
        // legend class even if the selection changes meanwhile.
        LegendClass currentLegendClass = _selectedLegendClass;

        //deactivate SLDs in TOC so it does not refresh the layer (because of updated CIM)
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);

        // This renderer object is edited in place below and then handed to UpdateCIMAsync.
        CIMClassBreaksRenderer classBreaksSymbolizer =
          await GetClassBreaksRenderer("ISymbolApply.ApplySymbols");

        // Serialized before any edits, so this payload holds the renderer as it was before this
        // apply.
        ICIMPayload currentRendererPayload = await QueuedTask.Run(() => { return MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(classBreaksSymbolizer); });

        // May be null; the single-symbol path then writes the symbol straight to the layer.
        LayerSymbologyContentProvider contentProvider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);

        // Its UsesRealWorldSymbolSizes value and patch data shape the preview images made for the
        // multi-break path.
        IInternalFeatureRendererInfo featureRendererInfo = GetFeatureRendererInfo("ApplySymbols");

        // The same color settings are used for every patch, preview and histogram color refresh in
        // this call, so all images match the active view.
        ColorManagementSettings colorMgmtSettings = Utilities.GetColorManagementSettingsFromActiveView(false);
        // Only the background symbol preview uses these converted arguments; break previews take
        // colorMgmtSettings directly.
        IColorMgmtArgsInterop colorArgs = Utilities.CreateSettingsArgsFromColorMgmtSettings(/*inLayout*/false, colorMgmtSettings);

        LegendIndexContainer updatedLegendIndex;

        // Single-symbol path: at most one symbol is applied, and it targets the group, class and
        // _symbolIndex of the captured legend class.
        if (!ViewModelInitialized || (_updatedBreaks.Count == 0 && !_templateSymbolUpdating && !_backgroundSymbolUpdating))
        {
          //we only need to handle 1 symbol update at a time when the viewmodel has not been fully initialized
          //check if it is a symboltableitem singular symbol collection swatch or available symbols
          if ((symbolsXml == null) || (symbolsXml.Count != 1))
            throw new Exception("ApplySymbols : Bad symbol count");

          // Every branch below needs the group and class index, so a missing legend class ends the
          // call in the catch block.
          if (currentLegendClass == null)
            throw new Exception("ApplySymbols : legend class is null");

          // The symbol currently in place is read first, so the old and new XML can be passed
          // together to the SLD update or the TOC operation.
          string oldSymbolXML = await MappingModule.Internal.QueryLayerSymbolAsync(
            SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
            currentLegendClass.GroupIndex, currentLegendClass.ClassIndex, _symbolIndex,
            CurrentRendererTarget);

          (bool hasSld, bool hasEnabledSld) = await SymbolizerUtils.DoesLayerOrParentLayerHaveSldSetupOrEnabled(SelectedLayer);

          // Only default-target renderers with an SLD on the layer or a parent layer take this
          // route. The symbol goes into the renderer object, the layer definitions are updated,
          // and the method returns without refreshing patch images.
          if ((hasSld || hasEnabledSld) && (CurrentRendererTarget == RendererTarget.Default))
          {
            // The container holds the group and class index of the captured legend class, which
            // locates the symbol to replace in the renderer.
            updatedLegendIndex = new LegendIndexContainer();
            updatedLegendIndex.LegendClassIndex = currentLegendClass.ClassIndex;
            updatedLegendIndex.LegendGroupIndex = currentLegendClass.GroupIndex;

            var template = await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolsXml[0]);
            SymbolizerUtils.ApplySymbolInRenderer(ref classBreaksSymbolizer, updatedLegendIndex, template);
            // The old and new symbol lists each hold one entry, lined up with the single legend
            // index.
            await SymbolizerUtils.UpdateLayerDefinitionsForSldWhenSymbolLayerAddedOrRemoved(SelectedLayer as FeatureLayer, classBreaksSymbolizer, GetIdentifier(),
              IsGraduatedSymbol ? FeatureRendererType.GraduatedSymbolsRenderer : FeatureRendererType.GraduatedColorsRenderer,
              new List<LegendIndexContainer>() { updatedLegendIndex }, new List<string>() { oldSymbolXML }, symbolsXml, hasEnabledSld);
            return;
          }
          else if ((contentProvider != null) && !FrameworkApplication.TestMode)
          {
            // When a content provider exists outside test mode, the change runs as a TOC operation
            // carrying both the new and the old symbol XML.
            SymbolizerUpdateTOCSymbolOperation tocUpdateOperation = new SymbolizerUpdateTOCSymbolOperation(SelectedLayer, symbolsXml[0], oldSymbolXML,
              currentLegendClass.GroupIndex, currentLegendClass.ClassIndex, _symbolIndex, GetIdentifier(), CurrentRendererTarget);
            await contentProvider.DoOperation(tocUpdateOperation);
          }
          else
          {
            // Fallback: writes the symbol straight to the layer, with no old symbol attached.
            await MappingModule.Internal.UpdateLayerSymbolAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
              currentLegendClass.GroupIndex, currentLegendClass.ClassIndex, _symbolIndex, symbolsXml[0], GetIdentifier(), CurrentRendererTarget);
          }

          //Update the symbol image
          if (ViewModelInitialized && currentLegendClass != null)
          {
            // The group mapping, as the multi-break path also shows, is: 0 for the breaks, 1 for
            // the exclusion symbol or for the default symbol when there is no exclusion, and 2 for
            // the default symbol when an exclusion group also exists.
            lock (_classBreaksCollectionLock)
            {
              if (SymbolizerUtils.GetCIMUniqueValueGroupIndexFromLegendGroupIndex(SelectedLayer, currentLegendClass.GroupIndex, CurrentRendererTarget) == 1)
              {
                // In group 1, the exclusion patch takes precedence over the default patch when
                // both flags are set.
                if (ShowExclusion)
                {
                  //update exclusion patch since its changed
                  ClassBreakContainer classBreakSymbolContainer = ClassBreaksCollection.FirstOrDefault(val => val.IsExcluded);
                  if (classBreakSymbolContainer == null)
                    throw new Exception("ApplySymbols : Bad symbol count");
                  // The new image is read from the layer's legend class, so it reflects the symbol
                  // the update above has just written.
                  classBreakSymbolContainer.SymbolImage =
                    SelectedLayer.LegendGroups[currentLegendClass.GroupIndex].LegendClasses[currentLegendClass.ClassIndex].GetPatchForColorSettings(colorMgmtSettings);
                }
                else if (UseDefaultSymbol)
                {
                  //update default patch since its changed
                  var defaultbreakSymbol = ClassBreaksCollection.FirstOrDefault(val => val.IsDefaultBreak);
                  if (defaultbreakSymbol == null)
                    throw new Exception("ApplySymbols : Bad symbol count");
                  defaultbreakSymbol.SymbolImage =
                    SelectedLayer.LegendGroups[currentLegendClass.GroupIndex].LegendClasses[currentLegendClass.ClassIndex].GetPatchForColorSettings(colorMgmtSettings);
                }
              }
              else if (SymbolizerUtils.GetCIMUniqueValueGroupIndexFromLegendGroupIndex(SelectedLayer, currentLegendClass.GroupIndex, CurrentRendererTarget) == 2)
              {
                //update default patch since its changed
                if (!UseDefaultSymbol)
                  throw new Exception("ApplySymbols : Bad symbol count");
                // If the lookup throws, the container stays null and the count exception below
                // ends the call.
                ClassBreakContainer defaultbreakSymbol = null;
                try
                {
                  defaultbreakSymbol = ClassBreaksCollection.FirstOrDefault(val => val.IsDefaultBreak);
                }
                catch
                {
                }

                if (defaultbreakSymbol == null)
                  throw new Exception("ApplySymbols : Bad symbol count");
                defaultbreakSymbol.SymbolImage = SelectedLayer.LegendGroups[currentLegendClass.GroupIndex].LegendClasses[currentLegendClass.ClassIndex].GetPatchForColorSettings(colorMgmtSettings);
              }
              else
              {
                //update other symbols and their patches
                if (currentLegendClass.ClassIndex >= ClassBreaksCollection.Count)
                  throw new Exception("ApplySymbols : Bad symbol count");
                // Assumes that legend class indices in group 0 match positions in
                // ClassBreaksCollection; the bound check above rejects an index past the end.
                ClassBreaksCollection[currentLegendClass.ClassIndex].SymbolImage = SelectedLayer.LegendGroups[currentLegendClass.GroupIndex].LegendClasses[currentLegendClass.ClassIndex].GetPatchForColorSettings(colorMgmtSettings);
              }
            }
          }
          // The single-symbol path always ends here and never reaches the batch logic below.
          return;
        }

        //check if it is a templatesymbol swatch or rendererswatch
        if (symbolsXml == null)
          throw new Exception("ApplySymbols : Bad symbol count");

        if (currentLegendClass != null)
        {
          // With a legend class selected, both flags are cleared, so the template and background
          // branches below run only when no legend class is selected.
          _templateSymbolUpdating = false;
          _backgroundSymbolUpdating = false;

        }
        // Each entry describes one replaced symbol (group, class, alternate index or a background,
        // exclusion or default flag), and UpdateCIMAsync receives the list.
        List<LegendIndexContainer> _updatedLegendIndexes = new List<LegendIndexContainer>();//this list keeps track of all symbols that are being updated

        //easy case, updating the template symbol
        if (_templateSymbolUpdating)
        {
          // Only the first XML entry is used; extra entries are ignored.
          if (symbolsXml.Count < 1)
            throw new Exception("ApplySymbols : Bad symbol count");
          CIMSymbolReference updatedTemplateSymbolRef = await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolsXml[0]);
          if (updatedTemplateSymbolRef == null)
            throw new Exception("ApplySymbols : updatedTemplateSymbolRef is null");

          // The template update is delegated in full, with the content provider and the unedited
          // renderer, and this branch ends here.
          await this.UpdateTemplateSymbol(updatedTemplateSymbolRef, contentProvider, classBreaksSymbolizer);
          return;
        }

        //easy case where we update the single background symbol
        List<string> _oldBackgroundSymbolXML;
        // Background path: replaces the renderer's single background symbol and commits it on its
        // own.
        if (_backgroundSymbolUpdating)
        {
          if (symbolsXml.Count < 1)
            throw new Exception("ApplySymbols : Bad symbol count");
          // A null result is turned into an exception below, so the renderer never gets a null
          // background symbol.
          var updatedBackgroundSymbolRef = await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolsXml[0]);

          if (updatedBackgroundSymbolRef == null)
            throw new Exception("ApplySymbols : updatedBackgroundSymbolRef is null");

          // The old background symbol is serialized before being overwritten, so UpdateCIMAsync
          // gets both versions.
          _oldBackgroundSymbolXML = new List<string>();
          _oldBackgroundSymbolXML.Add(await Util.SerializeCIMObjectAsync(classBreaksSymbolizer.BackgroundSymbol));
          classBreaksSymbolizer.BackgroundSymbol = updatedBackgroundSymbolRef;


          #region Update background symbol preview in pane

          // Preview patch fixed at 16 high by 20 wide, drawn with the layer's transparency.
          IPreviewBufferInterop previewBuffer = SymbolUtil.GenerateStyleItemPreviewBuffer(
            symbolsXml[0],
            new PatchShapeArgs() { patchHeight = 16, patchWidth = 20 }, null, colorArgs,
            false, SelectedLayer.Transparency);

          // An empty or missing buffer leaves the previous BackgroundSymbolImage in place.
          if (previewBuffer != null && previewBuffer.GetSize() != 0)
          {
            BackgroundSymbolImage = BitmapUtil.CreateBitmapFromBuffer(previewBuffer.GetBuffer(), previewBuffer.GetSize(), 16, 20);
            // Freezing makes the WPF bitmap read-only, so it can be used from threads other than
            // the one that created it.
            BackgroundSymbolImage.Freeze();
          }
          #endregion

          // A background entry carries only the IsBackgroundSymbol flag; the group and class
          // indexes keep their default values.
          LegendIndexContainer legendIndex = new LegendIndexContainer();
          legendIndex.IsBackgroundSymbol = true;
          _updatedLegendIndexes.Add(legendIndex);
          await UpdateCIMAsync(classBreaksSymbolizer, currentRendererPayload, _oldBackgroundSymbolXML, symbolsXml, false, _updatedLegendIndexes, SymbolizerRes.ClassBreaksSymbolOperationMessage);
          
          // The histogram colors are refreshed only after the histogram has been shown, and the
          // refresh runs on the UI thread.
          if(_histogramViewShownAtleastOnce)
                        Utilities.RunOnUIThread(() =>
            {
                            UpdateHistogramColors(colorMgmtSettings);
            });
          return;
        }

        //hard case where multiple symbols are updated at the same time
        if ((_updatedBreaks.Count == 0) || (symbolsXml.Count != _updatedBreaks.Count))
          throw new Exception("ApplySymbols : Bad symbol count");

        //in the case where all the symbols are updated at the same time, we want to center the symbology scaleslider
        bool updatingAllBreaks = false;

        ////Clear class break container collection
        lock (_classBreaksCollectionLock)
        {
          // The selection is cleared so that the loop below can select exactly the breaks it
          // updates.
          foreach (var classBreak in SelectedClassBreaksCollection)
          {
            classBreak.IsSelected = false;
          }
          SelectedClassBreaksCollection.Clear();
          SelectedClassBreak = null;
        }

        if (currentLegendClass != null)
        {
          // A selected legend class overrides the pending list: it is rebuilt to hold at most the
          // one break named by that legend class. The symbolsXml count has already been checked
          // against the old count.
          _updatedBreaks.Clear();
          if (SymbolizerUtils.GetCIMUniqueValueGroupIndexFromLegendGroupIndex(SelectedLayer, currentLegendClass.GroupIndex, CurrentRendererTarget) == 0)
          {
            // Example: _symbolIndex 0 gives 1, which picks ScaleValuesCollection[1], the first
            // alternate symbol. _symbolIndex -1, or an index past the end of that collection,
            // falls back to the main break.
            int alternateSymbolIndex = -1;
            if (_symbolIndex >= 0)
              alternateSymbolIndex = _symbolIndex + 1;
            var mainBreak = ClassBreaksCollection[currentLegendClass.ClassIndex];

            //alternate symbol index += 1 (index 0 is always main break
            if ((alternateSymbolIndex >= 0) && (alternateSymbolIndex < mainBreak.ScaleValuesCollection.Count))
            {
              _updatedBreaks.Add(mainBreak.ScaleValuesCollection[alternateSymbolIndex] as ClassBreakContainer);
            }
            else
            {
              _updatedBreaks.Add(mainBreak);
            }
          }
          else if (SymbolizerUtils.GetCIMUniqueValueGroupIndexFromLegendGroupIndex(SelectedLayer, currentLegendClass.GroupIndex, CurrentRendererTarget) == 1)
          {
            // Group 1 resolves to the exclusion container when exclusion is shown, otherwise to
            // the default container. If neither flag is set, nothing is added and the method
            // returns below.
            if (ShowExclusion)
              _updatedBreaks.Add(ClassBreaksCollection.First(val => val.IsExcluded));
            else if (UseDefaultSymbol)
              _updatedBreaks.Add(ClassBreaksCollection.First(val => val.IsDefaultBreak));
          }
          else if (SymbolizerUtils.GetCIMUniqueValueGroupIndexFromLegendGroupIndex(SelectedLayer, currentLegendClass.GroupIndex, CurrentRendererTarget) == 2)
          {
            // First throws if no default container exists; the catch block then traces it.
            var defaultBreak = ClassBreaksCollection.First(val => val.IsDefaultBreak);
            _updatedBreaks.Add(defaultBreak);
          }
        }

        // Nothing maps to an updated break, so the renderer is left unchanged.
        if (_updatedBreaks.Count == 0)
          return;

        foreach (var breakContainer in ClassBreaksCollection)
        {
          // Alternate symbol details are hidden on every break; the selection step below shows
          // them again only for parents of updated alternates.
          breakContainer.ShowAlternateSymbolDetails = false;
        }

        // ClassBreaksCollection can also hold the exclusion and default containers, so "all" means
        // every container in it.
        if (_updatedBreaks.Count == ClassBreaksCollection.Count)
          updatingAllBreaks = true;

        List<string> _oldSymbolsXML = new List<string>();
        // Step between class sizes. Example: minimum 4, maximum 12 and 4 classes give (12 - 4) / 4
        // = 2. If the minimum is larger than the maximum, the step is negative, so sizes shrink.
        double symbolIncrementSize = 0;
        if (IsGraduatedSymbol && updatingAllBreaks)
        {
          if (MinimumSymbolSize == MaximumSymbolSize)
          {
            symbolIncrementSize = 0;
          }
          else if (MinimumSymbolSize > MaximumSymbolSize)
          {
            symbolIncrementSize = -(Math.Abs((MaximumSymbolSize - MinimumSymbolSize)) / SelectedNumberOfClassBreaks);
          }
          else
          {
            symbolIncrementSize = Math.Abs((MaximumSymbolSize - MinimumSymbolSize)) / SelectedNumberOfClassBreaks;
          }
        }

        // idx walks symbolsXml in step with _updatedBreaks. indexForCalculatingSymbolSize counts
        // only regular breaks, so the exclusion and default containers do not shift the size
        // sequence.
        double currentSymbolSize = MinimumSymbolSize;
        int idx = 0;
        int indexForCalculatingSymbolSize = 0;

        // The order of _updatedBreaks must match the order of symbolsXml, since symbolsXml[idx] is
        // paired with the idx-th break.
        foreach (var breakContainer in _updatedBreaks)
        {
          updatedLegendIndex = new LegendIndexContainer();
          CIMSymbolReference updatedSymbolRef = await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolsXml[idx]);

          
          //Graduated symbol size changed

          if (updatingAllBreaks && !breakContainer.IsExcluded && !breakContainer.IsDefaultBreak)
          {

            // Trace with the example above: class 0 gets 4, class 1 gets 6, class 2 gets 8, and
            // the last class (3) is set to exactly 12.
            if (IsGraduatedSymbol)
            {
              if (indexForCalculatingSymbolSize == 0)
              {
                currentSymbolSize = MinimumSymbolSize;
              }
              else if (indexForCalculatingSymbolSize == (SelectedNumberOfClassBreaks - 1))
              {
                currentSymbolSize = MaximumSymbolSize;
              }
              else
              {
                currentSymbolSize += symbolIncrementSize;
              }

              //The update size needs to place before the color update code in case the symbol row contains both symbol and color.
              await QueuedTask.Run(() =>
              {
                // The symbol size is written inside QueuedTask.Run, and this must happen before
                // the preview is generated so the image shows the new size.
                SymbolUtil.ApplySymbolSize(updatedSymbolRef.Symbol, currentSymbolSize);
              });

              indexForCalculatingSymbolSize++;
            }
            else
            {
              //The update color needs to place before the image generation code in case the symbol row contains both symbol and color.
              var classBreak = classBreaksSymbolizer.Breaks.FirstOrDefault(x => x.UpperBound == breakContainer.UpperBound);
              // For color renderers the new symbol keeps the color of the renderer break that has
              // the same UpperBound, so a bulk symbol change leaves the color ramp as it was.
              var currentColor = GetSymbolColorBasedOnPolygonSymbolTarget(classBreak.Symbol.Symbol);
              await QueuedTask.Run(() =>
              {
                SymbolUtil.ApplySymbolColor(updatedSymbolRef.Symbol, false, currentColor);
              });
            }
          }

          var updatedPatch = default(PatchShape);
          CIMLegendPatch updatedCustomPatch = null;

          if (breakContainer.IsExcluded)
          {
            //for the exclusion symbol there is no class
            updatedLegendIndex.IsExclusionSymbol = true;
            // Exclusion entries always use group 1, class 0.
            updatedLegendIndex.LegendClassIndex = 0;
            updatedLegendIndex.LegendGroupIndex = 1;

            // This is the same list object as _oldSymbolsXML, so each old symbol added here ends
            // up in the list passed to UpdateCIMAsync.
            _oldBackgroundSymbolXML = _oldSymbolsXML;
            _oldBackgroundSymbolXML.Add(await Util.SerializeCIMObjectAsync(classBreaksSymbolizer.ExclusionSymbol));
            classBreaksSymbolizer.ExclusionSymbol = updatedSymbolRef;
            breakContainer.SymbolReference = updatedSymbolRef;

            updatedPatch = classBreaksSymbolizer.ExclusionSymbolPatch;
            updatedCustomPatch = classBreaksSymbolizer.ExclusionSymbolCustomPatch;
          }
          else if (breakContainer.IsDefaultBreak)
          {
            //for the default symbol there is no class
            updatedLegendIndex.IsDefaultSymbol = true;
            updatedLegendIndex.LegendClassIndex = 0;
            // The default symbol's group index depends on whether an exclusion group comes before
            // it: 2 with an exclusion symbol, 1 without.
            updatedLegendIndex.LegendGroupIndex = classBreaksSymbolizer.UseExclusionSymbol ? 2 : 1;

            _oldBackgroundSymbolXML = _oldSymbolsXML;
            _oldBackgroundSymbolXML.Add(await Util.SerializeCIMObjectAsync(classBreaksSymbolizer.DefaultSymbol));
            classBreaksSymbolizer.DefaultSymbol = updatedSymbolRef;
            breakContainer.SymbolReference = updatedSymbolRef;

            updatedPatch = classBreaksSymbolizer.DefaultSymbolPatch;
            updatedCustomPatch = classBreaksSymbolizer.DefaultSymbolCustomPatch;
          }
          else if (!IsGraduatedSymbol && !breakContainer.IsMainSymbol)
          {
            // An alternate symbol is found through its parent: the main break whose
            // ScaleValuesCollection contains this container.
            ClassBreakContainer parentContainer = ClassBreaksCollection.FirstOrDefault(val => val.ScaleValuesCollection.Contains(breakContainer));
            if (parentContainer == null)
              continue; //only usually occurs where editing more than one element in the UI at once, and synchornously changing symbology parameters

            int parentBreakIndex = ClassBreaksCollection.IndexOf(parentContainer);
            // Position 0 in ScaleValuesCollection is the main symbol, so the renderer's alternate
            // index is this position minus one.
            int alternateSymbolIndex = parentContainer.ScaleValuesCollection.IndexOf(breakContainer);

            updatedLegendIndex.LegendGroupIndex = 0;
            updatedLegendIndex.LegendClassIndex = parentBreakIndex;
            updatedLegendIndex.AlternateSymbolIndex = alternateSymbolIndex - 1;

            // Every current alternate symbol of the parent break is added to the old-symbol list,
            // not only the one being replaced.
            foreach (var alternateSymbol in classBreaksSymbolizer.Breaks[parentBreakIndex].AlternateSymbols)
            {
              _oldBackgroundSymbolXML = _oldSymbolsXML;
              _oldBackgroundSymbolXML.Add(await Util.SerializeCIMObjectAsync(alternateSymbol));
            }
            List<CIMSymbolReference> alternateSymbolCollection = new List<CIMSymbolReference>();
            parentContainer.ScaleValuesCollection[alternateSymbolIndex].SymbolReference = updatedSymbolRef;
            // The AlternateSymbols array is rebuilt from all non-main entries in their current
            // order, so the replaced entry keeps its place.
            for (int i = 0; i < parentContainer.ScaleValuesCollection.Count; i++)
            {
              if (!parentContainer.ScaleValuesCollection[i].IsMainSymbol)
                alternateSymbolCollection.Add(parentContainer.ScaleValuesCollection[i].SymbolReference);
            }
            classBreaksSymbolizer.Breaks[parentBreakIndex].AlternateSymbols = alternateSymbolCollection.ToArray();

            updatedPatch = classBreaksSymbolizer.Breaks[parentBreakIndex].Patch;
            updatedCustomPatch = classBreaksSymbolizer.Breaks[parentBreakIndex].CustomPatch;
          }
          else
          {
            // A main break's position in ClassBreaksCollection is used as its index into the
            // renderer's Breaks array.
            int indexOfSelectedClassBreak = ClassBreaksCollection.IndexOf(breakContainer);

            _oldBackgroundSymbolXML = _oldSymbolsXML;
            _oldBackgroundSymbolXML.Add(await
               QueuedTask.Run(() =>
               {
                 // The old symbol is serialized inside QueuedTask.Run, before the assignment below
                 // overwrites it.
                 return ArcGIS.Core.Internal.CIM.CartoXSerializer.SerializeObject(classBreaksSymbolizer.Breaks[indexOfSelectedClassBreak].Symbol);
               }));

            classBreaksSymbolizer.Breaks[indexOfSelectedClassBreak].Symbol = updatedSymbolRef;
            breakContainer.SymbolReference = updatedSymbolRef;

            updatedLegendIndex.LegendGroupIndex = 0;
            updatedLegendIndex.LegendClassIndex = indexOfSelectedClassBreak;

            updatedPatch = classBreaksSymbolizer.Breaks[indexOfSelectedClassBreak].Patch;
            updatedCustomPatch = classBreaksSymbolizer.Breaks[indexOfSelectedClassBreak].CustomPatch;
          }


          // Added for every branch that does not skip with continue, in the same order as the
          // symbols.
          _updatedLegendIndexes.Add(updatedLegendIndex);

          //Regenerate symbol preview images
          IPreviewBufferInterop previewBuffer = await MappingModule.GeneratePreviewBufferFromSymbol(updatedSymbolRef,
            CreatePatchShapeArgs(featureRendererInfo, updatedPatch, updatedCustomPatch, 20, 16), featureRendererInfo.UsesRealWorldSymbolSizes, colorMgmtSettings, SelectedLayer.Transparency, Progressor.None);

          // The image and fill color change only when a preview was produced; otherwise the break
          // keeps its old image.
          if (previewBuffer != null && previewBuffer.GetSize() != 0)
          {
            breakContainer.SymbolImage = BitmapUtil.CreateBitmapFromBuffer(previewBuffer.GetBuffer(), previewBuffer.GetSize());
            breakContainer.SymbolImage.Freeze();

            breakContainer.FillColor = updatedSymbolRef.Symbol.GetColor();
          }

          // Updated breaks are reselected under the collection lock. The break at idx 0, or its
          // parent, becomes SelectedClassBreak.
          lock (_classBreaksCollectionLock)
          {
            breakContainer.IsSelected = true;

            if (!breakContainer.IsMainSymbol)
            {
              ClassBreakContainer parentContainer = ClassBreaksCollection.FirstOrDefault(val => val.ScaleValuesCollection.Contains(breakContainer));
              //only usually null where editing more than one element in the UI at once, and synchornously changing symbology parameters
              if (parentContainer != null)
              {
                // For an alternate symbol, its parent main break is selected instead, and its
                // alternate details are shown only in range-slider mode.
                if (idx == 0)
                  SelectedClassBreak = parentContainer;
                if (!SelectedClassBreaksCollection.Contains(parentContainer))
                  SelectedClassBreaksCollection.Add(parentContainer);
                if (IsInRangeSliderMode)
                  parentContainer.ShowAlternateSymbolDetails = true;
              }
            }
            else
            {
              if (idx == 0)
                SelectedClassBreak = breakContainer;
              if (!SelectedClassBreaksCollection.Contains(breakContainer))
                SelectedClassBreaksCollection.Add(breakContainer);
            }
          }
          idx++;
        }

        if (updatingAllBreaks)
        {
          // The middle updated break supplies the template. Example: 5 breaks give index 2, and
          // its image and XML become the template symbol.
          int updatedBreakSymbolIndex = _updatedBreaks.Count / 2;
          TemplateSymbolImage = _updatedBreaks[updatedBreakSymbolIndex].SymbolImage;
          SymbolTemplateXML = symbolsXml[updatedBreakSymbolIndex];

          // AuthoringInfo is created when missing, so the template symbol always has a place to be
          // stored.
          if (classBreaksSymbolizer.AuthoringInfo == null)
            classBreaksSymbolizer.AuthoringInfo = new CIMClassBreaksRendererAuthoringInfo();
          CIMClassBreaksRendererAuthoringInfo authoringInformation = classBreaksSymbolizer.AuthoringInfo;
          authoringInformation.TemplateSymbol = await QueuedTask.Run(() =>
          {
            return ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMSymbolReference>(SymbolTemplateXML);
          });
        }

        // The renderer is committed once, with the pre-edit payload, all old symbol XML and the
        // legend indexes of every changed symbol.
        await UpdateCIMAsync(classBreaksSymbolizer, currentRendererPayload,_oldSymbolsXML, symbolsXml, true, _updatedLegendIndexes, SymbolizerRes.ClassBreaksSymbolOperationMessage);

        if(_histogramViewShownAtleastOnce)
                    Utilities.RunOnUIThread(() =>
          {
                        UpdateHistogramColors(colorMgmtSettings);
          });

      }
      catch (Exception ex)
      {
        // Errors are written to the trace output only. Setting errorMessage passes the failure to
        // the flag restore in the finally block.
        Trace.WriteLine(@"--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine(@"--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        //reactivate SLDs in TOC so it does not refresh the layer (because of updated CIM)
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
      }
    }

    #endregion



  }
}
