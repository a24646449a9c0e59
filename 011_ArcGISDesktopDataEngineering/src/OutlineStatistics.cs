using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataEngineering
{
    /// <summary>
    /// The statistics of one map member: its fields, its record and selection counts, the statistics grid, and the
    /// tools, charts and selections that the pane's menus start on it.
    /// </summary>
    internal class OutlineStatistics
    {
        /// <summary>Set once the first chart of the session has been asked for (that one shows the wait message).</summary>
        internal static bool LoadedPytInfo;

        private readonly MapMember _mapMember;
        private StatisticsViewModel _statsVM;

        internal OutlineStatistics(MapMember mapMember)
        {
            _mapMember = mapMember;
            ParentLayer = mapMember.URI;
        }

        public string ParentLayer { get; }
        public List<DEField> Fields { get; } = new List<DEField>();
        public long TotalRecords { get; private set; }
        public long NumberOfSelectedFeatures { get; private set; }

        /// <summary>How many records the statistics shown were computed on.</summary>
        public long NumberComputedFeatures { get; internal set; }

        internal MapMember MapMember => _mapMember;
        internal bool IsFromRaster => _mapMember is BasicRasterLayer;

        /// <summary>Reads the member's fields and its counts.</summary>
        public async Task ObtainFields()
        {
            var descriptions = await ((IInternalMapMember)_mapMember).GetFieldDescriptions() ?? new ArcGIS.Desktop.Mapping.FieldDescription[0];
            Fields.Clear();
            foreach (var description in descriptions)
                Fields.Add(new DEField(new WrapperField(new DEFieldDescription(description)), "Source", IsFromRaster));
            await UpdateCountsAsync();
        }

        internal async Task UpdateCountsAsync()
        {
            TotalRecords = await QueuedTask.Run(() => (_mapMember as IDisplayTable)?.GetTable()?.GetCount() ?? 0);
            NumberOfSelectedFeatures = ((IInternalMapMember)_mapMember).SelectedCount;
        }

        /// <summary>The statistics engine for the member.</summary>
        internal IDataEngineeringService GetService() =>
            DataEngineeringModule.GetModule().Service?.GetDEService(Project.Current.GetID(), ParentLayer);

        /// <summary>The statistics grid of the member, made on first use.</summary>
        public Task<StatisticsViewModel> GetOutlineStatsVM()
        {
            _statsVM ??= new StatisticsViewModel(this);
            return Task.FromResult(_statsVM);
        }

        public Task OpenTable(DEField field)
        {
            if (TableManager.CanOpenTablePane(_mapMember))
                TableManager.OpenTablePane(_mapMember, TableViewMode.eAllRecords);
            return Task.CompletedTask;
        }

        /// <summary>Makes a chart of the type on the fields (a weight field after the weight marker is left off).</summary>
        public Task NewChartTableField(string fields, string type, string title)
        {
            string field = fields.Split(string.Format(DEUtils.weightFieldFormat, ""))[0];
            return new CalculateStatsUsingTool(_mapMember).CreateChart("temporalChart", field, title == "" ? field : title, type,
                MapView.Active?.Map?.Name ?? "", _mapMember is Layer ? "Layer" : "Table", ParentLayer);
        }

        /// <summary>Opens Calculate Field with the field's values as the expression, for a new field.</summary>
        public Task OpenToolCopyNewField(string field) =>
            Geoprocessing.OpenToolDialogAsync("management.CalculateField", Geoprocessing.MakeValueArray(_mapMember, "", "!" + field + "!"));

        /// <summary>
        /// Opens the tool's dialog with the member at position memberIndex and the fields at fieldsIndex; the other
        /// leading parameters get the empty value.
        /// </summary>
        public Task OpenTool(string emptyValue, string toolId, string fields, int fieldsIndex, int memberIndex, string title)
        {
            var values = Enumerable.Repeat<object>(emptyValue, System.Math.Max(fieldsIndex, memberIndex) + 1).ToArray();
            if (fields != "")
                values[fieldsIndex] = fields;
            values[memberIndex] = _mapMember;
            return Geoprocessing.OpenToolDialogAsync(toolId, Geoprocessing.MakeValueArray(values), null, null,
                GPExecuteToolFlags.Default, GPToolDialogFlags.ShowTaskContainer, title);
        }

        /// <summary>Selects the member's records that meet the where clause, then reads the counts again.</summary>
        public async Task Selection(string whereClause)
        {
            await Geoprocessing.ExecuteToolAsync("management.SelectLayerByAttribute",
                Geoprocessing.MakeValueArray(_mapMember, "NEW_SELECTION", whereClause));
            await UpdateCountsAsync();
        }
    }
}
