/*
 * Edits the class breaks of a color or size class-breaks visual variable: it removes selected
 * breaks, switches the classification method, reclassifies or unclassifies the data, reacts to
 * histogram bin changes and reloads the color palette. Each edit first checks a Can* guard, then
 * sets the layer's symbology content-provider flags for the edit. The breaks are computed on a
 * QueuedTask through the renderer service, and the result is applied with
 * SetPropertyAndUpdateVisualVariable. The displayed ClassBreaksCollection is rebuilt under
 * _classBreaksCollectionLock, and the flags are reset in a finally block. Initialized is dropped
 * to false while properties are set in code, so handlers that return early on it, such as
 * ClassificationMethodChanged, do not react.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal partial class ClassificationAndHistogramViewModel
    : ViewModelBase, ISymbologyUpdateColorCallback, IUnitHandler, IClassBreakSymbolSizeUpdated, ISymbolApply
  {
    #region Remove Breaks

    /// <summary>
    /// Removes the selected breaks by matching their upper bounds against the renderer's breaks and
    /// asking the renderer service to drop those indices. The rebuilt list then selects the row
    /// nearest to where the removal happened. If only the default (out-of-range) break is selected,
    /// it is hidden instead of removed.
    /// </summary>
    internal async Task RemoveBreaks(object sender)
    {
      // Passed to both flag calls; the catch sets it to true, so the call in finally reports the
      // failure.
      bool errorMessage = false;
      int selectedIndex = -1;
      try
      {
        if (!CanRemoveBreaks())
        {
          // Returns a completed task; nothing is changed, but the finally block still runs and
          // focuses the grid with selectedIndex at -1.
          await Task.FromResult(0);
          return;
        }

        List<ClassBreakContainer> breaksToRemove = null;
        lock (_classBreaksCollectionLock)
        {
          // Copies the selection under the lock, so the loops below do not enumerate a collection
          // that may change meanwhile.
          breaksToRemove = SelectedClassBreaksCollection.ToList();
        }
        if (breaksToRemove == null)
          return;

        // A lone default break is not part of the renderer's break array, so turning off
        // out-of-range values is how it disappears.
        if (breaksToRemove.Count == 1 && breaksToRemove[0].IsDefaultBreak)
        {
          ShowOutOfRangeValues = false;
          await UpdateShowOutOfRangeValues();
          return;
        }

        // Sets the content-provider flags for the duration of the edit; the finally block resets
        // them whether the edit succeeds or not.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(_classificationAndHistogramCallback.GetLayer(),
          true, true, errorMessage, null, true, null);

        lock (_classBreaksCollectionLock)
        {
          // Takes the position of the last selected row and, for multiple rows, steps back by the
          // extra count. Example: rows 2, 3 and 4 selected gives a maximum of 4, minus 2, so
          // selectedIndex is 2, the first removed position.
          selectedIndex = breaksToRemove.Select(s => ClassBreaksCollection.IndexOf(s)).Max();
        }
        if (breaksToRemove.Count > 1)
          selectedIndex = selectedIndex - (breaksToRemove.Count - 1);

        // The default break is skipped and only deselected regular breaks contribute upper bounds;
        // these values are the sole link to the renderer's breaks.
        List<double> upperBoundsToCombine = new List<double>();
        foreach (ClassBreakContainer breakContainer in breaksToRemove)
        {
          if (!breakContainer.IsDefaultBreak)
          {
            breakContainer.IsSelected = false;
            upperBoundsToCombine.Add(breakContainer.UpperBound);
          }
        }

        DesktopService.INativePropertySet resultPropSet = null;
        CIMVisualVariable updatedVV = null;
        await QueuedTask.Run(() =>
        {
          CIMClassBreak[] existingBreaks = GetBreaks(_classificationAndHistogramCallback);

          // Matching uses exact double equality, so every renderer break whose UpperBound equals a
          // selected one is removed; the indices are passed in ascending order.
          List<int> indicesToRemove = new List<int>();
          for (int n = 0; n < existingBreaks.Length; n++)
          {
            if (upperBoundsToCombine.Contains(existingBreaks[n].UpperBound))
              indicesToRemove.Add(n);
          }
          indicesToRemove.Sort();

          Layer layer = _classificationAndHistogramCallback.GetLayer();
          // Identifies the layer, map, project and renderer target that the service should edit.
          DesktopService.GenerateClassBreaksArgs generateClassBreaksArgs =
            new DesktopService.GenerateClassBreaksArgs
            {
              layerURI = layer.URI,
              mapURI = layer.Map.URI,
              repositoryID = layer.ProjectID,
              rendererTarget = _classificationAndHistogramCallback.GetRendererTarget(),
              propertiesComeFrom = GetClassBreaksPropertiesFrom(_classificationAndHistogramCallback)
            };

          // Size class breaks also carry the symbol size range, and marker sizes add the template
          // symbol as serialized XML.
          if (_classificationAndHistogramCallback.GetVisualVariableType() ==
               typeof(CIMSizeClassBreaksVisualVariable))
          {
            generateClassBreaksArgs.minimumSymbolSize = MinimumSymbolSize;
            generateClassBreaksArgs.maximumSymbolSize = MaximumSymbolSize;
            if (IsMarkerSizeVisualVariable)
            {
              var sizeVisualVariable =
                _classificationAndHistogramCallback.GetVisualVariable<CIMSizeClassBreaksVisualVariable>();
              generateClassBreaksArgs.symbolTemplateXML =
                XmlUtil.SerializeCartoXObject(sizeVisualVariable.TemplateSymbol);
            }
          }
          // The args are passed by ref; a null property set or a missing payload throws, which the
          // catch turns into an error flag.
          resultPropSet = MappingModule.Current.RendererService.RemoveClassBreakByIndex(
            ref generateClassBreaksArgs, indicesToRemove.ToArray());
          if (resultPropSet == null)
            throw new Exception("RemoveBreaks - RemoveClassBreakByIndex failed.");

          var schemePropPayload = resultPropSet.GetValue(
            "UpdatedClassBreaksVisualVariable") as DesktopService.ICIMPayload;
          if (schemePropPayload == null)
            throw new Exception("RemoveBreaks - RemoveClassBreakByIndex failed.");

          updatedVV = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMVisualVariable>(schemePropPayload);
          // For size breaks, symbol sizes are recomputed from the new breaks before the variable
          // is applied.
          if (updatedVV is CIMSizeClassBreaksVisualVariable updatedSizeClassBreaksVV)
            UpdateSymbolSizesFromBreaks(ref updatedSizeClassBreaksVV);
        });

        // Applies the updated variable to the layer before the on-screen list is rebuilt from it.
        await SetPropertyAndUpdateVisualVariable("CIMVisualVariable", updatedVV,
           _classificationAndHistogramCallback, false);

        // Kept false while the list is replaced and SelectedNumberOfClassBreaks is set, then
        // restored before NumberOfClasses is assigned.
        Initialized = false;
        if (updatedVV is CIMSizeClassBreaksVisualVariable sizeClassBreaksVV)
        {
          var result = await QueuedTask.Run(() =>
          {
            return CreateClassBreakContainers(sizeClassBreaksVV, IsMarkerSizeVisualVariable);
          });
          lock (_classBreaksCollectionLock)
          {
            ClearClassBreaks(true);
            AddClassBreaks(result.Item1, true, result.Item2);

            // Clamps the remembered index into the shorter list. Example: 4 breaks remain and
            // selectedIndex is 5, so row 3 is selected.
            if (selectedIndex >= ClassBreaksCollection.Count)
              selectedIndex = ClassBreaksCollection.Count - 1;
            if (selectedIndex < 0)
              selectedIndex = 0;

            SelectedClassBreak = ClassBreaksCollection.ElementAt(selectedIndex);
          }
          SelectedNumberOfClassBreaks = sizeClassBreaksVV.Breaks.Length;
          Initialized = true;
          NumberOfClasses = sizeClassBreaksVV.Breaks.Length;
        }
        else if (updatedVV is CIMColorClassBreaksVisualVariable colorClassBreaksVV)
        {
          var result = await QueuedTask.Run(() =>
          {
            return CreateClassBreakContainers(colorClassBreaksVV);
          });
          lock (_classBreaksCollectionLock)
          {
            ClearClassBreaks(true);
            AddClassBreaks(result.Item1, true, result.Item2);

            if (selectedIndex >= ClassBreaksCollection.Count)
              selectedIndex = ClassBreaksCollection.Count - 1;
            if (selectedIndex < 0)
              selectedIndex = 0;

            SelectedClassBreak = ClassBreaksCollection.ElementAt(selectedIndex);
          }
          SelectedNumberOfClassBreaks = colorClassBreaksVV.Breaks.Length;
          Initialized = true;
          NumberOfClasses = colorClassBreaksVV.Breaks.Length;
        }
        await RefreshCount();
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        // Always resets the flags and focuses the grid row at selectedIndex, which is still -1 if
        // the method left before it was computed.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(
          _classificationAndHistogramCallback.GetLayer(), false, false, errorMessage, null, false, null);

        SymbolizerUtils.SymbolizerDataGridSetFocus(sender, selectedIndex, 0, false);
      }
    }

    /// <summary>
    /// Allows removal only when there is an initialized, classified color or size class-breaks
    /// variable with readable breaks, and at least one regular break would survive. Example: 5 rows
    /// with out-of-range values shown gives maxBreaks 4; selecting the 4 regular rows gives
    /// selectedNum 4, so the check fails.
    /// </summary>
    internal bool CanRemoveBreaks()
    {
      if (!Initialized || SelectedClassBreaksCollection.Count < 1)
        return false;

      if (SelectedClassBreaksCollection.Count == ClassBreaksCollection.Count)
        return false;

      if (!IsDataClassified)
        return false;

      if ( _classificationAndHistogramCallback.GetVisualVariableType() !=
               typeof(CIMColorClassBreaksVisualVariable) &&
            _classificationAndHistogramCallback.GetVisualVariableType() !=
               typeof(CIMSizeClassBreaksVisualVariable))
         return false;

      var arrClassBreaks = GetBreaks(_classificationAndHistogramCallback);
      if (arrClassBreaks == null)
        return false;

      int maxBreaks = ClassBreaksCollection.Count;
      if (ShowOutOfRangeValues)
        maxBreaks--;

      int selectedNum = SelectedClassBreaksCollection.Count;
      var defaultBreak = SelectedClassBreaksCollection.FirstOrDefault(val => val.IsDefaultBreak);
      if (defaultBreak != null)
        selectedNum--;

      if (maxBreaks == selectedNum)
        return false;

      return true;
    }

    #endregion Remove Breaks

    #region Change ClassificationMethod

    /// <summary>
    /// Returns the command held in its backing field.
    /// </summary>
    public System.Windows.Input.ICommand ClassificationMethodChangedCmd
    {
      get { return _classificationMethodChangedCmd; }
    }

    /// <summary>
    /// Manual keeps the current breaks and only records the method on the variable; any other
    /// method recomputes the breaks through ClassifyData.
    /// </summary>
    internal async Task ClassificationMethodChanged()
    {
      if (!IsDataClassified)
        return;
      if (!Initialized)
        return;

      if (SelectedClassificationMethod.Method == ClassificationMethod.Manual)
      {
        var vv = SetClassificationMethod(ClassificationMethod.Manual,
          _classificationAndHistogramCallback);
        await SetPropertyAndUpdateVisualVariable("CIMVisualVariable", vv,
           _classificationAndHistogramCallback, false);
      }
      else
      {
        await ClassifyData();
      }
    }

    #endregion Change ClassificationMethod

    #region ClassifyData

    public System.Windows.Input.ICommand ClassifyDataCmd
    {
      get { return _classifyDataCmd; }
    }

    /// <summary>
    /// Rebuilds the symbology from scratch. Classified data gets breaks from a service query and a
    /// new break list. Unclassified data gets a fresh class-breaks variable with UseClassBreaks
    /// false, bounded by the histogram stops. Both paths end by applying the variable and
    /// refreshing the count.
    /// </summary>
    internal async Task ClassifyData()
    {
      bool errorMessage = false;
      string message = null;
      try
      {
        if (!CanClassifyData())
          return;

        // Disable Content provider.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(
          _classificationAndHistogramCallback.GetLayer(), true, false, errorMessage, message, false, null);

        CIMVisualVariable updatedVariable = null;

        // Always clear existing breaks in collection.
        lock (_classBreaksCollectionLock)
        {
          // Breaks are cleared before any query, so an early return on a query error leaves the
          // list empty.
          ClearClassBreaks(true);
        }
        Statistics = null;

        if (_classificationAndHistogramCallback is IColorClassificationAndHistogramCallback)
        {
          if (IsDataClassified)
          {
            // Manual cannot generate breaks, so NaturalBreaks is selected with Initialized false;
            // ClassificationMethodChanged therefore returns early instead of starting a second
            // classification.
            if (SelectedClassificationMethod != null &&
                SelectedClassificationMethod.Method == ClassificationMethod.Manual)
            {
              Initialized = false;
              SelectedClassificationMethod = _classificationMethods.FirstOrDefault(x =>
                x.Method == ClassificationMethod.NaturalBreaks);
              Initialized = true;
            }
            var result = await QueryClassBreaksForColor(null);
            // Item2 carries an error text; a non-empty one becomes the message that the finally
            // block passes with the error flag.
            if (!string.IsNullOrEmpty(result.Item2))
            {
              message = result.Item2;
              errorMessage = true;
              return;
            }

            CIMColorClassBreaksVisualVariable updatedColorClassBreaksVV = result.Item1;

            Initialized = false;
            var classBreaksContainer = await QueuedTask.Run(() =>
            {
              return CreateClassBreakContainers(updatedColorClassBreaksVV);
            });
            lock (_classBreaksCollectionLock)
            {
              AddClassBreaks(classBreaksContainer.Item1, false);
            }
            // Raised after the lock is released, so bindings re-read the rebuilt collection.
            NotifyPropertyChanged("ClassBreaksCollection");

            SelectedNumberOfClassBreaks = updatedColorClassBreaksVV.Breaks.Length;

            Initialized = true;
            NumberOfClasses = updatedColorClassBreaksVV.Breaks.Length;

            // MinimumBreak and the histogram are updated only after Initialized is back to true.
            MinimumBreak = updatedColorClassBreaksVV.MinimumBreak;
            await DisplayHistogram(true, true);

            updatedVariable = updatedColorClassBreaksVV;
          }
          else
          {
            // The histogram is drawn before LowStop, HighStop and HistogramProperties are read
            // into the new variable.
            await DisplayHistogram(true, true);
            var updatedColorClassBreaksVV = new CIMColorClassBreaksVisualVariable()
            {
              UseClassBreaks = IsDataClassified
            };
            CIMVisualVariable cVV = updatedColorClassBreaksVV;
            // A ref argument must match the parameter type exactly, so the new variable is passed
            // through a CIMVisualVariable local.
            _classificationAndHistogramCallback.SetProperties(ref cVV);

            updatedColorClassBreaksVV.MinValue = LowStop;
            updatedColorClassBreaksVV.MaxValue = HighStop;
            updatedColorClassBreaksVV.AuthoringInfo.MinSliderValue = HistogramProperties.Min;
            updatedColorClassBreaksVV.AuthoringInfo.MaxSliderValue = HistogramProperties.Max;
            updatedVariable = updatedColorClassBreaksVV;
          }
        }
        else if (_classificationAndHistogramCallback is ISizeClassificationAndHistogramCallback sizeCallback)
        {
          Initialized = false;
          // Sizes that are both zero are treated as unset and take the callback's defaults;
          // Initialized is false meanwhile so the assignments are not handled as user edits.
          if (MinimumSymbolSize == 0.0 && MaximumSymbolSize == 0.0)
          {
            MinimumSymbolSize = sizeCallback.GetDefaultMinimumSymbolSize();
            MaximumSymbolSize = sizeCallback.GetDefaultMaximumSymbolSize();
          }
          Initialized = true;

          if (IsDataClassified)
          {
            if (SelectedClassificationMethod != null &&
                SelectedClassificationMethod.Method == ClassificationMethod.Manual)
            {
              Initialized = false;
              SelectedClassificationMethod = _classificationMethods.FirstOrDefault(x =>
                x.Method == ClassificationMethod.NaturalBreaks);
              Initialized = true;
            }
            var result = await QueryClassBreaksForSize(null);
            if (!string.IsNullOrEmpty(result.Item2))
            {
              message = result.Item2;
              errorMessage = true;
              return;
            }

            CIMSizeClassBreaksVisualVariable updatedSizeClassBreaksVV = result.Item1;

            Initialized = false;
            var classBreaksContainer = await QueuedTask.Run(() =>
            {
              return CreateClassBreakContainers(updatedSizeClassBreaksVV, IsMarkerSizeVisualVariable);
            });
            lock (_classBreaksCollectionLock)
            {
              AddClassBreaks(classBreaksContainer.Item1, false);
            }
            NotifyPropertyChanged("ClassBreaksCollection");

            SelectedNumberOfClassBreaks = updatedSizeClassBreaksVV.Breaks.Length;

            Initialized = true;
            NumberOfClasses = updatedSizeClassBreaksVV.Breaks.Length;

            MinimumBreak = updatedSizeClassBreaksVV.MinimumBreak;
            await DisplayHistogram(true, true);

            updatedVariable = updatedSizeClassBreaksVV;
          }
          else
          {
            await DisplayHistogram(true, true);
            CIMSizeClassBreaksVisualVariable updatedSizeClassBreaksVV = new CIMSizeClassBreaksVisualVariable()
            {
              UseClassBreaks = IsDataClassified
            };
            CIMVisualVariable cVV = updatedSizeClassBreaksVV;
            _classificationAndHistogramCallback.SetProperties(ref cVV);

            var sizeVisualVariable =
              _classificationAndHistogramCallback.GetVisualVariable<CIMSizeClassBreaksVisualVariable>();
            // The template symbol and variable type come from the existing size class-breaks
            // variable if there is one, otherwise the variable type comes from a plain size
            // variable.
            if (sizeVisualVariable != null)
            {
              updatedSizeClassBreaksVV.TemplateSymbol = sizeVisualVariable.TemplateSymbol;
              updatedSizeClassBreaksVV.VariableType = sizeVisualVariable.VariableType;
            }
            else
            {
              var sizeVisualVariable2 = _classificationAndHistogramCallback.GetVisualVariable<CIMSizeVisualVariable>();
              updatedSizeClassBreaksVV.VariableType = sizeVisualVariable2.VariableType;
            }

            // A marker size variable without a template gets one from the renderer service at the
            // current map scale; an empty XML result throws.
            if (IsMarkerSizeVisualVariable && updatedSizeClassBreaksVV.TemplateSymbol == null)
            {
              await QueuedTask.Run(() =>
              {
                Layer layer = _classificationAndHistogramCallback.GetLayer();
                string markerSizeVisualVariable =
                  MappingModule.Current.RendererService.CreateTemplateSymbolForMarkerSizeVisualVariable(
                    layer.ProjectID,
                    layer.Map.URI,
                    layer.URI,
                    _classificationAndHistogramCallback.GetRendererTarget(),
                    SymbolizerUtils.GetMapScaleForSymbol());

                if (string.IsNullOrEmpty(markerSizeVisualVariable))
                  throw new Exception("InitializeAsync : CreateTemplateSymbolForMarkerSizeVisualVariable failed!");

                updatedSizeClassBreaksVV.TemplateSymbol =
                  XmlUtil.DeserializeXMLEx<CIMSymbolReference>(markerSizeVisualVariable, false);
              });
            }

            updatedSizeClassBreaksVV.MinValue = LowStop;
            updatedSizeClassBreaksVV.MaxValue = HighStop;
            updatedSizeClassBreaksVV.AuthoringInfo.MinSliderValue = HistogramProperties.Min;
            updatedSizeClassBreaksVV.AuthoringInfo.MaxSliderValue = HistogramProperties.Max;

            updatedVariable = updatedSizeClassBreaksVV;
          }
        }
        else
        {
          // Callbacks that are neither color nor size are rejected; the catch records the error.
          throw new Exception("ClassificationAndHistogramViewModel - ClassifyData, unsupported visual variable type");
        }

        await SetPropertyAndUpdateVisualVariable("CIMVisualVariable", updatedVariable,
           _classificationAndHistogramCallback, false);

        await RefreshCount();
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology attribute drive page - ColorPropertiesViewModel : UpdateVisualVariables ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology attribute drive page - ColorPropertiesViewModel : UpdateVisualVariables ---");
        errorMessage = true;
      }
      finally
      {
        // Enable Content provider.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(
          _classificationAndHistogramCallback.GetLayer(), false, false, errorMessage, message, false, null);
      }
    }

    /// <summary>
    /// Classification is allowed only once the model is initialized and the classify option is
    /// shown.
    /// </summary>
    public bool CanClassifyData()
    {
      if (!Initialized)
        return false;

      if (!ShowClassifyData)
        return false;

      return true;
    }

    #endregion ClassifyData

    #region ClassifyDataToggled

    public System.Windows.Input.ICommand ClassifyDataToggledCmd
    {
      get { return _classifyDataToggledCmd; }
    }

    /// <summary>
    /// Acts on the current IsDataClassified value. When it is true, a missing or Manual method is
    /// replaced by NaturalBreaks. When it is false, the method and interval-size options are
    /// cleared. Legend and value refresh are set to the opposite of IsDataClassified.
    /// </summary>
    internal async Task ClassifyDataToggled()
    {
      if (!CanClassifyData())
        return;

      Initialized = false;
      lock (_classificationsCollectionLock)
      {
        if (IsDataClassified)
        {
          if (SelectedClassificationMethod == null ||
              SelectedClassificationMethod.Method == ClassificationMethod.Manual)
          {
            SelectedClassificationMethod = ClassificationMethods.FirstOrDefault(x =>
              x.Method == ClassificationMethod.NaturalBreaks);
          }
        }
        else
        {
          SelectedClassificationMethod = null;
          ShowStdDeviationIntervalSize = false;
          ShowDefinedInternalSize = false;
        }
      }

      _classificationAndHistogramCallback.SetShowLegend(!IsDataClassified);
      _classificationAndHistogramCallback.SetRefreshValues(!IsDataClassified);

      if (_classificationAndHistogramCallback is IColorClassificationAndHistogramCallback colorCallback)
      {
        if (!IsDataClassified)
        {
          // Unclassified color data falls back to the sequential color ramp category.
          colorCallback.SetColorRampCategory(SymbolRes.ColorRampSequential);
        }
        else if (!ColorPaletteInitialized)
        {
          // The palette is loaded on the UI thread, and only if it has not been initialized yet.
          await Utilities.StartOnUIThread(async () =>
          {
            await InitColorPalette();
          });
        }
      }
      else if (IsMarkerSizeVisualVariable && IsDataClassified && !ColorPaletteInitialized)
      {
        await Utilities.StartOnUIThread(async () =>
        {
          await InitColorPalette();
        });
      }
      // Must be true again before ClassifyData, because CanClassifyData returns false otherwise.
      Initialized = true;

      await ClassifyData();
    }

    #endregion ClassifyDataToggled

    #region HistogramBinsChanged

    public System.Windows.Input.ICommand HistogramBinsChangedCommand
    {
      get { return _histogramBinsChangedCommand; }
    }

    /// <summary>
    /// Redraws the histogram with the new bin count while keeping the user's min and max. It then
    /// hands the change to the callback without awaiting it.
    /// </summary>
    internal async Task UpdateNumberOfHistogramBins(object parameter, bool calledFromOperationStack)
    {
      if (!Initialized || parameter == null)
        return;

      if (!(parameter is Controls.Histogram.ValueChangedEventArgs))
        return;

      // Saved before DisplayHistogram and written back with Initialized false, so the redraw does
      // not change the range.
      double histogramMin = HistogramProperties.Min;
      double histogramMax = HistogramProperties.Max;
      await DisplayHistogram(true, false);
      Initialized = false;

      HistogramProperties.Min = histogramMin;
      HistogramProperties.Max = histogramMax;
      Initialized = true;
      Util.NonAwaitCall(() => _classificationAndHistogramCallback.UpdateNumberOfHistogramBins(parameter,
        calledFromOperationStack));
    }

    #endregion HistogramBinsChanged

    #region UnitChanged

    /// <summary>
    /// Raises change notifications so bindings re-read the size values in the new unit.
    /// </summary>
    public void UnitChanged()
    {
      NotifyPropertyChanged("MinimumSymbolSizeWithUnit");
      NotifyPropertyChanged("MaximumSymbolSizeWithUnit");
    }

    #endregion UnitChanged

    #region RealWorldMetersInformation

    /// <summary>
    /// Yields false when there is no renderer info, so the nullable result is never null and .Value
    /// below cannot throw.
    /// </summary>
    public bool? UseRealWorldForSizes()
    {
      var renderInfo = _classificationAndHistogramCallback.GetFeatureRendererInfo();
      return renderInfo != null && renderInfo.UsesRealWorldSymbolSizes;
    }

    public bool UseRealWorldSymbolSizes
    {
      get { return UseRealWorldForSizes().Value; }
    }

    public string RWUInMeters
    {
      get { return SymbolizerRes.Meters; }
    }

    #endregion RealWorldMetersInformation

    #region Color Palette

    /// <summary>
    /// Returns true only for an initialized model with a context menu whose palette is not yet
    /// initialized, when the variable is a marker size or a color kind and the menu's first item is
    /// a ColorPalette.
    /// </summary>
    public bool ReloadColorPalette()
    {
      if (_colorPickerContextMenu == null || !Initialized)
        return false;

      if (ColorPaletteInitialized)
        return false;

      if (!IsMarkerSizeVisualVariable &&
          _classificationAndHistogramCallback.GetVisualVariableType() !=
          typeof(CIMColorClassBreaksVisualVariable) &&
          _classificationAndHistogramCallback.GetVisualVariableType() !=
          typeof(CIMColorVisualVariable))
        return false;

      if (_colorPickerContextMenu == null || _colorPickerContextMenu.Items == null)
        return false;
      var colorPaletteObject = _colorPickerContextMenu.Items[0] as ColorPalette;
      return (colorPaletteObject != null);
    }

    /// <summary>
    /// Skipped in test mode; otherwise it takes color settings from the active view and reloads the
    /// palette's colors. Exceptions are traced and not rethrown.
    /// </summary>
    public async Task RefreshColorPalette()
    {
      try
      {
        if (FrameworkApplication.TestMode)
          return;
        if (!IsMarkerSizeVisualVariable &&
          _classificationAndHistogramCallback.GetVisualVariableType() !=
            typeof(CIMColorClassBreaksVisualVariable) &&
          _classificationAndHistogramCallback.GetVisualVariableType() !=
            typeof(CIMColorVisualVariable))
          return;

        if (_colorPickerContextMenu == null || _colorPickerContextMenu.Items == null)
          return;
        var colorPaletteObject = _colorPickerContextMenu.Items[0] as ColorPalette;
        if (colorPaletteObject != null)
        {
          colorPaletteObject.ColorSettings = Utilities.GetColorManagementSettingsFromActiveView(false);
          await colorPaletteObject.LoadColors();
        }
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");
      }
    }

    #endregion Color Palette
  }
}
