using System;
using System.Diagnostics;
using System.Linq;
using ArcGIS.Desktop.Internal.Framework.Controls;
using C1.WPF.Grid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// To validate the Date Time Value entered in Provenance Grid through Edit Cell Factory
    /// </summary>
    internal class ProvenanceGridCellFactory : BaseDetailsViewGridCellFactory
    {
        /// <summary>
        /// This function returns a boolean bit to indicating if edit is to be allowed for the row i.e. DataObject for Rows.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public override bool AllowEditing(GridCellRange range)
        {
            // This assumes the grid's DataContext is a ProvenanceDetailsPage. detailpage is
            // dereferenced below without a null check.
            var detailpage = Grid.DataContext as ProvenanceDetailsPage;

            var row = range?.Row ?? -1;

            // A null range becomes row -1 and is refused.
            if (row < 0)
                return false;

            var instanceProvenance = Grid.Rows.ElementAt(row).DataItem as InstanceProvenance;

            // The PropertyName column is editable only on a new instance row, and only when the
            // column and row allow it.
            if (Grid.Columns[range.Column].ColumnName.Equals(detailpage.Parent._provenancePropertyNameDictionary[ProvenancePropertyNameEnum.PropertyName]))
            {
                return !Grid.Columns[range.Column].IsReadOnly && !instanceProvenance.IsDifferentProvenanceRow
                    && (instanceProvenance?.IsNewInstance ?? false);
            }


            // InstanceId, TypeName, ObjectID and GlobalID columns are never editable. Unlike the
            // properties grid, SourceType is not in this list.
            var allowedProperties = !Grid.Columns[range.Column].ColumnName.Equals(detailpage.Parent._provenancePropertyNameDictionary[ProvenancePropertyNameEnum.InstanceId]) &&
                !Grid.Columns[range.Column].ColumnName.Equals(detailpage.Parent._provenancePropertyNameDictionary[ProvenancePropertyNameEnum.TypeName]) &&
                !Grid.Columns[range.Column].ColumnName.Equals(detailpage.Parent._provenancePropertyNameDictionary[ProvenancePropertyNameEnum.ObjectID]) &&
                !Grid.Columns[range.Column].ColumnName.Equals(detailpage.Parent._provenancePropertyNameDictionary[ProvenancePropertyNameEnum.GlobalID]);


            return !Grid.Columns[range.Column].IsReadOnly && !instanceProvenance.IsDifferentProvenanceRow && allowedProperties;

        }


        /// <summary>
        /// Provenance Grid is not a property page Grid, hence any error on Edits should be displayed in the Activity Pane as erros not as tooltip.
        /// and also the cell should be refreshed to reflect it green - indicating successfull edit.
        /// Hence we will Invoke the Base Function to set the Activity Pane error and also call refresh grid to update the green tooltip
        /// </summary>
        public override void OnEditEnded(GridCellRange range, FrameworkElement editor, bool editCancelled)
        {
            try
            {
                // The base call reports edit errors to the Activity Pane. The refresh then redraws
                // the cell so it shows the successful-edit state.
                base.OnEditEnded(range, editor, editCancelled);
                Grid.Refresh();
            }
            catch(Exception e)
            {
                // Exceptions from ending the edit or refreshing are only traced, so a failed edit
                // never escapes into the grid's event handling.
                Trace.WriteLine(e.Message);
            }
        }


        /// <summary>
        /// This method is used to create Editing Controls in the cell based on the property type 
        /// For Date Time Property - string type, it creates  DateTime Picker, in other ways gets delegated to Base
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public override FrameworkElement CreateCellEditor(GridCellRange range)
        {

            var propertyName = Grid.Columns[range.Column].Header;
            var detailpage = Grid.DataContext as ProvenanceDetailsPage;
            // The row is taken from the grid's current editor range, not from the range argument.
            // No edit in progress (-1 or null) falls through to the base editor.
            var instanceProvenance = Grid?.EditorRange?.Row is int i and not -1 ? Grid.Rows.ElementAt(i).DataItem as InstanceProvenance : null;

            if (instanceProvenance is not null && !instanceProvenance.IsDifferentProvenanceRow)
            {
                // This match ignores case, while ProvenanceGridColumn matches the header
                // case-sensitively. If no match is found, valueIndex is -1.
                var valueIndex = instanceProvenance.Values.FindIndex(0, p => p.Name.Equals(propertyName, StringComparison.InvariantCultureIgnoreCase));
                // The binding path targets Values[i].Date for date/time-related types and
                // Values[i].Value for everything else. For example, index 3 with a date type gives
                // "Values[3].Date".
                return Utilities.ProvenanceHelper.GetDynamicEditorControlBasedOnPropertyType(instanceProvenance.Values[valueIndex].Name, instanceProvenance.Values[valueIndex].Type, $"Values[{valueIndex}].{(Utilities.IsDateTimeRelatedType(instanceProvenance.Values[valueIndex].Type) ? "Date" : "Value")}", Grid, range, detailpage.Parent, instanceProvenance, "Parent.SearchManager");
            }
            return base.CreateCellEditor(range);
        }

        public override void Cell_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // If the user pressed Tab while a combobox is in the cell
            //
            if (e.Key == Key.Tab)
            {
                // Tab is swallowed while a combo box is in the cell, so focus does not leave the
                // cell mid-selection.
                if (Utilities.GetLastChildOfType<PreviewComboBox>(sender as GridCellView) is PreviewComboBox)
                {
                    e.Handled = true;
                }
            }

            // When Enter, set the selection of the combobox to the previewed item or commit the date time picker text
            //
            if (e.Key == Key.Enter)
            {
                if (Utilities.GetLastChildOfType<PreviewComboBox>(sender as GridCellView) is PreviewComboBox combobox)
                {
                    combobox.SelectedItem = combobox.PreviewItem;
                }
                else if (Utilities.GetLastChildOfType<DateTimePicker>(sender as GridCellView) is DateTimePicker datetimePicker)
                {
                    // On Enter, any text typed into the picker but not yet committed is applied.
                    HandleIntermediateTextForDateTimePicker(datetimePicker);
                }
            }
        }

        public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell, Thickness internalBorders)
        {
            base.PrepareCell(cellType, range, cell, internalBorders);
            // After the base preparation, header cells get a tooltip.
            Utilities.SetGridColumnHeaderCellToolTip(cellType, cell);
        }
    }
}
