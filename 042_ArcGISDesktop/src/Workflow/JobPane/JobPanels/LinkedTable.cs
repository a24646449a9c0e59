/*
 * Holds one linked table for the panel: its grid columns, its records, an empty record used for
 * adding, and whether it is expanded and which row is selected. Expanding a table selects its
 * empty record and collapsing clears the selection, which is what the view model's add mode relies
 * on. CreateColumns builds the DataGrid columns, on the UI thread, from the fields of one record.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
    internal class LinkedTable : PropertyChangedBase
    {
        private ReadOnlyObservableCollection<DataGridColumn> fieldDefs;
        public ReadOnlyObservableCollection<DataGridColumn> FieldDefs
        {
            get { return fieldDefs; }
            set { SetProperty(ref fieldDefs, value, () => FieldDefs); }
        }

        public string RecordContainer { get; internal set; }
        public string TableAlias { get; internal set; }
        /// <summary>
        /// The placeholder a new record is typed into; it is selected whenever the table is
        /// expanded.
        /// </summary>
        public AuxRecord EmptyRecord { get; set; }
        private ObservableCollection<AuxRecord> records;
        public ObservableCollection<AuxRecord> Records
        {
            get { return records; }
            set { SetProperty(ref records, value, () => Records); }
        }

        private bool isExpanded;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set { 
                // Selection changes only on a real change of expansion: true selects the empty
                // record and false clears it.
                if (SetProperty(ref isExpanded, value, () => IsExpanded))
                {
                    if (value)
                        SelectedItem = EmptyRecord;
                    else
                        SelectedItem = null;
                    NotifyPropertyChanged(() => SelectedItem);
                }
            }
        }

        private AuxRecord selectedItem;
        public AuxRecord SelectedItem
        {
            get { return selectedItem; }
            set { SetProperty(ref selectedItem, value, () => SelectedItem); }
        }

        /// <summary>
        /// Builds one text column per field of fieldDef. Column i binds to RecValue[i] of each row,
        /// so rows have to keep the same field order as fieldDef; an empty field list gives no
        /// columns.
        /// </summary>
        public ReadOnlyObservableCollection<DataGridColumn> CreateColumns(AuxRecord fieldDef)
        {
            // DataGridColumn objects are WPF dependency objects, so they are created through the
            // UI dispatcher.
            return Application.Current.Dispatcher.Invoke(new Func<ReadOnlyObservableCollection<DataGridColumn>>(() =>
            {
                var result = new System.Collections.Generic.List<DataGridColumn>();

                for (int index = 0; index < fieldDef.RecValue.Count; index++)
                {
                    var field = fieldDef.RecValue[index];

                    var column = new DataGridTextColumn();
                    column.DisplayIndex = index;
                    column.Header = field.DisplayName;
                    column.MinWidth = 80;
                    column.Width = new DataGridLength(50, DataGridLengthUnitType.Auto);
                    column.Binding = new Binding(string.Format("RecValue[{0}].GridDisplayValue", index));
                    if (field.DisplayType == ExtendedPropertiesDisplayType.Date)
                    {
                        // Dates are shown in the current culture's short date format and sorted by
                        // tick count, so they sort by date and not as text.
                        column.Binding.StringFormat = " " + System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                        column.SortMemberPath = string.Format("RecValue[{0}].GridDisplayValue.Ticks", index);
                    }
                    else
                    {
                        column.Binding.StringFormat = " {0}";
                    }
                    // The last column takes the remaining width. Example: with three fields,
                    // columns 0 and 1 size to their content with at least 80 units and column 2 is
                    // star-sized.
                    if (index == (fieldDef.RecValue.Count - 1))
                    {
                        column.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                    }

                    result.Add(column);
                }

                return new ReadOnlyObservableCollection<DataGridColumn>(new ObservableCollection<DataGridColumn>(result));
            }));
        }
    }
}
