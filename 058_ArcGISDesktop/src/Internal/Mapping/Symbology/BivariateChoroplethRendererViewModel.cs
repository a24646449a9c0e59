/*
 * Builds the legend label rows for a bivariate choropleth renderer and reacts to sample size
 * changes. It also checks that the classification and normalization fields still exist, and lets
 * the user swap either classification field for an Arcade expression. The legend rows are rebuilt
 * from the first group of a unique value renderer, and each row gets a fixed sort slot. Sample
 * size changes and field or expression edits end in RegenerateBivariateBreaks, passing a resource
 * message that describes the change. Expression edits also rebuild the field picker properties so
 * that the two classification fields and their normalization fields exclude each other. Field
 * checks run inside QueuedTask.Run and return true as soon as the first missing field or invalid
 * expression is found.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class BivariateChoroplethRendererViewModel : SymbolizerViewModelBase, ISymbolApply, ISymbolQuery, ISymbologyUpdateColorCallback,
    ISampleSizeUpdated, IQuerySampleSize, IHistogramUpdate
  {
    /// <summary>
    /// Rebuilds the legend label rows from the renderer's first group, sorted into the fixed grid
    /// order HighHigh, HighLow, LowHigh, LowLow. The collection is cleared before any guard clause,
    /// so a null renderer, a renderer with no groups, or non-bivariate authoring info leaves the
    /// legend empty rather than stale.
    /// </summary>
    private void SetLegendLabels(CIMUniqueValueRenderer uvRenderer)
    {
      LegendLabelItemsCollection.Clear();
      if (uvRenderer?.Groups is null)
        return;
      // Each label row needs the grid label option and grid orientation, which only bivariate
      // authoring info carries, so any other authoring type yields no rows.
      if (uvRenderer.AuthoringInfo as CIMBivariateRendererAuthoringInfo is not CIMBivariateRendererAuthoringInfo bivariateAuthoring)
        return;
      // Only the first group is read, and labels in any later group are ignored.
      var uvgFirst = uvRenderer.Groups.FirstOrDefault();
      if (uvgFirst is null)
        return;
      if (uvgFirst.Classes is null)
        return;
      var newLegendLabels = new List<BivariateLegendLabelItemViewModel>();
      foreach (var uv in uvgFirst.Classes)
      {
        // One value can add up to three rows: HighHigh or HighLow (never both, because of the
        // else-if), plus LowHigh and LowLow, which are tested on their own. All rows take the
        // class label.
        foreach (var value in uv.Values)
        {
          // FirstOrDefault with a predicate returns non-null only when some field value equals the
          // key, so this acts as a contains test on the value's field values.
          if (value.FieldValues.FirstOrDefault(val => val == SymbolizerUtils.BivariateHighHighKey) != null)
          {
            var dLabel = new BivariateLegendLabelItemViewModel(SymbolizerUtils.BivariateHighHighKey, uv.Label, this, 0);
            dLabel.Init(bivariateAuthoring.GridLabelOption, bivariateAuthoring.GridOrientation);
            newLegendLabels.Add(dLabel);
          }
          else if (value.FieldValues.FirstOrDefault(val => val == SymbolizerUtils.BivariateHighLowKey) != null)
          {
            var dLabel = new BivariateLegendLabelItemViewModel(SymbolizerUtils.BivariateHighLowKey, uv.Label, this, 1);
            dLabel.Init(bivariateAuthoring.GridLabelOption, bivariateAuthoring.GridOrientation);
            newLegendLabels.Add(dLabel);
          }

          if (value.FieldValues.FirstOrDefault(val => val == SymbolizerUtils.BivariateLowHighKey) != null)
          {
            var dLabel = new BivariateLegendLabelItemViewModel(SymbolizerUtils.BivariateLowHighKey, uv.Label, this, 2);
            dLabel.Init(bivariateAuthoring.GridLabelOption, bivariateAuthoring.GridOrientation);
            newLegendLabels.Add(dLabel);
          }
          if (value.FieldValues.FirstOrDefault(val => val == SymbolizerUtils.BivariateLowLowKey) != null)
          {
            var dLabel = new BivariateLegendLabelItemViewModel(SymbolizerUtils.BivariateLowLowKey, uv.Label, this, 3);
            dLabel.Init(bivariateAuthoring.GridLabelOption, bivariateAuthoring.GridOrientation);
            newLegendLabels.Add(dLabel);
          }
        }
      }
      // The fourth constructor argument is the sort slot. OrderBy is stable, so classes in the
      // order LowLow then HighHigh come out as HighHigh (0) then LowLow (3), and rows sharing a
      // slot keep their class order.
      foreach(var lClass in newLegendLabels.OrderBy(val => val.SortPosition))
        _legendLabelItemsCollection.Add(lClass);
      // Change notification is raised once, after all rows are added, rather than once for each
      // row.
      NotifyPropertyChanged(nameof(LegendLabelItemsCollection));
    }

    /// <summary>
    /// Sample size for the classifier has changed.
    /// </summary>
    Task ISampleSizeUpdated.SampleSizeChanged(int updatedSampleSize, string identifier)
    {
      // Calls that arrive before the view model is initialized are ignored and return an already
      // completed task, so neither the sample size nor the breaks change.
      if (!ViewModelInitialized)
        return Task.FromResult(0);
      // The new sample size is stored before regeneration so that the regenerated breaks use it.
      // The identifier from the caller is passed through.
      SampleSize = updatedSampleSize;
      return RegenerateBivariateBreaks(null, false, true, true, true, true, true, true,
        SymbolizerRes.BivariateChoroplethSampleSizeUpdated, identifier, true);
    }

    /// <summary>
    /// Stores the sample size without regenerating breaks, unlike SampleSizeChanged.
    /// </summary>
    void ISampleSizeUpdated.SetSampleSize(int sampleSize)
    {
      SampleSize = sampleSize;
    }

    /// <summary>
    /// Returns true when any classification or normalization input no longer resolves against the
    /// layer. The order is field 1, normalization 1, field 2, normalization 2, and the first
    /// failure ends the check. The field info is queried once and reused for every name lookup.
    /// </summary>
    private Task<bool> InvalidClassificationOrNormField()
    {
      return QueuedTask.Run(() =>
      {
        var ourFields = SelectedLayer.QueryLayerFieldInfo();
        // A classification side that uses an expression is checked by testing the expression
        // through the map authoring service. A side without an expression must name a field that
        // is present in the layer's field info.
        if (Field1ValueExpressionInfo is not null)
        {
          if (MappingModule.Current.MapAuthoringService.CheckRendererExpressionForInvalidFields(SelectedLayer.ProjectID,
              SelectedLayer.URI, Field1ValueExpressionInfo.Expression))
          {
            return true;
          }
        }
        else if (SymbolizerUtils.GetFieldDescription(ourFields, Field1PickerProps.SelectedFieldName) is null)
        {
          return true;
        }
        // A normalization field is checked only when that side normalizes by Field. Other
        // normalization methods never make this return true.
        var normalMethod1 = GetNormalizationMethod(true);
        if (normalMethod1 == DataNormalizationMethod.Field &&
            SymbolizerUtils.GetFieldDescription(ourFields, NormalizationField1PickerProps.SelectedFieldName) is null)
        {
          return true;
        }
        if (Field2ValueExpressionInfo is not null)
        {
          if (MappingModule.Current.MapAuthoringService.CheckRendererExpressionForInvalidFields(SelectedLayer.ProjectID,
              SelectedLayer.URI, Field2ValueExpressionInfo.Expression))
          {
            return true;
          }
        }
        else if (SymbolizerUtils.GetFieldDescription(ourFields, Field2PickerProps.SelectedFieldName) is null)
        {
          return true;
        }

        var normalMethod2 = GetNormalizationMethod(false);
        if (normalMethod2 == DataNormalizationMethod.Field &&
            SymbolizerUtils.GetFieldDescription(ourFields, NormalizationField2PickerProps.SelectedFieldName) is null)
        {
          return true;
        }
        return false;
      });
    }

    /// <summary>
    /// Opens the Arcade expression builder for classification field 1 or field 2. The result is
    /// handled in one of three ways: a title-only rename of the existing expression, a switch back
    /// to a plain field when the expression resolves to one, or storing the new expression. Each
    /// path rebuilds the picker properties. Only the last two regenerate the breaks.
    /// </summary>
    internal async Task ShowExpressionBuilder(bool firstField)
    {
      var errorMessage = false;
      string message = null;
      try
      {
        if (!ViewModelInitialized)
          return;
        CIMDataConnection layerDataConnection = null;
        // A failure while reading the data connection is swallowed. The connection then stays null
        // and the expression is built as if the layer were not a join or relate.
        try
        {
          layerDataConnection = await QueuedTask.Run(() => SelectedLayer.GetDataConnection());
        }
        catch
        {
        }

        var isJoinRelate = false;
        // A relate query table connection marks the layer as joined or related. That flag changes
        // how MakeArcadeExpressionFromFieldName writes the seed expression.
        if (layerDataConnection is CIMRelQueryTableDataConnection)
        {
          isJoinRelate = true;
        }
        var currentlySelectedFieldName = "";
        CIMExpressionInfo currentExpression = null;
        if (firstField)
        {
          currentlySelectedFieldName = Field1PickerProps.SelectedFieldName;
          currentExpression = Field1ValueExpressionInfo;
        }
        else
        {
          currentlySelectedFieldName = Field2PickerProps.SelectedFieldName;
          currentExpression = Field2ValueExpressionInfo;
        }

        // The builder is seeded with the current expression when there is one. Otherwise it gets
        // an Arcade expression made from the selected field name. Arcade is offered as the only
        // engine.
        var viewModel =
            new BasicExpressionViewModel(SelectedLayer, currentExpression is not CIMExpressionInfo ? SymbolizerUtils.MakeArcadeExpressionFromFieldName(currentlySelectedFieldName, isJoinRelate) : currentExpression.Expression, currentExpression is not null ? currentExpression.Title : null, new List<LabelExpressionEngine>(){LabelExpressionEngine.Arcade},
            LabelExpressionEngine.Arcade, false, false, false);
        var expressionBuilderVM = new ExpressionBuilderPopupViewModel(viewModel);
        DialogManager.ShowDialog(expressionBuilderVM);
        // Returns unless the dialog result is true, so a cancelled dialog applies nothing.
        if (expressionBuilderVM.DialogResult != true)
          return;
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage,
          message, true, null);
        var updatedExpressionInfo = new CIMExpressionInfo();
        updatedExpressionInfo.Expression = viewModel.Expression;
        updatedExpressionInfo.Title = viewModel.Title;
        // An empty title falls back to the advanced expression resource text, so newTitle below is
        // never empty.
        if (string.IsNullOrEmpty(updatedExpressionInfo.Title))
          updatedExpressionInfo.Title = SymbolizerRes.SymbolizerAdvancedExpression;
        var newTitle = updatedExpressionInfo.Title;
        if (currentExpression is not null)
        {
          // Both expression and title are unchanged, so there is nothing to apply.
          if (updatedExpressionInfo.Expression == currentExpression.Expression && updatedExpressionInfo.Title == currentExpression.Title)
            return;
          // is it just a title change
          if (updatedExpressionInfo.Expression == currentExpression.Expression && updatedExpressionInfo.Title != currentExpression.Title)
          {
            // The old title gets the same empty fallback, so the rename operation below always
            // records a non-empty old title.
            var oldTitle = currentExpression.Title;
            if (string.IsNullOrEmpty(oldTitle))
              oldTitle = SymbolizerRes.SymbolizerAdvancedExpression;
            // The existing expression info object is renamed in place. Its expression text stays
            // the same.
            currentExpression.Title = newTitle;
            if (firstField)
            {
              FieldOneLabel = newTitle;
              Field1PickerProps = new FieldsPickerProperties(SelectedLayer)
              {
                TargetToQueryFields = CurrentRendererTarget, AutomationTooltip = SymbolizerRes.SelectedClassificationField,
                UseFieldAliases = true, FieldTypesToDisplay = _allowedFieldTypes
              };
              if (!string.IsNullOrEmpty(updatedExpressionInfo.Title))
              {
                Field1PickerProps.SelectedFieldName = updatedExpressionInfo.Title;
                Field1PickerProps.AdditionalValues = new List<string> { updatedExpressionInfo.Title };
              }
              else
              {
                Field1PickerProps.SelectedFieldName = SymbolizerRes.SymbolizerAdvancedExpression;
                Field1PickerProps.AdditionalValues = new List<string> { SymbolizerRes.SymbolizerAdvancedExpression };
              }
              // The classification picker hides the other classification field and, when this side
              // normalizes by Field, its own normalization field, so none of these can be picked
              // twice.
              var fieldNamesToIgnoreFirst = new List<string>() { Field2PickerProps.SelectedFieldName };
              if (GetNormalizationMethod(true) == DataNormalizationMethod.Field)
                fieldNamesToIgnoreFirst.Add(NormalizationField1PickerProps.SelectedFieldName);
              Field1PickerProps.FieldNamesToIgnore = fieldNamesToIgnoreFirst;
              // An expression side cannot be normalized. The normalization picker is reset to None
              // with the classification field hidden, and normalization is disabled.
              NormalizationField1PickerProps = new FieldsPickerProperties(SelectedLayer)
              {
                AutomationTooltip = SymbolizerRes.SelectedNormalizationField,
                AdditionalValues = _additionalDisplayValuesForNormalization,
                UseFieldAliases = true, SelectedFieldName = SymbolizerRes.None,
                FieldNamesToIgnore = new List<string>{Field1PickerProps.SelectedFieldName},
                FieldTypesToDisplay = _allowedFieldTypes
              };
              DisableField1Normalization = true;
            }
            else
            {
              FieldTwoLabel = newTitle;
              Field2PickerProps = new FieldsPickerProperties(SelectedLayer)
              {
                TargetToQueryFields = CurrentRendererTarget, AutomationTooltip = SymbolizerRes.SelectedClassificationField,
                UseFieldAliases = true, FieldTypesToDisplay = _allowedFieldTypes
              };
              if (!string.IsNullOrEmpty(updatedExpressionInfo.Title))
              {
                Field2PickerProps.SelectedFieldName = updatedExpressionInfo.Title;
                Field2PickerProps.AdditionalValues = new List<string> { updatedExpressionInfo.Title };
              }
              else
              {
                Field2PickerProps.SelectedFieldName = SymbolizerRes.SymbolizerAdvancedExpression;
                Field2PickerProps.AdditionalValues = new List<string> { SymbolizerRes.SymbolizerAdvancedExpression };
              }
              var fieldNamesToIgnoreSecond = new List<string>() { Field1PickerProps.SelectedFieldName };
              if (GetNormalizationMethod(false) == DataNormalizationMethod.Field)
                fieldNamesToIgnoreSecond.Add(NormalizationField2PickerProps.SelectedFieldName);
              Field2PickerProps.FieldNamesToIgnore = fieldNamesToIgnoreSecond;
              NormalizationField2PickerProps = new FieldsPickerProperties(SelectedLayer)
              {
                AutomationTooltip = SymbolizerRes.SelectedNormalizationField,
                AdditionalValues = _additionalDisplayValuesForNormalization,
                UseFieldAliases = true, SelectedFieldName = SymbolizerRes.None,
                FieldNamesToIgnore = new List<string>{Field2PickerProps.SelectedFieldName},
                FieldTypesToDisplay = _allowedFieldTypes
              };
              DisableField2Normalization = true;
            }
            // With a symbology content provider and outside test mode, the rename runs as an
            // operation through that provider. Otherwise the renderer title is updated directly
            // through MappingModule.
            var layerContentProvider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer, false);
            if (layerContentProvider is not null && !FrameworkApplication.TestMode)
            {
              var newNameOp = new SymbolizerFieldExpressionTitleOperation(SelectedLayer, newTitle, oldTitle,
                firstField, GetIdentifier(), CurrentRendererTarget, SymbolizerRes.ClassBreakExpressionOperationMessage, false);
              await layerContentProvider.DoOperation(newNameOp);
            }
            else
            {
              await MappingModule.UpdateRendererFieldExpressionTitle(SelectedLayer.ProjectID, SelectedLayer.Map.URI,
              SelectedLayer.URI, newTitle, firstField, GetIdentifier(), CurrentRendererTarget, Progressor.None);
            }
            // A title-only change returns here without regenerating breaks, because the expression
            // that produces the values has not changed.
            return;
          }
        }
        var fieldName = string.Empty;
        // When the new expression resolves to a single field name whose type is in
        // _allowedFieldTypes, the side switches back to plain field mode. Any other result keeps
        // the expression.
        var nameAndType = await SymbolizerUtils.GetFieldNameFromArcadeExpression(SelectedLayer,
          updatedExpressionInfo.Expression, CurrentRendererTarget);
        if (nameAndType is not null && !string.IsNullOrEmpty(nameAndType.Item1) && _allowedFieldTypes.Contains(nameAndType.Item2))
          fieldName = nameAndType.Item1;
        if (!string.IsNullOrEmpty(fieldName))
        {
          //if not changed. do nothing
          if (fieldName == currentlySelectedFieldName)
            return;
          if (firstField)
          {
            // Clearing the expression info returns this side to field mode and turns normalization
            // back on.
            Field1ValueExpressionInfo = null;
            DisableField1Normalization = false;
            Field1PickerProps = new FieldsPickerProperties(SelectedLayer)
            {
              TargetToQueryFields = CurrentRendererTarget, AutomationTooltip = SymbolizerRes.SelectedClassificationField,
              UseFieldAliases = true, SelectedFieldName = fieldName, FieldTypesToDisplay = _allowedFieldTypes
            };
            var fieldNamesToIgnoreFirst = new List<string>() { Field2PickerProps.SelectedFieldName };
            if (GetNormalizationMethod(true) == DataNormalizationMethod.Field)
              fieldNamesToIgnoreFirst.Add(NormalizationField1PickerProps.SelectedFieldName);
            Field1PickerProps.FieldNamesToIgnore = fieldNamesToIgnoreFirst;
            // The object initializer reads the old Field2PickerProps before it is replaced, so
            // field 2 keeps its selection and additional values while its ignore list is rebuilt
            // around the new field 1.
            Field2PickerProps = new FieldsPickerProperties(SelectedLayer)
            {
              TargetToQueryFields = CurrentRendererTarget, AutomationTooltip = SymbolizerRes.SelectedClassificationField,
              UseFieldAliases = true, SelectedFieldName = Field2PickerProps.SelectedFieldName, FieldTypesToDisplay = _allowedFieldTypes,
              AdditionalValues = Field2PickerProps.AdditionalValues
            };
            var fieldNamesToIgnoreSecond = new List<string>() { Field1PickerProps.SelectedFieldName };
            if (GetNormalizationMethod(false) == DataNormalizationMethod.Field)
              fieldNamesToIgnoreSecond.Add(NormalizationField2PickerProps.SelectedFieldName);
            Field2PickerProps.FieldNamesToIgnore = fieldNamesToIgnoreSecond;
            // Normalization 1 keeps its previous selection, but its ignore list now hides the new
            // field 1.
            NormalizationField1PickerProps = new FieldsPickerProperties(SelectedLayer)
            {
              AutomationTooltip = SymbolizerRes.SelectedNormalizationField,
              AdditionalValues = _additionalDisplayValuesForNormalization,
              UseFieldAliases = true, SelectedFieldName = NormalizationField1PickerProps.SelectedFieldName,
              FieldNamesToIgnore = new List<string>{Field1PickerProps.SelectedFieldName},
              FieldTypesToDisplay = _allowedFieldTypes
            };
            // Breaks are regenerated with the field 1 update message. Return is needed because the
            // code after this branch would otherwise run.
            await RegenerateBivariateBreaks(null, false, true, false, true, true, false, false,
              SymbolizerRes.BivariateChoroplethField1Updated, null, false);
            return;
          }
          else
          {
            // This mirrors the field 1 branch for field 2, and field 1's picker is rebuilt with
            // its old selection and additional values.
            Field2ValueExpressionInfo = null;
            DisableField2Normalization = false;
            Field2PickerProps = new FieldsPickerProperties(SelectedLayer)
            {
              TargetToQueryFields = CurrentRendererTarget, AutomationTooltip = SymbolizerRes.SelectedClassificationField,
              UseFieldAliases = true, SelectedFieldName = fieldName, FieldTypesToDisplay = _allowedFieldTypes
            };
            var fieldNamesToIgnoreSecond = new List<string>() { Field1PickerProps.SelectedFieldName };
            if (GetNormalizationMethod(false) == DataNormalizationMethod.Field)
              fieldNamesToIgnoreSecond.Add(NormalizationField2PickerProps.SelectedFieldName);
            Field2PickerProps.FieldNamesToIgnore = fieldNamesToIgnoreSecond;
            Field1PickerProps = new FieldsPickerProperties(SelectedLayer)
            {
              TargetToQueryFields = CurrentRendererTarget, AutomationTooltip = SymbolizerRes.SelectedClassificationField,
              UseFieldAliases = true, SelectedFieldName = Field1PickerProps.SelectedFieldName, FieldTypesToDisplay = _allowedFieldTypes,
              AdditionalValues = Field1PickerProps.AdditionalValues
            };
            var fieldNamesToIgnoreFirst = new List<string>() { Field2PickerProps.SelectedFieldName };
            if (GetNormalizationMethod(true) == DataNormalizationMethod.Field)
              fieldNamesToIgnoreFirst.Add(NormalizationField1PickerProps.SelectedFieldName);
            Field1PickerProps.FieldNamesToIgnore = fieldNamesToIgnoreFirst;
            NormalizationField2PickerProps = new FieldsPickerProperties(SelectedLayer)
            {
              AutomationTooltip = SymbolizerRes.SelectedNormalizationField,
              AdditionalValues = _additionalDisplayValuesForNormalization,
              UseFieldAliases = true, SelectedFieldName = NormalizationField2PickerProps.SelectedFieldName,
              FieldNamesToIgnore = new List<string>{Field2PickerProps.SelectedFieldName},
              FieldTypesToDisplay = _allowedFieldTypes
            };
            // The flag pattern here mirrors the field 1 call, and the field 2 update message is
            // used.
            await RegenerateBivariateBreaks(null, false, true, true, false, false, true, false,
              SymbolizerRes.BivariateChoroplethField2Updated, null, false);
            return;
          }
        }
        else
        {
          // Expression mode: the picker lists the expression title as its only additional value
          // and selects it. Normalization is reset to None and disabled, as in the rename path.
          if (firstField)
          {
            FieldOneLabel = newTitle;
            Field1ValueExpressionInfo = updatedExpressionInfo;
            Field1PickerProps = new FieldsPickerProperties(SelectedLayer)
            {
              TargetToQueryFields = CurrentRendererTarget, AutomationTooltip = SymbolizerRes.SelectedClassificationField,
              UseFieldAliases = true, FieldTypesToDisplay = _allowedFieldTypes,
              SelectedFieldName = newTitle, AdditionalValues = new List<string> { newTitle }
            };
            var fieldNamesToIgnoreFirst = new List<string>() { Field2PickerProps.SelectedFieldName };
            if (GetNormalizationMethod(true) == DataNormalizationMethod.Field)
              fieldNamesToIgnoreFirst.Add(NormalizationField1PickerProps.SelectedFieldName);
            Field1PickerProps.FieldNamesToIgnore = fieldNamesToIgnoreFirst;
            NormalizationField1PickerProps = new FieldsPickerProperties(SelectedLayer)
            {
              AutomationTooltip = SymbolizerRes.SelectedNormalizationField,
              AdditionalValues = _additionalDisplayValuesForNormalization,
              UseFieldAliases = true, SelectedFieldName = SymbolizerRes.None,
              FieldNamesToIgnore = new List<string>{Field1PickerProps.SelectedFieldName},
              FieldTypesToDisplay = _allowedFieldTypes
            };
            DisableField1Normalization = true;
          }
          else
          {
            FieldTwoLabel = newTitle;
            Field2ValueExpressionInfo = updatedExpressionInfo;
            Field2PickerProps = new FieldsPickerProperties(SelectedLayer)
            {
              TargetToQueryFields = CurrentRendererTarget, AutomationTooltip = SymbolizerRes.SelectedClassificationField,
              UseFieldAliases = true, FieldTypesToDisplay = _allowedFieldTypes,
              AdditionalValues = new List<string> { newTitle }
            };
            // The title is never empty by this point, so the field 2 picker selects the expression
            // title as the field 1 picker does.
            if (!string.IsNullOrEmpty(updatedExpressionInfo.Title))
              Field2PickerProps.SelectedFieldName = newTitle;
            var fieldNamesToIgnoreSecond = new List<string>() { Field1PickerProps.SelectedFieldName };
            if (GetNormalizationMethod(false) == DataNormalizationMethod.Field)
              fieldNamesToIgnoreSecond.Add(NormalizationField2PickerProps.SelectedFieldName);
            Field2PickerProps.FieldNamesToIgnore = fieldNamesToIgnoreSecond;
            NormalizationField2PickerProps = new FieldsPickerProperties(SelectedLayer)
            {
              AutomationTooltip = SymbolizerRes.SelectedNormalizationField,
              AdditionalValues = _additionalDisplayValuesForNormalization,
              UseFieldAliases = true, SelectedFieldName = SymbolizerRes.None,
              FieldNamesToIgnore = new List<string>{Field2PickerProps.SelectedFieldName},
              FieldTypesToDisplay = _allowedFieldTypes
            };
            DisableField2Normalization = true;
          }
          // The third flag is true only when the classification method is Manual. firstField and
          // its negation fill two flag slots, so one call serves either side, and the advanced
          // expression tooltip text is passed as the message.
          await RegenerateBivariateBreaks(null, false, SelectedClassificationMethod.Method == ClassificationMethod.Manual,
            false, false, firstField, firstField == false, false, SymbolizerRes.SymbolizerAdvancedExpressionTooltip, null, false);
        }
      }
      catch (Exception ex)
      {
        // Any exception from the dialog flow is written to the trace output and not rethrown, so
        // the caller's task completes normally.
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
    }
  }
}
