/*
 * Inserts one new sequence-labelled point into a layer as an undoable operation, first shifting
 * the labels of existing features at or after the new label to make room. DoAsync checks the
 * model, raises later labels through UpdateExistingValues(true), then adds the feature through
 * FeatureClassHelper and keeps its ObjectId. If the add returns an id below CompareValue, it
 * lowers the labels again and flags the model with IsRemoveUndoRedo. UndoAsync lowers the labels
 * and deletes the kept feature, and RedoAsync repeats DoAsync. Each path that finishes sends the
 * resulting label value back through the update callback.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using CommonDataHelper = ArcGIS.Desktop.Defense.Common.Helpers.CommonDataHelper;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Operation
{
    class AddExistingPointOperation : Framework.Contracts.Operation
    {
        /// <summary>
        /// Smallest ObjectId that counts as a successful add. Init lowers it from 1 to 0 for
        /// shapefiles, whose feature ids start at zero. So an id of 0 is a success only on a
        /// shapefile layer.
        /// </summary>
        private long  CompareValue { get; set; } = 1;
       
        /// <summary>
        /// Id of the feature added by the last DoAsync. It is also set when the add fails, and then
        /// it is below CompareValue, which makes UndoAsync return at once.
        /// </summary>
        private long ObjectId { get; set; }
        readonly OperationModel _data;
        private readonly Action<OperationModel> _updateMethod;

        /// <summary>
        /// Init is started but not awaited, so CompareValue changes only when the shapefile check
        /// completes.
        /// </summary>
        public AddExistingPointOperation(OperationModel data, Action<OperationModel> updateMethod)
        {
            _data = data;
            _updateMethod = updateMethod;
            Init();
        }

        /// <summary>
        /// Undo-history label, built from the layer name and the label being inserted.
        /// </summary>
        public override string Name => string.Format(Resources.TextCreateClearingGrids, _data.Layer?.Name, _data.StringValue);

        public override string Category => Resources.ClearingGridsToolsLabel;

        /// <summary>
        /// DoAsync is started without being awaited, so true is returned before any edit happens.
        /// The real outcome reaches the caller through the callback or a message box.
        /// </summary>
        protected override bool Do()
        {
            DoAsync();
            return true;
        }

        private async void Init()
        {
            if(await FeatureClassHelper.IsShapefile(_data.Layer))
            {
                CompareValue = 0;
            }
        }

        protected override async Task DoAsync()
        {
            // Any missing piece ends the operation silently, with no callback and no ObjectId
            // recorded.
            if (CommonDataHelper.ActiveMap == null || _data == null || _data.Layer == null
                || _data.Feature == null || string.IsNullOrEmpty(_data.FieldName)
                || String.IsNullOrEmpty(_data.StringValue))
            {
                return;
            }

            await QueuedTask.Run(async () =>
            {
                try
                {
                    // Labels move before the add so the new feature takes a free slot. The failure
                    // branch below reverses this move.
                    await UpdateExistingValues(true);

                    var objId = await FeatureClassHelper.AddFeatureOnLayer(_data.Layer,
                        _data.Feature, _data.FieldName, _data.StringValue);

                    // Example: on a geodatabase class an id of 1 counts as success, while 0 counts
                    // only on a shapefile layer.
                    if (objId >= CompareValue)
                    {
                        OperationModel opData = _data;
                        
                        // Numeric sequences report the parsed integer in NumberValue. Labels that
                        // do not parse, such as custom-format text, are reported through
                        // StringValue instead.
                        if(_data.IsSeqTypeNumeric && int.TryParse(_data.StringValue, out int intValue))
                        {
                            opData.NumberValue = intValue;
                        }
                        else
                        {
                            opData.StringValue = _data.StringValue;
                        }
                       
                        _updateMethod?.Invoke(opData);
                        ObjectId = objId;
                    }
                    else
                    {
                        if (!CommonDataHelper.IsTesting)
                        { 
                            MessageBox.Show(Resources.ErrorFailedToAddFeature, Resources.ClearingGridsToolsLabel); 
                        }

                        OperationModel opData = _data;
                        // Labels were already raised before the add, so lower them again.
                        await UpdateExistingValues(false);

                        // The flag is set before the callback, so the receiver can tell that this
                        // insert produced no feature.
                        opData.IsRemoveUndoRedo = true;
                        
                        if (_data.IsSeqTypeNumeric && int.TryParse(_data.StringValue, out int intValue))
                        {
                            opData.NumberValue = intValue;
                        }
                        else
                        {
                            opData.StringValue = _data.StringValue;
                        }
                        
                        ObjectId = objId;                    

                        _updateMethod?.Invoke(opData);
                    }
                }
                catch (Exception)
                {
                    if (!CommonDataHelper.IsTesting)
                    {
                        MessageBox.Show(Resources.ErrorFailedToAddFeature);
                    }
                }
            });
        }

        /// <summary>
        /// Selects the rows whose labels must move, then rewrites them inside one EditOperation
        /// callback. Numeric labels move by IncrementByNumber and letter labels move by one letter.
        /// When isAdd is true, values at or above StringValue go up; when false, values above it
        /// come back down. It throws if the feature class is missing or the edit fails, so callers
        /// must catch.
        /// </summary>
        public async Task UpdateExistingValues(bool isAdd)
        {
            await QueuedTask.Run(async () =>
            {
                using var featureClass = _data.Layer.GetFeatureClass();

                if (featureClass == null)
                {
                    throw new Exception(Resources.ErrorFeatureClassNotFound);
                }

                EditOperation editOperation = new EditOperation()
                {
                    Name = "Update Existing Attribute Values"
                };

                editOperation.Callback(context =>
                {
                    string whereClause = string.Empty;

                    if (_data.IsSeqTypeNumeric)
                    {
                        if (_data.IsUseCustomFormat)
                        {
                            // Each '#' becomes the SQL LIKE wildcard '%', and single quotes are
                            // doubled for the literal. Example: "G-##" becomes "G-%%", which
                            // matches every "G-" label, so the row loop below does the numeric
                            // filtering.
                            string customFormat = _data.CustomFormat.Replace("#", "%").Replace("'", "''");
                            whereClause = _data.FieldName + " LIKE '" + customFormat + "'";
                        }
                        else
                        {
                            if (isAdd) // Plus Use Case
                            {
                                if (!string.IsNullOrEmpty(_data.EndValue))
                                {
                                    // Example: StringValue 5, EndValue 9 and increment 1 select 5
                                    // to 9, which become 6 to 10.
                                    whereClause = $"{_data.FieldName} >= {_data.StringValue} AND {_data.FieldName} <= {_data.EndValue}";
                                }
                                else
                                {
                                    whereClause = _data.FieldName + " >= " + _data.StringValue;
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(_data.EndValue))
                                {
                                    // The upper bound includes the increment because an earlier
                                    // add pushed the last value past EndValue. Example: EndValue
                                    // 9, increment 1 selects above 5 up to 10, so 6 to 10 return
                                    // to 5 to 9.
                                    int i = Convert.ToInt32(_data.EndValue) + _data.IncrementByNumber;
                                    whereClause = $"{_data.FieldName} > {_data.StringValue} AND {_data.FieldName} <= {i}";
                                }
                                else
                                {
                                    // The strict > leaves the feature that holds StringValue
                                    // itself in place while lowering.
                                    whereClause = _data.FieldName + " > " + _data.StringValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Letter sequences are filtered below by the letter-to-number mapping,
                        // since text collation misorders multi-letter labels.
                        whereClause = string.Empty;
                    }

                    // An empty where clause selects every row, which is what letter sequences rely
                    // on.
                    QueryFilter qf = new QueryFilter()
                    {
                        WhereClause = whereClause
                    };

                    // A non-recycling cursor gives each row its own object, which is needed
                    // because rows are stored during the loop.
                    using (var rowCursor = featureClass.Search(qf, false))
                    {
                        while (rowCursor.MoveNext())
                        {
                            var row = rowCursor.Current;
                            object currentValue = row[_data.FieldName];
                            object newValue = currentValue;

                            if (_data.IsSeqTypeNumeric)
                            {
                                if (_data.IsUseCustomFormat)
                                {
                                    // Get only Int from existing value
                                   
                                    try
                                    {
                                        // If extraction throws, the raw label is kept and passed
                                        // to the integer conversion below.
                                        currentValue = Helper.CommonDataHelper.GetNumberFromCustomFormatValue(currentValue.ToString(), _data.CustomFormat);
                                    }
                                    catch { }
                                }


                                if (isAdd)
                                {
                                    newValue = Convert.ToInt32(currentValue) + _data.IncrementByNumber;
                                }
                                else
                                {
                                    newValue = Convert.ToInt32(currentValue) - _data.IncrementByNumber;
                                }

                                if (_data.IsUseCustomFormat)
                                {
                                    try
                                    {
                                        int inputVal = Helper.CommonDataHelper.GetNumberFromCustomFormatValue(_data.StringValue, _data.CustomFormat);

                                        int rowVal = 0;
                                        // LIKE matched the whole format, so only rows whose number
                                        // is at least the new label's number are rewritten. This
                                        // test is the same for raising and lowering.
                                        if (int.TryParse(currentValue.ToString(), out rowVal) && rowVal >= inputVal)
                                        {
                                            // Create new custom format value
                                            int hashCount =  _data.CustomFormat.Count(c => c == '#');
                                            // The contiguous run of '#' is replaced by the
                                            // zero-padded number. Example: "G-###" with 7 gives
                                            // "G-007".
                                            newValue = _data.CustomFormat.Replace(new string('#', hashCount), newValue.ToString().PadLeft(hashCount, '0'));
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    catch { continue; }
                                }
                            }
                            else
                            {
                                // Letter sequences always step by one letter here, whatever
                                // IncrementByNumber is. Labels that are not valid letters are
                                // left untouched.
                                var nlHelper = new NumbersLettersHelper(_data.SelectedSequenceType.DisplayValue, DefenseModule.ClearingGridsOptions.NLOOmitLetters);
                                string currentText = currentValue?.ToString();
                                if (!string.IsNullOrEmpty(currentText) && nlHelper.ValidAlpha(currentText))
                                {
                                    int inValLetter = nlHelper.LetterToNumber(currentText);
                                    int startLetter = nlHelper.LetterToNumber(_data.StringValue);
                                    // Adding moves the start letter and everything after it;
                                    // removing moves only letters strictly after it. Example with
                                    // start "C": adding turns C into D and D into E, and undo
                                    // turns D into C and E into D.
                                    if (isAdd ? inValLetter < startLetter : inValLetter <= startLetter)
                                    {
                                        continue;
                                    }
                                    newValue = nlHelper.NumberToLetter(isAdd ? (inValLetter + 1) : (inValLetter - 1));
                                }
                                else
                                {
                                    continue;
                                }
                            }

                            row[_data.FieldName] = newValue;
                            row.Store();
                            // Invalidating the row makes the map redraw the changed label.
                            context.Invalidate(row);
                        }
                    }

                    return;
                }, featureClass);

                // A failed edit throws with the editor's message, which the caller's catch turns
                // into a message box.
                if (!await editOperation.ExecuteAsync())
                {
                    throw new Exception(editOperation.ErrorMessage);
                }
            });
        }

        /// <summary>
        /// Redo repeats the full insert, so a new feature with a new ObjectId is created.
        /// </summary>
        protected override Task RedoAsync() => DoAsync();

        /// <summary>
        /// Lowers the shifted labels, deletes the recorded feature, then reports the label to the
        /// callback.
        /// </summary>
        protected override async Task UndoAsync()
        {
            // An ObjectId below CompareValue means Do never recorded a feature, so there is nothing to reverse.
            if (CommonDataHelper.ActiveMap == null || _data == null || _data == null || ObjectId < CompareValue)
            {
                return;
            }

            try
            {
                await UpdateExistingValues(false);

                if (ObjectId >= CompareValue)
                {
                    await FeatureClassHelper.RemoveFeatureFromLayer(_data.Layer, ObjectId);
                }

                OperationModel opData = _data;

                // Only the first run of digits is used, so "G-007" reports 7.
                var inputValue = Regex.Match(_data.StringValue, @"\d+").Value;
                if (_data.IsSeqTypeNumeric && int.TryParse(inputValue, out int intValue))
                {
                    opData.NumberValue = intValue;
                }
                else
                {
                    opData.StringValue = _data.StringValue;
                }

                _updateMethod.Invoke(opData);
                
            }
            catch (Exception)
            {
                // A failure in the shift or the delete only shows a message, and the callback is
                // not called.
                if (!CommonDataHelper.IsTesting)
                {
                    MessageBox.Show(Resources.ErrorDeleteFailed);
                }
            }
        }
    }
}
