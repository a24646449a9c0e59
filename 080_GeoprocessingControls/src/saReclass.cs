/*
 * Backs a geoprocessing parameter that holds a reclassification remap table, and keeps the
 * parameter's text Value in step with two editable row lists. The range list holds start, end and
 * new value for three-column tables, and the value list holds old and new value for two-column
 * tables. setValueRaw parses the text into fresh row objects and reads field and path details from
 * the parameter's value-support XML. UpdateGP, run from OnFocus when focus is lost after row or
 * cell edits, turns the active list back into text behind a prefix built from the field type and
 * column count. Commands fill the table from unique values, from an interactive classification of
 * a temporary raster layer or from a table file, and also save, clear and reverse the new values
 * through one shared service wrapper, while ReclassTemplateKey chooses which list most operations
 * use.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Windows.Data;
using System.Windows.Input;

namespace Geoprocessing.Controls
{
    /// <summary>
    /// The attribute pairs the control class with the XAML resource at the given path.
    /// </summary>
    [ValueControlBase.gpControlAttribute("component/sa/saReclass.xaml")]
    internal class saReclass : ValueControlBase
    {
        /// <summary>
        /// Gets or sets the value that specifies whether an GP control is currently active
        /// </summary> 
        public bool IsActive
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the value if the table values are changed into a wrong format
        /// </summary> 
        public bool InError
        {
            // Set only by the catch in ValueItemsToValue; UpdateGP and setValueRaw clear it, and
            // UpdateGP assigns Value only while it stays false.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the value if rows of the table have been removed or reordered
        /// </summary> 
        public bool RowEdits
        {
            // Set by Sort, OnClearImpl and any Remove notification from either list; cleared by
            // UpdateGP and setValueRaw.
            get;
            set;
        }
        /// <summary>
        /// Gets that value specifies whether the value of any single cell in the table has been changed by user
        /// </summary> 
        public bool CellEdits
        {
            get
            {
                // Reads only the list of the active template. The per-row flags are set in EndEdit
                // and are never cleared here; they start false again only because setValueRaw
                // replaces every row with a new object.
                if (ReclassTemplateKey == s_RangeReclassKey)
                {
                    return _rangeRows.Any(r => r._bEdited);
                }
                return _valueRows.Any(r => r._bEdited);
            }
        }
        /// <summary>
        /// Override parent's OnFocus implementation
        /// </summary> 
        protected override void OnFocus(bool bActive)
        {
            base.OnFocus(bActive);

            // if deactivating then check that all edits commit to the Value
            if (bActive) return;
            // Row removal, reordering and cell edits are committed when focus is lost.
            if (RowEdits || CellEdits)
            {
                UpdateGP();
            }
        }

        /// <summary>
        /// Update parameter value
        /// </summary>         
        public void UpdateGP()
        {
            // Both flags are cleared before serializing, so a failed serialization still leaves
            // RowEdits false; only InError is then set, by the catch in ValueItemsToValue.
            InError = false;
            RowEdits = false;
            var newValue = ItemsToValue();
            // On error the parameter keeps its previous text while the grid keeps the user's rows,
            // so the two differ until the next valid commit or setValueRaw.
            if (!InError) Value = newValue;
        }
        public bool bNumericField
        {
            get
            {
                // Single, Double, SmallInteger and Integer count as numeric. This decides whether
                // value rows are parsed and checked as numbers and whether the value column sorts
                // numerically. It uses _toolFieldType, not the current field type.
                return _toolFieldType == esriFieldType.esriFieldTypeSingle || _toolFieldType == esriFieldType.esriFieldTypeDouble
                    || _toolFieldType == esriFieldType.esriFieldTypeSmallInteger
                    || _toolFieldType == esriFieldType.esriFieldTypeInteger;
            }
        }
        /// <summary>
        /// Sort the rows
        /// </summary>  
        public void Sort(ListSortDirection sortDir, int iCol)
        {
            // Flagged up front because rebuilding the list uses Clear, which raises a Reset rather
            // than a Remove notification, so OnCollectionChanged does not catch it. An unknown
            // column index still sets the flag but leaves the rows as they are.
            RowEdits = true;
            if (ReclassTemplateKey == s_RangeReclassKey)
            {
                IOrderedEnumerable<saReclassRangeRow> sorted = null;
                switch (iCol)
                {
                    case 0:
                        // The keys are nullable, and the default comparer puts null first in
                        // ascending order. Rows with no start, such as a NoData mapping or the
                        // blank row, move to the top, and descending order moves them to the
                        // bottom.
                        sorted = sortDir == ListSortDirection.Ascending ? RangeItems.OrderBy(r => r.Start) : RangeItems.OrderByDescending(r => r.Start);
                        break;
                    case 1:
                        sorted = sortDir == ListSortDirection.Ascending ? RangeItems.OrderBy(r => r.End) : RangeItems.OrderByDescending(r => r.End);
                        break;
                    case 2:
                        sorted = sortDir == ListSortDirection.Ascending ? RangeItems.OrderBy(r => r.New) : RangeItems.OrderByDescending(r => r.New);
                        break;
                }
                if (sorted != null)
                {
                    // The ordered query is lazy over the same collection, so it is turned into an
                    // array before Clear; clearing first would leave nothing to sort. The row
                    // objects are reused, so their values and edit flags survive the sort.
                    var sortedArray = sorted.ToArray();
                    _rangeRows.Clear();
                    foreach (var rr in sortedArray) _rangeRows.Add(rr);
                }
            }
            else
            {
                IOrderedEnumerable<saReclassValueRow> sorted = null;
                switch (iCol)
                {
                    case 0:
                        if (bNumericField)
                        {
                            sorted = (sortDir == ListSortDirection.Ascending) ? ValueItems.OrderBy(r => Convert.ToDouble(r.Value)) : ValueItems.OrderByDescending(r => Convert.ToDouble(r.Value));
                        }
                        else
                        {
                            // Non-numeric fields sort with the default string comparer, which is
                            // culture-aware rather than ordinal.
                            sorted = (sortDir == ListSortDirection.Ascending) ? ValueItems.OrderBy(r => r.Value) : ValueItems.OrderByDescending(r => r.Value);
                        }
                        break;
                    case 1:
                        sorted = sortDir == ListSortDirection.Ascending ? ValueItems.OrderBy(r => r.New) : ValueItems.OrderByDescending(r => r.New);
                        break;
                }
                if (sorted != null)
                {
                    var sortedArray = sorted.ToArray();
                    _valueRows.Clear();
                    foreach (var rr in sortedArray) _valueRows.Add(rr);
                }
            }
        }

        #region Control Commands

        /// <summary>
        /// Get the command to fill remap table with unique values 
        /// </summary>         
        public ICommand OnUnique
        {
            // Returns the instance made in the constructor, whose can-execute check needs a tool
            // path and a current field name.
            get { return _uniqueCmd; }
        }

        /// <summary>
        /// Get the command to fill remap table from a classification 
        /// </summary>         
        public ICommand OnClassify
        {
            get { return _classifyCmd; }
        }

        /// <summary>
        /// Get the command to load remap table from a file 
        /// </summary>         
        public ICommand OnLoad
        {
            get
            {
                // A new command is built on every read and always reports that it can run; the
                // same holds for the save, clear and reverse commands below.
                return new RelayCommand(() => OnLoadImpl(), true);
            }
        }

        /// <summary>
        /// Get the command to save remap table into a file
        /// </summary>         
        public ICommand OnSave
        {
            get
            {
                return new RelayCommand(() => OnSaveImpl(), true);
            }
        }
        /// <summary>
        /// Clear remap table
        /// </summary>         
        public ICommand OnClear
        {
            get
            {
                return new RelayCommand(() => OnClearImpl(), true);
            }
        }
        /// <summary>
        /// Reverse the new value column
        /// </summary>         
        public ICommand OnReverseNewValues
        {
            get
            {
                return new RelayCommand(() => OnReverseNewValuesImpl(), true);
            }
        }

        #endregion

        /// <summary>
        /// ReclassTemplateKey is only ever compared with the range key. Any other key, including
        /// the value key, makes serializing, sorting and reversing use the value list.
        /// </summary>
        public static string s_RangeReclassKey = "RangeReclassKey";
        public static string s_ValueReclassKey = "ValueReclassKey";
        private string _templateKey;
        public string ReclassTemplateKey
        {
            get { return _templateKey; }
            // The change notification lets bindings on ReclassTemplateKey update when the layout
            // switches.
            set { _templateKey = value; notify(() => ReclassTemplateKey); }
        }
        private string _toolCimPath;
        private string _toolCatalogPath;
        private string _currentToolFieldName;
        /// <summary>
        /// This field type drives the serialized prefix, the rounding and the numeric checks. It is
        /// read from the fieldType attribute and is overwritten with _currentToolFieldType when the
        /// unique-values or classify command rebuilds the table.
        /// </summary>
        private esriFieldType? _toolFieldType;
        private esriFieldType? _currentToolFieldType;
        public ObservableCollection<saReclassRangeRow> RangeItems
        {
            get { return _rangeRows; }
        }
        public ObservableCollection<saReclassValueRow> ValueItems
        {
            get { return _valueRows; }
        }

        /// <summary>
        /// Get remap table as string 
        /// </summary>         
        public string RangeItemsToValue()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(setAsTextRangePrefix());
            // This is an enum comparison: types ordered at or below esriFieldTypeSingle are
            // written with 6 decimals and all others with 9. A null type makes the lifted
            // comparison false, so 9 is used. For example, a start of 1.23456789 becomes 1.234568
            // with 6 digits.
            int nNumDigits = (_toolFieldType <= esriFieldType.esriFieldTypeSingle) ? 6 : 9;
            // remind the clients about correct tables
            foreach (var rr in RangeItems)
            {
                string str = rr.ToString(nNumDigits);
                // Empty rows, such as the blank row appended by setValueRaw, produce no text and
                // no separator.
                if (!string.IsNullOrEmpty(str))
                {
                    sb.Append(str);
                    sb.Append(";");
                }
            }
            if (sb.Length == 0) return string.Empty;
            // Turns the final separator into a space, so rows "0 10 1" and "10 20 2" end as "0 10
            // 1;10 20 2 " after the prefix. With no rows it overwrites the space that already ends
            // the prefix.
            sb[sb.Length - 1] = ' ';
            return sb.ToString();
        }
        /// <summary>
        /// Builds the two-column header from the marker string, a space, the field type name or the
        /// unknown text, then " 2 " and the marker again. For a Double field the middle reads "
        /// esriFieldTypeDouble 2 ". The range prefix below differs only in " 3 ".
        /// </summary>
        private string setAsTextValuePrefix()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(s_SetAsTextPrefix);
            sb.Append(" ");
            if (!_toolFieldType.HasValue)
            {
                sb.Append(s_SetAsTextUnknownPrefix);
            }
            else
            {
                sb.Append(this._toolFieldType.ToString());
            }
            sb.Append(s_SetAsText2Col);
            sb.Append(s_SetAsTextPrefix);
            return (sb.ToString());
        }
        private string setAsTextRangePrefix()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(s_SetAsTextPrefix);
            sb.Append(" ");
            if (!_toolFieldType.HasValue)
            {
                sb.Append(s_SetAsTextUnknownPrefix);
            }
            else
            {
                sb.Append(this._toolFieldType.ToString());
            }
            sb.Append(s_SetAsText3Col);
            sb.Append(s_SetAsTextPrefix);
            return (sb.ToString());
        }
        private static string s_SetAsTextPrefix = "☺ ";
        private static string s_SetAsTextUnknownPrefix = " unknown ";
        private static string s_SetAsText2Col = " 2 ";
        private static string s_SetAsText3Col = " 3 ";

        // returns true if this._host can be queried for it's Envs
        private static bool query_envs(IValueEdit host, out string[] envNames, out string[] envValues)
        {
            // Reads a property named Envs by reflection. A null host, a missing property or a
            // value of another type all end in false with both arrays null.
            var envs = host?.GetType().GetProperty("Envs")?.GetValue(host) as IReadOnlyList<IValueControl>;
            if (envs is not null)
            {
                // Names and raw values come from the same list in the same order, so index i of
                // each array describes one environment setting.
                envNames = envs.Select(it => it.paramName).ToArray();
                envValues = envs.Select(it => it.getValueRaw()).ToArray();
                return true;
            }
            envNames = null;
            envValues = null;
            return false;
        }

        /// <summary>
        /// Get remap table as string 
        /// </summary>         
        public string ValueItemsToValue()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(setAsTextValuePrefix());

                // remind the clients about correct tables
                int nNumDigits = -1;
                // Double fields round to 9 decimals and types at or below Single round to 6. Any
                // other type, or a null type, leaves -1, which selects the plain ToString
                // overload; that overload writes text values and quotes those that contain spaces.
                if (_toolFieldType <= esriFieldType.esriFieldTypeSingle)
                {
                    nNumDigits = 6;
                }
                else if (_toolFieldType == esriFieldType.esriFieldTypeDouble)
                {
                    nNumDigits = 9;
                }
                foreach (var rr in ValueItems)
                {
                    // The numeric overload throws on a non-numeric value; the catch below then
                    // flags the error and keeps the current Value.
                    string str = nNumDigits >= 0 ? rr.ToString(nNumDigits) : rr.ToString();
                    if (!string.IsNullOrEmpty(str))
                    {
                        sb.Append(str);
                        sb.Append(";");
                    }
                }
                if (sb.Length == 0) return string.Empty;
                sb[sb.Length - 1] = ' ';
                return sb.ToString();
            }
            catch
            {
                InError = true;
                return Value;
            }
        }

        /// <summary>
        /// Starts with both flags false and the range layout selected. The handlers and the
        /// collection synchronization attached here are detached and attached again to new
        /// collections in setValueRaw.
        /// </summary>
        public saReclass()
        {
            InError = false;
            RowEdits = false;

            // Synchronize locks
            BindingOperations.EnableCollectionSynchronization(_rangeRows, _locks);
            BindingOperations.EnableCollectionSynchronization(_valueRows, _locks);

            // Create commands
            _classifyCmd = new RelayCommand((param) => OnClassifyImpl(param), (param) => CanOnClassifyImpl(param), true, true);
            _uniqueCmd = new RelayCommand(() => OnUniqueImpl(), () => CanOnUniqueImpl(), true, true);

            // Set the default template to range
            ReclassTemplateKey = s_RangeReclassKey;

            // Monitor row changes
            _rangeRows.CollectionChanged += OnCollectionChanged;
            _valueRows.CollectionChanged += OnCollectionChanged;
        }
        /// <summary>
        /// These references are replaced, not cleared, in setValueRaw, so code must read them
        /// through the fields or through RangeItems and ValueItems each time rather than keep a
        /// copy.
        /// </summary>
        private ObservableCollection<saReclassRangeRow> _rangeRows = new ObservableCollection<saReclassRangeRow>();
        private ObservableCollection<saReclassValueRow> _valueRows = new ObservableCollection<saReclassValueRow>();
        private object _locks = new object();

        private service_wrapper _service = new service_wrapper();

        private string ItemsToValue()
        {
            // Picks the serializer by the active template; only the value serializer can set
            // InError.
            return _templateKey == s_RangeReclassKey ? RangeItemsToValue() : ValueItemsToValue();
        }

        private RelayCommand _classifyCmd;
        private RelayCommand _uniqueCmd;
        #region Commands Implementation 

        private async void OnUniqueImpl()
        {
            try
            {
                // The result is ignored: when the host exposes no Envs, both arrays are null and
                // are passed to the service as they are.
                query_envs(this._host, out var envNames, out var envValues);
                // Copied first so that the prefix built below names the field whose unique values
                // are fetched.
                this._toolFieldType = _currentToolFieldType;
                using (var pd = new ProgressDialog(Geoprocessing.Controls.Properties.Resources.saReclass_OnUniqueValuesMessage,
                    Geoprocessing.Controls.Properties.Resources.saReclass_OnCancelMessage, 100, true))
                {
                    using (var cbs = new CancelableProgressorSource(pd))
                    {
                        // The progress dialog and cancel source are handed to the service.
                        // Cancelling ends in OperationCanceledException, which is swallowed and
                        // leaves Value unchanged.
                        string uvRemap = await _service.GetUVRemap(_toolCimPath, _toolCatalogPath,
                            _currentToolFieldName,
                            envNames, envValues, pd, cbs);
                        // The service result is joined behind the two-column prefix before it
                        // becomes the parameter text.
                        this.Value = setAsTextValuePrefix() + uvRemap;
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (SpatialAnalystServiceException ex)
            {
                // Service errors are shown in a message box and leave Value unchanged; any other
                // exception escapes this async void method.
                ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Unique values need a catalog path or a CIM path, plus a current field name; the field
        /// type is not checked.
        /// </summary>
        private bool CanOnUniqueImpl()
        {
            return (!string.IsNullOrEmpty(_toolCatalogPath) || !string.IsNullOrEmpty(_toolCimPath))
                && !string.IsNullOrEmpty(_currentToolFieldName);
        }

        /// <summary>
        /// Same as the unique-values check, plus the current field must be one of the four numeric
        /// types.
        /// </summary>
        private bool CanOnClassifyImpl(object param)
        {
            return (!string.IsNullOrEmpty(_toolCatalogPath) || !string.IsNullOrEmpty(_toolCimPath))
                && !string.IsNullOrEmpty(_currentToolFieldName)
                && (_currentToolFieldType == esriFieldType.esriFieldTypeSingle || _currentToolFieldType == esriFieldType.esriFieldTypeDouble
                || _currentToolFieldType == esriFieldType.esriFieldTypeSmallInteger
                || _currentToolFieldType == esriFieldType.esriFieldTypeInteger);
        }
        /// <summary>
        /// Runs the classify flow: resolve the input layer, build a temporary classified raster
        /// layer under a progress dialog, show the classification dialog, and on acceptance turn
        /// its colorizer into a range remap table. The temporary layer is deleted on cancel, on a
        /// service error, on rejection and after conversion.
        /// </summary>
        private async void OnClassifyImpl(object param)
        {
            query_envs(this._host, out var envNames, out var envValues);

            ClassifyLayerInfo class_layer_info = default;
            saClassifyMethodViewModel vm = null;

            var fcLayerPath = _toolCimPath;
            var map = ControlUtilities.MappingInternal.ActiveMapView?.Map;
            var layer = map?.FindLayer(fcLayerPath, true);
            // For an image sub-layer of a mosaic layer, the parent mosaic's URI is sent to the
            // service instead of the CIM path.
            if (layer as ArcGIS.Desktop.Mapping.ImageMosaicSubLayer is ArcGIS.Desktop.Mapping.ImageMosaicSubLayer ml)
            {
                if (ml.Parent is ArcGIS.Desktop.Mapping.MosaicLayer ps)
                {
                    fcLayerPath = ps.URI;
                }
            }
            try
            {
                // A non-empty path that names no layer in the active map ends the command
                // silently; an empty path does not stop it.
                if ((!string.IsNullOrEmpty(fcLayerPath)) && (layer == null))
                {
                    return;
                }

                // Create layer from data
                using (var pd = new ProgressDialog(Geoprocessing.Controls.Properties.Resources.saReclass_CreatingDatasetHistogram,
                    Geoprocessing.Controls.Properties.Resources.saReclass_OnCancelMessage, 100, true))
                {
                    using (var cbs = new CancelableProgressorSource(pd))
                    {
                        // Existing range text is sent as a starting classification only in range
                        // mode and only while the parameter has no error; otherwise an empty
                        // string is sent.
                        class_layer_info = await this._service.CreateTempClassifiedRasterLayerAsync(
                            ArcGIS.Desktop.Core.Project.Current.GetID(),
                            ControlUtilities.MappingInternal.ActiveMapView?.MapURI,
                            fcLayerPath, _toolCatalogPath, this._currentToolFieldName,
                            (this.ReclassTemplateKey == s_RangeReclassKey && !this.HasError) ? this.Value : "", envNames,
                            envValues, false, pd, cbs);
                    }
                }

                var val = class_layer_info.sLayerPath;
                // The service reports the map and layer it created. For a mosaic result, the image
                // layer's URI is read inside QueuedTask.Run and used instead of the layer path.
                var classlayer = ControlUtilities.MappingInternal.FindMap(class_layer_info.sMapPath).FindLayer(class_layer_info.sLayerPath, true);
                var cml = classlayer as ArcGIS.Desktop.Mapping.MosaicLayer;
                if (cml is not null)
                {
                    val = await QueuedTask.Run(() => { return cml.GetImageLayer().URI; });
                }

                vm = new saClassifyMethodViewModel(class_layer_info.sMapPath, val);
                // If initialization is cancelled, vm already exists and is disposed in the catch
                // below.
                await vm.InitializeAsync();
            }
            // User cancelled initial population -> can't populate classification/histogram -> return
            catch (OperationCanceledException)
            {
                // vm is still null if the cancel came before it was created. Any temporary layer
                // already made is deleted.
                vm?.Dispose();
                // A null layer path means no temporary layer was created, so there is nothing to
                // delete.
                if (class_layer_info.sLayerPath != null)
                {
                    await this._service.DeleteTempClassifiedRasterLayer(ArcGIS.Desktop.Core.Project.Current.GetID(),
                        class_layer_info.sMapPath, class_layer_info.sLayerPath);
                }
                return;
            }
            catch (SpatialAnalystServiceException ex)
            {
                ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                vm?.Dispose();
                if (class_layer_info.sLayerPath != null)
                {
                    await this._service.DeleteTempClassifiedRasterLayer(ArcGIS.Desktop.Core.Project.Current.GetID(),
                        class_layer_info.sMapPath, class_layer_info.sLayerPath);
                }
                return;
            }

            // Reached only when the try ran without an exception or an early return, so vm is set
            // here.
            ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(vm);
            // ClassifyAccepted is compared with true, so both false and null count as rejection.
            if (vm.ClassifyAccepted != true)
            {
                // Delete layer that wasn't completed
                vm.Dispose();
                await this._service.DeleteTempClassifiedRasterLayer(ArcGIS.Desktop.Core.Project.Current.GetID(),
                    class_layer_info.sMapPath, class_layer_info.sLayerPath);
                return;
            }

            // at this point we know the classify was accepted. Dispose of the VM;
            // Write the data to the class
            vm.Dispose();

            // Any exception other than a cancel or a service error is held here, so the temporary
            // layer is still deleted before that exception is rethrown.
            Exception caughtException = null;
            try
            {
                // As with unique values, the field type is switched to the current field before
                // the range prefix is built.
                this._toolFieldType = this._currentToolFieldType;
                var classification_data = await _service.ClassifyColorizerToRemapTableAsync(
                    ArcGIS.Desktop.Core.Project.Current.GetID(), class_layer_info.sMapPath,
                    class_layer_info.sLayerPath);
                this.Value = setAsTextRangePrefix() + classification_data;
            }
            catch (OperationCanceledException)
            {
            }
            catch (SpatialAnalystServiceException ex)
            {
                ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                caughtException = e;
            }

            // Runs on every path out of the try above, including a swallowed cancel.
            await this._service.DeleteTempClassifiedRasterLayer(ArcGIS.Desktop.Core.Project.Current.GetID(),
                class_layer_info.sMapPath,
                class_layer_info.sLayerPath);

            if (caughtException != null)
            {
                // Rethrows the held exception with its original stack trace kept.
                ExceptionDispatchInfo.Capture(caughtException).Throw();
            }
        }
        /// <summary>
        /// Loads a remap table chosen in a browse dialog and makes it the parameter text. The
        /// dialog must report success, a parent item with a path and a selected name, or nothing
        /// happens.
        /// </summary>
        private void OnLoadImpl()
        {
            var browseFilter = new ArcGIS.Desktop.Core.BrowseProjectFilter();
            browseFilter.Filters.Add(ArcGIS.Desktop.Core.BrowseProjectFilter.GetFilter("esri_browseDialogFilters_tables_all"));
            var dlg = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment(browseFilter);
            dlg.Title = Geoprocessing.Controls.Properties.Resources.saLoadRemap;
            dlg.IsSaveMode = false;
            dlg.SaveLocation = true;

            var bResult = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(dlg) ?? false;
            if (!bResult) return;
            var arrItems = dlg.SelectedItems;
            var sParent = dlg.SelectedParent;
            if (sParent is null) return;
            if (string.IsNullOrEmpty(sParent.Path) || string.IsNullOrEmpty(dlg.SelectedText))
            {
                return;
            }
            // file loading
            var strFileName = System.IO.Path.Combine(sParent.Path, dlg.SelectedText);
            try
            {
                // .Result waits for the service task, so its failures arrive wrapped in an
                // AggregateException.
                Value = _service.LoadRemap(strFileName, sParent.TypeID).Result;
            }
            catch (AggregateException ae)
            {
                // Service errors are shown one by one; the first inner exception of any other kind
                // rethrows the whole AggregateException, even after some messages were already
                // shown.
                foreach (var inner in ae.Flatten().InnerExceptions)
                {
                    if (inner is SpatialAnalystServiceException)
                    {
                        ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(inner.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the parameter's text Value to a table chosen in a save dialog.
        /// </summary>
        private void OnSaveImpl()
        {
            var browseFilter = new ArcGIS.Desktop.Core.BrowseProjectFilter();
            browseFilter.Filters.Add(ArcGIS.Desktop.Core.BrowseProjectFilter.GetFilter("esri_browseDialogFilters_tables_all"));
            var dlg = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment(browseFilter);
            dlg.Title = Geoprocessing.Controls.Properties.Resources.saSaveRemap;
            dlg.IsSaveMode = true;
            dlg.SaveLocation = true;

            var dialog_result = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(dlg) ?? false;
            if (!dialog_result) return;
            var sParent = dlg.SelectedParent;
            if (sParent is null) return;
            // Unlike loading, an empty selected name is not rejected here.
            if (sParent.Path is null) return;
            // file saving
            var strFileName = System.IO.Path.Combine(sParent.Path, dlg.SelectedText);
            if (sParent is ArcGIS.Desktop.Catalog.FolderConnectionProjectItem && !System.IO.Path.HasExtension(strFileName))
            {
                // In a folder connection, a name without an extension is saved as a dBASE table,
                // so "remap" becomes "remap.dbf"; other parent kinds keep the name as typed.
                strFileName = System.IO.Path.ChangeExtension(strFileName, "dbf");
            }
            try
            {
                _service.SaveRemap(strFileName, sParent.TypeID, this.Value).Wait();
            }
            catch (AggregateException ae)
            {
                foreach (var inner in ae.Flatten().InnerExceptions)
                {
                    if (inner is SpatialAnalystServiceException)
                    {
                        ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(inner.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            // Refreshes the parent's project items so the saved table appears; this also runs
            // after a service error was shown.
            ArcGIS.Desktop.Core.Project.Current.GetInternal().RefreshProjectItems(sParent.Path);
        }
        private void OnClearImpl()
        {
            // Flagged by hand because Clear raises Reset, not Remove. Both lists are emptied
            // whatever the template, and the parameter text changes only when the edit is
            // committed, for example on losing focus.
            this.RowEdits = true;
            this.RangeItems.Clear();
            this.ValueItems.Clear();
        }
        private void OnReverseNewValuesImpl()
        {
            // Reverses the new-value column across non-empty rows with two indices moving inward,
            // skipping empty rows on either side. Example: New values 1, 2, empty, 3 swap the
            // outer pair to 3, 2, empty, 1; then j skips the empty row and meets i, so the second
            // row keeps 2. NoData-mapped rows are not empty and take part.
            if (this.ReclassTemplateKey == s_RangeReclassKey)
            {
                int i = 0;
                int j = this._rangeRows.Count - 1;
                while (i < j)
                {
                    if (this._rangeRows[i].IsEmpty)
                    {
                        ++i;
                        continue;
                    }
                    if (this._rangeRows[j].IsEmpty)
                    {
                        --j;
                        continue;
                    }
                    int? val = this._rangeRows[i].New;
                    this._rangeRows[i].New = this._rangeRows[j].New;
                    this._rangeRows[j].New = val;
                    ++i;
                    --j;
                }
            }
            else
            {
                int i = 0;
                int j = this._valueRows.Count - 1;
                while (i < j)
                {
                    if (this._valueRows[i].IsEmpty)
                    {
                        ++i;
                        continue;
                    }
                    if (this._valueRows[j].IsEmpty)
                    {
                        --j;
                        continue;
                    }
                    int? val = this._valueRows[i].New;
                    this._valueRows[i].New = this._valueRows[j].New;
                    this._valueRows[j].New = val;
                    ++i;
                    --j;
                }
            }
            // Committed at once, because reversing sets neither RowEdits nor any row's edit flag.
            // When value serialization fails, ValueItemsToValue returns the current text, so Value
            // is unchanged.
            this.Value = ItemsToValue();
        }

        #endregion

        #region Events

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only removals count. Additions and the Reset raised by Clear do not, and cell edits
            // are tracked per row through EndEdit.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                RowEdits = true;
            }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Rebuilds the rows from new parameter text. The old lists are detached and replaced
        /// rather than cleared, which gives every row fresh edit flags and means bindings must pick
        /// up new collections, hence the notifications in the finally block.
        /// </summary>
        public override void setValueRaw(string val)
        {
            base.setValueRaw(val);

            this.InError = false;
            this.RowEdits = false;

            // Assign new data binding
            BindingOperations.DisableCollectionSynchronization(_rangeRows);
            BindingOperations.DisableCollectionSynchronization(_valueRows);

            this._rangeRows.CollectionChanged -= OnCollectionChanged;
            this._valueRows.CollectionChanged -= OnCollectionChanged;

            this._rangeRows = new ObservableCollection<saReclassRangeRow>();
            this._valueRows = new ObservableCollection<saReclassValueRow>();

            BindingOperations.EnableCollectionSynchronization(_rangeRows, _locks);
            BindingOperations.EnableCollectionSynchronization(_valueRows, _locks);

            // Deriving the value
            try
            {
                // Only the catalog path is reset when no value-support element is present; the CIM
                // path and the field names and types keep their earlier values.
                _toolCatalogPath = string.Empty;
                if (this._valueXml != null)
                {
                    var xelem = _valueXml.Element("value-support");
                    if (xelem != null)
                    {
                        var xeval = xelem.Element("error-value");
                        if (xeval != null)
                        {
                            // An error-value element replaces the raw text just set, and in that
                            // case the template is left as it was rather than taken from
                            // remapColumnCount.
                            base.setValueRaw(xeval.Value);
                        }
                        var xsCimPath = xelem.Attribute("cimPath");
                        this._toolCimPath = xsCimPath != null ? xsCimPath.Value : string.Empty;
                        var xsCatalogPath = xelem.Attribute("catalogPath");
                        this._toolCatalogPath = xsCatalogPath != null ? xsCatalogPath.Value : string.Empty;
                        // fieldType, currentFieldName and currentFieldType are required: a missing
                        // attribute throws, which skips parsing the rows but still runs the
                        // finally block. The numbers are cast straight to esriFieldType.
                        this._toolFieldType = (esriFieldType)Convert.ToInt32(xelem.Attribute("fieldType").Value);
                        this._currentToolFieldName = xelem.Attribute("currentFieldName").Value;
                        this._currentToolFieldType = (esriFieldType)Convert.ToInt32(xelem.Attribute("currentFieldType").Value);
                        if (xeval == null)
                        {
                            // A column count of 3 selects the range layout, and any other count
                            // selects the value layout.
                            this.ReclassTemplateKey = (Convert.ToInt32(xelem.Attribute("remapColumnCount").Value) == 3) ? s_RangeReclassKey : s_ValueReclassKey;
                        }
                    }
                }
                // Read once, so every value row is parsed with the same numeric setting.
                var bNumeric = bNumericField;
                if (!string.IsNullOrEmpty(Value))
                {
                    // Rows are separated by ';', and empty pieces, such as the one after a
                    // trailing separator, are dropped.
                    var fieldList = Value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    if (ReclassTemplateKey == s_RangeReclassKey)
                    {
                        foreach (var field in fieldList)
                        {
                            this._rangeRows.Add(new saReclassRangeRow(field));
                        }
                        // A blank row is appended only when no row maps NoData. Empty text adds no
                        // rows at all, so both lists stay empty.
                        if (!this._rangeRows.Any(r => r.IsNoDataMapped))
                        {
                            this._rangeRows.Add(saReclassRangeRow.MakeEmptyRow());
                        }
                    }
                    else
                    {
                        foreach (var field in fieldList)
                        {
                            this._valueRows.Add(new saReclassValueRow(field, bNumeric));
                        }
                        if (!this._valueRows.Any(r => r.IsNoDataMapped))
                        {
                            this._valueRows.Add(saReclassValueRow.MakeEmptyRow(bNumeric));
                        }
                    }
                }
            }
            finally
            {
                // Monitor row changes
                _rangeRows.CollectionChanged += OnCollectionChanged;
                // Done in finally, so the new lists are watched and announced even when reading
                // the XML or a row throws; the exception still propagates.
                _valueRows.CollectionChanged += OnCollectionChanged;

                // Update UI, lists could be with new objects
                notify(() => RangeItems);
                // The lists are new objects, so both properties are announced for bindings to pick
                // them up.
                notify(() => ValueItems);
            }
        }
        #endregion

        #region Internal Structures
        /// <summary>
        /// Private structure to hold a row in the reclass table
        /// </summary> 
        internal class saReclassRangeRow : PropertyChangedBase, IEditableObject
        {
            /// <summary>
            /// A null start with a New value means NoData is mapped, and all three null means an
            /// empty row.
            /// </summary>
            private double? _start;
            private double? _end;
            private int? _new;

            /// <summary>
            /// Snapshot taken by BeginEdit and restored by CancelEdit.
            /// </summary>
            private double? _start0;
            private double? _end0;
            private int? _new0;

            /// <summary>
            /// Set on EndEdit and read through CellEdits; nothing in this class clears it.
            /// </summary>
            public bool _bEdited;

            /// <summary>
            /// All-null fields make IsEmpty true, so the row is skipped when serializing.
            /// </summary>
            public static saReclassRangeRow MakeEmptyRow()
            {
                var rr = new saReclassRangeRow();
                rr._start = null;
                rr._end = null;
                rr._new = null;
                return rr;
            }
            /// <summary>
            /// A new row made this way starts at 0 to 0 mapped to 0, which is not empty and is
            /// serialized.
            /// </summary>
            public saReclassRangeRow()
            {
                _start = _end = 0.0;
                _new = 0;
            }
            /// <summary>
            /// Parses one piece of remap text after uppercasing it and splitting it on spaces. It
            /// accepts the NoData text followed by a new value, "value new" for a single value, and
            /// "start end new", where new may be the NoData text. Example: "10.5 20 3" gives Start
            /// 10.5, End 20 and New 3. Numbers are parsed with the current culture, and a malformed
            /// piece throws.
            /// </summary>
            public saReclassRangeRow(string row)
            {
                var items = row.ToUpper().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (items[0] == Geoprocessing.Controls.Properties.Resources.saNODATA)
                {
                    // With a NoData start, End is null too and only New is kept.
                    this._start = this._end = null; 
                    this._new = Convert.ToInt32(items[1]);
                }
                else if (items.Count() == 2)
                {
                    // A single old value becomes a range whose start and end are equal, so "7 5"
                    // gives Start 7, End 7 and New 5.
                    this._start = this._end = Convert.ToDouble(items[0]);
                    this._new = null;
                    if (items[1] != Geoprocessing.Controls.Properties.Resources.saNODATA)
                    {
                        this._new = Convert.ToInt32(items[1]);
                    }

                }
                else
                {
                    if (items[2] == Geoprocessing.Controls.Properties.Resources.saNODATA)
                    {
                        this._start = Convert.ToDouble(items[0]);
                        this._end = Convert.ToDouble(items[1]);
                        this._new = null;
                    }
                    else
                    {
                        this._start = Convert.ToDouble(items[0]);
                        this._end = Convert.ToDouble(items[1]);
                        this._new = Convert.ToInt32(items[2]);
                    }
                }
            }
            public double? Start
            {
                get { return _start; }
                set
                {
                    SetProperty(ref _start, value, () => Start);
                }
            }
            public double? End
            {
                get { return _end; }
                set
                {
                    SetProperty(ref _end, value, () => End);
                }
            }
            public int? New
            {
                get { return _new; }
                set
                {
                    SetProperty(ref _new, value, () => New);
                }
            }
            public bool IsEmpty
            {
                get
                {
                    // End is ignored, so a row that has only an end value still counts as empty.
                    return !Start.HasValue && !New.HasValue;
                }
            }
            public bool IsNoDataMapped
            {
                get
                {
                    return !Start.HasValue && New.HasValue;
                }
            }
            public string ToString(int nDigits)
            {
                if (IsEmpty) return string.Empty;
                // NoData rows write the NoData text and then New; other rows write the rounded
                // start and end, then New or the NoData text. Example with 6 digits: Start 0, End
                // 12.3456789 and New 2 give "0 12.345679 2".
                return IsNoDataMapped ? string.Format("{0} {1}", Geoprocessing.Controls.Properties.Resources.saNODATA, New) :
                    string.Format("{0} {1} {2}", 
                    Start.HasValue ? Math.Round(Start.Value, nDigits).ToString() : null, 
                    End.HasValue ? Math.Round(End.Value, nDigits).ToString() : null, 
                    New.HasValue ? Convert.ToString(New) : Geoprocessing.Controls.Properties.Resources.saNODATA);
            }

            #region IEditableObject Implementation
            /// <summary>
            /// Only the backing fields are copied, so the snapshot holds the values from before the
            /// grid's edit began.
            /// </summary>
            public void BeginEdit()
            {
                _start0 = _start;
                _end0 = _end;
                _new0 = _new;
            }
            public void CancelEdit()
            {
                // Writes the fields directly, so no change notifications are raised for the
                // restored values.
                _start = _start0;
                _end = _end0;
                _new = _new0;
            }
            public void EndEdit()
            {
                // Marks the row edited on every committed edit, without checking whether any value
                // changed.
                _bEdited = true;
            }
            #endregion
        }

        /// <summary>
        /// Private structure to hold a row in the reclass table
        /// </summary> 
        internal class saReclassValueRow : PropertyChangedBase, IEditableObject, IDataErrorInfo
        {
            private string _value;
            private int? _new;

            private string _value0;
            private int? _new0;
            /// <summary>
            /// Holds the message from the last Value assignment; empty means the value passed.
            /// </summary>
            private string _valueError = string.Empty;

            public bool _bEdited;
            /// <summary>
            /// Decides whether Value assignments are checked as numbers; it is set by the
            /// constructors, the empty-row factory or InitializeToDefault.
            /// </summary>
            public bool _bNumeric;


            #region IDataInfoError
            public string Error
            {
                get { return _valueError; ; }
            }
            public string this[string propertyName]
            {
                get
                {
                    // Only the Value column reports an error, and the message is the literal set
                    // in the Value setter.
                    if (propertyName == "Value") return _valueError;
                    return string.Empty;
                }
            }
            #endregion

            public static saReclassValueRow MakeEmptyRow(bool bNumeric)
            {
                // The initializer runs Value = null before _bNumeric is assigned, which makes no
                // difference because a null value is never checked.
                return new saReclassValueRow { Value = null, New = null, _bNumeric = bNumeric };
            }

            public saReclassValueRow()
            {
                _value = string.Empty;
                _new = 0;
            }
            public void InitializeToDefault(bool bNumeric)
            {
                _bNumeric = bNumeric;
                // Numeric rows start at "0" so they pass the numeric check; text rows start empty.
                _value = _bNumeric ? "0" : string.Empty;
                _new = 0;
            }

            public saReclassValueRow(string row, bool bNumeric)
            {
                this._bNumeric = bNumeric;
                row = row.Trim();

                // When the piece contains a single quote, tokens are split on quotes, so a quoted
                // value with spaces survives: "'Open Land' 5" splits into "Open Land" and " 5".
                // Otherwise it splits on every single space without dropping empty entries, so two
                // spaces in a row leave an empty second token.
                string[] items = (row.IndexOf('\'') >= 0) ? items = row.Split(new char[] { '\'' }, StringSplitOptions.RemoveEmptyEntries) : row.Split(new char[] { ' ' });
                if (items[0].Trim().ToUpper() == Geoprocessing.Controls.Properties.Resources.saNODATA)
                {
                    this._value = null;
                    this._new = Convert.ToInt32(items[1]);
                }
                else
                {
                    // Only the first two tokens are read, and a piece with a single token throws.
                    // The fields are set directly, so the numeric check in the Value setter does
                    // not run here.
                    if (items[1].Trim().ToUpper() == Geoprocessing.Controls.Properties.Resources.saNODATA)
                    {
                        this._value = items[0];
                        this._new = null;
                    }
                    else
                    {
                        this._value = items[0];
                        this._new = Convert.ToInt32(items[1]);
                    }
                }
            }
            public string Value
            {
                get { return _value; }
                set
                {
                    _valueError = string.Empty;
                    // A null value skips the check. Non-numeric text on a numeric row sets the
                    // error but is still stored, so the grid can show the message, and serializing
                    // it later throws into ValueItemsToValue's catch.
                    if ((value != null) && _bNumeric)
                    {
                        double test;
                        if (!double.TryParse(value, out test))
                            _valueError = "bad value";
                    }
                    // Stored trimmed; the check above uses the untrimmed text, which
                    // double.TryParse accepts with whitespace around it.
                    SetProperty(ref _value, (value == null) ? null : value.Trim(), () => Value);
                }
            }
            public int? New
            {
                get { return _new; }
                set
                {
                    SetProperty(ref _new, value, () => New);
                }
            }
            public bool IsEmpty
            {
                get
                {
                    // A row whose value is blank, null included, and that has no New value counts
                    // as empty.
                    return (string.IsNullOrWhiteSpace(Value)) && !New.HasValue;
                }
            }
            public bool IsNoDataMapped
            {
                get
                {
                    // Only null counts here, not blank text, so a row edited to blank text with a
                    // New value is neither empty nor a NoData mapping.
                    return Value == null && New.HasValue;
                }
            }
            public string ToString(int nDigits)
            {
                try
                {
                    if (IsEmpty) return string.Empty;
                    string str = (Value == null) ? Geoprocessing.Controls.Properties.Resources.saNODATA : Math.Round(Convert.ToDouble(Value), nDigits).ToString();
                    string format = "{0} {1}";
                    if (string.IsNullOrWhiteSpace(str)) return string.Empty;
                    return string.Format(format, str, New.HasValue ? Convert.ToString(New) : Geoprocessing.Controls.Properties.Resources.saNODATA);
                }
                catch (Exception)
                {
                    // The message goes to the console, and the same exception is rethrown
                    // unchanged.
                    System.Console.WriteLine("exception in saReclassValueRow.ToString - float");
                    throw;
                }
            }
            public override string ToString()
            {
                try
                {
                    if (IsEmpty) return string.Empty;
                    // Used for text fields: null becomes the NoData text, and blank text becomes a
                    // single space, so it is written quoted as "' ' 4". Values with spaces are
                    // quoted the same way, matching the quote split in the parsing constructor, so
                    // "Open Land" mapped to 5 gives "'Open Land' 5".
                    string str = (Value == null) ? Geoprocessing.Controls.Properties.Resources.saNODATA : string.IsNullOrWhiteSpace(Value) ? " " : Value;
                    string format = "{0} {1}";
                    if (str.IndexOf(' ') >= 0)
                        format = "'{0}' {1}";
                    return string.Format(format, str, New.HasValue ? Convert.ToString(New) : Geoprocessing.Controls.Properties.Resources.saNODATA);
                }
                catch (Exception)
                {
                    System.Console.WriteLine("exception in saReclassValueRow.ToString - int");
                    throw;
                }
            }

            #region IEditableObject Implementation
            public void BeginEdit()
            {
                _value0 = _value;
                _new0 = _new;
            }
            public void CancelEdit()
            {
                // Like the range row, it restores the fields directly and bypasses the Value
                // setter, so _valueError is not recomputed for the restored value.
                _value = _value0;
                _new = _new0;
            }
            public void EndEdit()
            {
                // Marks the row edited for CellEdits on every committed edit.
                _bEdited = true;
            }
            #endregion
        }
        #endregion
    }
}
