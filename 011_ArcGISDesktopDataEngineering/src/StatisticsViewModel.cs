using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.DataEngineering
{
    /// <summary>
    /// The statistics grid of a member: the fields added to it with their statistics, and what is selected in it
    /// (SelectionInfo, in the _key_ROW_/CELL_... forms the grid's menus read).
    /// </summary>
    public class StatisticsViewModel : PropertyChangedBase
    {
        private readonly OutlineStatistics _outStats;

        internal StatisticsViewModel(OutlineStatistics outStats)
        {
            _outStats = outStats;
        }

        public ObservableCollection<DEField> Fields { get; private set; } = new ObservableCollection<DEField>();

        public string SelectionInfo { get; set; } = "";

        /// <summary>
        /// Computes the statistics of the fields marked ToCalculate (when calculate is set): the engine answers a
        /// JSON object of statistic name to raw value, which goes into the field.
        /// </summary>
        public void ConfigUpdate(bool calculate)
        {
            if (calculate)
            {
                var service = _outStats.GetService();
                foreach (DEField field in Fields.Where(f => f.ToCalculate).ToList())
                {
                    string json = service?.QueryStatistics(new[] { field.FieldName }, field.WWeightField ?? "", 0);
                    if (string.IsNullOrEmpty(json))
                        continue;
                    ReflectionSet.UpdateField(field, JsonConvert.DeserializeObject<Dictionary<string, string>>(json));
                    field.ToCalculate = false;
                    field.UpdateInternalInfo(false);
                }
                _outStats.NumberComputedFeatures = _outStats.TotalRecords;
            }
            NotifyPropertyChanged(nameof(Fields));
        }

        /// <summary>Reads the member's record and selection counts again.</summary>
        public async void UpdateInfoAboutLayer(bool updateSelection)
        {
            await _outStats.UpdateCountsAsync();
        }

        /// <summary>The one type the grid's fields are treated as (a column sorts only then); text columns sort as text.</summary>
        public DataEngineeringTreatFieldAsType IsOneFilterApplied(string column)
        {
            if (DEUtils.TextColumnsForAlls.Contains(column))
                return DataEngineeringTreatFieldAsType.NominalType;
            var types = Fields.Select(f => f.TreatFieldAs).Distinct().ToList();
            return types.Count == 1 ? types[0] : DataEngineeringTreatFieldAsType.Unknown;
        }

        public void SortColumn(string column, bool descending)
        {
            bool asString = DEUtils.TextColumnsForAlls.Contains(column) || IsOneFilterApplied(column) == DataEngineeringTreatFieldAsType.NominalType;
            var sorted = Fields.ToList();
            sorted.Sort(new PropertyComparer(f => ReflectionSet.GetStatValueFromFld(f, column), asString, !descending,
                CultureInfo.CurrentCulture.CompareInfo, CompareOptions.None));
            Fields = new ObservableCollection<DEField>(sorted);
            NotifyPropertyChanged(nameof(Fields));
        }

        public async void OpenFields(string fields)
        {
            if (DataEngineeringModule.Mapping is IInternalDesignView designView)
                await designView.OpenFieldsViewFromMapMemberAsync(_outStats.MapMember, fields.Split(';'));
        }

        public void OpenAttributeTable()
        {
            if (TableManager.CanOpenTablePane(_outStats.MapMember))
                TableManager.OpenTablePane(_outStats.MapMember, TableViewMode.eAllRecords);
        }
    }
}
