using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.ViewModels
{
    /// <summary>
    /// Picks several fields of one layer or standalone table (the fields whose values together make
    /// a node set's key): one field picker a row, each over the same map member.
    /// </summary>
    internal class MultiFieldsPickerViewModel : PropertyChangedBase
    {
        public MultiFieldsPickerViewModel(MapMember layerOrTable)
        {
            FieldPickerCollection = new FieldPickerCollection { new FieldPickerItem(layerOrTable) };
        }

        public FieldPickerCollection FieldPickerCollection { get; }
    }

    /// <summary>The rows of a multi field picker.</summary>
    internal class FieldPickerCollection : ObservableCollection<FieldPickerItem>
    {
        /// <summary>The fields picked in the rows, in row order, without blanks or repeats.</summary>
        public List<string> GetAllSelectedFieldNames() =>
            this.Select(item => item?.SelectedFieldName).Where(name => !string.IsNullOrWhiteSpace(name)).Distinct().ToList();
    }

    /// <summary>One row of a multi field picker: a field of the map member.</summary>
    internal class FieldPickerItem : PropertyChangedBase
    {
        private string _selectedFieldName = string.Empty;

        public FieldPickerItem(MapMember layerOrTable) => LayerOrTable = layerOrTable;

        public MapMember LayerOrTable { get; }

        public string SelectedFieldName
        {
            get => _selectedFieldName;
            set => SetProperty(ref _selectedFieldName, value);
        }
    }
}
