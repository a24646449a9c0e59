/*
 * Drives the query tab of the suitability evaluate pane, where the user builds a list of
 * where-clause rows against raster layers and their attribute fields, then runs that query as a
 * coloured statistic layer on the left map. RefreshQueryButtons must run first: it fills the
 * shared layer name list and the layer info list that AddQueryClause, OnLayerChanged and
 * UpdateQueryItems read. Each row is a ValidateSuitabilityQueryClause whose field and value lists
 * are reloaded from SAService and SAModelsUtil whenever its layer or field changes.
 * ApplyQueryClause turns the rows into parallel string arrays for SAService.GetSuitabilityQuery
 * and adds or refreshes the result layer. ClearQueryClause empties the rows and removes that
 * layer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;

using ArcGIS.Core.Internal.CIM;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

using ArcGIS.Core.CIM;
using Item = ArcGIS.Desktop.Core.Item;
using static ArcGIS.Desktop.GeoProcessing.GeoprocessingModule;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// Created to support the Evaluate Query UI and underpinning actions.  Encapsulates
    /// 'Query' selections.
    /// </summary>
    internal class ValidateSuitabilityQueryViewModel : SuitabilityEvaluateViewModel
    {
        // COMMON
        // General query variables
        ObservableCollection<ValidateSuitabilityQueryClause> _validateSuitabilityQueryRows = new ObservableCollection<ValidateSuitabilityQueryClause>();
        private bool _validateSuitabilityShowAddPrompt = false;
        private bool _validateSuitabilityAddClauseEnabled = false;
        /// <summary>
        /// Serialized to XML and sent as QuerySelectionColor with every query in ApplyQueryClause.
        /// </summary>
        private CIMColor _validateSuitabilitySelectionColor = CIMColor.CreateRGBColor(255, 115, 223, 100);
        private bool _validateSuitabilityApplyEnabled = false;
        private bool _validateSuitabilityClearEnabled = false;
        /// <summary>
        /// Null until RefreshQueryButtons first builds it. The same instance is handed to every
        /// clause as EQLayerItems, so a rename made here by UpdateQueryItems shows up in every row.
        /// </summary>
        private ObservableCollection<string> _validateSuitabilityQueryLayerItems = null;
        /// <summary>
        /// Layer infos that OnLayerChanged searches by layer name to find connections, join state
        /// and value field. Like the name list, it stays null until RefreshQueryButtons has
        /// parameters to build it from.
        /// </summary>
        private ObservableCollection<EvaluateSuitabilityParameters.LayerItemInfo> _validateSuitabilityQueryLayers = null;
        /// <summary>
        /// Set by ApplyQueryClause to the layer it adds or refreshes, and removed from the map and
        /// reset to null by ClearQueryClause.
        /// </summary>
        private Layer _validateSuitabilityStatisticQueryLayer = null;
        /// <summary>
        /// ApplyQueryClause names the output layer from the same resource string directly, so
        /// changing this property does not rename the layer it creates.
        /// </summary>
        private string _validateSuitabilityStatisticQueryLayerName = SaModelsResources.ValidateSuitabilityStatisticQLName;
        /// <summary>
        /// Dataset connection read back from the statistic layer after each successful apply, and
        /// set to an empty string when the layer is cleared.
        /// </summary>
        private string _validateSuitabilityStatisticQueryLayerXML = null;

        public override string Tag
        {
            get
            {
                // Keep in sync with EvaluateSuitabilityTabView.xaml!
                return "VSQ";
            }
        }

        public override string Title
        { // Make sure to keep in sync with UI (required for screen reader support)!
            get
            {
                return SaModelsResources.EvaluateQueryTab;
            }
        }

        /// <summary>
        /// The setter raises a change notification, but the methods below usually assign the
        /// backing field directly and then raise the notification by name.
        /// </summary>
        public ObservableCollection<ValidateSuitabilityQueryClause> ValidateSuitabilityQueryRows
        {
            get
            {
                return this._validateSuitabilityQueryRows;
            }
            set
            {
                SetProperty(ref this._validateSuitabilityQueryRows, value, () => this.ValidateSuitabilityQueryRows);
            }
        }

        public bool ValidateSuitabilityShowAddPrompt
        {
            get
            {
                return this._validateSuitabilityShowAddPrompt;
            }
            set
            {
                SetProperty(ref this._validateSuitabilityShowAddPrompt, value, () => this.ValidateSuitabilityShowAddPrompt);
            }
        }

        public bool ValidateSuitabilityAddClauseEnabled
        {
            get
            {
                return this._validateSuitabilityAddClauseEnabled;
            }
            set
            {
                SetProperty(ref this._validateSuitabilityAddClauseEnabled, value, () => this.ValidateSuitabilityAddClauseEnabled);
            }
        }

        public CIMColor ValidateSuitabilitySelectionColor
        {
            get
            {
                return this._validateSuitabilitySelectionColor;
            }
            set
            {
                SetProperty(ref this._validateSuitabilitySelectionColor, value, () => this.ValidateSuitabilitySelectionColor);
            }
        }

        public bool ValidateSuitabilityApplyEnabled
        {
            get
            {
                return this._validateSuitabilityApplyEnabled;
            }
            set
            {
                SetProperty(ref this._validateSuitabilityApplyEnabled, value, () => this.ValidateSuitabilityApplyEnabled);
            }
        }

        public bool ValidateSuitabilityClearEnabled
        {
            get
            {
                return this._validateSuitabilityClearEnabled;
            }
            set
            {
                SetProperty(ref this._validateSuitabilityClearEnabled, value, () => this.ValidateSuitabilityClearEnabled);
            }
        }

        public ObservableCollection<string> ValidateSuitabilityQueryLayerItems
        {
            get
            {
                return this._validateSuitabilityQueryLayerItems;
            }
            set
            {
                SetProperty(ref this._validateSuitabilityQueryLayerItems, value, () => this.ValidateSuitabilityQueryLayerItems);
            }
        }

        public ObservableCollection<EvaluateSuitabilityParameters.LayerItemInfo> ValidateSuitabilityQueryLayers
        {
            get
            {
                return this._validateSuitabilityQueryLayers;
            }
            set
            {
                SetProperty(ref this._validateSuitabilityQueryLayers, value, () => this.ValidateSuitabilityQueryLayers);
            }
        }

        public Layer ValidateSuitabilityStatisticQueryLayer
        {
            get
            {
                return this._validateSuitabilityStatisticQueryLayer;
            }
            set
            {
                SetProperty(ref this._validateSuitabilityStatisticQueryLayer, value, () => this.ValidateSuitabilityStatisticQueryLayer);
            }
        }

        public string ValidateSuitabilityStatisticQueryLayerName
        {
            get
            {
                return this._validateSuitabilityStatisticQueryLayerName;
            }
            set
            {
                SetProperty(ref this._validateSuitabilityStatisticQueryLayerName, value, () => this.ValidateSuitabilityStatisticQueryLayerName);
            }
        }

        public string ValidateSuitabilityStatisticQueryLayerXML
        {
            get
            {
                return this._validateSuitabilityStatisticQueryLayerXML;
            }
            set
            {
                SetProperty(ref this._validateSuitabilityStatisticQueryLayerXML, value, () => this.ValidateSuitabilityStatisticQueryLayerXML);
            }
        }

        /// <summary>
        /// Derives the prompt and button states from the row count. For example, with zero rows the
        /// add prompt shows and Apply and Clear are disabled, and with two rows the reverse holds.
        /// Adding a clause stays enabled. The state is written to the backing fields and then
        /// announced one property at a time.
        /// </summary>
        internal void RefreshQueryButtons()
        {
            // Add prompt only if no clauses
            this._validateSuitabilityShowAddPrompt = (_validateSuitabilityQueryRows.Count() == 0);
            NotifyPropertyChanged("ValidateSuitabilityShowAddPrompt");

            // Can always add clause
            this._validateSuitabilityAddClauseEnabled = true;
            NotifyPropertyChanged("ValidateSuitabilityAddClauseEnabled");

            // Apply only if have clauses
            this._validateSuitabilityApplyEnabled = (_validateSuitabilityQueryRows.Count() > 0);
            NotifyPropertyChanged("ValidateSuitabilityApplyEnabled");

            // Clear only if have clauses
            this._validateSuitabilityClearEnabled = (_validateSuitabilityQueryRows.Count() > 0);
            NotifyPropertyChanged("ValidateSuitabilityClearEnabled");

            // Looks up the dock pane, the evaluate panel and the shared evaluate parameters. Any
            // of them may be null, in which case the matching list below is not built on this
            // call.
            SAModelsUtil sauti = new SAModelsUtil();
            SuitabilityDockPaneViewModel pane = sauti.GetSuitabilityPaneVM();
            EvaluatePanelViewModel panelVM = sauti.GetSuitabilityEvaluatePaneVM();
            EvaluateSuitabilityParameters Parms = sauti.GetPanelParameters("EvaluateSuitability") as EvaluateSuitabilityParameters;

            // Use evaluate query layers but also add the left validate layer
            if ((_validateSuitabilityQueryLayerItems == null) &&
                (Parms != null) && (pane != null))
            {
                // Built only while the field is still null, so the list is created once from the
                // parameters available then and later calls keep that instance. The left validate
                // layer name is always appended after the parameter's query layers.
                _validateSuitabilityQueryLayerItems = new ObservableCollection<string>(Parms.EvaluateQueryLayers);
                _validateSuitabilityQueryLayerItems.Add(pane.EvaluateLayerNames.ValidateLeftMapLayerName);
            }

            // Raised on every call, even when the list already existed and nothing changed.
            NotifyPropertyChanged("ValidateSuitabilityQueryLayerItems");

            // Same thing, but only from the left
            if ((_validateSuitabilityQueryLayers == null) &&
                (panelVM != null) && (Parms != null))
            {
                // No change notification is raised for this list. The appended left validate entry
                // has a fixed single field "Value" of type 1, an empty table connection and no
                // join.
                _validateSuitabilityQueryLayers = new ObservableCollection<EvaluateSuitabilityParameters.LayerItemInfo>(Parms.EvaluateLayers);

                // Add the left validate layer too
                _validateSuitabilityQueryLayers.Add(new EvaluateSuitabilityParameters.LayerItemInfo
                {
                    LayerItem = panelVM.EvaluateValidate.LeftView.LayerView,
                    LayerConnect = panelVM.EvaluateValidate.LeftView.LayerXML,
                    FieldNames = new string[] { "Value" },
                    FieldTypes = new int[] { 1 },
                    TableConnect = string.Empty,
                    ValueField = "Value",
                    IsInteger = false,
                    HasJoin = false
                });
            }
        }

        /// <summary>
        /// Called when the query tab is shown, so the layer lists exist before the user adds a
        /// clause.
        /// </summary>
        internal void ShowValidateSuitabilityQuery()
        {
            RefreshQueryButtons();
        }

        /// <summary>
        /// Appends one new clause row set to the first layer in the layer list, with its fields,
        /// field types and distinct values preloaded. It indexes the layer name list directly, so
        /// RefreshQueryButtons must have built that list first. It returns without adding anything
        /// when the evaluate panel, its validate view or the parameters are missing.
        /// </summary>
        internal void AddQueryClause()
        {
            SAModelsUtil sauti = new SAModelsUtil();
            EvaluatePanelViewModel panelVM = sauti.GetSuitabilityEvaluatePaneVM();
            EvaluateSuitabilityParameters Parms = sauti.GetPanelParameters("EvaluateSuitability") as EvaluateSuitabilityParameters;

            if ((panelVM == null) || (Parms == null))
                return;

            if (panelVM.EvaluateValidate == null)
                return;

            // The new row always starts on the first layer item, and its defaults below apply
            // whenever that layer has no entry in the evaluate layers.
            int lyrIndex = 0;
            bool hasJoin = false;
            bool isInt = false;
            string valField = "VALUE";
            string qLayer = string.Empty;
            string lyrCon = string.Empty;
            string tabCon = string.Empty;
            string qValue = string.Empty;
            ObservableCollection<string> qFields = new ObservableCollection<string>();
            ObservableCollection<int> qFieldTypes = new ObservableCollection<int>();
            ObservableCollection<string> qItems = new ObservableCollection<string>();

            // This searches the parameter layers, not the list that includes the left validate
            // layer. When the parameters have no query layers, the first item is the left validate
            // name, nothing matches, and the row gets the defaults.
            EvaluateSuitabilityParameters.LayerItemInfo lyr =
                Parms.EvaluateLayers.FirstOrDefault(x => x.LayerItem.Name == _validateSuitabilityQueryLayerItems[lyrIndex]);

            if (lyr != null)
            {
                hasJoin = lyr.HasJoin;
                isInt = lyr.IsInteger;
                valField = lyr.ValueField;
                lyrCon = lyr.LayerConnect;
                tabCon = lyr.TableConnect;
                qLayer = _validateSuitabilityQueryLayerItems[lyrIndex];
                // The service returns parallel arrays, so fTypes[c] is the type of fields[c]. The
                // loop relies on the two arrays being the same length.
                GeoprocessingModule.SAService.GetRasterFields(lyrCon, lyr.HasJoin, true, out string[] fields, out int[] fTypes);

                if (fields != null)
                {
                    for (int c = 0; c < fields.Count(); c++)
                    {
                        qFields.Add(fields[c]);
                        qFieldTypes.Add(fTypes[c]);
                    }
                }

                // Values are read for the first field only, when one was found.
                int[] values = (qFields.Count() > 0) ? GeoprocessingModule.SAService.GetRasterFieldValues(lyrCon, lyr.HasJoin, qFields[0]) : null;

                // Values come back as integers and are stored as strings for the value list. The
                // first one becomes the preselected value.
                if ((values != null) && (values.Length > 0))
                {
                    foreach (int val in values)
                    {
                        qItems.Add(Convert.ToString(val));
                    }

                    qValue = qItems[0];
                }
            }

            // Ensures EQFieldText below can always read qFields[0]. Without fields, the row offers
            // a single "VALUE" field of type 1.
            if (qFields.Count() == 0)
            {
                qFields.Add("VALUE");
                qFieldTypes.Add(1);
            }

            // Only rows after the first show a conjunction selector. The first row shows the
            // filler in its place, the same rule RemoveQueryClause restores.
            int clauseCount = _validateSuitabilityQueryRows.Count();
            bool showConj = (clauseCount > 0);
            // The remove ID is built from the count, for example CIQ3 for the third row. If that
            // ID is still in use after a removal, the next free number is taken instead.
            int rowNum = clauseCount + 1;
            while (_validateSuitabilityQueryRows.Any(x => x.EQRemoveID == "CIQ" + Convert.ToString(rowNum)))
                rowNum++;
            string rowId = "CIQ" + Convert.ToString(rowNum);

            // Operator index 0 is paired with symbol 0, so the index and the symbol start in
            // agreement. Column positions, special characters and the item lists are copied from
            // the shared parameters.
            _validateSuitabilityQueryRows.Add(new ValidateSuitabilityQueryClause
            {
                LayerName = qLayer,
                LayerConnect = lyrCon,
                TableConnect = tabCon,
                IsInteger = isInt,
                HasJoin = hasJoin,
                EQRemoveID = rowId,
                EQRemoveEnabled = true,
                EQShowConjunction = showConj,
                EQShowFiller = !showConj,
                EQOperatorCol = Parms.EvaluateQueryOperatorCol,
                EQRemoveCol = Parms.EvaluateQueryRemoveCol,
                EQSpecialCharCol = Parms.EvaluateQuerySpecialCharCol,
                EQValueCol = Parms.EvaluateQueryValueCol,
                EQShowSpecialChar = Parms.EvaluateQueryShowSpecialChar,
                EQSpecialChar = Parms.EvaluateQuerySpecialChar,
                EQConjItems = Parms.EvaluateQueryConjunctions,
                EQLayerItems = _validateSuitabilityQueryLayerItems,
                EQSelectedLayer = qLayer,
                EQOperatorItems = Parms.EvaluateQueryOperators,
                EQOperatorSymbol = Parms.EvaluateQueryOperatorSymbols[0],
                EQValueItems = qItems,
                EQSelectedValue = qValue,
                EQValueField = valField,
                EQFieldItems = qFields,
                EQFieldTypes = qFieldTypes,
                EQFieldText = qFields[0],
                EQLayerIndex = lyrIndex,
                EQConjIndex = 0,
                EQFieldIndex = 0,
                EQOperatorIndex = 0
            });

            // RefreshQueryButtons runs after the add so that the add prompt hides and Apply and
            // Clear become enabled once the first row exists.
            NotifyPropertyChanged("ValidateSuitabilityQueryRows");
            RefreshQueryButtons();
        }

        /// <summary>
        /// Repoints one clause at another layer and resets it to that layer's first field and first
        /// value. It does nothing when the name is empty, the clause is null, the layer info list
        /// has not been built, or no layer info has that name.
        /// </summary>
        internal void OnLayerChanged(string layerName, int layerIndex, ValidateSuitabilityQueryClause queryClause)
        {
            if (string.IsNullOrEmpty(layerName) || queryClause == null || _validateSuitabilityQueryLayers == null)
                return;

            SAModelsUtil sauti = new SAModelsUtil();
            EvaluateSuitabilityParameters.LayerItemInfo lyr = _validateSuitabilityQueryLayers.FirstOrDefault(x => x.LayerItem.Name == layerName);

            if (lyr != null)
            {
                // The copy holds the same clause objects, so the changes below also alter the row
                // already in the old collection. The clause class raises no change events of its
                // own.
                ObservableCollection<ValidateSuitabilityQueryClause> updClause = new ObservableCollection<ValidateSuitabilityQueryClause>(_validateSuitabilityQueryRows);

                // Use the unique query rows, instead
                ValidateSuitabilityQueryClause updRow = updClause.FirstOrDefault(x => x == queryClause);

                // The FirstOrDefault test matches by reference, since the clause class defines no
                // equality. It finds nothing only if the clause is no longer in the rows.
                if (updRow != null)
                {
                    updRow.LayerConnect = lyr.LayerConnect;
                    updRow.TableConnect = lyr.TableConnect;
                    updRow.LayerName = layerName;
                    updRow.EQSelectedLayer = layerName;
                    updRow.EQLayerIndex = layerIndex;
                    updRow.HasJoin = lyr.HasJoin;
                    updRow.IsInteger = lyr.IsInteger;
                    updRow.EQValueField = lyr.ValueField;
                    updRow.EQFieldIndex = 0;
                    // Holds the field whose values are loaded below: the layer's first field, or
                    // "Value" when the service reports none.
                    string xxx = string.Empty;

                    GeoprocessingModule.SAService.GetRasterFields(lyr.LayerConnect, lyr.HasJoin, true, out string[] fields, out int[] fTypes);

                    if (fields != null && fields.Length > 0)
                    {
                        updRow.EQFieldItems = new ObservableCollection<string>(fields);
                        updRow.EQFieldTypes = new ObservableCollection<int>(fTypes);
                        updRow.EQFieldText = fields[0];
                        xxx = fields[0];
                    }
                    else
                    {
                        // Same fallback as in AddQueryClause: a single "Value" field of type 1, so
                        // the field list is never empty.
                        xxx = "Value";
                        updRow.EQFieldText = xxx;
                        updRow.EQFieldItems = new ObservableCollection<string>() { xxx };
                        updRow.EQFieldTypes = new ObservableCollection<int>() { 1 };
                    }

                    // The old value belongs to the previous layer, so it is cleared first and
                    // replaced by the first value of the new field when there is one.
                    updRow.EQSelectedValue = string.Empty;
                    updRow.EQValueItems = sauti.GetRasterFieldValuesFromTable(
                        lyr.LayerConnect, lyr.TableConnect, lyr.HasJoin, xxx, lyr.IsInteger);

                    if (updRow.EQValueItems.Count() > 0)
                    {
                        updRow.EQSelectedValue = updRow.EQValueItems[0];
                    }

                    // Swapping in a new collection instance and announcing it makes bound views
                    // re-read every row, which picks up the in-place edits above.
                    _validateSuitabilityQueryRows = updClause;
                    NotifyPropertyChanged("ValidateSuitabilityQueryRows");
                }
            }
        }

        /// <summary>
        /// Switches a clause to another field, then reloads its distinct values and selects the
        /// first one. It uses the same copy-and-swap refresh as OnLayerChanged and ignores an empty
        /// field name or a null clause.
        /// </summary>
        internal void OnFieldChanged(string fieldName, int fieldIndex, ValidateSuitabilityQueryClause queryClause)
        {
            if (string.IsNullOrEmpty(fieldName) || queryClause == null)
                return;

            SAModelsUtil sauti = new SAModelsUtil();
            ObservableCollection<ValidateSuitabilityQueryClause> updClause = new ObservableCollection<ValidateSuitabilityQueryClause>(_validateSuitabilityQueryRows);

            // Use the unique query rows, instead
            ValidateSuitabilityQueryClause updRow = updClause.FirstOrDefault(x => x == queryClause);

            if (updRow != null)
            {
                updRow.EQFieldIndex = fieldIndex;
                updRow.EQFieldText = fieldName;
                updRow.EQSelectedValue = string.Empty;

                // queryClause and updRow are the same object, so reading the connection from
                // either gives the same result.
                updRow.EQValueItems = sauti.GetRasterFieldValuesFromTable(
                    queryClause.LayerConnect, queryClause.TableConnect, queryClause.HasJoin, fieldName, queryClause.IsInteger);

                if (updRow.EQValueItems.Count() > 0)
                {
                    updRow.EQSelectedValue = updRow.EQValueItems[0];
                }

                _validateSuitabilityQueryRows = updClause;
                NotifyPropertyChanged("ValidateSuitabilityQueryRows");
            }
        }

        /// <summary>
        /// Builds the where clauses from the rows, asks the suitability service to evaluate them,
        /// and adds or refreshes the result layer in the evaluate group on the left map. It returns
        /// false when there are no rows, when the pane, map view, map or container is missing, or
        /// when the service returns nothing usable. Any exception also yields false, and the using
        /// block still disposes the dialog. It returns true once an output connection was produced
        /// and no step threw.
        /// </summary>
        internal async Task<bool> ApplyQueryClause()
        {
            if (_validateSuitabilityQueryRows.Count() == 0)
            {
                return false;
            }

            SAModelsUtil sauti = new SAModelsUtil();
            SuitabilityDockPaneViewModel pane = FrameworkApplication.DockPaneManager.Find(
                "esri_geoprocessing_suitabilityDockPane") as SuitabilityDockPaneViewModel;

            if (pane == null)
                return false;

            if (pane.EvaluateLeftMapView == null)
                return false;

            if (pane.EvaluateLeftMapView.ViewMap == null)
                return false;

            GroupLayer lpl = sauti.GetEvaluateContainer(14);

            if (lpl == null)
                return false;

            // Show the progress dialog
            using (ProgressDialog progDlg = new ProgressDialog(SaModelsResources.ProgressEvaluateUpdateMsg,
                SaModelsResources.ProgressCancelMsg, false))
            {
                // Only the status text of the progress source is set. The dialog is created
                // without a cancel button.
                CancelableProgressorSource cps = new CancelableProgressorSource(progDlg);
                cps.Status = SaModelsResources.ProgressUpdateQueryMsg;
                progDlg.Show();
                try
                {
                    // Each of these lists except the conjunctions receives exactly one entry per
                    // row, in row order. The service therefore receives arrays aligned by clause
                    // position.
                    List<string> tyex = new List<string>();
                    List<string> conj = new List<string>();
                    List<string> oper = new List<string>();
                    List<string> scal = new List<string>();
                    List<string> clas = new List<string>();
                    List<string> qFields = new List<string>();
                    List<string> valFields = new List<string>();
                    List<string> lConnect = new List<string>();
                    List<string> tConnect = new List<string>();
                    List<bool> hasJoin = new List<bool>();
                    // EQConjIndex selects from this array, so index 0 gives "And" and index 1
                    // gives "Or".
                    string[] cons = new string[] { "And", "Or" };

                    foreach (ValidateSuitabilityQueryClause qRow in _validateSuitabilityQueryRows)
                    {
                        hasJoin.Add(qRow.HasJoin);
                        valFields.Add(qRow.EQValueField);
                        lConnect.Add(qRow.LayerConnect);
                        tConnect.Add(qRow.TableConnect);
                        // The field name comes from the field index, not from EQFieldText. An
                        // index outside the list throws, and the catch below turns that into
                        // false.
                        string field = qRow.EQFieldItems[qRow.EQFieldIndex];
                        qFields.Add(field);

                        // Null is unsupported because it's not a proper function for Where clause (must use Is Null)
                        // And change the value from wherever "is null" is set
                        string scalVal = string.Empty;
                        string classVal = string.Empty;
                        // Because this pattern looks for "in" anywhere in the symbol and ignores
                        // case, it also succeeds for "not in".
                        Match match1 = Regex.Match(qRow.EQOperatorSymbol, "in", RegexOptions.IgnoreCase);
                        Match match3 = Regex.Match(qRow.EQOperatorSymbol, "not in", RegexOptions.IgnoreCase);
                        Match match4 = Regex.Match(qRow.EQOperatorSymbol, "is null", RegexOptions.IgnoreCase);
                        Match match5 = Regex.Match(qRow.EQOperatorSymbol, "is not null", RegexOptions.IgnoreCase);
                        bool isStr = false;

                        // A field of type code 4 is treated as a string field. When the type list
                        // is missing or too short, the value is handled as numeric.
                        if ((qRow.EQFieldTypes != null) && (qRow.EQFieldTypes.Count() > qRow.EQFieldIndex))
                        {
                            isStr = (qRow.EQFieldTypes[qRow.EQFieldIndex] == 4);
                        }

                        if (isStr)
                        {
                            // String values are quoted and embedded quotes doubled. For example,
                            // O'Brien becomes 'O''Brien', and a null value becomes ''.
                            scalVal = "'" + (qRow.EQSelectedValue ?? string.Empty).Replace("'", "''") + "'";
                        }
                        else if ((qRow.EQOperatorIndex == 6) || (qRow.EQOperatorIndex == 7))
                        {
                            // For operator indices 6 and 7, the selected value is passed through
                            // as typed, with no numeric check.
                            scalVal = qRow.EQSelectedValue;
                        }
                        else
                        {
                            // Values that do not parse as numbers become "0". Parsed values are
                            // rewritten in the invariant culture. For example, under a culture
                            // that uses a period as the decimal separator, "12.50" becomes "12.5".
                            scalVal = double.TryParse(qRow.EQSelectedValue, out _) ? qRow.EQSelectedValue : "0";
                            if ((qRow.EQFieldTypes != null) && (qRow.EQFieldTypes.Count() > qRow.EQFieldIndex) &&
                                (qRow.EQFieldTypes[qRow.EQFieldIndex] != 4) && !string.IsNullOrEmpty(scalVal)) // "VALUE VARCHAR" or no fields read
                            {
                                scalVal = Convert.ToDouble(scalVal).ToString(CultureInfo.InvariantCulture);
                            }
                        }

                        // And change the value from wherever "In" is set (prevents double () wrap)
                        // Empty values should have been blocked from being typed into numeric fields by the UI
                        if (match1.Success || match3.Success)
                        {
                            // Set operators wrap the value in parentheses. For example, field
                            // VALUE with symbol "IN" and value 5 gives "VALUE IN(5)", while ">"
                            // with 5 gives "VALUE > 5".
                            classVal = field + " " + qRow.EQOperatorSymbol + "(" + scalVal + ")";
                        }
                        else if (match4.Success || match5.Success)
                        {
                            classVal = field + " " + qRow.EQOperatorSymbol;
                        }
                        else
                        {
                            classVal = field + " " + qRow.EQOperatorSymbol + " " + scalVal;
                        }

                        clas.Add(classVal);
                        oper.Add(qRow.EQOperatorSymbol);
                        scal.Add(scalVal);

                        // Only rows that show a conjunction add one. With three rows of which the
                        // first hides it, three clauses go out with two conjunctions.
                        if (qRow.EQShowConjunction)
                        {
                            conj.Add(cons[qRow.EQConjIndex]);
                        }
                    }

                    if (clas.Count() == 0)
                    {
                        return false;
                    }

                    // The request is passed to the service as a property set with one array per
                    // key.
                    INativePropertySet qo = SAService.CreateNativePropertySet();

                    if (qo == null)
                    {
                        return false;
                    }

                    qo.AddKeyValue("QueryDataConnects", lConnect.ToArray());
                    qo.AddKeyValue("QueryTableConnects", tConnect.ToArray());
                    qo.AddKeyValue("HasJoins", hasJoin.ToArray());
                    qo.AddKeyValue("QueryValueFields", valFields.ToArray());
                    qo.AddKeyValue("QueryFields", qFields.ToArray());
                    qo.AddKeyValue("QueryClauses", clas.ToArray());
                    qo.AddKeyValue("QueryOperators", oper.ToArray());
                    qo.AddKeyValue("QueryScalars", scal.ToArray());
                    qo.AddKeyValue("QueryConjunctions", conj.ToArray());
                    qo.AddKeyValue("QuerySelectionColor", XmlUtil.SerializeCartoXObject(_validateSuitabilitySelectionColor));
                    // The reply must carry the output dataset connection and a colorizer as XML.
                    // An empty connection counts as failure.
                    INativePropertySet oq = SAService.GetSuitabilityQuery(qo);

                    if (oq == null)
                    {
                        return false;
                    }

                    string outConnXML = (string)oq.GetValue("OutputConnectXML");
                    string outColorXML = (string)oq.GetValue("ColorizerXML");

                    if (string.IsNullOrEmpty(outConnXML))
                    {
                        return false;
                    }

                    CIMRasterColorizer colorizer = XmlUtil.DeserializeXMLEx<CIMRasterColorizer>(outColorXML, false);
                    string layerName = SaModelsResources.ValidateSuitabilityStatisticQLName;

                    // Make sure the containing group layer exists, if not, add it
                    var layers = sauti.GetLayersFromEvaluateGroup(pane.EvaluateLeftMapView.ViewMap,
                        SaModelsResources.EvaluateValidate);
                    // True unless the validate group on the left map already has a layer with this
                    // name, in which case that layer is refreshed instead of adding a second one.
                    bool isNew = ((layers != null) && (layers.FirstOrDefault(x => x.Name == layerName) != null) ? false : true);

                    // Should have already created these, so it's an exception if the container's not there
                    GroupLayer container = sauti.GetEvaluateContainer(14);

                    if (container != null)
                    {
                        _validateSuitabilityStatisticQueryLayer = await sauti.AddOrRefreshModelLayer(isNew,
                            layerName, outConnXML, container, colorizer, false, true);
                        this.NotifyPropertyChanged("ValidateSuitabilityStatisticQueryLayer");

                        if (_validateSuitabilityStatisticQueryLayer != null)
                        {
                            // The connection is read back from the layer that was actually added,
                            // so this property reflects what the map shows.
                            this._validateSuitabilityStatisticQueryLayerXML = await sauti.GetDatasetConnectionFromLayerOrDatasetAsync(
                                _validateSuitabilityStatisticQueryLayer, "");
                            this.NotifyPropertyChanged("ValidateSuitabilityStatisticQueryLayerXML");
                        }
                    }
                }
                catch
                {
                    return false;
                }

                // Hide the progress dialog
                progDlg.Hide();
            }

            return true;
        }

        /// <summary>
        /// Removes the row with the given remove ID, then makes whichever row is now first hide its
        /// conjunction and show the filler. An unknown ID removes nothing but still refreshes the
        /// rows and buttons.
        /// </summary>
        internal void RemoveQueryClause(string id)
        {
            ValidateSuitabilityQueryClause remClause = _validateSuitabilityQueryRows.FirstOrDefault(x => x.EQRemoveID == id);

            if (remClause != null)
            {
                _validateSuitabilityQueryRows.Remove(remClause);
            }

            // First row shouldn't be a conjunction
            if (_validateSuitabilityQueryRows.Count() > 0)
            {
                // Set on every call, because removing the first row promotes a row that was
                // showing a conjunction.
                _validateSuitabilityQueryRows[0].EQShowConjunction = false;
                _validateSuitabilityQueryRows[0].EQShowFiller = true;
            }

            NotifyPropertyChanged("ValidateSuitabilityQueryRows");
            RefreshQueryButtons();
        }

        /// <summary>
        /// Empties all rows and removes the statistic layer from the left map, then refreshes the
        /// buttons. Because it is async void, callers cannot await it or observe its exceptions.
        /// Nothing is cleared when the dock pane cannot be found.
        /// </summary>
        internal async void ClearQueryClause()
        {
            SAModelsUtil sauti = new SAModelsUtil();
            SuitabilityDockPaneViewModel pane = FrameworkApplication.DockPaneManager.Find(
                "esri_geoprocessing_suitabilityDockPane") as SuitabilityDockPaneViewModel;

            if (pane == null)
                return;

            // ObservableCollection.Clear raises its own collection change, so no extra
            // notification is raised for the rows.
            _validateSuitabilityQueryRows.Clear();

            // Delete there, too
            if ((_validateSuitabilityStatisticQueryLayer != null) &&
                (pane.EvaluateLeftMapView != null) &&
                (pane.EvaluateLeftMapView.ViewMap != null))
            {
                // The layer is removed inside QueuedTask.Run, because ArcGIS Pro map edits must
                // run on its main worker thread. The stored layer and its XML are reset only after
                // that completes.
                await QueuedTask.Run(() =>
                {
                    pane.EvaluateLeftMapView.ViewMap.RemoveLayer(_validateSuitabilityStatisticQueryLayer);
                },
                TaskCreationOptions.None);

                _validateSuitabilityStatisticQueryLayer = null;
                this.NotifyPropertyChanged("ValidateSuitabilityStatisticQueryLayer");
                this._validateSuitabilityStatisticQueryLayerXML = string.Empty;
                this.NotifyPropertyChanged("ValidateSuitabilityStatisticQueryLayerXML");
            }

            RefreshQueryButtons();
        }

        /// <summary>
        /// Propagates a layer that was replaced or renamed: the matching layer info gets the new
        /// layer and connection, clauses on that layer get the new connection, and references to
        /// the old name become the new name. Layer info and clauses are matched by the new layer's
        /// name, not by oldName.
        /// </summary>
        internal void UpdateQueryItems(Layer updLayer, string updConnect, string oldName, string newName)
        {
            if (updLayer == null)
                return;

            EvaluateSuitabilityParameters.LayerItemInfo lyrInfo = null;

            if (_validateSuitabilityQueryLayers != null)
            {
                // Entries with no layer object are skipped, so the name comparison cannot
                // dereference null.
                lyrInfo = _validateSuitabilityQueryLayers.FirstOrDefault(x => ((x.LayerItem != null) && (x.LayerItem.Name == updLayer.Name)));
            }

            if (lyrInfo != null)
            {
                lyrInfo.LayerItem = updLayer;
                lyrInfo.LayerConnect = updConnect;
            }

            ValidateSuitabilityQueryClause qClause = null;

            if (_validateSuitabilityQueryRows != null)
            {
                // Every clause on this layer gets the new connection.
                qClause = _validateSuitabilityQueryRows.FirstOrDefault(x => x.LayerName == updLayer.Name);

                if (qClause != null)
                {
                    qClause.LayerConnect = updConnect;
                }

                foreach (ValidateSuitabilityQueryClause iQclause in _validateSuitabilityQueryRows)
                {
                    if (iQclause.LayerName == updLayer.Name)
                    {
                        iQclause.LayerConnect = updConnect;
                    }

                    // Clauses with no selected layer also receive the new name. The clause's
                    // LayerName itself is left unchanged here.
                    if (string.IsNullOrEmpty(iQclause.EQSelectedLayer) || (iQclause.EQSelectedLayer == oldName))
                    {
                        iQclause.EQSelectedLayer = newName;
                    }
                }
            }

            if (_validateSuitabilityQueryLayerItems != null)
            {
                // Renamed in place in the shared list, so every clause that uses it as
                // EQLayerItems sees the new name. If oldName is absent, the list is left as it is.
                int index = _validateSuitabilityQueryLayerItems.IndexOf(oldName);

                if (index >= 0)
                {
                    _validateSuitabilityQueryLayerItems[index] = newName;
                }
            }
        }

        /// <summary>
        /// One query row as bound to the UI. It holds plain properties with no change events, which
        /// is why the view model swaps or re-announces the whole row collection after editing rows.
        /// The list properties hold the choices for each drop-down, and the index and text
        /// properties hold the current choice. The Col properties are column positions copied from
        /// the shared parameters.
        /// </summary>
        public class ValidateSuitabilityQueryClause
        {
            public bool EQShowFiller { get; set; }
            public ObservableCollection<string> EQConjItems { get; set; }

            public int EQConjIndex { get; set; }
            public bool EQShowConjunction { get; set; }
            public ObservableCollection<string> EQLayerItems { get; set; }
            public string EQSelectedLayer { get; set; }
            public int EQLayerIndex { get; set; }
            public ObservableCollection<string> EQFieldItems { get; set; }
            public ObservableCollection<int> EQFieldTypes { get; set; }
            public int EQFieldIndex { get; set; }
            public string EQFieldText { get; set; }
            public int EQSpecialCharCol { get; set; }
            public string EQSpecialChar { get; set; }
            public bool EQShowSpecialChar { get; set; }
            public int EQOperatorCol { get; set; }
            public string EQOperatorSymbol { get; set; }
            public ObservableCollection<string> EQOperatorItems { get; set; }
            public int EQOperatorIndex { get; set; }
            public int EQValueCol { get; set; }
            public ObservableCollection<string> EQValueItems { get; set; }
            public string EQSelectedValue { get; set; }
            public string EQValueField { get; set; }
            public int EQRemoveCol { get; set; }
            public string EQRemoveID { get; set; }
            public bool EQRemoveEnabled { get; set; }
            public string LayerConnect { get; set; }
            public string TableConnect { get; set; }
            public string LayerName { get; set; }
            public bool IsInteger { get; set; }
            public bool HasJoin { get; set; }
        }
    }
}
