/*
 * Turns the symbolizer's class breaks settings into a class breaks renderer for the selected layer
 * and supplies data for its histogram. ApplyToLayer takes one of two paths. It can regenerate
 * breaks on the queued worker thread through the renderer service, building UI containers in
 * breaksToAdd and a serialized payload. Or it can copy the view-model settings onto the renderer
 * it was given. Either path ends in QueryFeatureAndUpdateRenderer or SetRendererWorkerThread. The
 * number format stored during regeneration is reused later by the unit handlers and
 * UpdateStatistics to format the histogram.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Class breaks symbolizer
  /// </summary>
  internal partial class ClassbreaksSymbolizerViewModel :
    SymbolizerViewModelBase,
    ISymbolApply, System.ComponentModel.IDataErrorInfo,
    IUnitHandler,
    ISymbolUnitChangeListener,
    ISymbolQuery,
    ISymbologyUpdateColorCallback, ISymbolPatchUpdatedCallback,
    ISampleSizeUpdated,
    IQuerySampleSize,
    IHistogramUpdate
  {
    #region Apply Symbol to Layer

    /// <summary>
    /// Applies the edited renderer. The full regeneration path runs only when class breaks
    /// properties come from the renderer and something relevant changed. Otherwise only field,
    /// normalization, heading and label settings are written onto updatedRenderer. Returns quietly
    /// if updatedRenderer is not a class breaks renderer.
    /// </summary>
    public override async Task ApplyToLayer(CIMRenderer currentRenderer, CIMRenderer updatedRenderer)
    {
      FieldDescription[] fieldInfos = null;
      CIMClassBreaksRenderer cimCBRenderer = updatedRenderer as CIMClassBreaksRenderer;
      bool normalizationFieldInvalid = false;
      if (cimCBRenderer == null) return;
      // Normalization is treated as invalid only when a field is selected and no field description
      // has that alias. An invalid field later forces normalization to None and drops the
      // normalization field from the query.
      if (!string.IsNullOrEmpty(SelectedNormalizationField) && fieldInfos != null)
      {
        //ensure the normalization field is still validif the data source has changed, may have a different normalization field
        var normalizationField = fieldInfos.FirstOrDefault(x => x.Alias == SelectedNormalizationField);
        normalizationFieldInvalid = (normalizationField == null);
      }

      ICIMPayload updatedRendererPayload = null;
      // Regeneration needs a change in one of three things: the renderer properties, ShowClassGaps
      // between the stored symbolizer and the updated renderer, or the cached query target versus
      // the current renderer target.
      if (useClassBreaksPropertiesFrom == UseClassBreaksPropertiesFrom.Renderer &&
        UseRendererClassBreaksProperties && (!PropertiesAreSame(currentRenderer as CIMClassBreaksRenderer, cimCBRenderer) || this.classBreaksSymbolizer.ShowClassGaps != cimCBRenderer.ShowClassGaps || this.cacheSymbolTargetForQuery != this.CurrentRendererTarget))
      {

        ICIMPayload currentRendererPayload;
        await QueuedTask.Run(() =>
        {
          // Re-reads the renderer for the current target on the worker thread and stores it in
          // classBreaksSymbolizer, which later members such as UpdateStatistics also read. A non
          // class breaks result throws and faults the await.
          this.classBreaksSymbolizer = this.featureRendererInfo.GetRendererWorkerThread(this.CurrentRendererTarget) as CIMClassBreaksRenderer;
          if (this.classBreaksSymbolizer == null) throw new Exception($"{operationName}: Class breaks symbolizer is null");

          currentRendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(this.classBreaksSymbolizer);
          // Manual classification skips the service query and keeps the renderer's existing
          // breaks. Only NormalizationTotal and MinimumBreak are reset in the else branch.
          if (this.SelectedClassificationMethod.Method != ClassificationMethod.Manual)
          {
            //Ensure the color ramp is there
            CIMColorRamp colorRampForQuery = this.classBreaksSymbolizer.ColorRamp;
            if (colorRampForQuery == null)
            {
              // The default ramp style depends on break type. GraduatedColor asks for a stretch
              // ramp; any other type asks for a class breaks ramp. An empty result throws.
              // Otherwise the ramp is stored on the renderer so later applies reuse it.
              string colorRampXML = MappingModule.Current.MapAuthoringService.GetDefaultStyleForMap(SelectedLayer.ProjectID, SelectedLayer.Map.URI, classBreaksSymbolizer.ClassBreakType == ClassBreakType.GraduatedColor ? eSymbologyType.ColorRampStretch : eSymbologyType.ColorRampClassBreaks, StyleItemType.ColorRamp);

              if (string.IsNullOrEmpty(colorRampXML)) throw new Exception($"{operationName}: ColorScheme is null");
              colorRampForQuery = XmlUtil.DeserializeXMLEx<CIMColorRamp>(colorRampXML, false);
              this.classBreaksSymbolizer.ColorRamp = colorRampForQuery;
            }
            //Query for breaks
            var generateClassBreaksArgs = new GenerateClassBreaksArgs();

            //Use the expression if it has been set or if the SelectedFieldName is null, otherwise give precedence to the SelectedFieldName
            generateClassBreaksArgs.breakExpression = ((ValueExpressionInfo != null) ? ValueExpressionInfo.Expression : string.Empty);
            // The expression wins over the field. With expression "$feature.A * 2", breakField is
            // empty. With no expression, or an empty one, breakField is SelectedFieldName.
            generateClassBreaksArgs.breakField = string.IsNullOrEmpty(generateClassBreaksArgs.breakExpression) ? SelectedFieldName : string.Empty;

            generateClassBreaksArgs.expressionTypeIsArcade = true;
            generateClassBreaksArgs.cimClassBreakType = System.Convert.ToInt32(classBreaksSymbolizer.ClassBreakType);
            generateClassBreaksArgs.cimClassificationMethod = System.Convert.ToInt32(SelectedClassificationMethod.Method);
            // Enums are passed to the service as integers. An invalid normalization field sends
            // None, whatever method is selected.
            generateClassBreaksArgs.cimDataNormalizationMethod = normalizationFieldInvalid ? Convert.ToInt32(DataNormalizationMethod.None) : Convert.ToInt32(SelectedNormalizationMethod);
            generateClassBreaksArgs.colorRampXML = XmlUtil.SerializeCartoXObject(colorRampForQuery);
            generateClassBreaksArgs.definedIntervalSize = DefinedInternalSize;
            generateClassBreaksArgs.standardDeviationIntervalSize = StandardDeviationIntervalSize;
            generateClassBreaksArgs.layerURI = SelectedLayer.URI;
            generateClassBreaksArgs.mapURI = SelectedLayer.Map.URI;
            generateClassBreaksArgs.maximumSymbolSize = MaximumSymbolSize;
            generateClassBreaksArgs.minimumSymbolSize = MinimumSymbolSize;
            generateClassBreaksArgs.normalizationField = normalizationFieldInvalid ? null : this.SelectedNormalizationField;
            generateClassBreaksArgs.repositoryID = SelectedLayer.ProjectID;
            // Zero requested classes falls back to five, so a count of 0 queries 5 breaks and a
            // count of 7 queries 7.
            generateClassBreaksArgs.requestedNumberOfBreaksOrHistogramBins = (SelectedNumberOfClassBreaks == 0 ? 5 : SelectedNumberOfClassBreaks);
            generateClassBreaksArgs.sampleSize = SampleSize;
            generateClassBreaksArgs.activeMapViewScale = SymbolizerUtils.GetMapScale();
            generateClassBreaksArgs.symbolTemplateXML = this.SymbolTemplateXML;
            generateClassBreaksArgs.rendererTarget = this.CurrentRendererTarget;
            generateClassBreaksArgs.tryPreserveSymbols = preserveSymbols;
            generateClassBreaksArgs.showClassGaps = this.ShowClassGaps;

            // The current number format is sent only when it should be preserved. Otherwise the
            // service chooses one, and that choice is read back from the result.
            if (preserveNumberFormat && NumberFormat != null)
            {
              generateClassBreaksArgs.numberFormatXML = XmlUtil.SerializeCartoXObject(NumberFormat);
            }
            // The arguments go by reference to the service. A null result throws, so nothing below
            // runs with missing breaks.
            var classBreakResultInterop = MappingModule.Current.RendererService.QueryLayerClassBreaks(ref generateClassBreaksArgs);

            //Populate the class breaks control
            if (classBreakResultInterop == null) throw new Exception($"{operationName}: QueryLayerClassBreaks returned null");
            var stats = new ClassBreaksStatistics(classBreakResultInterop.GetStatistics());
            classBreaksSymbolizer.MinimumBreak = stats.Minimum;
            classBreaksSymbolizer.NormalizationTotal = stats.NormalizationTotal;

            classBreaksSymbolizer.NumberFormat = XmlUtil.DeserializeXMLEx<CIMNumberFormat>(classBreakResultInterop.GetNumberFormatXML(), false);
            classBreaksSymbolizer.ShowClassGaps = ShowClassGaps;

            // Stores the histogram number format for the chosen field and normalization. The unit
            // handlers and UpdateStatistics apply this stored value to HistogramProperties.
            updatedNumberFormatInterop = MappingModule.Current.RendererService.GetNumberFormatInterOpForHistogram(SelectedLayer.ProjectID, SelectedLayer.URI, generateClassBreaksArgs.breakField, (DataNormalizationMethod)generateClassBreaksArgs.cimDataNormalizationMethod);

            List<CIMClassBreak> breaks = new List<CIMClassBreak>();

            var interopBreaks = classBreakResultInterop.GetBreaks();
            if(interopBreaks != null)
            {
              // Each service break yields a UI container and a renderer break, paired in
              // breaksToAdd.
              for (int i = 0; i < interopBreaks.Count(); i++)
              {
                int index = i;
                if(!classBreaksSymbolizer.ShowInAscendingOrder)
                {
                  // In descending order the UI side reads from the other end. With 5 breaks, i = 0
                  // maps to index 4 and i = 4 to index 0. Label, upper bound and feature count
                  // come from that mirrored break. Symbol, image and patch come from break i.
                  index = interopBreaks.Count() - i - 1;
                }
                var classBreakForUI = interopBreaks[index];
                var myClassBreak = interopBreaks[i];

                var sym = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(myClassBreak.GetSymbolXML(), false);
                var symbolImage = BitmapUtil.CreateBitmapFromBuffer(myClassBreak.GetBuffer(), myClassBreak.GetBufferSize());
                var classBreakContainer = new ClassBreakContainer(classBreakForUI.GetLabel(),
                  classBreakForUI.GetUpperBound(),
                  symbolImage,
                  false,
                  GetSymbolColorBasedOnPolygonSymbolTarget(sym.Symbol),
                  GetPatchShapeViewModel(this.featureRendererInfo, myClassBreak.GetPatchShape()),
                  CanChangePatchShapeForContainer(false),
                  string.Empty,
                  false,
                  false,
                  this,
                  featureCount: classBreakForUI.GetFeatureCount());
                // The renderer break is always built from break i, so Breaks keeps the service's
                // order whatever the display order. CriticalBreak is always false here.
                var bk = new CIMClassBreak();
                bk.Label = myClassBreak.GetLabel();
                bk.Symbol = sym;
                bk.UpperBound = myClassBreak.GetUpperBound();
                bk.CriticalBreak = false;
                bk.Patch = myClassBreak.GetPatchShape();
                breaks.Add(bk);
                breaksToAdd.Add(new Tuple<ClassBreakContainer, CIMClassBreak>(classBreakContainer, bk));
              }
            }
           
            // The exclusion entry goes only into breaksToAdd, never into Breaks. Its container has
            // upper bound 0 and is flagged as the exclusion row. A negative feature count from the
            // service becomes null, so -1 shows no count.
            if (this.ShowExclusion)
            {
              classBreaksSymbolizer.ExclusionSymbol = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(classBreakResultInterop.GetExclusionSymbolXML(), false);
              var exclusionContainer = new ClassBreakContainer(SymbolizerRes.ExcludedValues,
                0,
                BitmapUtil.CreateBitmapFromBuffer(classBreakResultInterop.GetExclusionSymbolBuffer(), classBreakResultInterop.GetExclusionSymbolBufferSize()),
                false,
                null,
                GetPatchShapeViewModel(this.featureRendererInfo, (PatchShape) classBreakResultInterop.GetExclusionSymbolPatchShape()),
                CanChangePatchShapeForContainer(true),
                string.Empty,
                true,
                false,
                this,
              (classBreakResultInterop.GetFeatureCountForExcludedValues() >= 0) ? classBreakResultInterop.GetFeatureCountForExcludedValues() : (int?)null);

              breaksToAdd.Add(new Tuple<ClassBreakContainer, CIMClassBreak>(exclusionContainer, new CIMClassBreak() { Symbol = classBreaksSymbolizer.ExclusionSymbol }));
            }

            if (this.UseDefaultSymbol)
            {
              classBreaksSymbolizer.DefaultSymbol = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(classBreakResultInterop.GetDefaultSymbolXML(), false);
              // An empty default label is replaced with the resource label before it is used for
              // the container.
              if (string.IsNullOrEmpty(classBreaksSymbolizer.DefaultLabel))
              {
                classBreaksSymbolizer.DefaultLabel = SymbolizerRes.ClassBreaksDefaultLabel;
              }
              // The default-symbol container is flagged as the default row. It uses the
              // out-of-range feature count, where a negative value again becomes null.
              var defaultContainer = new ClassBreakContainer(classBreaksSymbolizer.DefaultLabel,
                0,
                BitmapUtil.CreateBitmapFromBuffer(classBreakResultInterop.GetDefaultSymbolBuffer(), classBreakResultInterop.GetDefaultSymbolBufferSize()),
                false,
                null,
                GetPatchShapeViewModel(this.featureRendererInfo, (PatchShape) classBreakResultInterop.GetDefaultSymbolPatchShape()),
                CanChangePatchShapeForContainer(true),
                string.Empty,
                false,
                true,
                this,
                (classBreakResultInterop.GetFeatureCountForOutOfRange() >= 0) ? classBreakResultInterop.GetFeatureCountForOutOfRange() : (int?)null);

              breaksToAdd.Add(new Tuple<ClassBreakContainer, CIMClassBreak>(defaultContainer, new CIMClassBreak() { Symbol = classBreaksSymbolizer.DefaultSymbol }));
            }

            // Only the regular breaks from the loop become the renderer's Breaks. Exclusion and
            // default symbols sit in their own renderer properties.
            classBreaksSymbolizer.Breaks = breaks.ToArray();
          }
          else
          {
            classBreaksSymbolizer.NormalizationTotal = 0;
            classBreaksSymbolizer.MinimumBreak = MinimumBreak;
          }

          // SelectedNormalizationField holds either a real field or a resource word.
          // Case-insensitive matches map None, log and PercentageOfTotal to their methods. Any
          // other non-empty value means normalize by that field, and empty stays None.
          var normalizationMethod = DataNormalizationMethod.None;
          if (!normalizationFieldInvalid)
          {
            if (string.Compare(SelectedNormalizationField, SymbolizerRes.None, true) == 0)
            {
              normalizationMethod = DataNormalizationMethod.None;
            }
            else
            {
              if (string.Compare(SelectedNormalizationField, SymbolizerRes.log, true) == 0)
              {
                normalizationMethod = DataNormalizationMethod.Log;
              }
              else
              {
                if (string.Compare(SelectedNormalizationField, SymbolizerRes.PercentageOfTotal, true) == 0)
                {
                  normalizationMethod = DataNormalizationMethod.PercentOfTotal;
                }
                else if (!string.IsNullOrEmpty(SelectedNormalizationField))
                {
                  normalizationMethod = DataNormalizationMethod.Field;
                }
              }
            }
          }

          classBreaksSymbolizer.ClassificationMethod = SelectedClassificationMethod.Method;

          // With an expression set, Field is cleared so the renderer classifies by the expression
          // alone.
          if (ValueExpressionInfo != null)
          {
            classBreaksSymbolizer.Field = string.Empty;
          }
          else
          {
            classBreaksSymbolizer.Field = SelectedFieldName;
          }
          classBreaksSymbolizer.NormalizationType = normalizationMethod;
          classBreaksSymbolizer.ValueExpressionInfo = this.ValueExpressionInfo;
          // The heading is rebuilt from the field alias or expression title unless the legend
          // heading is preserved. A suffix for the normalization method is then appended.
          if (preserveLegendHeading == false)
          {
            //Set the Heading
            FieldDescription field = null;
            if (classBreaksSymbolizer.ValueExpressionInfo == null)
            {
              if (fieldInfos != null)
              {
                //FIRST get the field Alias
                field = fieldInfos.FirstOrDefault(f => f.Name.Equals(SelectedFieldName));
                if (field == null) //fields can always be non visible, these are the non-visible fields
                  field = fieldInfos.FirstOrDefault(f => f.Name.Equals(SelectedFieldName));
                classBreaksSymbolizer.Heading = field.Alias;
              }
            }
            else
            {
              // An expression without a title gets the generic advanced-expression heading.
              if (String.IsNullOrEmpty(ValueExpressionInfo.Title))
              {
                classBreaksSymbolizer.Heading = SymbolizerRes.SymbolizerAdvancedExpression;
              }
              else
              {
                classBreaksSymbolizer.Heading = this.ValueExpressionInfo.Title;
              }
            }
            switch (normalizationMethod)
            {
              case DataNormalizationMethod.Field:
                FieldDescription normalizationFieldDescription = null;
                if (fieldInfos != null)
                {
                  //FIRST get the field Alias
                  normalizationFieldDescription = fieldInfos.FirstOrDefault(f => f.Name.Equals(SelectedNormalizationField));
                  if (normalizationFieldDescription == null) //fields can always be non visible, these are the non-visible fields
                    normalizationFieldDescription = fieldInfos.FirstOrDefault(f => f.Name.Equals(SelectedNormalizationField));
                }
                // The suffix uses the normalization field's alias when a description is found, and
                // the raw selected name otherwise.
                classBreaksSymbolizer.Heading += SymbolizerRes.ClassBreaksNormalizeByField + (normalizationFieldDescription != null ? normalizationFieldDescription.Alias : SelectedNormalizationField);
                break;
              case DataNormalizationMethod.Log:
                // The log suffix reuses the break field's description from the heading step and
                // appends nothing when none was found.
                classBreaksSymbolizer.Heading += SymbolizerRes.ClassBreaksNormalizeByLog + (field != null ? field.Alias : string.Empty);
                break;
              case DataNormalizationMethod.PercentOfTotal:
                classBreaksSymbolizer.Heading += SymbolizerRes.ClassBreaksNormalizeByPercent;
                break;
            }
          }
          else
          {
            classBreaksSymbolizer.Heading = this.LegendHeading;
          }
          // A normalization field is kept only for field normalization. For every other method it
          // is written as empty.
          classBreaksSymbolizer.NormalizationField = classBreaksSymbolizer.NormalizationType == DataNormalizationMethod.Field ? SelectedNormalizationField : string.Empty;
          classBreaksSymbolizer.AlwaysUpdateClassLabels = this.AlwaysUpdateClassLabels;
          // The finished renderer is serialized as PBF inside the worker-thread lambda. The
          // awaited QueuedTask completes before the payload is sent on.
          updatedRendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(classBreaksSymbolizer, CIMPayloadFormat.PBF);
        }); //QueuedTask.Run(()

        // Returns after sending the regenerated renderer, so the lighter path below never runs in
        // the same call.
        await QueryFeatureAndUpdateRenderer(updatedRendererPayload);
        return;
      } //if (useClassBreaksPropertiesFrom...

      // Lighter path: the same normalization mapping and heading rules as above, applied to
      // updatedRenderer without asking the service for new breaks.
      var NormalizationType = DataNormalizationMethod.None;
      if (!normalizationFieldInvalid)
      {
        if (string.Compare(SelectedNormalizationField, SymbolizerRes.None, true) == 0)
        {
          NormalizationType = DataNormalizationMethod.None;
        }
        else
        {
          if (string.Compare(SelectedNormalizationField, SymbolizerRes.log, true) == 0)
          {
            NormalizationType = DataNormalizationMethod.Log;
          }
          else
          {
            if (string.Compare(SelectedNormalizationField, SymbolizerRes.PercentageOfTotal, true) == 0)
            {
              NormalizationType = DataNormalizationMethod.PercentOfTotal;
            }
            else if (!string.IsNullOrEmpty(SelectedNormalizationField))
            {
              NormalizationType = DataNormalizationMethod.Field;
            }
          }
        }
      }

      cimCBRenderer.ClassificationMethod = SelectedClassificationMethod.Method;

      if (ValueExpressionInfo != null)
      {
        cimCBRenderer.Field = string.Empty;
      }
      else
      {
        cimCBRenderer.Field = SelectedFieldName;
      }
      cimCBRenderer.NormalizationType = NormalizationType;
      cimCBRenderer.ValueExpressionInfo = this.ValueExpressionInfo;
      if (preserveLegendHeading == false)
      {
        //Set the Heading
        FieldDescription field = null;
        if (cimCBRenderer.ValueExpressionInfo == null)
        {
          if (fieldInfos != null)
          {
            //FIRST get the field Alias
            field = fieldInfos.FirstOrDefault(f => f.Name.Equals(SelectedFieldName));
            if (field == null) //fields can always be non visible, these are the non-visible fields
              field = fieldInfos.FirstOrDefault(f => f.Name.Equals(SelectedFieldName));
            cimCBRenderer.Heading = field.Alias;
          }
        }
        else
        {
          if (String.IsNullOrEmpty(ValueExpressionInfo.Title))
          {
            cimCBRenderer.Heading = SymbolizerRes.SymbolizerAdvancedExpression;
          }
          else
          {
            cimCBRenderer.Heading = this.ValueExpressionInfo.Title;
          }
        }
        // field is reused here. For field normalization it is overwritten with the normalization
        // field's description, so the suffix shows that alias, or the raw name when no description
        // is found.
        switch (NormalizationType)
        {
          case DataNormalizationMethod.Field:
            if (fieldInfos != null)
            {
              //FIRST get the field Alias
              field = fieldInfos.FirstOrDefault(f => f.Name.Equals(SelectedNormalizationField));
              if (field == null) //fields can always be non visible, these are the non-visible fields
                field = fieldInfos.FirstOrDefault(f => f.Name.Equals(SelectedNormalizationField));
            }
            cimCBRenderer.Heading += SymbolizerRes.ClassBreaksNormalizeByField + (field != null ? field.Alias : SelectedNormalizationField);
            break;
          case DataNormalizationMethod.Log:
            cimCBRenderer.Heading += SymbolizerRes.ClassBreaksNormalizeByLog + (field != null ? field.Alias : string.Empty);
            break;
          case DataNormalizationMethod.PercentOfTotal:
            cimCBRenderer.Heading += SymbolizerRes.ClassBreaksNormalizeByPercent;
            break;
        }
      }
      else
      {
        cimCBRenderer.Heading = this.LegendHeading;
      }
      cimCBRenderer.NormalizationField = cimCBRenderer.NormalizationType == DataNormalizationMethod.Field ? SelectedNormalizationField : string.Empty;
      cimCBRenderer.AlwaysUpdateClassLabels = this.AlwaysUpdateClassLabels;
      // Serialized on the caller's context, unlike the regeneration path.
      updatedRendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(cimCBRenderer, CIMPayloadFormat.PBF);

      // Renderer-sourced properties go through the feature-count query. Otherwise the renderer
      // object itself is set.
      if (UseClassBreaksPropertiesFrom == UseClassBreaksPropertiesFrom.Renderer && UseRendererClassBreaksProperties)
      {
        await QueryFeatureAndUpdateRenderer(updatedRendererPayload);
      }
      else
      {
        await SetRendererWorkerThread(updatedRenderer as CIMClassBreaksRenderer);
      }
    }
    #endregion

    #region ISymbolQuery
    /// <summary>
    /// Serializes the project renderer and asks the service for its feature counts, with properties
    /// taken from the renderer and the current map scale and target. The synchronous call is
    /// wrapped in an already completed Task.
    /// </summary>
    public Task<IClassBreakResultInterop> QuerySymbolLabels(CIMRenderer rendererFromProject)
    {
      CIMClassBreaksRenderer cimCBRenderer = rendererFromProject as CIMClassBreaksRenderer;
      ICIMPayload updatedRendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(cimCBRenderer, CIMPayloadFormat.PBF);
      return Task.FromResult<IClassBreakResultInterop>(MappingModule.Current.RendererService.QueryFeatureCountsForClassBreaks(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, updatedRendererPayload, this.DefaultBreakCreated, ArcGIS.Desktop.Internal.DesktopService.UseClassBreaksPropertiesFrom.Renderer, SymbolizerUtils.GetMapScale(), this.CurrentRendererTarget));
    }
    #endregion

    #region IUnitHandler
    /// <summary>
    /// Date changes need no histogram update.
    /// </summary>
    void IUnitHandler.DatesUpdated()
    {
    }

    void IUnitHandler.DistanceUnitsUpdated()
    {
      // Reapplies the number format stored by the last break query, so the histogram labels pick
      // up the new units.
      HistogramProperties.NumberFormat = updatedNumberFormatInterop;
    }

    void IUnitHandler.AreaUnitsUpdated()
    {
      HistogramProperties.NumberFormat = updatedNumberFormatInterop;
    }

    void IUnitHandler.AngularUnitsUpdated()
    {
    }
    #endregion

    #region ISampleSizeUpdated
    void ISampleSizeUpdated.UpdateGenerateStatisticsArgs(GenerateClassBreaksArgs generateClassBreaksArgsForHistogram)
    {
      // Sample size is copied into the histogram arguments only when the statistics type string
      // matches the Sample enum name. Otherwise the arguments keep their own sample size.
      if (this.HistogramStatisticsType == HistogramStatistics.Sample.ToString())
      {
        generateClassBreaksArgsForHistogram.sampleSize = SampleSize;
      }
    }
    #endregion

    #region IHistogramUpdate
    /// <summary>
    /// Queries histogram statistics and breaks on the queued worker thread, honoring the current
    /// ShowClassGaps. The continuation runs on the synchronization context captured at call time,
    /// so this must be called where that context is the UI's. A faulted query rethrows from
    /// task.Result inside the continuation.
    /// </summary>
    public override Task UpdateStatistics(Action<IClassBreakResultInterop> afterStatisticsAction, int generateClassBreaksType = 3)
    {
      GenerateClassBreaksArgs generateClassBreaksArgsForHistogram = default;
      IClassBreakResultInterop resultInteropForHistogram = null;
      return QueuedTask.Run<IClassBreakResultInterop>(() =>
      {
        return MappingModule.Current.RendererService.QueryDataStatisticsAndClassBreaksForHistogram(ref generateClassBreaksArgsForHistogram, classBreaksSymbolizer.ShowClassGaps, true);
      }).ContinueWith((task) =>
      {
        // Applies the stored number format before the statistics and colors are refreshed, so the
        // updated histogram uses it.
        HistogramProperties.NumberFormat = updatedNumberFormatInterop;
        resultInteropForHistogram = task.Result;
        UpdateHistogramDataStatistics(resultInteropForHistogram);
        UpdateHistogramColors(colorManagementSettings);
      }, TaskScheduler.FromCurrentSynchronizationContext());
    }
    #endregion
  }
}
