/*
 * Options page that edits which spatial sort auto numbering uses. It loads the choice from the
 * shared clearing-grid options on construction and tracks edits through the property setter. On
 * commit it writes the choice back, notifies listeners with the prior options and marks the
 * project dirty.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.Common.Enums;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options;

internal class AutoNumberPageViewModel : Page
{
    private SpatialSortEmum _selectedSpatialSort = SpatialSortEmum.PEANO;
    public AutoNumberPageViewModel()
    {
        ReinitializeAsync();
    }

    public SpatialSortEmum SelectedSpatialSort
    {
        get
        {
            return _selectedSpatialSort;
        }
        set
        {
            // IsModified is set only when the value actually changes; the notification below is
            // raised either way.
            if (SetProperty(ref _selectedSpatialSort, value, () => SelectedSpatialSort))
            {
                IsModified = true;
            }
            NotifyPropertyChanged("SelectedSpatialSort");
        }
    }

    protected override Task CommitAsync()
    {
        // Cloned before the write so listeners receive the options as they were before this
        // commit.
        ClearingGridsOptionsModel OldOptions = DefenseModule.ClearingGridsOptions.Clone();

        DefenseModule.ClearingGridsOptions.SelectedSpatialSort = SelectedSpatialSort;
        MapToolMediator.Notify("OnClearingGridsOptionsChanged", OldOptions);

        //Set dirty flag
        Project.Current?.SetDirty(true);

        return Task.FromResult(0);
    }

    protected override Task ReinitializeAsync()
    {
        // Writes the field directly, so loading the stored value never marks the page modified.
        _selectedSpatialSort = DefenseModule.ClearingGridsOptions.SelectedSpatialSort;
        NotifyPropertyChanged("SelectedSpatialSort");
        return base.ReinitializeAsync();
    }
}
