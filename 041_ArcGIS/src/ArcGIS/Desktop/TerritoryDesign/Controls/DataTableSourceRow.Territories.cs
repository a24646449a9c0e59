using System.Linq;
using ArcGIS.Desktop.TerritoryDesign.ViewModels;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    /// <summary>A row of the territory list: its territory cell (at the view model's name column) and its values.</summary>
    public partial class DataTableSourceRow
    {
        public DataTableSourceRow()
        {
        }

        /// <summary>A row of the view model with an empty cell for each of the count columns.</summary>
        internal DataTableSourceRow(ModifyTerritoriesViewModel vm, int count) : base(Enumerable.Repeat<object>(null, count))
        {
            ViewModel = vm;
        }

        /// <summary>A copy of the row (the same cells) for a new row list.</summary>
        public DataTableSourceRow(DataTableSourceRow row) : base(row)
        {
            ViewModel = row.ViewModel;
        }

        internal ModifyTerritoriesViewModel ViewModel { get; }

        /// <summary>Held while the row's forecast texts are read or set.</summary>
        public object InvalidateLock { get; } = new object();

        private Territory Territory => ViewModel != null && ViewModel.TerritoryNameColumn >= 0 && ViewModel.TerritoryNameColumn < Count
            ? this[ViewModel.TerritoryNameColumn] as Territory : null;

        public object TerritoryID => Territory?.ID;
        public string TerritoryName => Territory?.Name;
        public int TerritoryPrimaryOID => Territory?.PrimaryOID ?? -1;
        public bool IsLockedTerritory => Territory?.IsLocked ?? false;
        public bool IsCenterLocked => Territory?.IsCenterLocked ?? false;
        public bool IsRowSelected => ViewModel != null && ViewModel.SelectedRow == this;

        /// <summary>True when the row's territory has the id (or the territory of the row given); a row without territory id matches nothing.</summary>
        public bool IsEqualTerrID(object terrID)
        {
            var id = terrID is DataTableSourceRow row ? row.TerritoryID : terrID;
            return TerritoryID != null && TerritoryID.Equals(id);
        }

        /// <summary>Has the view model bring the row's forecast up to date when it is marked invalid.</summary>
        public void UpdateDataTableSourceForecast()
        {
            ViewModel?.UpdateInvalidForecast(this);
        }

        /// <summary>The values' assign and unassign buttons show with the row's selection.</summary>
        public void NotifyPropertyChangedValueInlineCommands()
        {
            foreach (var value in this.OfType<TerritoryValue>())
            {
                value.NotifyPropertyChangedValueInlineCommands();
            }
        }
    }
}
