/*
 * Code-behind for a list of DEField items named de_fields. It keeps each field's IsSelectedInList
 * flag in step with the ListBox selection. It also sends clicks on an item's image buttons to the
 * OutlineStatisticsViewModel taken from DataContext, and adds a Ctrl+A select-all. Select-all
 * relies on the cntr field, which a Ctrl keydown must have set just before.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.DataEngineering
{
    /// <summary>
    /// Interaction logic for OutlineStatisticsView.xaml
    /// </summary>
    public partial class OutlineStatisticsView : UserControl
    {
        /// <summary>
        /// True only while the last key de_fields saw was a Ctrl key; any other key, including A,
        /// clears it.
        /// </summary>
        private bool cntr = false;

        public OutlineStatisticsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The button's DataContext is the DEField of its list row, which is passed to
        /// OutStats.OpenTable. A missing view model, sender or field ends the handler without
        /// action.
        /// </summary>
        private async void TableFieldInList_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = (OutlineStatisticsViewModel)this.DataContext;
            if (viewModel == null)
                return;

            Button bu = sender as Button;
            if (bu == null)
                return;

            DEField field = bu.DataContext as DEField;

            if (field == null)
                return;

            await viewModel.OutStats.OpenTable(field);
        }

        private void ListBoxItem_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var viewModel = (OutlineStatisticsViewModel)this.DataContext;
            var img = e.OriginalSource as Image;

            FrameworkElement element = e.Source as FrameworkElement;
            if (element == null)
                return;
            DEField item = element.DataContext as DEField;

            // The image buttons act only when their field is already selected; a click on an image
            // in an unselected row does nothing here.
            if (item != null && img != null)
            {
                if (item.IsSelectedInList)
                {
                    Button but = img.Parent as Button;
                    if (but == null)
                        return;
                    // Dispatch depends on the button's x:Name, so these strings must match the
                    // names in the XAML.
                    if (but.Name == "ChartFieldInList")
                        viewModel.CreateChart(item.FieldName);
                    if (but.Name == "TableFieldInList")
                        viewModel.OpenTable(item.FieldName);
                    if (but.Name == "MapFieldInList")
                        viewModel.ThematicMap(item.FieldName);
                    return;
                }
            }
            //we click outside the item's buttons
            else
            {
                var items = de_fields.Items;
                if (items != null)
                {
                    int count = 0;
                    foreach (var it in items)
                    {
                        var but = it as DEField;
                        if (but.IsSelectedInList)
                            count++;
                    }
                    // With more than one field selected and neither Shift nor Ctrl held, a plain
                    // click collapses the selection. Clearing SelectedItems makes SelectionChanged
                    // reset the removed items' flags, and the clicked field is then flagged again.
                    if (count > 1)
                    {
                        if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) ||
                        System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift) ||
                        System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) ||
                        System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl)
                        )
                            return;
                        de_fields.SelectedItems.Clear();
                        item.IsSelectedInList = true;
                    }
                }
            }
        }

        private void de_fields_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //getting ctrl + A
            switch (e.Key)
            {
                case Key.A:
                    // A works as select-all only if Ctrl was the key pressed just before it and is
                    // still held. Every DEField is flagged before SelectAll, and Handled keeps the
                    // ListBox from handling the keystroke itself.
                    if (cntr && (Keyboard.Modifiers & ModifierKeys.Control) != 0)
                    {
                        for (int i = 0; i < de_fields.Items.Count; i++)
                        {
                            DEField des = (DEField)de_fields.Items[i];
                            des.IsSelectedInList = true;
                        }
                        de_fields.SelectAll();
                        e.Handled = true;
                    }
                    // Reset here, so a second A press needs a fresh Ctrl keydown.
                    cntr = false;
                    break;
                case Key.LeftCtrl:
                case Key.RightCtrl:
                    cntr = true;
                    break;
                default:
                    cntr = false;
                    break;
            }
        }

        /// <summary>
        /// Items are cast straight to DEField, so the list must hold only DEField objects.
        /// </summary>
        private void de_fields_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            foreach (var item in e.AddedItems)
            {
                DEField it = (DEField)item;
                it.IsSelectedInList = true;
            }
            foreach (var item in e.RemovedItems)
            {
                DEField it = (DEField)item;
                it.IsSelectedInList = false;
            }
            e.Handled = false;
        }

        /// <summary>
        /// Closing the field-type filter popup is what makes the view model apply the filter.
        /// </summary>
        private void FieldFilterType_PopupClosed(object sender, RoutedEventArgs e)
        {
            var viewModel = (OutlineStatisticsViewModel)this.DataContext;
            viewModel.AddFieldTypeFilter();
        }
    }
}
