/*
 * Code-behind for the filtered find-paths pane, working alongside its
 * FilteredFindPathsPaneViewModel DataContext. The constructor configures the main splitter once
 * the XAML is loaded. A preview key handler turns Ctrl+A in the path filter grid into selecting
 * every filter that shares the current cell's filter type. When an editable property value combo
 * box loads, its Text binding is rebuilt with the current property filter's display format.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Grids;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Keyboard = System.Windows.Input.Keyboard;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal partial class FilteredFindPathsPaneView
    {
        public FilteredFindPathsPaneView()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates MainSplitter.
            MainSplitter.SetTargetComponents(0, 2, 40, 60, false);
        }

        private void PathFiltersDataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            //if Ctrl+A is pressed, all items of the selected type are selected
            if (e.Key == Key.A && (Keyboard.Modifiers & ModifierKeys.Control) > 0)
            {
                // If the current cell's item is not a PathFilterInfoModel, the key is left
                // unhandled and the grid's default Ctrl+A applies.
                PathFilterInfoModel? pathFilter = PathFiltersDataGrid.CurrentCell.Item as PathFilterInfoModel;
                if (pathFilter != null)
                {
                    var viewModel = DataContext as FilteredFindPathsPaneViewModel;
                    if (viewModel?.CurrentConfiguration != null)
                    {
                        // Only rows whose containers have been generated are touched; any item
                        // without a DataGridRow container is skipped.
                        foreach (var item in viewModel.CurrentConfiguration.GetPathFilters().Where(pf => pf.FilterType == pathFilter.FilterType))
                        {
                            //We need to reset this first for selection to work properly
                            if (PathFiltersDataGrid.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow row)
                            {
                                row.IsSelected = false;
                                row.IsSelected = true;
                            }
                        }

                        // Handled only when a configuration exists, so the grid's own select-all
                        // does not run afterwards.
                        e.Handled = true;
                    }
                }
            }
        }

        //this is a workaround so that the binding contains the StringFormatConverter with the user entered value of the cell
        private void PropertyFilterValueComboBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Non-editable combo boxes keep the binding they already have.
            if (sender is ComboBox comboBox && comboBox.IsEditable)
            {
                var viewModel = DataContext as FilteredFindPathsPaneViewModel;
                if (viewModel != null)
                {
                    // The format is read once at load time, so a later change to
                    // DisplayFormatString applies only when the combo box loads again.
                    var binding = new Binding
                    {
                        Path = new PropertyPath($"DataContext.NewPropertyValue"),
                        RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(EditSafeDataGrid), 1),
                        StringFormat = viewModel.CurrentPropertyFilter.DisplayFormatString
                    };
                    comboBox.SetBinding(ComboBox.TextProperty, binding);
                }
            }
        }
    }
}
