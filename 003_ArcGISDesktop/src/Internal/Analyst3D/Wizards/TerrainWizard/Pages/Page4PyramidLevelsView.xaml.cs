/*
 * Handles pyramid-level page events: it blocks edits on full-resolution and overview rows, focuses
 * cell editors, hands deletable selections to the delete button, commits tolerance text on Tab,
 * and syncs resolution-bound selection into the wizard model.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

using QuaneniaSoftware.Windows.Controls.Editors;

using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages;

/// <summary>
/// Interaction logic for Page4PyramidLevelsView.xaml
/// </summary>
partial class Page4PyramidLevelsView : UserControl
{
    private void OnDataGridBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
    {
        if (e.Row.DataContext is PyramidLevelVM { IsOverview: true } or PyramidLevelVM { IsFullResolution: true })
        {
            e.Cancel = true;
        }
    }

    private void OnDataGridPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
    {
        // Set focus to the first editable field of the DataGrid
        var editControl = e.EditingElement as Control ?? WpfUtil.GetChildOfType<Control>(e.EditingElement);
        if (editControl == null)
        {
            return;
        }

        editControl.Focus();
    }

    private void OnPyramidLevelsSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var selectedElems = PyramidLevelsDataGrid.SelectedItems.OfType<PyramidLevelVM>()
                                                 .Where(vm => vm is not null && !vm.IsFullResolution && !vm.IsOverview)
                                                 .ToList();
        DeleteLevelButton.CommandParameter = selectedElems;
    }

    private void OnToleranceKeyDown(object sender, KeyEventArgs e)
    {
        // Committing keeps the typed value before focus moves; Handled stays false so Tab still
        // moves focus.
        if (e.Key == Key.Tab)
        {
            (sender as DoubleEditBox)?.CommitText();
            e.Handled = false;
        }
    }

    private void OnResolutionBoundsDGSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var vm = (DataContext as Page4PyramidLevelsViewModel)?.WizardVM;
        if (vm is null)
        {
            return;
        }

        // Each change replaces the stored list with the grid's whole current selection.
        vm.SelectedResolutionBoundRows = ResolutionBoundsDataGrid.SelectedItems.Cast<TerrainFeatureClassVM>().ToList();
    }

    private void FilterResolutionBoundClasses(object sender, FilterEventArgs e)
    {
        // Rows with a zero surface feature type, or items of another type, are hidden.
        e.Accepted = e.Item is TerrainFeatureClassVM vm && vm.SelectedSurfaceFeatureType != 0;
    }
}
