using ArcGIS.Desktop.Internal.Framework.Controls;
using C1.WPF.Grid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// To validate the Date Time Value entered in Provenance Grid of Dataset View through Edit Cell Factory
    /// </summary>
    internal class ProvenanceSourceGridCellFactory : BaseDetailsViewGridCellFactory
    {
        /// <summary>
        /// This function returns a boolean bit to indicating if edit is to be allowed for the row i.e. DataObject for Rows.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public override bool AllowEditing(GridCellRange range)
        {
            // Source provenance cells are never editable, so the key handling below only takes
            // effect in editors opened some other way.
            return false;
        }

        public override void Cell_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // If the user pressed Tab while a combobox is in the cell
            //
            if (e.Key == Key.Tab)
            {
                // Tab is swallowed while a combo box is in the cell, so focus stays in the cell.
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
                    // On Enter, any uncommitted text typed into the date picker is pushed through
                    // before the edit ends.
                    HandleIntermediateTextForDateTimePicker(datetimePicker);
                }
            }
        }

        public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell, Thickness internalBorders)
        {
            base.PrepareCell(cellType, range, cell, internalBorders);
            // Header cells get their tooltip after the base preparation.
            Utilities.SetGridColumnHeaderCellToolTip(cellType, cell);
        }
    }
}
