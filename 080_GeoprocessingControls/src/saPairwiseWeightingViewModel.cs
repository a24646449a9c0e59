using System;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using System.Linq;
using System.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Data.DDL;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;
using Geoprocessing.Controls.Properties;

namespace Geoprocessing.Controls
{
    // Backing model for the Pairwise Weighting control (saPairwiseWeighting.cs).
    // Comparison tab  : n*(n-1)/2 slider-driven pairwise comparison rows.
    // Weights  tab    : n x n comparison matrix plus the priority weight per variable.
    // Save text       : GetPairwiseWeightingInfo / SetPairwiseWeightingInfo.
    // Consistency     : the consistency ratio is compared against 0.1 using a table of
    //                   random consistency indices; ConsistencyNote is published on
    //                   failure, and no ratio is computed for n=1 or n>9.
    public class saPairwiseWeightingViewModel : ViewModelBase
    {
        /// <summary>
        /// Number of slider positions, equal to ComparisonValues.Count (8 runs of 20 plus the
        /// closing 9). Valid indices are 0 to 160, and index 80 is the 1:1 position.
        /// </summary>
        internal const int SLIDER_MAX = 161;

        #region Notify Properties

        private System.Data.DataView _comparisonItemsView;
        public System.Data.DataView ComparisonItemsView
        {
            get { return _comparisonItemsView; }
            set { SetProperty(ref _comparisonItemsView, value, () => ComparisonItemsView); }
        }

        private ObservableCollection<ComparisonRow> _comparisonItems;
        public ObservableCollection<ComparisonRow> ComparisonItems
        {
            get { return _comparisonItems; }
            set { SetProperty(ref _comparisonItems, value, () => ComparisonItems); }
        }

        private ObservableCollection<ImportanceValueRow> _importanceItems;
        public ObservableCollection<ImportanceValueRow> ImportanceItems
        {
            get { return _importanceItems; }
            set { SetProperty(ref _importanceItems, value, () => ImportanceItems); }
        }

        private ObservableCollection<WeightTableItems> _weightTableRows;
        public ObservableCollection<WeightTableItems> WeightTableRows
        {
            get { return _weightTableRows; }
            set { SetProperty(ref _weightTableRows, value, () => WeightTableRows); }
        }

        private ObservableCollection<string> _importanceLabels;
        public ObservableCollection<string> ImportanceLabels
        {
            get { return _importanceLabels; }
            set { SetProperty(ref _importanceLabels, value, () => ImportanceLabels); }
        }

        private ObservableCollection<string> _importanceValues;
        public ObservableCollection<string> ImportanceValues
        {
            get { return _importanceValues; }
            set { SetProperty(ref _importanceValues, value, () => ImportanceValues); }
        }

        private ObservableCollection<string> _variableHdr;
        public ObservableCollection<string> VariableHdr
        {
            get { return _variableHdr; }
            set { SetProperty(ref _variableHdr, value, () => VariableHdr); }
        }

        private ObservableCollection<string> _variableHdrFull;
        public ObservableCollection<string> VariableHdrFull
        {
            get { return _variableHdrFull; }
            set { SetProperty(ref _variableHdrFull, value, () => VariableHdrFull); }
        }

        /// <summary>
        /// These two are plain auto-properties and raise no PropertyChanged, so a view must re-read
        /// them after RunConsistencyCheck.
        /// </summary>
        public string ConsistencyMessageText { get; set; }
        public System.Windows.Media.Brush ConsistencyMessageBrush { get; set; }

        private string _consistencyNote;
        public string ConsistencyNote
        {
            get { return _consistencyNote; }
            set { SetProperty(ref _consistencyNote, value, () => ConsistencyNote); }
        }

