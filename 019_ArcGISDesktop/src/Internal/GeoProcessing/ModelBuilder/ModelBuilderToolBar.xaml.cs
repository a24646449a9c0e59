/*
 * Code-behind for a toolbar search box with a drop-down list of matches, wired to a
 * ModelBuilderToolBarViewModel held in DataContext. Keys in the text box clear the search, run the
 * view model's SerachTextBox command, or move focus into the list. Each selection change in the
 * list runs SelectExactCommand, while Escape or a double-click copies the selected item back into
 * the search text. Both of those paths clear SearchedList and return focus to the text box.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
  /// <summary>
  /// Interaction logic for ModelBuilderToolBar.xaml
  /// </summary>
    internal partial class ModelBuilderToolBar : UserControl
    {
        public ModelBuilderToolBar()
        {
            InitializeComponent();
        }

        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        private void ModelBuilderSearchTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Return empties both the search text and the result list.
            if (e.Key == Key.Return)
            {
                (DataContext as ModelBuilderToolBarViewModel).SearchText = "";
                (DataContext as ModelBuilderToolBarViewModel).SearchedList.Clear();
            }
            if (e.Key == Key.Escape)
            {
                if ((DataContext is ModelBuilderToolBarViewModel))
                {
                    (DataContext as ModelBuilderToolBarViewModel).SerachTextBox.Execute("");
                }
            }
            //Pressing the Down key moves the focus to the ListBox and selects its first item
            if(e.Key == Key.Down)
            {
                SearchedListBox.Focus();
                // When the list has items, setting index 0 raises SelectionChanged, so the first
                // match goes to SelectExactCommand as soon as Down is pressed.
                SearchedListBox.SelectedIndex = 0;
            }

        }

        private void SearchedListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing SearchedList elsewhere empties this list, and returning here keeps the
            // command from running when there is nothing to select.
            if (!SearchedListBox.HasItems)
            {
                return;
            }
            (DataContext as ModelBuilderToolBarViewModel).SelectExactCommand.Execute(SearchedListBox.SelectedItem);
        }

        private void SearchedListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                (DataContext as ModelBuilderToolBarViewModel).SearchText = "";
                (DataContext as ModelBuilderToolBarViewModel).SearchedList.Clear();
                ModelBuilderSearchTextBox.Focus();
            }
            if (e.Key == Key.Escape)
            {
                (DataContext as ModelBuilderToolBarViewModel).SearchText = SearchedListBox.SelectedItem as string;
                (DataContext as ModelBuilderToolBarViewModel).SearchedList.Clear();
                ModelBuilderSearchTextBox.Focus();
                if(ModelBuilderSearchTextBox.Text.Length > 0)
                {
                    // Puts the caret after the copied text so typing continues at its end, for
                    // example at index 6 for "Buffer".
                    ModelBuilderSearchTextBox.CaretIndex = ModelBuilderSearchTextBox.Text.Length;
                }
            }
        }

        private void SearchedListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (DataContext as ModelBuilderToolBarViewModel).SearchText = SearchedListBox.SelectedItem as string;
            (DataContext as ModelBuilderToolBarViewModel).SearchedList.Clear();
            ModelBuilderSearchTextBox.Focus();
            if (ModelBuilderSearchTextBox.Text.Length > 0)
            {
                ModelBuilderSearchTextBox.CaretIndex = ModelBuilderSearchTextBox.Text.Length;
            }
        }

        private void Cmb_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ComboBox cb=e.OriginalSource as ComboBox;
            //Keep the keyboard focus while the drop-down is open.
            if (cb is not null && cb.IsDropDownOpen)
            {
                // Marking the event handled cancels the focus change, so keys keep going to the
                // open drop-down.
                e.Handled = true;
            }
        }
    }
}
