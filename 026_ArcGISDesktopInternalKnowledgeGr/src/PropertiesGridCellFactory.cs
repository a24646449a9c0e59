using System;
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
    /// This calls will be used to filter the objects to BaseGridCellFactory for allowing Editing of only valid rows with open editor on F2/Enter/Single Click.
    /// </summary>
    internal class PropertiesGridCellFactory : BaseDetailsViewGridCellFactory
    {
        /// <summary>
        /// This function returns a boolean bit to indicating if edit is to be allowed for the row i.e. DataObject for Rows.
        /// for New Instance, allows all rows; for existing instances - allows only rows with Editable property
        /// to prevent editing for domain conflicts
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public override bool AllowEditing(GridCellRange range)
        {

            // Rows whose values come from different domains are never editable, whatever the
            // instance state or selected cell.
            var instanceProperty = Grid.Rows.ElementAt(range.Row).DataItem as InstanceProperty;

            if (instanceProperty != null && instanceProperty.IsDifferentDomains)
                return false;

            var instance = Grid.Rows.ElementAt(range.Row).DataItem as InstanceProperty;

            // A new provenance instance always returns true so the editor opens; the read-only
            // fields are controlled through IsEditable instead of by refusing the edit.
            if (instance != null && (instance.Parent?.IsProvenanceInstanceSelected ?? false) && instance.IsNewInstance)
            {
                // InstanceId, SourceType, ObjectID, GlobalID, PropertyName and TypeName stay
                // read-only on a new provenance instance; every other property name is editable.
                var allowedProperties = !(instance.Name.Equals(instance.Parent.KnowledgeGraphViewDetailsControlVM._provenancePropertyNameDictionary[ProvenancePropertyNameEnum.InstanceId]) ||
                    instance.Name.Equals(instance.Parent.KnowledgeGraphViewDetailsControlVM._provenancePropertyNameDictionary[ProvenancePropertyNameEnum.SourceType]) ||
                    instance.Name.Equals(instance.Parent.KnowledgeGraphViewDetailsControlVM._provenancePropertyNameDictionary[ProvenancePropertyNameEnum.ObjectID]) ||
                    instance.Name.Equals(instance.Parent.KnowledgeGraphViewDetailsControlVM._provenancePropertyNameDictionary[ProvenancePropertyNameEnum.GlobalID]) ||
                    instance.Name.Equals(instance.Parent.KnowledgeGraphViewDetailsControlVM._provenancePropertyNameDictionary[ProvenancePropertyNameEnum.PropertyName]) ||
                    instance.Name.Equals(instance.Parent.KnowledgeGraphViewDetailsControlVM._provenancePropertyNameDictionary[ProvenancePropertyNameEnum.TypeName]));

                // This sets state on the data item as a side effect, so each call overwrites
                // IsEditable for this row.
                instance.IsEditable = allowedProperties;
                return true;
            }

            // -- then we are only looking at new instances AND editing is only permitted if the range is a single cell
            var newRow = Grid.Rows.ElementAt(range.Row).DataItem as INewInstanceHelper;
            // Only a single-cell range can be edited. On an existing instance only column 2 is
            // editable; on a new instance any column is. Rows that do not implement
            // INewInstanceHelper are never editable.
            return newRow != null && (range.Row == range.Row2) && (range.Column == range.Column2) && (newRow.IsNewInstance || (range.Column == 2));
        }

        public override void Cell_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // If the user pressed Tab (but not Shift)
            //
            if (e.Key == Key.Tab)
            {
                bool shiftKey = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;

                // If the focused cell editor is a String Editor by checking the name
                // Set focus the corresponding open large text editor cell
                //
                if (Utilities.GetLastChildOfType<TextBox>(sender as GridCellView) is TextBox stringEditor && stringEditor.Name?.Equals("stringEditor") == true
                    && stringEditor.IsKeyboardFocused)
                {
                    // Shift+Tab from the string editor is left unhandled, so the grid's normal
                    // backward navigation runs.
                    if (shiftKey)
                        return;

                    // Tab is marked handled so the grid does not move to the next cell, and focus
                    // moves to the cell's large text editor button instead.
                    e.Handled = true;

                    // set focus to next text editor cell
                    if (Utilities.GetLastChildOfType<Button>(sender as GridCellView) is Button focusElement)
                        Keyboard.Focus(focusElement);

                    return;
                }

                // If the focused cell editor is a large text editor by checking the name
                // Set focus the corresponding string editor cell
                //
                if (Utilities.GetLastChildOfType<Button>(sender as GridCellView) is Button lgTextEditor && lgTextEditor.Name?.Equals("largeTextEditor") == true
                    && lgTextEditor.IsKeyboardFocused)
                {
                    // Shift+Tab from the large text editor moves back to the string editor in the
                    // same cell. A plain Tab is not handled, so the grid moves on as usual.
                    if (shiftKey)
                    {
                        e.Handled = true;
                        if ((Utilities.GetLastChildOfType<TextBox>(sender as GridCellView) is TextBox focusElement))
                            Keyboard.Focus(focusElement);

                    }
                    return;
                }

            }

            // When Enter, set the selection of the combobox to the previewed item and finish editing
            //
            if (e.Key == Key.Enter)
            {
                if (Utilities.GetLastChildOfType<PreviewComboBox>(sender as GridCellView) is PreviewComboBox combobox)
                {
                    // Enter commits the item highlighted in the drop-down. Without this, only the
                    // item selected before keyboard navigation would be kept.
                    combobox.SelectedItem = combobox.PreviewItem;
                }

                // Important to end editing
                if (Grid is ProFlexGrid actualGrid)
                {
                    // The edit is finished on Enter whether or not a combo box was present.
                    actualGrid.FinishEditing(false);
                }
            }
        }
    }
}
