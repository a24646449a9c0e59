using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataEngineering
{
    /// <summary>
    /// The statistics pane of one map member: the member's fields (SourceInfo, the view's list), the statistics grid
    /// of the fields added to it (StatPane) and the commands the pane's menus run on them.
    /// </summary>
    internal class OutlineStatisticsViewModel : Pane
    {
        internal const string ViewPanelID = "esri_dataengineering_OutlineStatisticsViewModel";

        private readonly CIMDataEngineeringView _view;
        private readonly Map _map;
        private OutlineStatistics _outStats;
        private StatisticsViewModel _statPane;
        private bool _isNotCalculating = true;

        public OutlineStatisticsViewModel(CIMDataEngineeringView view, Map map)
        {
            _view = view;
            _map = map;
            ContentID = ViewPanelID;
        }

        /// <summary>Opens a pane on the member of the view's map; null without a map view.</summary>
        internal static OutlineStatisticsViewModel CreatePane(MapView view, string uri, string name)
        {
            if (view?.Map == null)
                return null;
            var module = DataEngineeringModule.GetModule();
            var cim = module.FindCachedCIMOutStats(uri) ?? new CIMDataEngineeringView { ViewType = ViewPanelID, ViewableObjectPath = uri, MapURI = view.Map.URI };
            module.CacheCIMOutStat(uri, cim);
            var vm = FrameworkApplication.Panes.Create(ViewPanelID, cim, view.Map) as OutlineStatisticsViewModel;
            if (vm != null)
            {
                vm.Caption = name;
                vm.Content = new OutlineStatisticsView { DataContext = vm };
                module.CacheOutStatVM(uri, vm);
            }
            return vm;
        }

        internal string LayerURI => _view.ViewableObjectPath;

        public OutlineStatistics OutStats
        {
            get => _outStats;
            set => SetProperty(ref _outStats, value);
        }

        /// <summary>Fields to add to the statistics when the grid starts.</summary>
        public List<string> FieldsToAddAtStart { get; set; }

        /// <summary>The statistics grid; made when first asked for, taking the fields queued for start-up.</summary>
        public StatisticsViewModel StatPane
        {
            get
            {
                if (_statPane == null && OutStats != null)
                {
                    _statPane = OutStats.GetOutlineStatsVM().Result;
                    AddSelectedFieldsFromTable();
                }
                return _statPane;
            }
        }

        public MapMember GetMapMember() => (MapMember)_map?.FindLayer(LayerURI) ?? _map?.FindStandaloneTable(LayerURI);

        public mitaDorType ShapeType => (GetMapMember() as BasicFeatureLayer)?.ShapeType ?? mitaDorType.mitaDorNull;
        public bool IsTable => GetMapMember() is StandaloneTable;
        public bool IsFromRaster => GetMapMember() is BasicRasterLayer;
        public bool ViewAliases => _view.UseFieldAliases;
        public IEnumerable<DEField> SourceInfo => OutStats?.Fields ?? new List<DEField>();
        public string SelectionInStats2Level { get; set; } = "";
        public long NumberComputedFeatures => OutStats?.NumberComputedFeatures ?? 0;

        public bool IsNotCalculating
        {
            get => _isNotCalculating;
            set => SetProperty(ref _isNotCalculating, value);
        }

        /// <summary>Which wait message shows (0 none, 1 the chart tools loading).</summary>
        public int WaitMessage { get; private set; }

        public void EnabledWaitMessage(int message, bool cancellable)
        {
            WaitMessage = message;
            NotifyPropertyChanged(nameof(WaitMessage));
        }

        public DEField GetFieldByName(string name) => SourceInfo.FirstOrDefault(f => f.FieldName == name);

        public List<DEField> GetFieldByNames(string names) =>
            names.Split(';').Select(GetFieldByName).Where(f => f != null).ToList();

        /// <summary>
        /// The names (';' joined) of the fields treated as either type; with both Unknown, the fields that can be
        /// deleted (not the shape or object id).
        /// </summary>
        public string GetValidFieldNamesFromString(string names, DataEngineeringTreatFieldAsType type1, DataEngineeringTreatFieldAsType type2)
        {
            bool any = type1 == DataEngineeringTreatFieldAsType.Unknown && type2 == DataEngineeringTreatFieldAsType.Unknown;
            return string.Join(";", GetFieldByNames(names)
                .Where(f => any ? f.FieldType != FieldType.Geometry && f.FieldType != FieldType.OID : f.TreatFieldAs == type1 || f.TreatFieldAs == type2)
                .Select(f => f.FieldName));
        }

        public bool ContainTypes(string names, DataEngineeringTreatFieldAsType[] types) =>
            GetFieldByNames(names).Any(f => types.Contains(f.TreatFieldAs));

        public bool AllSameType(string names, DataEngineeringTreatFieldAsType type) =>
            GetFieldByNames(names).All(f => f.TreatFieldAs == type);

        private CIMDataEngineeringStatisticColumn Column(string name)
        {
            var column = _view.Columns?.FirstOrDefault(c => c.Name == name);
            if (column == null)
            {
                column = new CIMDataEngineeringStatisticColumn { Name = name, IsVisible = true };
                _view.Columns = (_view.Columns ?? new CIMDataEngineeringStatisticColumn[0]).Append(column).ToArray();
            }
            return column;
        }

        public void HideColumn(string name) => Column(name).IsVisible = false;

        public void FreezeColumn(string name) => Column(name).IsFrozen = !Column(name).IsFrozen;

        public void RemoveFieldFromStats(string names)
        {
            foreach (var field in GetFieldByNames(names))
                StatPane?.Fields.Remove(field);
        }

        /// <summary>Adds the fields to the statistics grid (replacing its fields when asked) and computes them when asked.</summary>
        public void AddFieldsToCalculate(string names, bool calculate, bool selectInGrid, bool replace)
        {
            if (StatPane == null)
                return;
            if (replace)
                StatPane.Fields.Clear();
            foreach (var field in GetFieldByNames(names).Where(f => f.CanBeAddedToStatistics))
            {
                if (!StatPane.Fields.Contains(field))
                    StatPane.Fields.Add(field);
                field.ToCalculate = calculate;
                field.IsSelectedInDataGrid = selectInGrid;
            }
            StatPane.ConfigUpdate(calculate);
        }

        /// <summary>Adds and computes the fields queued for start-up.</summary>
        public void AddSelectedFieldsFromTable()
        {
            var names = FieldsToAddAtStart;
            FieldsToAddAtStart = null;
            if (names != null && names.Count > 0)
                AddFieldsToCalculate(string.Join(";", names), true, false, false);
        }

        /// <summary>The chart of the field's mini chart: a histogram of numbers, bars of categories, a line over time.</summary>
        public Task OpenMiniChart(string fieldName)
        {
            var field = GetFieldByName(fieldName);
            if (field == null || OutStats == null)
                return Task.CompletedTask;
            string type = field.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType ? "histogram"
                : field.TreatFieldAs == DataEngineeringTreatFieldAsType.TimestampType ? "line" : "bar";
            return OutStats.NewChartTableField(fieldName, type, "");
        }

        public async void CreateChart(string fieldName) => await OpenMiniChart(fieldName);

        public void OpenTable(string fieldNames)
        {
            var mapMember = GetMapMember();
            if (mapMember != null && TableManager.CanOpenTablePane(mapMember))
                TableManager.OpenTablePane(mapMember, TableViewMode.eAllRecords);
        }

        /// <summary>Opens the member's symbology to map the field.</summary>
        public void ThematicMap(string fieldName)
        {
            FrameworkApplication.DockPaneManager.Find("esri_mapping_symbologyDockPane")?.Activate();
        }

        /// <summary>The field type filter of the field list; a field whose type is not checked is hidden.</summary>
        public List<FieldTypeViewItem> FieldTypes { get; } = FieldTypeViewItem.CreateItems();

        public void AddFieldTypeFilter()
        {
            foreach (var field in SourceInfo)
            {
                bool shown = !Enum.TryParse("esriFieldType" + field.FieldType, out esriFieldType type) || FieldTypes[0].IsFilterSelected(type);
                field.Visibility = shown ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
