/*
 * Lets the user pick fields and Arcade expressions for a combo chart and keeps them as an editable
 * list of series rows. The bound FieldInfo list supplies the candidate fields. OnFieldInfoChanged
 * turns it into two collection views: a checklist for the popup and name/alias pairs for each
 * row's field drop-down. Applying the popup turns the checked fields into FieldInfoCombo rows in
 * SeriesInfoList, and UpdateSeriesInfo publishes a copy to the two-way SeriesInfo property. Each
 * row's PropertyChanged handler is detached and reattached around bulk edits, so the control's own
 * writes do not feed back into OnSeriesInfoListPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ExpressionBuilderPopupViewModel = ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder.ExpressionBuilderPopupViewModel;
using System.Windows.Controls.Primitives;
using ArcGIS.Core.Data;
using System.Diagnostics;

namespace ArcGIS.Desktop.Charts.Controls
{
    /// <summary>
    /// Interaction logic for ComboChartFieldList.xaml
    /// </summary>
    internal partial class ComboChartFieldList : UserControl, INotifyPropertyChanged
    {
        public ComboChartFieldList()
        {
            InitializeComponent();

            // The helper receives the apply action and a second action that only closes the popup;
            // IsFieldsListPopup also reads its ModelPropertyChanged flag when deciding whether
            // closing should apply.
            ApplyButtonHelper = new BatchProcessHelper(this, () => OnApplyFunctionAsync(), () => IsFieldsListPopup = false, null);

            FieldsToolbar.OnDeleteInfo = new RelayCommand(() => DeleteFieldInfo(), () => true, false, false);

            OnToggleAllCheckCmd = new RelayCommand(() => OnToggleAllCheck(), () => true, false, false);

            OnShowExpressionBuilderCmd = new RelayCommand(async (object fi) => await ShowExpressionBuilder(fi), () => CanShowExpressionBuilder, true, true);

            // Loaded can fire more than once for the same control, so the handler is removed
            // before it is added to keep one subscription; Unloaded drops it so the options object
            // no longer holds this control through the handler.
            Loaded += (s, e) =>
            {
                if (FieldSettingsVMImpl != null)
                {
                    ChartsModule.GetOptions().PropertyChanged -= OnChartsOptionsPropertyChanged;
                    ChartsModule.GetOptions().PropertyChanged += OnChartsOptionsPropertyChanged;
                }
            };
            Unloaded += (s, e) => ChartsModule.GetOptions().PropertyChanged -= OnChartsOptionsPropertyChanged;
        }

        #region Properties

        /// <summary>
        /// Null until FieldInfo is first set; OnFieldInfoChanged rebuilds it around each new list,
        /// and OnSeriesInfoListPropertyChanged reads its Source to look fields up by name.
        /// </summary>
        private CollectionViewSource _fieldInfoCollectionVS;

        /// <summary>
        /// Asked of FieldSettingsVMImpl on every read, so raising this name after an alias or
        /// sorting option change makes bindings fetch a freshly sorted view.
        /// </summary>
        public ICollectionView PopupFieldsCollectionView
        {
            get
            {
                return FieldSettingsVMImpl.GetCollectionView(_fieldInfoCollectionVS);
            }
        }

        /// <summary>
        /// Its source holds name/alias pairs with a blank first entry, built in OnFieldInfoChanged.
        /// </summary>
        private CollectionViewSource _seriesFieldsCollectionVS;

        public ICollectionView SeriesFieldsCollectionView
        {
            get
            {
                return FieldSettingsVMImpl.GetCollectionView(_seriesFieldsCollectionVS);
            }
        }

        private bool _isFieldsListPopup = false;

        /// <summary>
        /// Holds the checked fields in sorted order; it is rebuilt after each apply and after each
        /// expression edit.
        /// </summary>
        private ObservableCollection<FieldInfoWithCheck> _fieldInfoCollection = new ObservableCollection<FieldInfoWithCheck>();
        public ObservableCollection<FieldInfoWithCheck> FieldInfoCollection
        {
            get
            {
                return _fieldInfoCollection;
            }
            set
            {
                _fieldInfoCollection = value;

                OnNotifyPropertyChanged("FieldInfoCollection");
            }
        }

        public bool IsFieldsListPopup
        {
            get { return _isFieldsListPopup; }
            set
            {
                if (_isFieldsListPopup != value)
                {
                    // Closing the popup with pending changes applies them. The flag is cleared
                    // first because OnApplyFunctionAsync sets this property to false again while
                    // _isFieldsListPopup is still true; with the flag already false, that nested
                    // call skips this branch instead of applying a second time.
                    if (value == false && ApplyButtonHelper.ModelPropertyChanged == true)
                    {
                        ApplyButtonHelper.ModelPropertyChanged = false;
                        OnApplyFunctionAsync();
                    }
                }

                // The value is stored and announced even when it did not change.
                _isFieldsListPopup = value;

                OnNotifyPropertyChanged("IsFieldsListPopup");
            }
        }

        /// <summary>
        /// Takes the checked entries of FieldInfo, sorts them through FieldSettingsVMImpl, closes
        /// the popup, and adds one series row per field. It then unchecks the applied fields and
        /// publishes the rows through UpdateSeriesInfo.
        /// </summary>
        internal void OnApplyFunctionAsync()
        {
            FieldInfoCollection = new ObservableCollection<FieldInfoWithCheck>(FieldSettingsVMImpl.SortList(this.FieldInfo.Where(fi => fi.Checked == true)));
            IsFieldsListPopup = false;

            FieldInfoCollection.ForEachWithIndex((fi, i) =>
            {
                // The kind of row depends on which columns are visible. With both aggregation and
                // series type shown, it is a series-type row: the row-count placeholder gets COUNT
                // and the count-only list, and other fields get SUM and the full list. Otherwise a
                // transformation row is added only if that column is shown; if none apply, nothing
                // is added.
                if (IsAggregationVisible && IsSeriesTypeVisible)
                {
                    var c = new FieldInfoCombo(fi.FieldName, fi.FieldAlias, fi.FieldType_,
                                               DefaultSeriesType,
                                               fi.FieldName == _ROW ? "COUNT" : "SUM",
                                               fi.FieldName == _ROW ? _aggregationCountList : _aggregationAllList,
                                               null);
                    if (SeriesInfoList.Count == 0)
                        SeriesInfoList.Add(c);
                    else
                    {
                        // A trailing row with an empty field name stays last. For example, rows
                        // [A, B, ""] give index 3 - 1 = 2, so the new row goes before the blank
                        // one; rows [A, B] give index 2, which appends.
                        var lastItem = SeriesInfoList.Last();
                        var index = SeriesInfoList.Count - (lastItem.FieldName.Length > 0 ? 0 : 1);
                        SeriesInfoList.Insert(index, c);
                    }
                }
                else
                {
                    if (IsTransformationTypeVisible)
                    {
                        var c = new FieldInfoCombo(fi.FieldName, fi.FieldAlias, fi.FieldType_,
                                                   ChartDataTransformationType.None, 1, 0, null);
                        if (SeriesInfoList.Count == 0)
                            SeriesInfoList.Add(c);
                        else
                        {
                            var endOfList = SeriesInfoList.Last();
                            // Same blank-last rule; if the last element is null, the lifted
                            // comparison is false, so the position is Count - 1.
                            var insertPos = SeriesInfoList.Count - (endOfList?.FieldName.Length > 0 ? 0 : 1);
                            SeriesInfoList.Insert(insertPos, c);
                        }
                    }
                }
            });

            //Set all checked to false.
            FieldInfoCollection.ForEachWithIndex((fi, i) =>
            {
                if (fi.Checked == true)
                    fi.Checked = false;
            });

            // SeriesInfoList was changed in place, so its reference did not change and no
            // notification went out; this raises one explicitly before the copy is published.
            OnNotifyPropertyChanged("SeriesInfoList");

            UpdateSeriesInfo();
        }

        #region Commands

        #region Search
        /// <summary>
        /// Read by OnToggleAllCheck to limit the toggle to the fields that match the search; it
        /// raises no change notification.
        /// </summary>
        public string FieldsSearchText { get; set; }

        #endregion

        #region ExpressionBuilderCommand

        public ICommand OnShowExpressionBuilderCmd { get; private set; }

        /// <summary>
        /// Always true, so the command can always run and the early return in ShowExpressionBuilder
        /// is not taken.
        /// </summary>
        internal bool CanShowExpressionBuilder
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A null argument creates a new expression; a FieldInfoCombo that carries an Expression
        /// edits it. On a true dialog result, the method updates the matching FieldInfo entry, then
        /// the series row, then the checked-field snapshot. Any exception is written to the trace,
        /// and the returned task completes normally.
        /// </summary>
        internal async Task ShowExpressionBuilder(object si)
        {
            try
            {
                if (!CanShowExpressionBuilder)
                {
                    await Task.FromResult(0);
                    return;
                }

                // ei is null when no row is given, when the argument is not a FieldInfoCombo, or
                // when the row has no expression; in each case a default title is generated below.
                var ei = (si != null && si is FieldInfoCombo) ? (si as FieldInfoCombo).Expression : null;

                string titleExpr = null;

                if (ei == null)
                {
                    // Finds the first free default title. It tries the base title, then the base
                    // title followed by 1, 2 and so on, and stops at the first one whose "<title>"
                    // alias is not in FieldInfo. If "<T>" and "<T1>" exist, the result is "T2".
                    // After 9999 tries, the last candidate is kept.
                    int iExpressionTitle = 0;
                    while (iExpressionTitle < 9999)
                    {
                        titleExpr = Charts.LocalResources.ChartPaneRes.ExpressionTitle + (iExpressionTitle > 0 ? iExpressionTitle.ToString() : "");

                        if (FieldInfo.Find(fi => fi.FieldAlias == "<" + titleExpr + ">") == null)
                            break;
                        iExpressionTitle++;
                    }
                }
                else
                    titleExpr = ei.Title;

                // The builder gets the selected map member as context, the current expression text
                // (empty for a new one), the title, and Arcade as its only engine, and is told to
                // expect a numeric result.
                var bevm = new Internal.Mapping.Controls.TextExpressionBuilder.BasicExpressionViewModel(
                                    SelectedMapMember,
                                    ei != null ? ei.Expression : "",
                                    titleExpr,
                                    new List<LabelExpressionEngine> { LabelExpressionEngine.Arcade },
                                    LabelExpressionEngine.Arcade,
                                    true, true, false)
                {
                    ExpressionReturnType = ExpressionReturnType.Numeric,
                    ExpressionType = ServiceContracts.ExpressionType.Charts
                };

                var kvm = new ExpressionBuilderPopupViewModel(bevm);
                Internal.Framework.DialogManager.ShowDialog(kvm);
                var ret = kvm.DialogResult;
                // Only a true dialog result goes on to store the expression. Null and false both
                // end here.
                if (ret != true)
                    return;

                var updatedExpressionInfo = new CIMExpressionInfo()
                {
                    Expression = bevm.Expression,
                    Title = bevm.Title
                };

                // An edit keeps its existing name, so the FieldInfo entry and series row can be
                // matched again; a new expression gets "e_" plus a new GUID, which makes it
                // unique.
                updatedExpressionInfo.Name = ei != null ? ei.Name : "e_" + Guid.NewGuid().ToString();

                // Handlers are detached while rows and fields are rewritten. Otherwise the
                // FieldName change below would run OnSeriesInfoListPropertyChanged, which looks
                // the name up and overwrites alias, type and aggregation. They are reattached
                // after the edits.
                if (SeriesInfoList != null)
                    foreach (var fi in SeriesInfoList)
                        fi.PropertyChanged -= OnSeriesInfoListPropertyChanged;

                if (FieldInfo != null)
                    foreach (FieldInfoWithCheck fi in FieldInfo)
                        fi.PropertyChanged -= OnFieldInfoPropertyChanged;

                var fieldNameAlias = "<" + updatedExpressionInfo.Title + ">";

                if (si == null || (si as FieldInfoCombo).Expression == null)
                {
                    FieldInfo.Add(new FieldInfoWithCheck(updatedExpressionInfo.Name, fieldNameAlias, FieldType.Double, false, updatedExpressionInfo));

                    // Assigning a new list lets the dependency property see a different reference,
                    // so OnFieldInfoChanged runs and rebuilds both collection views and the cache;
                    // adding to the same list alone would not.
                    FieldInfo = FieldInfo.ToList();

                    OnNotifyPropertyChanged("FieldInfo");
                }
                else
                {
                    // The old entry is replaced by one with the new alias and expression. The
                    // replacement goes to the end of FieldInfo and starts unchecked.
                    var fi = FieldInfo.Find(fiTmp => fiTmp.FieldName == updatedExpressionInfo.Name);
                    if (fi != null)
                    {
                        FieldInfo.Remove(fi);

                        FieldInfo.Add(new FieldInfoWithCheck(updatedExpressionInfo.Name, fieldNameAlias, FieldType.Double, false, updatedExpressionInfo));

                        FieldInfo = FieldInfo.ToList();

                        OnNotifyPropertyChanged("FieldInfo");
                    }
                }

                // A new expression is appended as a row of the same kind OnApplyFunctionAsync
                // would create, but it is always added at the end rather than before a blank last
                // row.
                if (si == null)
                {
                    if (IsAggregationVisible && IsSeriesTypeVisible)
                        SeriesInfoList.Add(new FieldInfoCombo(updatedExpressionInfo.Name, fieldNameAlias, FieldType.Double, DefaultSeriesType, "SUM", _aggregationAllList, updatedExpressionInfo));
                    else
                    {
                        if (IsTransformationTypeVisible)
                            SeriesInfoList.Add(new FieldInfoCombo(updatedExpressionInfo.Name, fieldNameAlias, FieldType.Double, ChartDataTransformationType.None, 1, 0, updatedExpressionInfo));
                    }
                }
                else
                {
                    // An edited expression updates its existing row in place; its name stays the
                    // same and its alias follows the new title.
                    var fi = si as FieldInfoCombo;
                    fi.Expression = updatedExpressionInfo;

                    fi.FieldName = updatedExpressionInfo.Name;
                    fi.FieldAlias = fieldNameAlias;
                }

                OnNotifyPropertyChanged("SeriesInfoList");

                if (SeriesInfoList != null)
                    foreach (var fi in SeriesInfoList)
                        fi.PropertyChanged += OnSeriesInfoListPropertyChanged;

                if (FieldInfo != null)
                    foreach (FieldInfoWithCheck fi in FieldInfo)
                        fi.PropertyChanged += OnFieldInfoPropertyChanged;

                UpdateSeriesInfo();

                // The popup snapshot is rebuilt from the checked fields, because FieldInfo may now
                // be a different list.
                FieldInfoCollection = new ObservableCollection<FieldInfoWithCheck>(FieldSettingsVMImpl.SortList(this.FieldInfo.Where(fi => fi.Checked == true)));
            }
            catch (Exception ex)
            {
                // Failures are only written to the trace, so a failed edit leaves no visible
                // message.
                Trace.WriteLine("--- Combo data pane : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- Combo data pane : end ---");
            }
        }
        #endregion

        #region ToggleCheck
        public ICommand OnToggleAllCheckCmd { get; private set; }

        /// <summary>
        /// Works only on the fields that pass the search filter. If any of them is unchecked, all
        /// are checked; otherwise all are unchecked. For example, with three visible fields of
        /// which two are checked, all three become checked; pressing again clears them.
        /// </summary>
        private void OnToggleAllCheck()
        {
            var filteredFields = ChartUtils.GetFilteredFields(FieldInfo.ConvertAll(fi => fi), FieldsSearchText, FieldSettingsVMImpl);

            bool bSet = filteredFields.Any(fi => fi.Checked == false);

            filteredFields.ForEach(fi => fi.Checked = bSet);
        }
        #endregion

        #region Toolbar functions

        private DataGridToolbar _fieldsToolbar = new DataGridToolbar(false, false);
        public DataGridToolbar FieldsToolbar
        {
            get { return this._fieldsToolbar; }
            set { this._fieldsToolbar = value; }
        }

        /// <summary>
        /// Removes only the first selected row. The loop must break right after Remove, because
        /// continuing a foreach over a List after changing it throws InvalidOperationException.
        /// </summary>
        private void DeleteFieldInfo()
        {
            foreach (FieldInfoCombo fi in SeriesInfoList)
            {
                if (fi.IsSelected == true)
                {
                    fi.PropertyChanged -= OnSeriesInfoListPropertyChanged;
                    SeriesInfoList.Remove(fi);
                    break;

                }
            }
            OnNotifyPropertyChanged("SeriesInfoList");

            UpdateSeriesInfo();
        }

        /// <summary>
        /// Handlers are detached first because assigning a new list to SeriesInfo runs
        /// OnSeriesInfoChanged. That callback rewrites each row's aggregation list, and without the
        /// detach every write would run OnSeriesInfoListPropertyChanged. OnSeriesInfoChanged then
        /// resets SeriesInfoList to a copy and reattaches handlers through that setter.
        /// </summary>
        private void UpdateSeriesInfo()
        {
            foreach (FieldInfoCombo fi in SeriesInfoList)
                fi.PropertyChanged -= OnSeriesInfoListPropertyChanged;

            // ToList gives a new reference, so the dependency property registers a change and the
            // two-way binding carries the rows out. The row objects themselves are shared, not
            // copied.
            SeriesInfo = SeriesInfoList.ToList();

            foreach (FieldInfoCombo fi in SeriesInfoList)
                fi.PropertyChanged += OnSeriesInfoListPropertyChanged;
        }

        #endregion

        #region SeriesTypeCombo

        /// <summary>
        /// Options for the series-type column, taken from ChartUtils.
        /// </summary>
        private List<ComboBoxOption<SeriesType>> _seriesTypeList = ChartUtils.SeriesTypeOptionsCollection;

        public List<ComboBoxOption<SeriesType>> SeriesTypeList
        {
            get
            {
                return _seriesTypeList;
            }
        }

        #endregion

        #region TransformationTypeCombo

        /// <summary>
        /// Options for the transformation-type column, taken from ChartUtils.
        /// </summary>
        private List<ComboBoxOption<ChartDataTransformationType>> _transformationTypeList = ChartUtils.TransformationTypeOptionsCollection;

        public List<ComboBoxOption<ChartDataTransformationType>> TransformationTypeList
        {
            get
            {
                return _transformationTypeList;
            }
        }

        #endregion

        #region ApplyButton and CacheValues
        /// <summary>
        /// Created in the constructor; OnFieldInfoChanged stores each new FieldInfo list in it
        /// under the name "FieldInfo".
        /// </summary>
        private BatchProcessHelper _applyButtonHelper;
        public BatchProcessHelper ApplyButtonHelper
        {
            get
            {
                return _applyButtonHelper;
            }
            set
            {
                _applyButtonHelper = value;
                OnNotifyPropertyChanged("ApplyButtonHelper");
            }
        }

        #endregion

        #endregion
        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty DefaultSeriesTypeProperty = DependencyProperty.Register(
            "DefaultSeriesType", typeof(SeriesType), typeof(ComboChartFieldList), new FrameworkPropertyMetadata(propertyChangedCallback: null));

        /// <summary>
        /// Series type given to every row created by the popup or the expression builder.
        /// </summary>
        public SeriesType DefaultSeriesType
        {
            get { return (SeriesType)GetValue(DefaultSeriesTypeProperty); }
            set { SetValue(DefaultSeriesTypeProperty, value); }
        }

        public static readonly DependencyProperty IsOptionalProperty = DependencyProperty.Register(
            "IsOptional", typeof(bool), typeof(ComboChartFieldList), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                null));

        public bool IsOptional
        {
            get { return (bool)GetValue(IsOptionalProperty); }
            set { SetValue(IsOptionalProperty, value); }
        }

        public static readonly DependencyProperty IsAggregationVisibleProperty = DependencyProperty.Register(
            "IsAggregationVisible", typeof(bool), typeof(ComboChartFieldList), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnIsAggregationVisibleChanged));

        public bool IsAggregationVisible
        {
            get { return (bool)GetValue(IsAggregationVisibleProperty); }
            set { SetValue(IsAggregationVisibleProperty, value); }
        }

        /// <summary>
        /// Hidden rather than Collapsed, so the column keeps its layout space. The same flag,
        /// together with IsSeriesTypeVisible, also decides which kind of row OnApplyFunctionAsync
        /// creates.
        /// </summary>
        private static void OnIsAggregationVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d as ComboChartFieldList) == null) return;

            (d as ComboChartFieldList).AggregationColumn.Visibility = (bool)e.NewValue == true ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }

        public static readonly DependencyProperty IsSeriesTypeVisibleProperty = DependencyProperty.Register(
            "IsSeriesTypeVisible", typeof(bool), typeof(ComboChartFieldList), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnIsSeriesTypeVisibleChanged));

        public bool IsSeriesTypeVisible
        {
            get { return (bool)GetValue(IsSeriesTypeVisibleProperty); }
            set { SetValue(IsSeriesTypeVisibleProperty, value); }
        }

        private static void OnIsSeriesTypeVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d as ComboChartFieldList) == null) return;

            (d as ComboChartFieldList).SeriesTypeColumn.Visibility = (bool)e.NewValue == true ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }

        public static readonly DependencyProperty IsTransformationTypeVisibleProperty = DependencyProperty.Register(
            "IsTransformationTypeVisible", typeof(bool), typeof(ComboChartFieldList), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnIsTransformationTypeVisibleChanged));

        public bool IsTransformationTypeVisible
        {
            get { return (bool)GetValue(IsTransformationTypeVisibleProperty); }
            set { SetValue(IsTransformationTypeVisibleProperty, value); }
        }

        /// <summary>
        /// Besides showing or hiding the column, the field column header switches between the
        /// Y-axis label and the plain field heading.
        /// </summary>
        private static void OnIsTransformationTypeVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var comboChartFieldList = d as ComboChartFieldList;
            if (comboChartFieldList == null) return;

            var isTransformationTypeVisible = (bool)e.NewValue;
            comboChartFieldList.TransformationTypeColumn.Visibility = isTransformationTypeVisible ? Visibility.Visible : Visibility.Hidden;
            comboChartFieldList.FieldColumn.Header = isTransformationTypeVisible ? Charts.LocalResources.ChartPaneRes.YAxisLabel : Charts.LocalResources.ChartPaneRes.HeaderField;
        }

        public static readonly DependencyProperty IsExpressionEditorEnabledProperty = DependencyProperty.Register(
            "IsExpressionEditorEnabled", typeof(bool), typeof(ComboChartFieldList), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnIsExpressionEditorEnabledChanged));

        public bool IsExpressionEditorEnabled
        {
            get { return (bool)GetValue(IsExpressionEditorEnabledProperty); }
            set { SetValue(IsExpressionEditorEnabledProperty, value); }
        }

        private static void OnIsExpressionEditorEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty FieldSettingsProperty = DependencyProperty.Register(
            "FieldSettingsVM", typeof(FieldSettingsViewModel), typeof(ComboChartFieldList), new FrameworkPropertyMetadata(default(FieldSettingsViewModel), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnFieldSettingsChanged));

        /// <summary>
        /// Set only from the first non-null FieldSettingsVM; later values of the dependency
        /// property do not replace it.
        /// </summary>
        public FieldSettingsViewModel FieldSettingsVMImpl { get; set; }
        public FieldSettingsViewModel FieldSettingsVM
        {
            get { return (FieldSettingsViewModel)GetValue(FieldSettingsProperty); }
            set { SetValue(FieldSettingsProperty, value); }
        }

        /// <summary>
        /// Ignores null values. On a non-null value it stores the first view model and subscribes
        /// to chart options, removing the handler first to avoid duplicates.
        /// </summary>
        private static void OnFieldSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboChartFieldList fieldListCtrl = d as ComboChartFieldList;

            if (fieldListCtrl == null) return;

            FieldSettingsViewModel fsvm = e.NewValue as FieldSettingsViewModel;
            if (fsvm == null) return;

            if (fieldListCtrl.FieldSettingsVMImpl == null)
                fieldListCtrl.FieldSettingsVMImpl = fsvm;

            ChartsModule.GetOptions().PropertyChanged -= fieldListCtrl.OnChartsOptionsPropertyChanged;
            ChartsModule.GetOptions().PropertyChanged += fieldListCtrl.OnChartsOptionsPropertyChanged;
        }

        /// <summary>
        /// Only the alias-display and sorting options affect the two views. Re-raising their names
        /// makes bindings call the getters again, which return newly ordered views.
        /// </summary>
        private void OnChartsOptionsPropertyChanged(object s, PropertyChangedEventArgs a)
        {
            if (a.PropertyName == "FieldsShowAlias" || a.PropertyName == "FieldsSorting")
            {
                OnNotifyPropertyChanged("PopupFieldsCollectionView");
                OnNotifyPropertyChanged("SeriesFieldsCollectionView");
            }
        }

        public static readonly DependencyProperty SeriesInfoProperty = DependencyProperty.Register(
            "SeriesInfo", typeof(List<FieldInfoCombo>), typeof(ComboChartFieldList), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnSeriesInfoChanged));

        public List<FieldInfoCombo> SeriesInfo
        {
            get { return (List<FieldInfoCombo>)GetValue(SeriesInfoProperty); }
            set { SetValue(SeriesInfoProperty, value); }
        }

        /// <summary>
        /// Each incoming row gets its aggregation choices: the row-count placeholder gets only
        /// COUNT, and every other field gets all six. The list is then stored, as a shallow copy,
        /// through the SeriesInfoList setter.
        /// </summary>
        private static void OnSeriesInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboChartFieldList cfl = d as ComboChartFieldList;
            if (cfl == null) return;

            List<FieldInfoCombo> cl = e.NewValue as List<FieldInfoCombo>;
            if (cl == null) return;

            cl.ForEachWithIndex((si, i) =>
            {
                if (si.FieldName == _ROW)
                    si.ChartAggregationList = _aggregationCountList;
                else
                    si.ChartAggregationList = _aggregationAllList;
            });

            cfl.SeriesInfoList = cl;
        }

        /// <summary>
        /// Reacts when a row's field is changed. It looks the field up by name in the popup source,
        /// then copies alias, type and expression and resets the aggregation choices. Whatever
        /// property changed, it ends by writing SeriesInfo back to its binding source, unless the
        /// early return below is taken.
        /// </summary>
        private void OnSeriesInfoListPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FieldName")
            {
                // Returns before the binding update as well, so edits made before FieldInfo is set
                // are not pushed out.
                if (_fieldInfoCollectionVS == null || _fieldInfoCollectionVS.Source == null) return;

                FieldInfoCombo seriesInfo = sender as FieldInfoCombo;
                // Detached while this handler itself changes the row's properties, so those writes
                // do not re-enter it.
                seriesInfo.PropertyChanged -= OnSeriesInfoListPropertyChanged;

                // A row counts as new if it previously held nothing or the row-count placeholder.
                // Changing from "" to an ordinary field sets SUM, while changing from one ordinary
                // field to another keeps the chosen aggregation. Changing to the placeholder
                // always forces COUNT.
                bool CompleteNewField = seriesInfo.FieldNamePrev == _ROW || seriesInfo.FieldNamePrev == "";

                if (!string.IsNullOrEmpty(seriesInfo.FieldName))
                {
                    FieldInfoWithCheck fi = (_fieldInfoCollectionVS.Source as List<FieldInfoWithCheck>).Find(fi => fi.FieldName == seriesInfo.FieldName);
                    if (fi.FieldName == _ROW)
                    {
                        seriesInfo.ChartAggregationType = "COUNT";
                        seriesInfo.ChartAggregationList = _aggregationCountList;
                    }
                    else
                        seriesInfo.ChartAggregationList = _aggregationAllList;

                    if (CompleteNewField)
                    {
                        if (fi.FieldName != _ROW)
                            seriesInfo.ChartAggregationType = "SUM";
                    }

                    seriesInfo.FieldAlias = fi.FieldAlias;
                    seriesInfo.FieldType_ = fi.FieldType_;

                    seriesInfo.Expression = fi.Expression;
                }

                OnNotifyPropertyChanged("SeriesInfoList");

                seriesInfo.PropertyChanged += OnSeriesInfoListPropertyChanged;
            }

            // Pushes the current SeriesInfo value to its source. The rows in that list are the
            // same objects as in SeriesInfoList, so the owner sees this row's edit.
            var bindingExpressionBase = System.Windows.Data.BindingOperations.GetBindingExpression(this, SeriesInfoProperty);
            if (bindingExpressionBase != null) bindingExpressionBase.UpdateSource();
        }

        private List<FieldInfoCombo> _seriesInfoList;

        /// <summary>
        /// Works only when a different list is assigned: it unhooks the old rows, keeps a shallow
        /// copy so Add, Insert and Remove do not touch the list held by SeriesInfo, and hooks each
        /// new row.
        /// </summary>
        public List<FieldInfoCombo> SeriesInfoList
        {
            get
            {
                return _seriesInfoList;
            }
            set
            {
                if (ReferenceEquals(_seriesInfoList, value) == false)
                {
                    if (_seriesInfoList != null)
                        foreach (FieldInfoCombo fi in _seriesInfoList)
                            fi.PropertyChanged -= OnSeriesInfoListPropertyChanged;

                    _seriesInfoList = value != null ? value.ToList() : null;

                    if (_seriesInfoList != null)
                        foreach (FieldInfoCombo fi in _seriesInfoList)
                            fi.PropertyChanged += OnSeriesInfoListPropertyChanged;

                    OnNotifyPropertyChanged("SeriesInfoList");
                }
            }
        }

        public static readonly DependencyProperty FieldInfoProperty = DependencyProperty.Register(
            "FieldInfo", typeof(List<FieldInfoWithCheck>), typeof(ComboChartFieldList), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnFieldInfoChanged));

        public List<FieldInfoWithCheck> FieldInfo
        {
            get { return (List<FieldInfoWithCheck>)GetValue(FieldInfoProperty); }
            set { SetValue(FieldInfoProperty, value); }
        }

        /// <summary>
        /// Hooks Checked changes on the new list (remove-then-add avoids double hooks), caches the
        /// list, and builds the popup view and the name/alias drop-down source. The first pair is
        /// blank so each row's drop-down offers an empty choice.
        /// </summary>
        private static void OnFieldInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboChartFieldList cfl = d as ComboChartFieldList;
            if (cfl == null) return;

            List<FieldInfoWithCheck> fieldInfo = e.NewValue as List<FieldInfoWithCheck>;
            if (fieldInfo == null) return;

            cfl.FieldInfo.ForEach(fi => fi.PropertyChanged -= cfl.OnFieldInfoPropertyChanged);

            cfl.FieldInfo.ForEach(fi => fi.PropertyChanged += cfl.OnFieldInfoPropertyChanged);

            cfl.ApplyButtonHelper.SetCacheProperty("FieldInfo", cfl.FieldInfo);

            cfl._fieldInfoCollectionVS = new CollectionViewSource() { Source = fieldInfo };
            cfl.OnNotifyPropertyChanged("PopupFieldsCollectionView");

            List<FieldNamePair> sourceNamePair = fieldInfo.Select(fi => new FieldNamePair(fi.FieldName, fi.FieldAlias)).ToList();

            sourceNamePair.Insert(0, new FieldNamePair("", ""));  //  First entry regardless of sorting.

            List<FieldInfoCombo> seriesInfoPrev = cfl.SeriesInfoList;
            // The rows are cleared and then restored after the new drop-down source is in place,
            // so bindings re-read every row against the new field names.
            cfl.SeriesInfoList = new List<FieldInfoCombo>();

            cfl._seriesFieldsCollectionVS = new CollectionViewSource() { Source = sourceNamePair };
            cfl.OnNotifyPropertyChanged("SeriesFieldsCollectionView");

            cfl.SeriesInfoList = seriesInfoPrev;
        }

        /// <summary>
        /// Any check change re-raises FieldInfo, so anything bound to it is refreshed.
        /// </summary>
        private void OnFieldInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Checked")
                OnNotifyPropertyChanged("FieldInfo");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnNotifyPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
        public static readonly DependencyProperty SelectedMapMemberProperty = DependencyProperty.Register(
            "SelectedMapMember", typeof(MapMember), typeof(ComboChartFieldList), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Passed to the expression builder as the layer context for Arcade expressions.
        /// </summary>
        public MapMember SelectedMapMember
        {
            get { return (MapMember)GetValue(SelectedMapMemberProperty); }
            set { SetValue(SelectedMapMemberProperty, value); }
        }
        /// <summary>
        /// Full aggregation choices, with text from the localized resources. The list is static and
        /// shared by every row and every instance of this control.
        /// </summary>
        private static List<string> _aggregationAllList = new List<string>(new string[] {
            Charts.LocalResources.ChartPaneRes.COUNT,
            Charts.LocalResources.ChartPaneRes.SUM,
            Charts.LocalResources.ChartPaneRes.MEAN,
            Charts.LocalResources.ChartPaneRes.MEDIAN,
            Charts.LocalResources.ChartPaneRes.MIN,
            Charts.LocalResources.ChartPaneRes.MAX
        });

        /// <summary>
        /// The only choice offered to the row-count placeholder row.
        /// </summary>
        private static List<string> _aggregationCountList = new List<string>(new[] { Charts.LocalResources.ChartPaneRes.COUNT });

        /// <summary>
        /// Name of the row-count pseudo field. It is compared against FieldName in several places
        /// to decide on COUNT and the count-only list.
        /// </summary>
        static string _ROW = "<" + Charts.LocalResources.ChartPaneRes.Row + ">";
    }
    #endregion

}
