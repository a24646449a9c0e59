/*
 * Deletes a set of labelled points from a layer and relabels the remaining features as one
 * undoable operation, and puts everything back on undo. The model carries deleteInfo, keyed by
 * ObjectId with each point's geometry and field values, and updateInfo, keyed by old label with
 * old and new values. DoAsync and UndoAsync both run UpdateExistingValues over every row. Each
 * then passes the callback the resulting labels and a value taken from the last rename or from the
 * sequence start. Undo re-creates the deleted features and appends their new ids to objectIds,
 * which later Do runs use to find what to delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using CommonDataHelper = ArcGIS.Desktop.Defense.Common.Helpers.CommonDataHelper;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Operation
{
    class DeletePointOperation : Framework.Contracts.Operation
    {
        /// <summary>
        /// This list is empty until the first undo. Once it has ids, Do deletes by these ids
        /// instead of by deleteInfo keys, because re-created features get new ObjectIds.
        /// </summary>
        private List<long> objectIds = new List<long>();
        readonly OperationModel _data;
        private readonly Action<OperationModel, List<object>> _updateMethod;
        private long CompareValue { get; set; } = 1;
       

        public DeletePointOperation(OperationModel data, Action<OperationModel, List<object>> updateMethod)
        {
            _data = data;
            _updateMethod = updateMethod;
            // Init is started without being awaited and only sets CompareValue.
            Init();
        }

        /// <summary>
        /// Set Operation Name
        /// </summary>
        /// <returns>This operation name, which will be shown in the history window</returns>
        public override string Name => string.Format(Properties.Resources.DeleteRearrangeOperationName, _data.Layer?.Name);

        /// <summary>
        /// Returns the operation category
        /// </summary>
        /// <returns>the operation category</returns>
        public override string Category => Properties.Resources.ClearingGridsToolsLabel;

        private async void Init()
        {
            if (await FeatureClassHelper.IsShapefile(_data.Layer))
            {
                CompareValue = 0;
            }
        }

        /// <summary>
        /// Called when the operation is performed
        /// </summary>
        protected override bool Do()
        {
            // DoAsync is not awaited, so true is returned before the rows change.
            DoAsync();
            return true;
        }

        /// <summary>
        /// Redo runs the same delete-and-relabel as Do, using objectIds if an undo has filled it.
        /// </summary>
        protected override Task RedoAsync() => DoAsync();

        protected override async Task DoAsync()
        {
            // An empty deleteInfo or a missing layer, map or field name ends the operation without
            // a callback.
            if (CommonDataHelper.ActiveMap == null || _data == null || _data.Layer == null
                || _data.deleteInfo?.Count == 0
                || string.IsNullOrEmpty(_data.FieldName))
            {
                return;
            }

            await QueuedTask.Run(async () =>
            {
                try
                {
                  // The returned list holds the label of every remaining row, in cursor order, for
                  // the callback.
                  var existingFieldValues =  await UpdateExistingValues(true);

                    OperationModel opData = _data;
                    // With renames, the callback gets the last entry's new label, as an integer
                    // for numeric sequences. Without renames, it falls back to the sequence start
                    // value.
                    if (_data.updateInfo.Values.Count > 0)
                    {
                        if (_data.IsSeqTypeNumeric && int.TryParse(_data.updateInfo.Values.LastOrDefault().NewFieldValue, out int intValue))
                        {
                            opData.NumberValue = intValue;
                        }
                        else
                        {
                            opData.StringValue = _data.updateInfo.Values.LastOrDefault().NewFieldValue;
                        }
                    }
                    else
                    {
                        if (_data.IsSeqTypeNumeric)
                        {
                            if (int.TryParse(_data.SelectedSequenceType.Start, out int startVal))
                            {
                                opData.NumberValue = startVal;
                            }
                        }
                        else
                        {
                            opData.StartValue = _data.SelectedSequenceType.Start;
                        }
                    }

                    _updateMethod?.Invoke(opData, existingFieldValues);
                }
                catch (Exception)
                {
                    // Any exception, including one rethrown from UpdateExistingValues, only shows
                    // a message and skips the callback.
                    if (!CommonDataHelper.IsTesting)
                    {
                        MessageBox.Show(Resources.ErrorFailedToAddFeature);
                    }
                }
            });
        }

        protected override async Task UndoAsync()
        {
            // Unlike DoAsync, this needs only a map and a model, and it re-creates every entry in
            // deleteInfo.
            if (CommonDataHelper.ActiveMap == null || _data == null)
            {
                return;
            }

            try
            {
                // Renames are reversed and the deleted points are re-added before the callback
                // value is chosen.
                var existingFieldValues = await UpdateExistingValues(false);
                OperationModel opData = _data;
               
                if (_data.updateInfo.Values.Count > 0)
                {
                    // The first digit run of the last old label gives the numeric value for the
                    // callback.
                    var inputValue = Regex.Match(_data.updateInfo.Values.LastOrDefault().OldFieldValue, @"\d+").Value;
                    if (_data.IsSeqTypeNumeric && !_data.IsUseCustomFormat && int.TryParse(inputValue, out int intValue))
                    {
                        opData.NumberValue = intValue;
                    }
                    else if(_data.IsSeqTypeNumeric && _data.IsUseCustomFormat)
                    {
                        int hashCount = _data.CustomFormat.Count(c => c == '#');
                        // The number is rebuilt into the format. Example: "G-###" with digits "4"
                        // gives "G-004".
                        opData.StringValue = _data.CustomFormat.Replace(new string('#', hashCount), inputValue.ToString().PadLeft(hashCount, '0'));
                    }
                    else
                    {
                        opData.StringValue = _data.updateInfo.Values.LastOrDefault().OldFieldValue;
                    }
                }
                else
                {
                    if (_data.IsSeqTypeNumeric)
                    {
                        if (int.TryParse(_data.SelectedSequenceType.Start, out int startVal))
                        {
                            opData.NumberValue = startVal;
                        }
                    }
                    else
                    {
                        opData.StartValue = _data.SelectedSequenceType.Start;
                    }
                }

                _updateMethod.Invoke(opData, existingFieldValues);
            }
            catch (Exception)
            {
                if (!CommonDataHelper.IsTesting)
                {
                    MessageBox.Show(Resources.ErrorDeleteFailed);
                }
            }
        }

        /// <summary>
        /// Walks every row in the layer. When isDo is true, it deletes the listed points and
        /// applies the new labels. When false, it maps new labels back to old ones and re-adds the
        /// deleted points. Returns each remaining row's label (null for unlabelled rows) so the
        /// caller can rebuild its value list. Errors are logged and then passed on to the
        /// caller.
        /// </summary>
        public async Task<List<object>> UpdateExistingValues(bool isDo)
        {
            // Collects the label of each row left after the pass. Unlabelled rows appear as null,
            // and re-added points are appended at the end.
            var exisitingPoints = new List<object>();

            await QueuedTask.Run(async () =>
            {
                // Counts the '#' placeholders, which are replaced below as one run padded to this
                // width.
                int hashCount = _data.CustomFormat.Count(c => c == '#');
                using var featureClass = _data.Layer.GetFeatureClass();

                if (featureClass == null)
                {
                    // With no feature class, an empty list is returned and no error is raised.
                    return;
                }

                using (var rowCursor = featureClass.Search(null, false))
                {
                    try
                    {
                        while (rowCursor.MoveNext())
                        {
                            object currentValue;
                            using (var row = rowCursor.Current)
                            {
                                currentValue = row[_data.FieldName];
                                object newValue = currentValue;
                               
                                if (isDo)
                                {
                                    // While objectIds is empty, the ids from deleteInfo identify
                                    // the rows to delete. After an undo, the ids of the re-created
                                    // features are used instead.
                                    if (objectIds.Count > 0)
                                    {
                                        if (objectIds.Contains(row.GetObjectID()))
                                        {
                                            await FeatureClassHelper.RemoveFeatureFromLayer(_data.Layer, row.GetObjectID());
                                            // Deleted rows are skipped, so they are neither
                                            // relabelled nor added to the result.
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        if (_data.deleteInfo.ContainsKey(row.GetObjectID()))
                                        {
                                            await FeatureClassHelper.RemoveFeatureFromLayer(_data.Layer, row.GetObjectID());
                                            continue;
                                        }
                                    }
                                }


                                // An unlabelled row is listed as null and never edited.
                                if (currentValue == null)
                                {
                                    exisitingPoints.Add(currentValue);
                                    continue;
                                }

                                if (_data.IsSeqTypeNumeric)
                                {
                                    if (_data.IsUseCustomFormat)
                                    {
                                        try
                                        {
                                            
                                            // If the label does not match the format, the catch
                                            // skips the row entirely, so it is left out of the
                                            // result list.
                                            int starVal = Helper.CommonDataHelper.GetNumberFromCustomFormatValue(currentValue.ToString(), _data.CustomFormat);
                                            if(isDo )
                                            {
                                                // updateInfo is keyed by the old number as text.
                                                // Example: a key "4" with NewFieldValue "3" turns
                                                // "G-004" into "G-003".
                                                if (_data.updateInfo.ContainsKey(starVal.ToString()))
                                                {
                                                    var fieldValue = _data.updateInfo[starVal.ToString()].NewFieldValue;
                                                    newValue = _data.CustomFormat.Replace(new string('#', hashCount), fieldValue.ToString().PadLeft(hashCount, '0'));
                                                }
                                            }
                                            else
                                            {
                                                // Undo has no key by new label, so it searches the
                                                // entries for one whose NewFieldValue equals this
                                                // row's number and restores its OldFieldValue.
                                                var filterVal = _data.updateInfo.Values.Where(x => x.NewFieldValue == starVal.ToString()).FirstOrDefault();
                                                if (filterVal != null)
                                                {
                                                    var fieldVal = filterVal.OldFieldValue;
                                                    newValue = _data.CustomFormat.Replace(new string('#', hashCount), fieldVal.ToString().PadLeft(hashCount, '0'));
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        // When no rename applies, fieldValue stays empty, TryParse
                                        // fails and the row keeps its current value.
                                        var fieldValue = string.Empty;
                                        if (!isDo)
                                        {
                                            var filterVal = _data.updateInfo.Values.Where(x => x.NewFieldValue == currentValue.ToString()).FirstOrDefault();
                                            if (filterVal != null)
                                            {
                                                fieldValue = filterVal.OldFieldValue;
                                            }
                                        }
                                        else if (_data.updateInfo.ContainsKey(currentValue?.ToString()))
                                        {
                                            fieldValue = _data.updateInfo[currentValue?.ToString()].NewFieldValue;
                                        }

                                        if (int.TryParse(fieldValue, out int intVal))
                                        {
                                            newValue = intVal;
                                        }
                                    }
                                }
                                else
                                {
                                    if (isDo)
                                    {
                                        if (currentValue != null)
                                        {
                                            if (_data.updateInfo.ContainsKey(currentValue?.ToString()))
                                            {
                                                var fieldValue = _data.updateInfo[currentValue?.ToString()].NewFieldValue;
                                                newValue = fieldValue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        var filterVal = _data.updateInfo.Values.Where(x => x.NewFieldValue == currentValue.ToString()).FirstOrDefault();
                                        if (filterVal != null)
                                        {
                                            newValue = filterVal.OldFieldValue;
                                        }
                                    }
                                }

                                // This compares object references. An untouched row keeps the same
                                // reference and is not stored, while any reassigned value is
                                // written even if it is equal.
                                if (currentValue != newValue)
                                {
                                    row[_data.FieldName] = newValue;
                                    row.Store();
                                }

                                exisitingPoints.Add(newValue);
                            }
                        }

                        if (!isDo)
                        {
                            // Undo only: each deleted point is re-created from its saved geometry
                            // and field values, and its new id and label are recorded.
                            foreach (var item in _data.deleteInfo)
                            {
                                if (item.Key != null && item.Value != null)
                                {
                                    objectIds.Add(await FeatureClassHelper.AddFeaturesOnLayer(_data.Layer, item.Value.Point, item.Value.FieldValues));
                                    exisitingPoints.Add(item.Value.FieldValues[_data.FieldName]);
                                }
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        // The error is logged and rethrown, so the calling DoAsync or UndoAsync
                        // shows its message box.
                        Framework.Utilities.EventLog.Write(Framework.Utilities.EventLog.EventType.ERROR, "Exception: " + e.Message);
                        throw;
                    }
                }
            });

            return exisitingPoints;
        }
    }
}