        private ObservableCollection<bool> _showVariableColumns;
        public ObservableCollection<bool> ShowVariableColumns
        {
            get { return _showVariableColumns; }
            set { SetProperty(ref _showVariableColumns, value, () => ShowVariableColumns); }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Index is the slider position and the value is the scale value: 0 gives 9, 60 gives 3, 80
        /// gives 1, 100 gives 3 and 160 gives 9. Positions 80-k and 80+k hold the same value.
        /// </summary>
        internal List<double> ComparisonValues { get; set; }
        public DataGrid WeightMatrixGrid { get; set; }
        /// <summary>
        /// These hold the caller's list objects, not copies, so changes the caller makes to them
        /// show up here.
        /// </summary>
        private List<string> _names { get; set; }
        private List<string> _values { get; set; }
        private List<string> _selections { get; set; }

        // Per variable-count truncation sizes used for the column headers.
        private Dictionary<int, int> _varWidths { get; set; }

        /// <summary>
        /// Entry [i, j] above 1 means variable i is favored over j. The lower triangle holds
        /// reciprocals only after ComputeWeightMatrix has run.
        /// </summary>
        private double[,] _weightMatrix { get; set; }      // n x n pairwise comparison matrix
        /// <summary>
        /// Each weight is a row average of column-normalized values, so the weights sum to 1.
        /// </summary>
        private double[] _weightPriorities { get; set; }    // priority vector w

        #endregion

        #region Methods

        // Used internally and, before the pane is opened, from the GP tool.
        public bool CreateColumns(List<string> cols)
        {
            bool isColumnCreated = true;
            return isColumnCreated;
        }

        public string PWInvoker { get; set; } = string.Empty;

        // Constructor
        public saPairwiseWeightingViewModel()
        {
            // Placeholder flags until names arrive. SetPairwiseTableHeadersAndToolTips overwrites
            // the entries in place by index.
            _showVariableColumns = new ObservableCollection<bool>
            {
                true,  // Variable 1
                true,  // Variable 2
                true,  // Variable 3
                false, // Variable 4
                false, // Variable 5
                false, // Variable 6
                false, // Variable 7
                false, // Variable 8
                false, // Variable 9
                false, // Variable 10
                true   // Weight value
            };

            NotifyPropertyChanged(() => ShowVariableColumns);
        }

        // Main entry point - called by saPairwiseWeighting.SetDataSourceForPairwiseControl().
        public void InitializePairwiseTables(List<string> names, List<string> values, List<string> selections, string pwText)
        {
            // Null names or values leave all existing state untouched.
            if (names == null || values == null)
            {
                return;
            }

            // A single blank entry means "no info"/empty - treat as if no comparison info was passed,
            // so the pane re-initializes to its minimum of one blank row per parameter value.
            if (Enumerable.Count(names) == 1 && string.IsNullOrEmpty(names[0]) ||
                Enumerable.Count(values) == 1 && string.IsNullOrEmpty(values[0]) ||
                selections != null && Enumerable.Count(selections) == 1 && string.IsNullOrEmpty(selections[0]))
            {
                pwText = string.Empty;
            }

            // Reset all lists to current state.
            _names = names;
            _values = values;
            _selections = selections;

            // Establish a minimum of one blank item when we don't have valid data.
            if (string.IsNullOrEmpty(pwText))
            {
                // With this single blank row, the later steps return early or build a 1x1 matrix,
                // and the weights are not computed. GetPairwiseWeightingInfo then returns an empty
                // string.
                _names = new List<string> { string.Empty };
                _values = new List<string> { string.Empty };
                _selections = new List<string> { string.Empty };
            }

            // Order matters. ComparisonValues must exist before SetPairwiseWeightingInfo can
            // derive slider positions. That call must create _comparisonItems before
            // SetPairwiseSliderItems merges into it. The weight table builds the name lookups that
            // the matrix and slider updates use.
            InitializeInternalLookups();
            InitializeImportanceLabels();
            SetPairwiseWeightingInfo(pwText);

            // Document the pairwise slider values in the pane. Then initialize and populate the table.
            SetPairwiseSliderItems();
            InitializePairwiseWeightTable();

            // Initialize the weight matrix and compute the weight table results.
            SetValueWeightMatrix();

            // Only compute the weights when the comparison comes from a real prior comparison.
            if (!string.IsNullOrEmpty(pwText))
                ComputeWeightMatrix();
        }

        #region Headers and Tips getting and application

        // Show the variable columns of the weight table according to the number of variables.
        public void SetPairwiseTableHeadersAndToolTips()
        {
            _showVariableColumns[0] = true;
            _showVariableColumns[1] = true;
            _showVariableColumns[2] = true;

            // Entry k (3 to 9) shows once there are at least k names. With 5 names, entries 0 to 5
            // and 10 are true and entries 6 to 9 are false.
            _showVariableColumns[3] = (_names.Count >= 3);
            _showVariableColumns[4] = (_names.Count >= 4);
            _showVariableColumns[5] = (_names.Count >= 5);
            _showVariableColumns[6] = (_names.Count >= 6);
            _showVariableColumns[7] = (_names.Count >= 7);
            _showVariableColumns[8] = (_names.Count >= 8);
            _showVariableColumns[9] = (_names.Count >= 9);

            _showVariableColumns[10] = true;

            NotifyPropertyChanged(() => ShowVariableColumns);
        }
        #endregion

        #region Slider Initializers

        // Append one value per slider position from start to end, stepping the value
        // up or down by 0.1 each position. Rounded to 1 decimal place.
        private void SetComparisonValueRange(int start, int end, double value, bool incrementValue)
        {
            // Rounding each value to one decimal removes the drift from repeatedly adding 0.1.
            // This is what lets exact lookups such as IndexOf(1) or IndexOf(3.0) succeed.
            for (int x = start; x < end; x++)
            {
                ComparisonValues.Add(Math.Round(value, 1));
                if (incrementValue)
                    value += 0.1;
                else
                    value -= 0.1;
            }
        }

        // Set up the importance labels and the hidden value row with blank placeholders.
        private void InitializeImportanceLabels()
        {

            _importanceLabels = new ObservableCollection<string> { " " };

            NotifyPropertyChanged(() => ImportanceLabels);

            _importanceValues = new ObservableCollection<string> { " " };

            NotifyPropertyChanged(() => ImportanceValues);
        }

        // Build the slider value list and the header width lookup.
        private void InitializeInternalLookups()
        {
            // Pairwise weighting table slider start/middle/end and reference numbers in value lists.
            ComparisonValues = new List<double>();
            // Each call covers 20 positions, for example 9.0, 8.9 ... 7.1 for positions 0 to 19.
            // The left half counts down to 1.1 and the right half counts up from 1.0.
            SetComparisonValueRange(0, 20, 9, false);
            SetComparisonValueRange(20, 40, 7, false);
            SetComparisonValueRange(40, 60, 5, false);
            SetComparisonValueRange(60, 80, 3, false);
            SetComparisonValueRange(80, 100, 1, true);
            SetComparisonValueRange(100, 120, 3, true);
            SetComparisonValueRange(120, 140, 5, true);
            SetComparisonValueRange(140, 160, 7, true);
            // The final entry brings the count to 161, so index 160 maps to 9.
            ComparisonValues.Add(9);

            // Sensible guess starting points for the variable name displays based on how many variables we have.
            _varWidths = new Dictionary<int, int>
            {
                { 2, 10 }, { 3, 10 }, { 4, 10 }, { 5, 9 },
                { 6, 8 }, { 7, 7 }, { 8, 6 }, { 9, 5 }
            };
        }

        // Build the comparison rows (one per variable pair) from the incoming names.
        private void SetPairwiseSliderItems()
        {
            // _comparisonItems is created by SetPairwiseWeightingInfo. Until then, no slider rows
            // can be built.
            if (Enumerable.Count(_names) < 1 ||
                _comparisonItems == null)
                return;

            if (Enumerable.Count(_names) == 1 && string.IsNullOrEmpty(_names[0]))
                return;

            // Create all of the potential pairwise slider rows.
            ObservableCollection<ComparisonRow> newCInfoItems = new ObservableCollection<ComparisonRow>();
            // Pairs are built with i < j in row order, so the left variable always has the lower
            // index. For n = 3 the order is (0,1), (0,2), (1,2). SetValueWeightMatrix depends on
            // this order.
            for (int i = 0; i < _names.Count; i++)
            {
                for (int j = i + 1; j < _names.Count; j++)
                {
                    ComparisonRow info = new ComparisonRow
                    {
                        LeftVariable = _names[i],
                        LeftVariableTip = _names[i],
                        RightVariable = _names[j],
                        RightVariableTip = _names[j]
                    };

                    newCInfoItems.Add(info);
                }
            }

            // If we have a prior comparison string to work from (pairwiseInfo), apply it to the new items.
            for (int x = 0; x < Enumerable.Count(newCInfoItems); x++)
            {
                bool rowMatched = false;
                for (int y = 0; y < Enumerable.Count(_comparisonItems); y++)
                {
                    // The match is by exact names in the same left/right orientation. If the names
                    // are reordered so a pair flips, that pair falls back to the 1:1 default.
                    if (newCInfoItems[x].LeftVariable == _comparisonItems[y].LeftVariable &&
                        newCInfoItems[x].RightVariable == _comparisonItems[y].RightVariable)
                    {
                        newCInfoItems[x].ComparisonValue = _comparisonItems[y].ComparisonValue;
                        newCInfoItems[x].PreviousComparison = _comparisonItems[y].ComparisonValue;
                        newCInfoItems[x].SelectionValue = _comparisonItems[y].SelectionValue;
                        newCInfoItems[x].PreviousSelection = _comparisonItems[y].SelectionValue;
                        rowMatched = true;
                        break;
                    }
                }

                // A new variable (not present in the loaded pairwiseInfo) gets the middle of the scale.
                if (!rowMatched)
                {
                    // "1.0" at position "80" is the 1:1 midpoint of ComparisonValues.
                    newCInfoItems[x].ComparisonValue = "1.0";
                    newCInfoItems[x].PreviousComparison = newCInfoItems[x].ComparisonValue;

                    newCInfoItems[x].SelectionValue = "80";
                    newCInfoItems[x].PreviousSelection = newCInfoItems[x].SelectionValue;
                }
            }

            // The new comparison items are ready to be returned to the user.
            _comparisonItems.Clear();
            // The existing collection instance is refilled rather than replaced, so anything
            // holding a reference to it sees the new rows.
            foreach (ComparisonRow item in newCInfoItems)
                _comparisonItems.Add(item);

            NotifyPropertyChanged(() => ComparisonItems);
        }

        // Take the right number of variables to create the pairwise weight table and hook up requisite controls.
        internal void InitializePairwiseWeightTable()
        {
            // If names and values are missing or mismatched, the previous headers and rows stay in
            // place.
            if (_names == null || _values == null)
                return;

            if (Enumerable.Count(_names) == 1 && string.IsNullOrEmpty(_names[0]) ||
                Enumerable.Count(_values) == 1 && string.IsNullOrEmpty(_values[0]))
                return;

            // Just be safe, names and values have to match up.
            if (Enumerable.Count(_names) != Enumerable.Count(_values))
                return;

            // Take the right number of variables to create the pairwise weight table.
            int variableWidth = 10;
            int findVariableWidth;
            if (_varWidths.TryGetValue(Enumerable.Count(_names), out findVariableWidth))
                variableWidth = findVariableWidth;

            _variableHdr = new ObservableCollection<string>();
            _variableHdrFull = new ObservableCollection<string>();
            _weightTableRows = new ObservableCollection<WeightTableItems>();

            int x = 0;
            foreach (string item in _names)
            {
                // Only names longer than 10 characters are cut, to the width for the current
                // variable count. With 7 variables, a 15-character name becomes its first 7
                // characters.
                int length = (item.Length > 10) ? variableWidth : item.Length;
                string itemRev = item.Substring(0, length);
                _variableHdr.Add(itemRev);
                _variableHdrFull.Add(item);

                // Could parse the incoming value in some fancy way, but that's not really necessary.
                _weightTableRows.Add(new WeightTableItems
                {
                    VariableName = itemRev,
                    VariableNameFull = item,
                    VariableValue1 = "1",
                    VariableValue2 = "1",
                    VariableValue3 = "1",
                    VariableValue4 = "1",
                    VariableValue5 = "1",
                    VariableValue6 = "1",
                    VariableValue7 = "1",
                    VariableValue8 = "1",
                    VariableValue9 = "1",
                    WeightValue = "1"
                });

                x++;
            }

            NotifyPropertyChanged(() => VariableHdr);
            NotifyPropertyChanged(() => VariableHdrFull);
            NotifyPropertyChanged(() => WeightTableRows);
        }

        // Default the weight matrix to the "no preference" state: the diagonal and
        // the upper triangle are set to 1.0.
        internal void SetUnitWeightMatrix()
        {
            if (_values == null)
                return;

            // Only the diagonal and upper triangle are set. The lower triangle stays 0 until
            // ComputeWeightMatrix fills in the reciprocals.
            _weightMatrix = new double[_values.Count, _values.Count];
            for (int i = 0; i < _values.Count; i++)
            {
                for (int j = i; j < _values.Count; j++)
                {
                    _weightMatrix[i, j] = 1;
                }
            }

            ResetConsistencyStates();
        }

        // Seed the pairwise weighting matrix from the comparison items.
        // The n*(n-1)/2 comparisons are stored in upper-triangle row
        // order ((0,1), (0,2) ... (0,n-1), (1,2) .. (1,n-1), ..., (n-2,n-1)).
        internal void SetValueWeightMatrix()
        {
            if (_values == null)
                return;

            // Precondition: _comparisonItems holds n*(n-1)/2 rows in the order
            // SetPairwiseSliderItems builds. With n = 1, no comparison row is read.
            _weightMatrix = new double[_values.Count, _values.Count];
            int comparison = 0;

            for (int i = 0; i < _values.Count; i++)
            {
                for (int j = 0; j < _values.Count; j++)
                {
                    _weightMatrix[i, j] = 1;
                }

                for (int j = i + 1; j < _values.Count; j++)
                {
                    // The value is parsed with the current culture, the same culture
                    // Convert.ToString used to write it.
                    _weightMatrix[i, j] = Convert.ToDouble(_comparisonItems[comparison].ComparisonValue);
                    comparison++;
                }
            }

            ResetConsistencyStates();
        }

        // Transfer the matrix values and priority weight values into the Weight Matrix data grid
        internal void SetWeightMatrixTable()
        {
            // Both the matrix and the priorities must exist. SetWeightMatrixTable is reached from
            // ComputeWeightMatrix, after both are filled.
            if (Enumerable.Count(_names) < 1 ||
                _weightMatrix == null ||
                _weightPriorities == null)
                return;

            if (Enumerable.Count(_names) == 1 && string.IsNullOrEmpty(_names[0]) ||
                Enumerable.Count(_values) == 1 && string.IsNullOrEmpty(_values[0]))
                return;

            int varCount = Enumerable.Count(_names);
            int variableWidth;
            _varWidths.TryGetValue(Enumerable.Count(_names), out variableWidth);

            // Just so we can make sure it's a fresh observableCollection.
            var weightTableInfoItems = new ObservableCollection<WeightTableItems>();
            foreach (WeightTableItems item in _weightTableRows)
            {
                weightTableInfoItems.Add(item);
            }

            // The grid has nine value columns, so for a variable index of 9 or more only the
            // weight column is written.
            for (int i = 0; i < varCount; i++)
            {
                // Populate the pairwise comparison part of the table.
                for (int j = 0; j < varCount; j++)
                {
                    if (j == 0)
                        weightTableInfoItems[i].VariableValue1 = Convert.ToString(Math.Round(_weightMatrix[i, j], 3));
                    else if (j == 1)
                        weightTableInfoItems[i].VariableValue2 = Convert.ToString(Math.Round(_weightMatrix[i, j], 3));
                    else if (j == 2)
                        weightTableInfoItems[i].VariableValue3 = Convert.ToString(Math.Round(_weightMatrix[i, j], 3));
                    else if (j == 3)
                        weightTableInfoItems[i].VariableValue4 = Convert.ToString(Math.Round(_weightMatrix[i, j], 3));
                    else if (j == 4)
                        weightTableInfoItems[i].VariableValue5 = Convert.ToString(Math.Round(_weightMatrix[i, j], 3));
                    else if (j == 5)
                        weightTableInfoItems[i].VariableValue6 = Convert.ToString(Math.Round(_weightMatrix[i, j], 3));
                    else if (j == 6)
                        weightTableInfoItems[i].VariableValue7 = Convert.ToString(Math.Round(_weightMatrix[i, j], 3));
                    else if (j == 7)
                        weightTableInfoItems[i].VariableValue8 = Convert.ToString(Math.Round(_weightMatrix[i, j], 3));
                    else if (j == 8)
                        weightTableInfoItems[i].VariableValue9 = Convert.ToString(Math.Round(_weightMatrix[i, j], 3));
                }

                // Populate the priority weight per variable part of the table.
                weightTableInfoItems[i].WeightValue = Convert.ToString(Math.Round(_weightPriorities[i], 3));
            }

            // The WeightTableData ComboBoxItemsSource is bound to pairwiseWeightTableInfoItems.
            // Don't know why we have to clear and repopulate, but that apparently is what is 
            // needed to get the change detected.
            _weightTableRows.Clear();
            // WeightTableItems raises no property change notifications, so edits to its properties
            // are not seen by bindings. Clearing and re-adding the rows raises CollectionChanged,
            // which makes the grid read them again.
            foreach (WeightTableItems item in weightTableInfoItems)
            {
                _weightTableRows.Add(item);
            }
            NotifyPropertyChanged(() => WeightTableRows);

            // Any table refresh clears the consistency highlights and message, so
            // RunConsistencyCheck has to be run again after a change.
            ResetConsistencyStates();
        }

        // Reset each pairwise comparison slider to the middle (1:1) position.
        internal void SetComparisonSliderValues()
        {
            // We need both internal lists for this to work
            if (_comparisonItems == null || ComparisonValues == null)
                return;

            // index 80 -> 1:1 for either left to right or right to left
            var leastDifferentIndex = ComparisonValues.IndexOf(1);
            if (leastDifferentIndex < 0)
                return;

            // Note that this is for the comparison info only, not the weighting table info
            foreach (ComparisonRow item in _comparisonItems)
            {
                // ComparisonSlider stays null until the view attaches a slider to the row. Only
                // the slider is moved here; SelectionValue is not written.
                if (item.ComparisonSlider != null)
                    item.ComparisonSlider.Value = leastDifferentIndex;
            }
        }

        #endregion

        #region Save and Get Text Business

        public string GetRawData()
        {
            return string.Empty;
        }

        /// <summary>
        /// Any I/O failure is swallowed, so the caller gets no signal.
        /// </summary>
        private void LOG(string txt, string path)
        {
            try
            {
                string nl = txt + System.Environment.NewLine;
                if (System.IO.File.Exists(path))
                    System.IO.File.AppendAllText(path, nl);
                else
                {
                    var x = System.IO.File.Create(path);
                    x.Dispose();
                    System.IO.File.WriteAllText(path, nl);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends the matrix as tab-separated values rounded to 3 decimals, one row per line.
        /// Failures are swallowed.
        /// </summary>
        private void ListMatrix(string path)
        {
            var txt = System.Environment.NewLine;

            try
            {
                int numVars = _values.Count;

                for (int i = 0; i < numVars; i++)
                {
                    for (int j = 0; j < numVars; j++)
                    {
                        txt += Convert.ToString(Math.Round(_weightMatrix[i, j], 3)) + "\t";
                    }
                    txt += System.Environment.NewLine;
                }

                if (System.IO.File.Exists(path))
                    System.IO.File.AppendAllText(path, txt);
                else
                {
                    var x = System.IO.File.Create(path);
                    x.Dispose();
                    System.IO.File.WriteAllText(path, txt);
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Slider Methodology

        // The user dragged a slider, so compute the new weights from the comparison items
        internal void UpdatePairwiseTable(ComparisonRow ci)
        {
            if (ci == null || _weightTableRows == null || ComparisonValues == null)
                return;

            // Clamp the slider index to [0..160]. Positions past the middle (80) favor
            // the right variable, so the reciprocal of the scale value is used.
            int ci_ImportanceIndex = Convert.ToInt32(ci.SelectionValue);
            // 160 is SLIDER_MAX - 1, the last valid index. Example: index 100 gives 3, then 1/3.
            // ComparisonValue keeps full precision, while the grid shows 0.333.
            int idx = Math.Clamp(ci_ImportanceIndex, 0, 160);
            double value = ComparisonValues[idx];
            if (idx > 80)
                value = 1.0 / value;

            var roundedValue = Convert.ToString(Math.Round(value, 3));
            ci.ComparisonValue = Convert.ToString(value);

            // Rows and columns are found by full variable name. A name missing from the table
            // stops the update before the matrix is written.
            int row = GetComparisonItemRow(ci.LeftVariable);
            int col = GetComparisonItemColumn(ci.RightVariable);
            if (row < 0 || col < 0)
                return;

            // Because left always has the lower index, this write always lands in the upper
            // triangle. Its reciprocal is set by ComputeWeightMatrix.
            _weightMatrix[row, col] = value;

            // Update the table display grid. Reproducing the weight table seems to be the only way 
            // to trigger the table update, though it is none too performant. Regardless - it is a
            // very tiny table.
            var weightTableInfoItems = new ObservableCollection<WeightTableItems>();
            foreach (WeightTableItems item in _weightTableRows)
            {
                weightTableInfoItems.Add(item);
            }

            // Stuff the value and reference into the table's pairwise row.
            if (col == 0)
                weightTableInfoItems[row].VariableValue1 = roundedValue;
            else if (col == 1)
                weightTableInfoItems[row].VariableValue2 = roundedValue;
            else if (col == 2)
                weightTableInfoItems[row].VariableValue3 = roundedValue;
            else if (col == 3)
                weightTableInfoItems[row].VariableValue4 = roundedValue;
            else if (col == 4)
                weightTableInfoItems[row].VariableValue5 = roundedValue;
            else if (col == 5)
                weightTableInfoItems[row].VariableValue6 = roundedValue;
            else if (col == 6)
                weightTableInfoItems[row].VariableValue7 = roundedValue;
            else if (col == 7)
                weightTableInfoItems[row].VariableValue8 = roundedValue;
            else if (col == 8)
                weightTableInfoItems[row].VariableValue9 = roundedValue;

            // The WeightTableData ComboBoxItemsSource is bound to pairwiseWeightTableInfoItems.
            // Don't know why we have to clear and repopulate, but that apparently is what is 
            // needed to get the change detected.
            _weightTableRows.Clear();
            foreach (WeightTableItems item in weightTableInfoItems)
            {
                _weightTableRows.Add(item);
            }
            NotifyPropertyChanged(() => WeightTableRows);

            // Update the priority weights and matrix.
            ComputeWeightMatrix();
        }

        // Compute the priority vector w:
        //   fill the lower triangle with reciprocals of the upper triangle,
        //   normalize each column by its sum,
        //   w_i = average of row i of the normalized matrix.
        internal void ComputeWeightMatrix()
        {
            // The do/while bodies run at least once, so this assumes at least two variables.
            int row = 1;                // start computation after leftmost column
            int column = 0;             // leftmost column
            int width = _values.Count;  // number of variables

            // set lower triangle of weight matrix to the reciprocal of the upper triangle of the weight matrix.
            do
            {
                int rowX = row;
                int columnX = column;
                do
                {
                    // For r > c, a[r,c] = 1 / a[c,r]. For example, a[0,1] = 3 gives a[1,0] =
                    // 0.333.
                    _weightMatrix[rowX, columnX] = (1 / _weightMatrix[columnX, rowX]);
                    rowX++;
                } while (rowX < width);
                row++;
                column++;
                Console.WriteLine();
            } while (row < width);

            // Create normalized version of the weight matrix.
            double[,] matrixNormal = _weightMatrix.Clone() as double[,];
            double[] columnSums = new double[width];

            column = 0;
            do
            {
                columnSums[column] = 0.0;
                for (row = 0; row < width; row++)
                {
                    columnSums[column] += matrixNormal[row, column];
                }

                for (row = 0; row < width; row++)
                {
                    matrixNormal[row, column] /= columnSums[column];
                }
                column++;
            } while (column < width);

            // Get the priority weights.
            _weightPriorities = new double[width];

            row = 0;
            do
            {
                _weightPriorities[row] = 0.0;
                for (column = 0; column < width; column++)
                {
                    _weightPriorities[row] += matrixNormal[row, column];
                }
                // Worked example for n = 2 with a[0,1] = 3. The column sums are 4/3 and 4, both
                // normalized columns become (0.75, 0.25), and so w = (0.75, 0.25).
                _weightPriorities[row] /= width;
                row++;
            } while (row < width);

            // Set the table display.
            SetWeightMatrixTable();
        }

        #region Consistency checking

        // Consistency check:
        //
        // 1) A: the matrix of comparisons (pairwise weight matrix).
        // 2) w: the priority vector (pairwise weight priority vector).
        // 3) Aw: matrix product of A and w.
        // 4) Divide that result by the priority vector, element by element.
        // 5) Find the average of all those numbers (lambda max).
        // 6) Consistency index CI = (lambda max - n) / (n - 1).
        // 7) Consistency ratio CR = CI / RI, with RI the random consistency index for size n.
        // 8) CR <= 0.1 is consistent (green), otherwise inconsistent (red) and the
        //    three most inconsistent comparisons are highlighted.
        //
        // n=1 or n>9 -> no ratio computed.
        public void RunConsistencyCheck()
        {
            // Clears any note, highlights and message left from an earlier run before the new
            // result is published.
            ResetConsistencyStates();

            if (_weightMatrix == null)
                return;

            int rows = _weightMatrix.GetLength(0);
            int cols = _weightMatrix.GetLength(1);

            // n = 1 and n > 9 are defined out - no ratio, no Red Alert.
            if (rows <= 1 || cols <= 1 || rows > 9)
                return;

            double[] weightTimesPrioritiesVector = new double[rows];
            double[] result = new double[rows];

            // Create (Aw)/w and sum up.
            double sumOfResultVector = 0;
            for (int i = 0; i < rows; i++)
            {
                //  Create sum product W1*P1 (row in weight matrix times priority vector)
                weightTimesPrioritiesVector[i] = 0;
                for (int j = 0; j < rows; j++)
                    weightTimesPrioritiesVector[i] += _weightMatrix[i, j] * _weightPriorities[j];
                // Divide by priority vector.
                result[i] = weightTimesPrioritiesVector[i] / _weightPriorities[i];
                // Sum everything up for the average.
                sumOfResultVector += result[i];
            }

            double average = sumOfResultVector / (double)rows;
            // Example: n = 3 with an average of 3.1 gives CI = 0.05, and CR = 0.05 / 0.58 ≈ 0.086,
            // which passes.
            double consistencyIndex = (average - rows) / (rows - 1.0);

            // Random consistency index by matrix size.
            double[] randomIndex = new double[] { 1, 1, 0, 0.58, 0.9, 1.12, 1.24, 1.32, 1.41, 1.45 };
            // randomIndex is indexed by n. Entries 0 and 1 are never read. Entry 2 is 0, so n = 2
            // skips the division and keeps CR at 0, which shows green.
            double consistencyRatio = 0;
            if (rows > 2)
                consistencyRatio = consistencyIndex / randomIndex[rows];

            // Always publish the value to the text message control (the RatioValue element binds to ConsistencyMessageText).
            var res = Properties.Resources.saPW_ConsistencyRatio + Convert.ToString(Math.Round(consistencyRatio, 6));
            // This local shadows the property until it is assigned below. Only a NaN ratio keeps
            // the black brush, since any other value meets one of the two tests.
            var ConsistencyMessageBrush = System.Windows.Application.Current.TryFindResource("Esri_Black") as Brush;
            if (consistencyRatio <= 0.1)
                ConsistencyMessageBrush = new System.Windows.Media.SolidColorBrush(Colors.Green);
            else if (consistencyRatio > 0.1)
                ConsistencyMessageBrush = new System.Windows.Media.SolidColorBrush(Colors.Red);

            // Published even when the check passes or n = 2. No change notification is raised
            // here.
            ConsistencyMessageText = res;
            this.ConsistencyMessageBrush = ConsistencyMessageBrush;

            // Two variables means there was only one comparison, and that means
            // it has to be consistent.
            if (rows == 2)
                return;

            // See if consistency ratio is under threshold.
            if (consistencyRatio <= 0.1)
            {
                // All good, we're done: the ratio alone decides consistency.
                ResetConsistencyStates(true);
                return;
            }

            // Rate each comparison by a_ij * w_j / w_i, which is 1 for a fully consistent
            // entry; the largest values are the most inconsistent comparisons.
            int numVars = _values.Count;
            double[,] inconsistencyImpact = new double[_values.Count, _values.Count];
            List<InconsistencyItem> inconsistentItems = new List<InconsistencyItem>();
            for (int i = 0; i < numVars; i++)
            {
                for (int j = 0; j < numVars; j++)
                {
                    // The rating for (j,i) is the reciprocal of the rating for (i,j), and the
                    // diagonal rates 1. Each pair's rating above 1 therefore sorts toward the top
                    // of the list.
                    inconsistencyImpact[i, j] = (_weightMatrix[i, j] * _weightPriorities[j]) / _weightPriorities[i];

                    inconsistentItems.Add(new InconsistencyItem
                    {
                        RowVariable = _names[i],
                        ColumnVariable = _names[j],
                        InconsistencyValue = inconsistencyImpact[i, j]
                    });
                }
            }
            // With n of at least 3 there are at least 9 entries, so reading the first three is in
            // range.
            List<InconsistencyItem> sortedItems = inconsistentItems.OrderByDescending(x => x.InconsistencyValue).ToList();

            // Whoops, ruh-roh, inconsistency alert!
            for (int i = 0; i < 3; i++)
            {
                // A sorted entry may be in either orientation relative to how the row was created,
                // so both (row, column) and (column, row) are tried.
                var item = _comparisonItems.FirstOrDefault(x => x.LeftVariable == sortedItems[i].RowVariable &&
                                                              x.RightVariable == sortedItems[i].ColumnVariable);

                if (item == null)
                    item = _comparisonItems.FirstOrDefault(x => x.LeftVariable == sortedItems[i].ColumnVariable &&
                                                               x.RightVariable == sortedItems[i].RowVariable);

                if (item != null)
                {
                    if (item.LeftVariableTextBlock != null)
                        item.LeftVariableTextBlock.Foreground = new System.Windows.Media.SolidColorBrush(Colors.Red);
                    if (item.RightVariableTextBlock != null)
                        item.RightVariableTextBlock.Foreground = new System.Windows.Media.SolidColorBrush(Colors.Red);
                }
            }
            // The note is set only on this failing path.
            _consistencyNote = Properties.Resources.saPW_ConsistencyNote;
            NotifyPropertyChanged(() => ConsistencyNote);
        }

        // Clear the ConsistencyNote and return the comparison labels to the default black.
        // keepConsistencyText - skip clearing ConsistencyMessageText, so a passing
        // check keeps its ratio message.
        internal void ResetConsistencyStates(bool keepConsistencyText = false)
        {
            // The matrix setters and SetWeightMatrixTable all call this, so recomputing weights
            // also clears any highlighting.
            _consistencyNote = string.Empty;
            NotifyPropertyChanged(() => ConsistencyNote);

            if (!keepConsistencyText)
                ConsistencyMessageText = string.Empty;

            if (_comparisonItems == null)
                return;

            // Highlights are applied directly to each row's TextBlocks, so they must be reset
            // directly as well.
            var newDefaultBrush = System.Windows.Application.Current.TryFindResource("Esri_Black") as Brush;

            foreach (ComparisonRow item in _comparisonItems)
            {
                if (item.LeftVariableTextBlock != null)
                    item.LeftVariableTextBlock.Foreground = newDefaultBrush;
                if (item.RightVariableTextBlock != null)
                    item.RightVariableTextBlock.Foreground = newDefaultBrush;
            }
        }
        #endregion

        /// <summary>
        /// Restores the row strings recorded at the last load or save. The matrix and weights are
        /// left as they are until recomputed.
        /// </summary>
        public void CancelPairwiseChanges()
        {
            if (_comparisonItems == null)
                return;

            foreach (ComparisonRow item in _comparisonItems)
            {
                item.ComparisonValue = item.PreviousComparison;
                item.SelectionValue = item.PreviousSelection;
            }
        }

        internal void ResetPairwiseTable()
        {
            // Only the upper triangle is set here, and the weights are not recomputed.
            SetUnitWeightMatrix();
            SetComparisonSliderValues();
        }

        #endregion

        #region Miscellaneous Utilities

        // Search through the observable collections for that match.
        private int GetComparisonItemRow(string leftVariable)
        {
            // Matches on the full name. Duplicate names always resolve to the first row; a missing
            // name returns -1.
            int row = -1;
            var wr = _weightTableRows.FirstOrDefault(x => x.VariableNameFull == leftVariable);
            if (wr != null)
                row = _weightTableRows.IndexOf(wr);

            return row;
        }

        private int GetComparisonItemColumn(string rightVariable)
        {
            // This assumes _variableHdrFull has at least _names.Count entries, which holds after
            // InitializePairwiseWeightTable runs with the same names.
            for (int x = 0; x < _names.Count; x++)
            {
                if (_variableHdrFull[x] == rightVariable)
                {
                    return x;
                }
            }
            return -1;
        }
        #endregion

        #region Import Analysis (temporary testing)

        // For testing while developing - uses a hard-coded path.
        internal void ImportPairwiseData()
        {
            string filePath = @"C:\sa\Pairwise\test_cmd1.txt";
            ImportPairwiseDataFromTextFile(filePath);
        }

        private void ImportPairwiseDataFromTable()
        {
        }

        // Read a pairwiseInfo text file and apply it.
        private void ImportPairwiseDataFromTextFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return;

            // File read errors are not caught here and propagate to the caller.
            string pairwiseWeightingInfo = System.IO.File.ReadAllText(filePath);
            if (string.IsNullOrEmpty(pairwiseWeightingInfo))
                return;

            // The text must be applied first, because SetPairwiseSliderItems carries values over
            // from _comparisonItems.
            SetPairwiseWeightingInfo(pairwiseWeightingInfo, true);
            if (_comparisonItems == null)
                return;

            // Update the pairwise comparison table
            SetPairwiseSliderItems();

            // Update the weight table from the pairwise comparison
            InitializePairwiseWeightTable();

            // Update the pairwise weight matrix from the pairwise comparison
            SetValueWeightMatrix();

            // Compute the weights from the matrix.
            ComputeWeightMatrix();
        }

        #endregion

        #region Pairwise Weighting Info Text

        // Save the current pairwise weights and comparisons to the text property string.
        // Returns an empty string if no items have been created or the state is invalid:
        //
        // 1. It is empty.
        // 2. There is insufficient information.
        // 3. The number of parameters and weights don't match up.
        //
        public string GetPairwiseWeightingInfo()
        {
            if (_comparisonItems == null || _weightPriorities == null)
                return string.Empty;

            // If we have somehow gotten into a bad state, don't compute weights.
            if (_names.Count < 1 || _values.Count < 1 || _names.Count != _values.Count)
                return string.Empty;

            // A single blank entry means "no info" - compute no weights either.
            if (Enumerable.Count(_names) == 1 && string.IsNullOrEmpty(_names[0]) ||
                Enumerable.Count(_values) == 1 && string.IsNullOrEmpty(_values[0]))
                return string.Empty;

            // Set the Variables part of the string.
            var variablesString = "Variables ";
            // Output shape: "Variables A B 3; A C 0.2; B C 1; Weights A 0.6; B 0.2; C 0.2; ", with
            // numbers formatted in the current culture.
            foreach (ComparisonRow item in _comparisonItems)
            {
                variablesString += gp_string_ext.to_literal(item.LeftVariable) + " ";
                variablesString += gp_string_ext.to_literal(item.RightVariable) + " ";

                //
                // The comparison value has to be scrubbed across the 
                // 1:1 boundary - 1.3 is wrong nomenclature when 1:3 was the 
                // number picked. So, we take the matrix's unnormalized value
                // so that things are going to happen and not magically invert.
                //
                var valueComparison = item.ComparisonValue;
                var sliderSelection = Convert.ToInt32(item.SelectionValue);
                
                // Positions 80 and above write ComparisonValue as it is. For example, position 100
                // writes the reciprocal 0.333… .
                if (sliderSelection < 80)
                {
                    var leftVariableRow = GetComparisonItemRow(item.LeftVariable);
                    var rightVariableColumn = GetComparisonItemColumn(item.RightVariable);
                    valueComparison = Convert.ToString(_weightMatrix[leftVariableRow, rightVariableColumn]);
                }

                // Needed in case we cancel out of the criteria selection UI.
                item.PreviousComparison = valueComparison;
                // Saving makes the current state the point that CancelPairwiseChanges returns to.
                item.PreviousSelection = item.SelectionValue;

                variablesString += valueComparison + "; ";
            }

            // Set the Weights part of the string.
            int i = 0;
            var weightsString = "Weights ";
            foreach (double value in _weightPriorities)
            {
                // Weights are written by position, so weight i belongs to _names[i].
                weightsString += gp_string_ext.to_literal(_names[i]) + " ";
                weightsString += Convert.ToString(value) + "; ";
                i++;
            }

            return variablesString + weightsString;
        }

        // Set the pairwise weighting info text, which in turn populates
        // the pairwise comparison items collection.
        internal void SetPairwiseWeightingInfo(string pwText, bool forceInit = false)
        {
            if (string.IsNullOrEmpty(pwText))
                return;

            // Only the text before "Weights" is parsed. The saved weights are not read back,
            // because they are recomputed from the comparisons.
            string[] pairwiseStrings = pwText.Split("Weights");
            if (pairwiseStrings.Length < 2)
                return;

            // Create a temporary comparison values collection so the values can be compared without
            // screwing anything up in the event an error occurs (which would leave things out of whack).
            ObservableCollection<ComparisonRow> tempCInfoItems = new ObservableCollection<ComparisonRow>();

            int i = 0;
            // Trim and TrimEnd drop the final "; ", so no empty entry is produced by Split. Each
            // entry is trimmed again below.
            string[] variables = pairwiseStrings[0].Replace("Variables", "").Trim().TrimEnd(';').Split(';');
            // Incoming selections are used only when there is one per comparison and the init is
            // not forced, and they are consumed in order.
            bool applySliderValuesIfAble = !forceInit && _selections != null && Enumerable.Count(_selections) == Enumerable.Count(variables);
            foreach (string variableComparison in variables)
            {
                // Each entry splits on single spaces into the left name, the right name and the
                // value, in that order. An entry with fewer tokens throws.
                string[] values = variableComparison.Trim().Split(" ");
                string leftC = values[0].Trim();
                string rightC = values[1].Trim();
                string pairwiseValue = values[2];

                // If we're editing a previous comparison (ex .. updating an existing weighting method) we need to look to populated collections.
                // If we're brand new in this instance (ex .. working with a GP tool) we're going to need to look at the incoming params.
                string sliderValue = "80";
                // Once the collection exists, its slider positions win, and a pair it does not
                // hold gets the midpoint "80". A forced init derives them from the text instead.
                if (_comparisonItems != null && !forceInit)
                {
                    var item = _comparisonItems.FirstOrDefault(x => x.LeftVariable == leftC && x.RightVariable == rightC);
                    if (item != null)
                        sliderValue = item.SelectionValue;
                }
                else if (applySliderValuesIfAble)
                {
                    sliderValue = _selections[i];
                    i++;
                }
                else
                {
                    // Derive the slider position from the comparison value.
                    var numericalValue = Convert.ToDouble(pairwiseValue);
                    // IndexOf returns the first match, so a value above 1 maps to the left half.
                    // For example, 3 maps to position 60, never to 100.
                    if (numericalValue < 1)
                        sliderValue = Convert.ToString(SLIDER_MAX - 1 - ComparisonValues.IndexOf(Math.Round(1.0 / numericalValue, 1)));
                    else
                        sliderValue = Convert.ToString(ComparisonValues.IndexOf(numericalValue));
                }

                // Create the new item entry.
                tempCInfoItems.Add(new ComparisonRow
                {
                    LeftVariable = leftC,
                    RightVariable = rightC,
                    LeftVariableTip = leftC,
                    RightVariableTip = rightC,
                    ComparisonValue = pairwiseValue,
                    PreviousComparison = pairwiseValue,
                    SelectionValue = sliderValue,
                    PreviousSelection = sliderValue
                });
            }
            // This point is reached only after every entry has parsed, so a failure part-way
            // leaves _comparisonItems unchanged. The same instance is kept once it exists.
            if (_comparisonItems == null)
                _comparisonItems = new ObservableCollection<ComparisonRow>();
            else
                _comparisonItems.Clear();

            foreach (ComparisonRow item in tempCInfoItems)
                _comparisonItems.Add(item);
        }
        #endregion
        #region Comparison and Weight data classes
        // Need public properties on here even in a simple db class for binding to CollectionTable.
        public class ComparisonRow
        {
            /// <summary>
            /// SelectionValue is the slider index as text ("0" to "160"), and ComparisonValue is
            /// the matrix value as text. The Previous* pair is the cancel point.
            /// </summary>
            public string SelectionValue { get; set; }
            public string PreviousSelection { get; set; }
            public string ComparisonValue { get; set; }
            public string PreviousComparison { get; set; }
            public string LeftVariable { get; set; }
            public string RightVariable { get; set; }
            public string LeftVariableTip { get; set; }
            public string RightVariableTip { get; set; }
            public Slider ComparisonSlider { get; set; }

            // Unfortunately you have to hook slider onto your own controls and manage both yourself. 
            public TextBlock LeftVariableTextBlock { get; set; }
            public TextBlock RightVariableTextBlock { get; set; }
        }

        public class ImportanceValueRow
        {
            public string ImpValue0 { get; set; }
            public string ImpValue1 { get; set; }
            public string ImpValue2 { get; set; }
            public string ImpValue3 { get; set; }
            public string ImpValue4 { get; set; }
            public string ImpValue5 { get; set; }
            public string ImpValue6 { get; set; }
            public string ImpValue7 { get; set; }
            public string ImpValue8 { get; set; }
        }

        // Allow the numerical values to be shown in a pane. Probably not that useful.
        public class WeightTableItems
        {
            /// <summary>
            /// VariableValue1 to VariableValue9 hold matrix column 0 to 8, which limits the grid to
            /// nine variables.
            /// </summary>
            public string VariableName { get; set; }
            public string VariableNameFull { get; set; }
            public string VariableValue1 { get; set; }
            public string VariableValue2 { get; set; }
            public string VariableValue3 { get; set; }
            public string VariableValue4 { get; set; }
            public string VariableValue5 { get; set; }
            public string VariableValue6 { get; set; }
            public string VariableValue7 { get; set; }
            public string VariableValue8 { get; set; }
            public string VariableValue9 { get; set; }
            public string WeightValue { get; set; }
        }

        /// <summary>
        /// One entry per ordered (row, column) pair, including the diagonal, so n*n entries in all.
        /// </summary>
        public class InconsistencyItem
        {
            public string RowVariable { get; set; }
            public string ColumnVariable { get; set; }
            public double InconsistencyValue { get; set; }
        }

        #endregion
        #endregion
    }
}
