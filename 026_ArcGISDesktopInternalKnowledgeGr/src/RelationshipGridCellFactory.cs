using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Controls;
using C1.WPF.Grid;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// This calls will be used to filter the objects to BaseGridCellFactory for allowing Editing of only valid rows with open editor on F2/Enter/Single Click.
    /// </summary>
    internal class RelationshipGridCellFactory : BaseDetailsViewGridCellFactory
    {
        /// <summary>
        /// For Details view, editing is always allowed for a new instance
        /// </summary>
        public override bool AllowEditing(GridCellRange range)
        {
            
            // Row index and data item only; the column and the range size are not checked here.
            var row = Grid.Rows.ElementAt(range.Row).DataItem as INewInstanceHelper;
            
            return row != null && row.IsNewInstance;
        }

        public override void Cell_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Override for the ENTER key - set the value in the combo when using keyboardnavigation
            if (e.Key == Key.Enter)
            {
                // Enter commits the keyboard-highlighted combo item as the selection.
                if (Utilities.GetLastChildOfType<PreviewComboBox>(sender as GridCellView) is PreviewComboBox combobox)
                {
                    combobox.SelectedItem = combobox.PreviewItem;
                }
            }

            // If the user pressed Tab (with or without Shift)
            //
            if (e.Key == Key.Tab)
            {
                // Tab handling applies only while an ExtendedComboBox drop-down is open. Otherwise
                // Tab falls through to normal grid navigation.
                var combobox = Utilities.GetLastChildOfType<ExtendedComboBox>(sender as GridCellView);

                var shiftKey = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;

                    // If the popup is open, and the Relationship Manager is not focused, then focus it.
                    //
                    if (combobox is not null && combobox.IsDropDownOpen)
                    {
                    if (!shiftKey)
                    {
                        // This expects the popup to be a StackPanel with exactly two children, the
                        // second being the manager button. Any other layout leaves Tab unhandled.
                        if (combobox.PopupContent is StackPanel panel && panel.Children.Count == 2
                            && panel.Children[1] is Button button && button.IsEnabled && !button.IsKeyboardFocused)
                        {
                            e.Handled = true;
                            Keyboard.Focus(button);
                        }
                    }
                    // Next, if the Relationship Manager is focused, then close the popup and set the focus back to the ComboBox
                    //
                    else if (shiftKey)
                    {
                        // Shift+Tab from the focused manager button returns focus to the combo box
                        // and leaves the popup open.
                        if (combobox.PopupContent is StackPanel panel && panel.Children.Count == 2
                            && panel.Children[1] is Button button && button.IsEnabled && button.IsKeyboardFocused)
                        {
                            e.Handled = true;
                            Keyboard.Focus(combobox);
                        }
                    }
                }
            }            

        }
    }
}
