/*
 * Works out how the sequence values in one field of a point layer must shift when the selected
 * points are taken out of the sequence, so that the remaining numbers or letters close the gap.
 * PerformOperationAsync reads the selected rows on the QueuedTask thread and stores each point
 * with its editable attributes in the shared OperationModel. ShowAlertAndCheckRearrangement then
 * runs its checks in a fixed order: whether shifting is needed, whether the selection is the tail
 * of the sequence, whether the existing values are unique and valid, and finally the renumbering
 * itself. The renumbering writes old-to-new value pairs into the same model before the caller's
 * callback receives it.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Helper;

/// <summary>
/// Each instance works on one layer, one field and one snapshot of existing values, all passed to
/// the constructor.
/// </summary>
internal class DeleteAndRearrangePointsHelper
{
    /// <summary>
    /// Layer whose current selection is read.
    /// </summary>
    private FeatureLayer SelectedLayer;
    /// <summary>
    /// Field whose value is recorded for every selected row.
    /// </summary>
    private Field SelectedField;
    /// <summary>
    /// The numeric flag is tested first throughout, so the numeric path is taken whenever it is
    /// set, and the alpha path covers every other case in the methods that use plain if/else.
    /// </summary>
    private bool IsSeqTypeNumeric, IsSeqTypeAlpha;
    /// <summary>
    /// Step between consecutive numeric values, applied once for each selected value lower than a
    /// remaining value.
    /// </summary>
    private int IncrementByNumber;
    /// <summary>
    /// Snapshot of the numeric sequence values; the checks read it and never modify it.
    /// </summary>
    private List<int?> ExistingDataInNumberField;
    /// <summary>
    /// Snapshot of the alpha sequence values.
    /// </summary>
    private List<string> ExistingDataInAlphaField;
    private ISequenceTypeModel SelectedSequenceType;
    /// <summary>
    /// Filled in two stages: deleteInfo while the selection is read and updateInfo during the
    /// renumbering check. Nothing in the class clears it, so it holds the results of the instance's
    /// first run.
    /// </summary>
    private OperationModel rearrangementDatas = new OperationModel();

    public DeleteAndRearrangePointsHelper(FeatureLayer selectedLayer, Field selectedField, bool isSeqTypeNumeric, bool isSeqTypeAlpha, int incrementByNumber, List<int?> existingDataInNumberField, List<string> existingDataInAlphaField, ISequenceTypeModel selectedSequenceType)
    {
        SelectedLayer = selectedLayer;
        SelectedField = selectedField;
        IsSeqTypeNumeric = isSeqTypeNumeric;
        IsSeqTypeAlpha = isSeqTypeAlpha;
        ExistingDataInNumberField= existingDataInNumberField;
        ExistingDataInAlphaField = existingDataInAlphaField;
        SelectedSequenceType = selectedSequenceType;
        IncrementByNumber= incrementByNumber;
    }

    /// <summary>
    /// Reading the selection needs the QueuedTask thread, but the checks and the callback run after
    /// the await. The callback runs only when the checks allow it, receiving a model and the raw
    /// selected values, nulls included.
    /// </summary>
    internal async Task PerformOperationAsync(Action<OperationModel,List<object>> updateStartValueForExisitingPoint)
    {
        // Keyed by object ID, so each selected row contributes exactly one value.
        Dictionary<long, object> selectedData = new Dictionary<long, object>();
        await QueuedTask.Run(() =>
        {
            using (Selection selection = SelectedLayer.GetSelection())
            using (FeatureClass featureClass = SelectedLayer.GetFeatureClass())
            using (RowCursor cursor = selection.Search(null, true))
            {
                string shapeField = featureClass.GetDefinition().GetShapeField();
                string objectIdField = featureClass.GetDefinition().GetObjectIDField();
                IReadOnlyList<Field> fields = cursor.GetFields();
                while (cursor.MoveNext())
                {
                    using (Row row = cursor.Current)
                    {
                        object value = row[SelectedField?.Name];
                        selectedData.Add(row.GetObjectID(), value);
                        object shape = row[shapeField];
                        Dictionary<string, object> fieldValues = new Dictionary<string, object>();
                        foreach (Field field in fields)
                        {
                            // Keeps only editable attributes other than the geometry and the
                            // object ID; the point itself is stored separately in DeleteInfoData.
                            if (field.Name != shapeField && objectIdField != field.Name && field.IsEditable)
                            {
                                fieldValues.Add(field.Name, row[field.Name]);
                            }
                        }
                        // Rows whose shape is not a MapPoint still add their value to selectedData
                        // but get no deleteInfo entry.
                        if (shape is MapPoint point)
                        {
                            rearrangementDatas.deleteInfo[row.GetObjectID()] = new DeleteInfoData() { FieldValues = fieldValues, Point = point };
                        }
                    }
                }
            }
        });
        List<object> selectedValues = selectedData.Values.ToList();
        var result = ShowAlertAndCheckRearrangement(selectedValues);
        if (result.Item1)
        {
            // When the existing data fails validation, or the shifted values would clash, an empty
            // OperationModel is passed instead, so the caller gets the selected values without any
            // renumbering.
            updateStartValueForExisitingPoint(result.Item2 ? rearrangementDatas : new OperationModel(), selectedValues);
        }
    }

    /// <summary>
    /// Returns (proceed, useRearrangement). The tail check runs only after the need check, and
    /// validation only after both, because each earlier rejection ends the run. Proceed is true
    /// only if updateInfo gained entries or the existing data was invalid. Any exception is logged
    /// and treated as "do nothing".
    /// </summary>
    private Tuple<bool, bool> ShowAlertAndCheckRearrangement(List<object> selectedData)
    {
        try
        {
            if (!IsRearrangementReqAsPerSelection(selectedData))
            {
                return Tuple.Create(false,false);
            }
            if(IsSelectedSeqAtEnd(selectedData))
            {
                return Tuple.Create(false, false);
            }
            if (!IsExistingDataIsValid(selectedData))
            {
                // Invalid existing data still lets the caller proceed, but the false second value
                // makes the caller receive an empty model.
                return Tuple.Create(true, false);
            }
            bool validateData = IsRearrangeMakesValidData(selectedData);
            // IsRearrangeMakesValidData fills updateInfo as a side effect, so the count is read
            // only after it has run.
            return Tuple.Create(rearrangementDatas.updateInfo.Count > 0, validateData);
        }
        catch (Exception ex)
        {
            EventLog.Write(EventLog.EventType.Error, ex.Message);
        }
        return Tuple.Create(false, false);
    }
    /// <summary>
    /// Existing data is valid when its non-null values contain no duplicates. For alpha sequences,
    /// every non-empty value must also pass ValidAlpha under the current omit-letters option. The
    /// selectedData argument is not read.
    /// </summary>
    private bool IsExistingDataIsValid(List<object> selectedData)
    {
        int distinctCount = -1, totalCount = -1;
        if (IsSeqTypeNumeric)
        {
            distinctCount = ExistingDataInNumberField.Where(x => { return x != null; }).Distinct().Count();
            totalCount = ExistingDataInNumberField.Where(x => { return x != null; }).Count();
        }
        else
        {
            NumbersLettersHelper NLOHelper = new NumbersLettersHelper(SelectedSequenceType.DisplayValue, DefenseModule.ClearingGridsOptions.NLOOmitLetters);
            foreach (var data in ExistingDataInAlphaField)
            {
                if (!string.IsNullOrEmpty(data)&& !NLOHelper.ValidAlpha(data))
                {
                    return false;
                }
            }
            // Empty strings are non-null, so two empty alpha values count as a duplicate here.
            distinctCount = ExistingDataInAlphaField.Where(x => { return x != null; }).Distinct().Count();
            totalCount = ExistingDataInAlphaField.Where(x => { return x != null; }).Count();
        }
        return distinctCount == totalCount;
    }

    /// <summary>
    /// Computes the shifted values for the unselected existing points and records every changed
    /// pair in updateInfo keyed by the old value's text. It returns false when the new values would
    /// be negative or repeated. Pairs are recorded before those checks, so updateInfo can be filled
    /// even when the result is false.
    /// </summary>
    private bool IsRearrangeMakesValidData(List<object> originalSelectedData)
    {
        if(IsSeqTypeNumeric)
        {
            List<int> SelectedData = new List<int>();
            // With a custom format, selected values are parsed back to numbers through the format.
            // Values that throw during parsing are silently left out, so they take no part in the
            // shift.
            if (DefenseModule.ClearingGridsOptions?.NLOIsUseCustomFormat ?? false)
            {
                int hashCount = DefenseModule.ClearingGridsOptions.NLOInputFormat.Count(c => c == '#');
                foreach (var obj in originalSelectedData)
                {
                    if (obj != null)
                    {
                        try
                        {
                            int fomattedNumber = CommonDataHelper.GetNumberFromCustomFormatValue(obj.ToString(), DefenseModule.ClearingGridsOptions.NLOInputFormat);
                            if (int.TryParse(fomattedNumber.ToString(), out int result))
                            {
                                SelectedData.Add(result);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            else
            {
                // Without a custom format, only values already boxed as int are kept; other types
                // are dropped.
                SelectedData = originalSelectedData.Where(obj => obj != null && obj is int).Select(obj => (int)obj).ToList();
            }
            List <int> ExistingData = ExistingDataInNumberField.Where(obj => obj.HasValue && obj is int).Select(obj => obj.Value).ToList();
            ExistingData.Sort();
            SelectedData.Sort();
            // Both lists are sorted first. The called method removes the selected values from
            // ExistingData and rewrites that local list in place, leaving the field untouched.
            var Selected_Existing_Dictonary = UpdateAndRearrangeNumberList(SelectedData, ExistingData);
            foreach (var dict in Selected_Existing_Dictonary)
            {
                if (dict.Key != dict.Value)
                {
                    RearrangementDeleteData rearrangementData = new RearrangementDeleteData(dict.Key.ToString(), dict.Value.ToString());
                    rearrangementDatas.updateInfo.Add(dict.Key.ToString(), rearrangementData);
                }
            }
            // A shift can push a value below zero when IncrementByNumber is larger than the gaps
            // it closes.
            if (Selected_Existing_Dictonary.Values.Any(x => { return x < 0; }))
                return false;
            if (Selected_Existing_Dictonary.Values.Where(x => true).Distinct().Count() != Selected_Existing_Dictonary.Values.Where(x => true).Count())
                return false;
        }
        else
        {
            var NLOHelper = new NumbersLettersHelper(SelectedSequenceType.DisplayValue, DefenseModule.ClearingGridsOptions.NLOOmitLetters);
            var ExistingData = ExistingDataInAlphaField.Where(obj => !string.IsNullOrEmpty(obj)).Select(obj => obj).ToList();
            var SelectedDataString = originalSelectedData.Where(obj => obj!=null).Select(obj => obj==null?null:obj.ToString()).ToList();
            ExistingData.Sort();
            SelectedDataString.Sort();
            var Selected_Existing_Dictonary = UpdateAndRearrangeAlphaList(SelectedDataString, ExistingData);
            // Unchanged values are dropped. If nothing changes, the method returns false before
            // touching updateInfo, so the caller ends up not proceeding.
            Selected_Existing_Dictonary = Selected_Existing_Dictonary.Where(kvp => !kvp.Value.Equals(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            if (Selected_Existing_Dictonary.Count <= 0)
                return false;
            // Builds the post-shift alpha sequence: the unselected values, with each changed value
            // replaced in place by its new letter, so duplicates in the final set can be detected.
            List<string> NewDataInExistingData = ExistingDataInAlphaField.Where(x => !SelectedDataString.Contains(x)).ToList();
            foreach (var dict in Selected_Existing_Dictonary)
            {
                if (dict.Key != dict.Value)
                {
                    if(NewDataInExistingData.Contains(dict.Key))
                    {
                        var Index = NewDataInExistingData.IndexOf(dict.Key);
                        NewDataInExistingData[Index] = dict.Value;
                    }
                    RearrangementDeleteData rearrangementData = new RearrangementDeleteData(dict.Key.ToString(), dict.Value.ToString());
                    rearrangementDatas.updateInfo.Add(dict.Key.ToString(), rearrangementData);
                }
            }
            if (NewDataInExistingData.Where(x => x != null).Distinct().Count() != NewDataInExistingData.Where(x => x != null).Count())
                return false;
            if (Selected_Existing_Dictonary.Values.Where(x => x != null).Distinct().Count() != Selected_Existing_Dictonary.Values.Where(x => x != null).Count())
                return false;
        }
        return true;
    }

    /// <summary>
    /// Removes one occurrence of each selected value from the given list. It then lowers every
    /// remaining value by IncrementByNumber for each selected value below it. Example: existing
    /// [2,4,6,8], selected [4], increment 2 gives [2,6,8] and then {2:2, 6:4, 8:6}. The list passed
    /// in is modified and re-sorted, and the map is returned.
    /// </summary>
    public Dictionary<int, int> UpdateAndRearrangeNumberList(List<int> SelectedData, List<int> ExistingDataInNumberField)
    {
        Dictionary<int, int> updatedValues = new();

        foreach (int value in SelectedData)
        {
           ExistingDataInNumberField.Remove(value);
        }

        // Iterates over a copy because the loop writes revised values back into the live list.
        foreach (int value in new List<int>(ExistingDataInNumberField))
        {
            int revisedValue = value;
            if (SelectedData.Any(selected => value > selected))
            {
                revisedValue = value - SelectedData.Count(selected => value > selected) * IncrementByNumber;
            }

            updatedValues[value] = revisedValue;

            // Update the existing list
            int index = ExistingDataInNumberField.IndexOf(value);
            if (index != -1)
            {
                ExistingDataInNumberField[index] = revisedValue;
            }
        }
        ExistingDataInNumberField.Sort();
        return updatedValues;
    }
    /// <summary>
    /// Works like the numeric version, but on the positions that LetterToNumber returns, with a
    /// step of one. A value whose position is 5, with two selected values at lower positions,
    /// becomes NumberToLetter(3). The given existing list is modified by the removals.
    /// </summary>
    private Dictionary<string, string> UpdateAndRearrangeAlphaList(List<string> selectedData, List<string> existingData)
    {
        Dictionary<string, string> updatedValues = new();
        // Remove selected values in Existing Data
        foreach (string value in selectedData)
        {
            existingData.Remove(value);
        }
        List<string> ExistingData = new List<string>(existingData);
        var NLOHelper = new NumbersLettersHelper(SelectedSequenceType.DisplayValue, DefenseModule.ClearingGridsOptions.NLOOmitLetters);
        List<int> selectedDataInt = new List<int>();
        foreach (string value in selectedData)
        {
            // Selected values are converted before the loop because every remaining value is
            // compared against all of them.
            int NLONumvalueInInt = NLOHelper.LetterToNumber(value.ToString());
            selectedDataInt.Add(NLONumvalueInInt);
        }
        foreach (string value in ExistingData)
        {
            int valueInInt = NLOHelper.LetterToNumber(value.ToString());
            int revisedValue = NLOHelper.LetterToNumber(value.ToString());
            if (selectedDataInt.Any(selected => valueInInt > selected))
            {
                revisedValue = valueInInt - selectedDataInt.Count(selected => valueInInt > selected);
            }
            var LetterValue = NLOHelper.NumberToLetter(revisedValue);
            // Values whose shifted position yields no letter are left out of the map, so they are
            // not renamed.
            if (!string.IsNullOrEmpty(LetterValue))
                updatedValues[value] = LetterValue;
        }
        return updatedValues;
    }

    /// <summary>
    /// Decides whether the selection leaves values that could shift. An empty selection, or one
    /// covering every non-null existing value, needs nothing. Otherwise the result is true unless
    /// the selection has exactly as many entries, nulls included, as the existing list. Example:
    /// five existing values, two selected, returns true. An exception returns true, so the later
    /// checks still run.
    /// </summary>
    private bool IsRearrangementReqAsPerSelection(List<object> selectedData)
    {
        try
        {
            var selectedPointsCount = selectedData.Where(i => i != null).Count();
            if (selectedPointsCount == 0)
            {
                return false;
            }
            int actualExistingPointsCount = -1;
            if (IsSeqTypeNumeric)
            {
                actualExistingPointsCount = ExistingDataInNumberField.Where(i => i != null).Count();
            }
            else if (IsSeqTypeAlpha)
            {
                actualExistingPointsCount = ExistingDataInAlphaField.Where(i => i != null).Count();
            }
            if (selectedPointsCount == actualExistingPointsCount)
            {
                return false;
            }
            // Reached only when the counts differ; this returns true when the selection, nulls
            // included, matches the existing non-null count.
            if (selectedData.Count() == actualExistingPointsCount && selectedPointsCount != actualExistingPointsCount)
            {
                return true;
            }

            bool equalCounts = false;
            if (IsSeqTypeNumeric)
            {
                equalCounts = selectedData.Count == ExistingDataInNumberField.Count;
            }
            else if (IsSeqTypeAlpha)
            {
                equalCounts = selectedData.Count == ExistingDataInAlphaField.Count;
            }
            return !equalCounts;
        }
        catch (Exception ex)
        {
            EventLog.Write(EventLog.EventType.Error, ex.Message);
        }
        return true;
    }

    /// <summary>
    /// True when the selected values are exactly the highest ones in the existing sequence, so
    /// removing them leaves no gap to close. Example: existing [1..5] with [4,5] selected matches
    /// the last two values. Exceptions are logged and give false.
    /// </summary>
    private bool IsSelectedSeqAtEnd(List<object> selectedData)
    {
        try
        {
            if (DefenseModule.ClearingGridsOptions.NLOIsUseCustomFormat)
            {
                List<object> FormattedObjects = new List<object>();
                int hashCount = DefenseModule.ClearingGridsOptions.NLOInputFormat.Count(c => c == '#');
                foreach (var obj in selectedData)
                {
                    if (obj != null)
                    {
                        // Rebuilds each value in the custom format. The run of '#' is replaced by
                        // the value zero-padded to that many digits, so with format "P-###" the
                        // value 7 becomes "P-007". Null values are dropped.
                        FormattedObjects.Add(DefenseModule.ClearingGridsOptions.NLOInputFormat.Replace(new string('#', hashCount), obj.ToString().PadLeft(hashCount, '0')));
                    }
                }
                selectedData= new List<object>(FormattedObjects);
            }
            // The numeric tail test applies only when the largest selected value parses as an int
            // equal to the largest existing number.
            if (IsSeqTypeNumeric && selectedData.Max() !=null && int.TryParse(selectedData.Max().ToString(), out int value) && value == ExistingDataInNumberField.Max())
            {
                if (selectedData.Count > 0)
                {
                    selectedData.Sort();
                    List<object> ExistingData = new List<object>();
                    if(IsSeqTypeNumeric)
                    {
                        ExistingData = ExistingDataInNumberField.Select(i=> (object)i).ToList();
                    }
                    else if(IsSeqTypeAlpha)
                    {
                        ExistingData = ExistingDataInAlphaField.Select(i => (object)i).ToList();
                    }
                    ExistingData.Sort();
                    // Compares the last N sorted existing values with the N sorted selected
                    // values, where N is the selection size.
                    return ExistingData.Skip(ExistingData.Count - selectedData.Count).SequenceEqual(selectedData);
                }
            }
            else if (IsSeqTypeAlpha && selectedData.Max() != null && selectedData.Max().ToString() == ExistingDataInAlphaField.Max())
            {
                if (selectedData.Count > 0)
                {
                    selectedData.Sort();
                    List<object> ExistingData = new List<object>();
                    if (IsSeqTypeNumeric)
                    {
                        ExistingData = ExistingDataInNumberField.Select(i => (object)i).ToList();
                    }
                    else if (IsSeqTypeAlpha)
                    {
                        ExistingData = ExistingDataInAlphaField.Select(i => (object)i).ToList();
                    }
                    ExistingData.Sort();
                    // Same tail comparison as the numeric case, here over the alpha values.
                    return ExistingData.Skip(ExistingData.Count - selectedData.Count).SequenceEqual(selectedData);
                }
            }
        }
        catch (Exception ex)
        {
            EventLog.Write(EventLog.EventType.Error, ex.Message);
        }
        return false;
    }
}
