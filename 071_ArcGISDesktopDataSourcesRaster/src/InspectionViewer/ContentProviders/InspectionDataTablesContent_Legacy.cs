/*
 * Supplies the column types and the view model behind a grid that lists inspection features. Each
 * custom column turns an InspectionFeature row into one kind of cell text or image: a formatted
 * date field, a geometry or measurement icon, a snapshot count, a measurement label, or plain
 * attribute text. InspectionsTableViewModel builds the columns from the current inspection schema
 * and refreshes the grid whenever an inspection feature update event fires. It also keeps three
 * things in step: the grid's selection, each feature's IsSelected flag and the shared
 * CurrentInspectionState selection, publishing a selection-changed event unless its silent flag is
 * set. Nothing touches the grid until SetGrid supplies one, and grid work is queued onto the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using C1.WPF.Grid;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders
{
    /// <summary>
    /// Column for schema fields marked DateEnabledField; it fills the TextBlock of the given cell
    /// template with that field's value from the row's details, formatted with the schema's date
    /// format.
    /// </summary>
    internal class InspectionDateTemplatedColumn : GridColumn
    {
        /// <summary>
        /// Compared with each detail value's FieldName using string.Equals, which is ordinal and
        /// case-sensitive, so "Date" and "date" are different fields.
        /// </summary>
        private string _fieldName;

        internal InspectionDateTemplatedColumn(string field, DataTemplate template)
        {
            _fieldName = field;
            CellTemplate = template;
        }

        /// <summary>
        /// Only data cells of InspectionFeature rows that have Details and whose content is a
        /// TextBlock are handled here; headers, rows without details and non-TextBlock content fall
        /// through to the base binding.
        /// </summary>
        protected override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            if (cellContent != null)
            {
                if (row.DataItem is InspectionFeature inspectionEntry)
                {
                    if (inspectionEntry.Details != null && cellType == GridCellType.Cell)
                    {
                        if (cellContent is TextBlock textBlock)
                        {
                            // With no matching field, value is null and the cell is left empty,
                            // so an entry's details need not hold every date field.
                            var value = inspectionEntry.Details?.Values?.FirstOrDefault(x => _fieldName.Equals(x.FieldName));
                            if (value == null)
                            {
                                textBlock.Text = string.Empty;
                                return;
                            }

                            // When the schema gives no format (null, empty or blank), the binding
                            // below gets no converter and WPF shows the value's default text.
                            var format = InspectionSchemaUtil.GetDateFormat(value);
                            // The binding's Source is the stored value object itself with no Path,
                            // so the text reflects the value held when the cell is bound.
                            textBlock.SetBinding(TextBlock.TextProperty, new Binding
                            {
                                Source = value.Value,
                                Converter = string.IsNullOrWhiteSpace(format) ? null : new DateColumnConverter(format),
                            });
                            return;
                        }
                    }
                }
            }
            base.BindCellContent(cellContent, cellType, row);
        }

        /// <summary>
        /// One-way formatter. DateTime values use the schema pattern with CurrentCulture, not the
        /// culture argument the binding passes in. Other values use ToString, and null becomes an
        /// empty string; for example, with format "yyyy" a DateTime shows only its four-digit year.
        /// </summary>
        private sealed class DateColumnConverter : IValueConverter
        {
            private string _format;

            internal DateColumnConverter(string format)
            {
                _format = format;
            }

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value is DateTime dateTime)
                {
                    return dateTime.ToString(_format, System.Globalization.CultureInfo.CurrentCulture) ?? System.String.Empty;
                }

                return value?.ToString() ?? System.String.Empty;
            }

            /// <summary>
            /// Hands the text back unchanged, or Binding.DoNothing for null so the source is left
            /// as it is.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return value ?? System.Windows.Data.Binding.DoNothing;
            }
        }
    }

    /// <summary>
    /// Icon column: measurement entries get an icon from the kind of measurement geometry info, and
    /// other features get one from their geometry type (point, line or polygon).
    /// </summary>
    internal class InspectionTypeIconColumn : GridImageColumn
    {
        protected override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            // Rows that are not InspectionFeature, or that have no Details, use the base image
            // binding; rows with details return even when the content is not an Image.
            if (row.DataItem is InspectionFeature feature)
            {
                if (feature.Details != null)
                {
                    InspectionFeatureEntryGeometryInfo geometryInfo = feature?.SourceEntity?.GeometryInfo;

                    if (cellContent is Image icon)
                    {
                        // Measurement entries are tested first, so they never fall into the point,
                        // line or area icons even when their geometry info also carries a
                        // geometry.
                        if (feature is MeasurementEntry)
                        {
                            if (geometryInfo is InspectionDistanceMeasurementFeatureImage)
                            {
                                icon.Source = Application.Current.Resources["MeasureDistance16"] as ImageSource;
                            }
                            else if (geometryInfo is InspectionAreaMeasurementFeatureImage)
                            {
                                icon.Source = Application.Current.Resources["MeasureArea16"] as ImageSource;
                            }
                            else if (geometryInfo is InspectionHeightMeasurementFeatureImage)
                            {
                                icon.Source = Application.Current.Resources["MeasureHeight16"] as ImageSource;
                            }
                        }
                        else if (geometryInfo?.Geometry != null)
                        {
                            if (geometryInfo.Geometry is MapPoint)
                            {
                                icon.Source = Application.Current.Resources["AddPoint16"] as ImageSource;
                            }
                            else if (geometryInfo.Geometry is Polyline)
                            {
                                icon.Source = Application.Current.Resources["AddLine16"] as ImageSource;
                            }
                            else if (geometryInfo.Geometry is Polygon)
                            {
                                icon.Source = Application.Current.Resources["AddArea16"] as ImageSource;
                            }
                        }
                        // The 16x16 size is applied even when no branch above matched and the
                        // image source was left unchanged.
                        icon.Height = 16d;
                        icon.Width = 16d;
                    }

                    return;
                }
            }

            base.BindCellContent(cellContent, cellType, row);
        }
    }

    /// <summary>
    /// Shows how many items are in a feature's Entries. Data cells expect the cell value to be the
    /// InspectionFeature itself; null Entries shows "0", and any other value shows empty text.
    /// </summary>
    internal class InspectionSnapshotCountColumn : GridColumn
    {
        public override string GetCellText(GridCellType cellType, GridRow row)
        {
            object cellValue = Grid.GetCellValue(cellType, row, this);
            if (cellType == GridCellType.ColumnHeader)
            {
                return cellValue?.ToString() ?? string.Empty;
            }
            else if (cellType == GridCellType.Cell)
            {
                if (cellValue is InspectionFeature inspectionEntry)
                {
                    var entriesCount = inspectionEntry.Entries?.Count ?? 0;
                    return entriesCount.ToString();
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Shows the geometry info's LabelText for MeasurementEntry cells; every other feature, or a
    /// measurement with no geometry info, gets an empty cell.
    /// </summary>
    internal class InspectionMeasurementColumn : GridColumn
    {
        public override string GetCellText(GridCellType cellType, GridRow row)
        {
            object cellValue = Grid.GetCellValue(cellType, row, this);
            if (cellType == GridCellType.ColumnHeader)
            {
                return cellValue?.ToString() ?? string.Empty;
            }
            else if (cellType == GridCellType.Cell)
            {
                if (cellValue is MeasurementEntry measurementEntry)
                {
                    if (measurementEntry.SourceEntity?.GeometryInfo != null)
                    {
                        return measurementEntry.SourceEntity.GeometryInfo.LabelText;
                    }
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Text column for non-date schema fields. The matched detail value goes to
    /// InspectionFeatureAttributeValueToString, which receives null when the field is absent or
    /// Details or Values is null. Headers and non-feature values use the cell value's ToString.
    /// </summary>
    internal class InspectionGridColumn : GridColumn
    {
        private string _fieldName;

        internal InspectionGridColumn(string fieldName)
        {
            _fieldName = fieldName;
        }

        public override string GetCellText(GridCellType cellType, GridRow row)
        {
            object cellValue = Grid.GetCellValue(cellType, row, this);
            if (cellType == GridCellType.Cell)
            {
                if (cellValue is InspectionFeature inspectionEntry)
                {
                    var value = inspectionEntry.Details?.Values?.FirstOrDefault(x => _fieldName.Equals(x.FieldName));
                    return InspectionSchemaUtil.InspectionFeatureAttributeValueToString(value);
                }
            }
            return cellValue?.ToString() ?? string.Empty;
        }
    }

    /// <summary>
    /// Copies a feature's detail values, converted to strings, into a field-name-keyed dictionary
    /// at construction and exposes it read-only; later changes to the feature are not reflected.
    /// </summary>
    internal class InspectionRowEntry
    {
        public IReadOnlyDictionary<string, object> Values => _values;
        // dictionary key should always be the field name, value should be the string representation
        protected Dictionary<string, object> _values = new Dictionary<string, object>();
        private InspectionFeature _entry;

        internal InspectionRowEntry(InspectionFeature entry)
        {
            _entry = entry;
            Initialize();
        }

        protected virtual void Initialize()
        {
            if (_entry?.Details?.Values != null)
            {
                foreach (var kvp in _entry.Details.Values)
                {
                    var stringValue = InspectionSchemaUtil.InspectionFeatureAttributeValueToString(kvp);
                    // Dictionary.Add throws ArgumentException if two detail values share a
                    // FieldName.
                    _values.Add(kvp.FieldName, stringValue);
                }
            }
        }
    }

    internal class InspectionsTableViewModel : InspectionViewerConfigurationAwareViewModel
    {
        /// <summary>
        /// Kept so the finalizer can unsubscribe from InspectionFeatureUpdatedEvent.
        /// </summary>
        private SubscriptionToken _inspectionFeatureUpdatedSubscriptionToken;
        /// <summary>
        /// Reads the controller's list on every access rather than holding its own copy.
        /// </summary>
        public IReadOnlyList<InspectionFeature> Inspections => InspectionController.Instance.Inspections;

        ProFlexGrid _grid;
        /// <summary>
        /// While true, ClearSelection and the add and remove helpers change selection without
        /// publishing InspectionViewerSelectionChangedEvent; only ClearGridSelection sets it, and
        /// it puts it back to false straight after clearing.
        /// </summary>
        private bool _isSilentSelectionChange = false;

        /// <summary>
        /// On collection, clears the shared selection (publishing the change unless silent) and
        /// drops the update subscription.
        /// </summary>
        ~InspectionsTableViewModel()
        {
            ClearSelection();
            if (_inspectionFeatureUpdatedSubscriptionToken != null)
            {
                InspectionFeatureUpdatedEvent.Unsubscribe(_inspectionFeatureUpdatedSubscriptionToken);
                _inspectionFeatureUpdatedSubscriptionToken = null;
            }
        }

        internal InspectionsTableViewModel() : base()
        {
            // CanExecute reads the shared selection: open needs exactly one selected feature,
            // delete and clear need at least one, and delete-all needs at least one inspection in
            // the list.
            OpenSelectedEntryCommand = new RelayCommand(HandleOpenSelectedEntryAsync, HasSingleSelectedRow, true, true);
            DeleteSelectedEntriesCommand = new RelayCommand(HandleDeleteSelectedEntriesAsync, HasSelectedRow, true, true);
            DeleteAllEntriesCommand = new RelayCommand(HandleDeleteAllEntriesAsync, () => Inspections.Count > 0, true, true);
            ClearSelectionCommand = new RelayCommand(async (object args) => await HandleClearAndCloseSelectionAsync(), HasSelectedRow, true, true);

            // Any feature update, whatever its payload, just refreshes the whole grid.
            _inspectionFeatureUpdatedSubscriptionToken = InspectionFeatureUpdatedEvent.Subscribe((args) => RefreshGrid(), false);
        }

        /// <summary>
        /// Does nothing until SetGrid has supplied a grid; the refresh itself runs on the UI
        /// thread.
        /// </summary>
        internal void RefreshGrid()
        {
            if (_grid != null)
            {
                Utilities.RunOnUIThread(
                    () =>
                    {
                        _grid.Refresh();
                    }
                );
            }
        }

        private bool HasSingleSelectedRow()
        {
            return CurrentInspectionState.Instance.SelectedInspectionFeatures.Count == 1;
        }

        private bool HasSelectedRow()
        {

            return CurrentInspectionState.Instance.SelectedInspectionFeatures.Any();
        }

        private void Initialize()
        {
            if (_grid != null)
            {
                SetupColumns();
            }
        }

        /// <summary>
        /// Rebuilds the columns from scratch. With a schema, it adds the icon column, the snapshot
        /// count, one column per schema field in schema order, then a Measurement column if the
        /// project has an adjusted image collection. For example, a text field "Status" and a date
        /// field "Inspected" with an adjusted collection give five columns: icon, Snapshots,
        /// Status, Inspected, Measurement. With no schema, the grid is left with no columns.
        /// </summary>
        private void SetupColumns()
        {
            Utilities.RunOnUIThread(
                () =>
                {
                    if (_grid == null)
                    {
                        return;
                    }

                    _grid.Columns.Clear();

                    InspectionSchema schema = InspectionController.Instance.GetCurrentInspectionSchema();
                    if (schema != null)
                    {
                        _grid.Columns.Add(new InspectionTypeIconColumn() { Header = string.Empty, Width = new System.Windows.GridLength(24d) });
                        _grid.Columns.Add(new InspectionSnapshotCountColumn() { Header = InspectionViewerResources.Snapshots, Width = new System.Windows.GridLength(90d) });
                        if (schema?.InspectionFields != null)
                        {
                            foreach (InspectionFeatureAttribute attribute in schema.InspectionFields)
                            {
                                string name = attribute.Name;
                                if (attribute.DateEnabledField)
                                {
                                    // WPF's FindResource throws if no resource has this key; the
                                    // "as" cast yields null if the resource is not a DataTemplate.
                                    DataTemplate editTemplate = _grid.FindResource("ReadOnlyCellTemplate") as DataTemplate;
                                    _grid.Columns.Add(new InspectionDateTemplatedColumn(name, editTemplate) { Header = name });
                                }
                                else
                                {
                                    _grid.Columns.Add(new InspectionGridColumn(name) { Header = name });
                                }
                            }
                        }
                        if (InspectionController.Instance.ProjectHasAdjustedImageCollection)
                        {
                            _grid.Columns.Add(new InspectionMeasurementColumn() { Header = InspectionViewerResources.Measurement });
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Accepts only the first grid; later calls return at once. After storing it, columns are
        /// built and the shared selection is copied onto the rows.
        /// </summary>
        internal void SetGrid(ProFlexGrid grid, IReadOnlyList<InspectionFeature> selectedInspectionFeatures)
        {
            if (_grid != null)
            {
                return;
            }

            _grid = grid;

            Initialize();
            SyncSelection();
        }

        public ArcGIS.Desktop.Framework.RelayCommand OpenSelectedEntryCommand { get; private set; }

        private Task HandleOpenSelectedEntryAsync()
        {
            return InspectionController.Instance.OpenSelectedInspectionFeatureAsync();
        }

        public ArcGIS.Desktop.Framework.RelayCommand DeleteSelectedEntriesCommand { get; private set; }

        public ArcGIS.Desktop.Framework.RelayCommand DeleteAllEntriesCommand { get; private set; }
        public ArcGIS.Desktop.Framework.RelayCommand ClearSelectionCommand { get; private set; }

        /// <summary>
        /// Clears the highlight on every row, then clears the shared selection except
        /// doNotClearFeatures. With isSilent set, no selection-changed event is published.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        internal void ClearGridSelection(bool isSilent, IReadOnlyList<InspectionFeature> doNotClearFeatures = null)
        {
            Utilities.RunOnUIThread(
                () =>
                {
                    try
                    {
                        if (_grid != null)
                        {
                            foreach (GridRow row in _grid.Rows)
                            {
                                row.Background = null;
                            }
                        }
                        if (CurrentInspectionState.Instance.SelectedInspectionFeatures.Any())
                        {
                            _isSilentSelectionChange = isSilent;
                            ClearSelection(doNotClearFeatures);
                            _isSilentSelectionChange = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        InspectionController.Instance.LogError(ex, nameof(InspectionsTableViewModel), nameof(ClearGridSelection), false);
                    }
                }
            );
        }

        /// <summary>
        /// Resets the shared inspection state first, passing clearFilter through. It then clears
        /// any selection left, publishing the change, and removes the row highlights.
        /// </summary>
        internal async Task HandleClearAndCloseSelectionAsync(bool clearFilter = true)
        {
            await CurrentInspectionState.Instance.ResetAsync(null, true, clearFilter, true, true);

            // clear selections in table
            ClearSelection();
            ClearGridSelection(false);
        }

        /// <summary>
        /// Keeps the feature being loaded selected. When it is null the keep list is empty, so
        /// ClearSelection takes its full-clear path.
        /// </summary>
        internal override Task OnInspectionStateResetAsync(InspectionFeature loadingInspectionFeature)
        {
            List<InspectionFeature> doNotClearFeatures = new List<InspectionFeature>();
            if (loadingInspectionFeature != null)
            {
                doNotClearFeatures.Add(loadingInspectionFeature);
            }
            ClearSelection(doNotClearFeatures);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Acts only when the shared state no longer has a selected entry; otherwise the selection
        /// is left alone.
        /// </summary>
        internal override Task OnInspectionFeatureDeletedAsync(InspectionFeature deletedFeature)
        {
            // There was no selectedInspectionFeature (the layer for the current selection was closed)
            // reset selections

            if (CurrentInspectionState.Instance.SelectedInspectionEntry == null)
            {
                ClearSelection();
                ClearGridSelection(false);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Columns are rebuilt before "Inspections" is announced, so bound views reread the list
        /// against the new columns; the base handler runs last.
        /// </summary>
        protected override async Task OnConfigurationSetAsync()
        {
            SetupColumns();
            NotifyPropertyChanged("Inspections");
            await base.OnConfigurationSetAsync();
        }

        /// <summary>
        /// Deletes only when the user answers Yes; any other answer returns a completed task
        /// without deleting.
        /// </summary>
        private Task HandleDeleteAllEntriesAsync()
        {
            if (DialogManager.ShowMessageBox(InspectionViewerResources.ConfirmDeleteAllInspectionFeatures, InspectionViewerResources.DeleteAll, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes)
            {
                return Task.CompletedTask;
            }
            return InspectionController.Instance.DeleteAllInspectionFeaturesAsync();
        }

        private async Task HandleDeleteSelectedEntriesAsync()
        {
            await InspectionController.Instance.DeleteSelectedInspectionsAsync();
        }

        public bool ShowAllRecords => true;

        /// <summary>
        /// The shared collection is changed only after the loop has finished enumerating it. For
        /// example, with {A, B, C} selected and B kept, A and C lose IsSelected and are removed one
        /// by one, while B stays. With no keep list, every feature is cleared with a single
        /// ClearSelectedInspectionFeatures call. Either way the event is published with a null
        /// payload.
        /// </summary>
        private void ClearSelection(IReadOnlyList<InspectionFeature> doNotClearFeatures = null)
        {
            bool requiresClearSelection = false;
            // Features kept by doNotClearFeatures keep IsSelected set and stay in the shared
            // selection; only the cleared features are removed from the shared state.
            List<InspectionFeature> clearedFeatures = new List<InspectionFeature>();
            foreach (var entry in CurrentInspectionState.Instance.SelectedInspectionFeatures)
            {
                // only clear an entry if it is not in the do not clear features
                if (doNotClearFeatures == null || !doNotClearFeatures.Contains(entry))
                {
                    requiresClearSelection = true;
                    entry.IsSelected = false;
                    clearedFeatures.Add(entry);
                }
            }

            // only executes if anything was selected
            if (requiresClearSelection)
            {
                // An empty keep list is treated like null, so the whole selection is cleared at
                // once.
                if (doNotClearFeatures == null || doNotClearFeatures.Count == 0)
                {
                    CurrentInspectionState.Instance.ClearSelectedInspectionFeatures();
                }
                else
                {
                    CurrentInspectionState.Instance.RemoveSelectedInspectionFeatures(clearedFeatures);
                }

                if (!_isSilentSelectionChange)
                {
                    InspectionViewerSelectionChangedEvent.Publish(null);
                }
            }
        }

        /// <summary>
        /// For every inspection, sets IsSelected from membership in the shared selection and gives
        /// the matching row the ColumnHeaderSelectedBackground, or no background. Features with no
        /// matching row in the grid's cells only get their flag updated.
        /// </summary>
        internal void SyncSelection()
        {
            Utilities.RunOnUIThread(
                () =>
                {
                    if (_grid == null)
                    {
                        return;
                    }

                    foreach (var entry in InspectionController.Instance.Inspections)
                    {
                        bool selected = CurrentInspectionState.Instance.SelectedInspectionFeatures.Contains(entry);

                        entry.IsSelected = selected;

                        GridRow row = _grid.Cells.Rows.FirstOrDefault(x => x.DataItem == entry);
                        if (row != null)
                        {
                            row.Background = selected ? _grid.ColumnHeaderSelectedBackground : null;
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Flags each feature, adds them to the shared selection, then publishes the whole
        /// resulting selection rather than just the added features.
        /// </summary>
        private void AddToSelectedInspectionFeatures(IEnumerable<InspectionFeature> features)
        {
            foreach (InspectionFeature feature in features)
            {
                feature.IsSelected = true;
            }

            CurrentInspectionState.Instance.AddSelectedInspectionFeatures(features);

            if (!_isSilentSelectionChange)
            {
                InspectionViewerSelectionChangedEvent.Publish(CurrentInspectionState.Instance.SelectedInspectionFeatures);
            }
        }

        /// <summary>
        /// Mirror of the add helper: clears flags, removes from the shared selection and publishes
        /// what remains selected.
        /// </summary>
        private void RemoveSelectedInspectionFeatures(IEnumerable<InspectionFeature> features)
        {
            foreach (InspectionFeature feature in features)
            {
                feature.IsSelected = false;
            }

            CurrentInspectionState.Instance.RemoveSelectedInspectionFeatures(features);

            if (!_isSilentSelectionChange)
            {
                InspectionViewerSelectionChangedEvent.Publish(CurrentInspectionState.Instance.SelectedInspectionFeatures);
            }
        }

        /// <summary>
        /// Maps a grid selection operation onto the shared selection. NewSelection clears and then
        /// adds, so two events can fire: a null payload, then the new selection. A null list or any
        /// other operation does nothing. Cast is lazy, so a non-InspectionFeature item throws only
        /// when the helpers enumerate it, after a NewSelection has already cleared.
        /// </summary>
        public void UpdateSelection(List<object> selected, ProFlexGridSelectionOperation selectionOperation)
        {
            Utilities.RunOnUIThread(
                () =>
                {
                    IEnumerable<InspectionFeature> features = selected?.Cast<InspectionFeature>();
                    if (features != null)
                    {
                        // Reset Selection
                        if (selectionOperation == ProFlexGridSelectionOperation.NewSelection)
                        {
                            ClearSelection();
                            AddToSelectedInspectionFeatures(features);
                        }
                        else if (selectionOperation == ProFlexGridSelectionOperation.AddSelection)
                        {
                            AddToSelectedInspectionFeatures(features);
                        }
                        else if (selectionOperation == ProFlexGridSelectionOperation.RemoveSelection)
                        {
                            RemoveSelectedInspectionFeatures(features);
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Adds every inspection from the controller list without clearing first, so features that
        /// are already selected are passed to the shared state again.
        /// </summary>
        public void SelectAll(Type dataGridType)
        {
            AddToSelectedInspectionFeatures(Inspections);
        }
    }
}
