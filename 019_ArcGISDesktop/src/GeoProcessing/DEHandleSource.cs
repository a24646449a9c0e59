using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// The data the data engineering pane works on. The source is copied to the output (or used as
    /// it is for the output "None") and shown in the source's map; an empty dummy of it in memory
    /// takes the fields the queued tools will add, so the next tools can offer them.
    /// </summary>
    internal class DEHandleSource
    {
        private static int _dummyCount;

        private readonly DESelectorSource _source;
        private readonly string _output;
        private bool _isTable;
        private string _dummyDataset;

        public DEHandleSource(DESelectorSource source, string output)
        {
            _source = source;
            _output = output;
        }

        /// <summary>
        /// The layer or standalone table that shows the data in the map.
        /// </summary>
        public MapMember MapMember { get; private set; }

        /// <summary>
        /// The dataset the queued tools run on: the output copy, or the source for the output "None".
        /// </summary>
        public object CopyDataset { get; private set; }

        /// <summary>
        /// Copies the source to the output and adds the copy to the map.
        /// </summary>
        public async Task UpdateOutput()
        {
            object input = _source.IsDataset ? _source.URI : (object)_source.MapMember;
            _isTable = _source.IsDataset
                ? await QueuedTask.Run(() => { using (var table = DEREadFields.OpenTable(_source.URI)) { return !(table is FeatureClass); } })
                : !(_source.MapMember is FeatureLayer);

            if (_output == "None")
            {
                CopyDataset = input;
                MapMember = _source.IsDataset ? await AddToMap(_source.URI) : _source.MapMember;
                return;
            }

            string tool = _isTable ? "management.CopyRows" : "management.CopyFeatures";
            var result = await Geoprocessing.ExecuteToolAsync(tool, Geoprocessing.MakeValueArray(input, _output), null, null, null, GPExecuteToolFlags.None);
            if (result.IsFailed)
                return;
            CopyDataset = _output;
            MapMember = await AddToMap(_output);
        }

        private Task<MapMember> AddToMap(string path)
        {
            return QueuedTask.Run<MapMember>(() =>
            {
                if (_isTable)
                    return StandaloneTableFactory.Instance.CreateStandaloneTable(new Uri(path), _source.Map);
                return LayerFactory.Instance.CreateLayer(new Uri(path), _source.Map);
            });
        }

        /// <summary>
        /// Makes the empty dummy: the data's schema with no row (the object id below 0).
        /// </summary>
        public async Task CreateDummyDatasetAsync(List<DEField> oidFields)
        {
            string dummy = @"memory\DEDummy" + (++_dummyCount).ToString();
            string where = oidFields != null && oidFields.Count > 0 ? oidFields[0].Name + " < 0" : "1 = 0";
            string tool = _isTable ? "conversion.ExportTable" : "conversion.ExportFeatures";
            var result = await Geoprocessing.ExecuteToolAsync(tool, Geoprocessing.MakeValueArray(CopyDataset, dummy, where), null, null, null, GPExecuteToolFlags.None);
            if (!result.IsFailed)
                _dummyDataset = dummy;
        }

        /// <summary>
        /// Adds the fields the queued tools will make to the dummy.
        /// </summary>
        public async Task AddFields(List<DEField> fields)
        {
            if (_dummyDataset == null)
                return;
            foreach (var field in fields)
            {
                await Geoprocessing.ExecuteToolAsync("management.AddField",
                    Geoprocessing.MakeValueArray(_dummyDataset, field.Name, FieldTypeKeyword(field.FieldType)), null, null, null, GPExecuteToolFlags.None);
            }
        }

        /// <summary>
        /// Drops the fields from the dummy, or from the data itself with overDummy false.
        /// </summary>
        public async Task DeleteFields(List<DEField> fields, bool overDummy = true)
        {
            object target = overDummy ? _dummyDataset : CopyDataset;
            if (target == null || fields.Count == 0)
                return;
            await Geoprocessing.ExecuteToolAsync("management.DeleteField",
                Geoprocessing.MakeValueArray(target, string.Join(";", fields.Select(f => f.Name))), null, null, null, GPExecuteToolFlags.None);
        }

        private static string FieldTypeKeyword(FieldType fieldType)
        {
            switch (fieldType)
            {
                case FieldType.SmallInteger: return "SHORT";
                case FieldType.Integer: return "LONG";
                case FieldType.Single: return "FLOAT";
                case FieldType.String: return "TEXT";
                case FieldType.Date: return "DATE";
                default: return "DOUBLE";
            }
        }
    }
}
