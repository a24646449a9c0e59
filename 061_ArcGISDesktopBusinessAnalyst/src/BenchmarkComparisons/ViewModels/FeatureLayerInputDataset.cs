/*
 * Wraps one map feature layer as an input dataset for benchmark comparisons, exposing its name,
 * URI and the layer object, and answering queries for fields, table data, feature class name,
 * object ID field and display field. Every query that reads the layer or its feature class runs
 * inside QueuedTask.Run, so callers await a result from the worker thread. The layer is supplied
 * once in the constructor and never replaced, and a null layer makes most queries return empty or
 * null. Renames on the layer are passed on as change notifications for Name and Path.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels
{
    internal class FeatureLayerInputDataset : InputDatasetBase
    {
        /// <summary>
        /// Raised only from FeatureLayer_PropertyChanged, when the wrapped layer reports a change
        /// to its Name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly FeatureLayer _featureLayer;
        public FeatureLayer FeatureLayer
        {
            get => _featureLayer;
        }

        public override string Name
        {
            get => FeatureLayer?.Name;
        }

        /// <summary>
        /// The Path will be the same as the Name for feature layers. This is
        /// here to make this class consistant with other input datasets.
        /// </summary>
        public string Path
        {
            get => Name;
        }

        /// <summary>
        /// returns FeatureLayer
        /// </summary>
        public override object Value
        {
            get => FeatureLayer;
        }

        public override string Uri
        {
            get => _featureLayer?.URI;
        }

        public FeatureLayerInputDataset(FeatureLayer featureLayer) 
        {
            _featureLayer = featureLayer;
            if (_featureLayer != null)
            {
                // Subscribing here lets a rename in the map reach anything bound to this dataset;
                // with a null layer there is nothing to observe.
                _featureLayer.PropertyChanged += FeatureLayer_PropertyChanged;
            }
        }

        private void FeatureLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Name is relayed, but Path is announced too because it simply returns Name, so
            // bindings to either property refresh.
            if (e.PropertyName == "Name")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Path)));
            }
        }

        public override async Task<IEnumerable<FieldInfo>> QueryFieldsInfoAsync()
        {
            // A null layer or missing field info yields an empty array rather than null, so
            // callers can enumerate the result without a check.
            return await QueuedTask.Run(() =>
            {
                if (_featureLayer == null)
                {
                    return Array.Empty<InputDatasetBase.FieldInfo>();
                }

                var fieldDescriptions = _featureLayer.QueryLayerFieldInfo();

                if (fieldDescriptions == null)
                {
                    return Array.Empty<InputDatasetBase.FieldInfo>();
                }

                List<InputDatasetBase.FieldInfo> list = new List<FieldInfo>();
                foreach (FieldDescription field in fieldDescriptions)
                {
                    // Each field description becomes one FieldInfo with its name, alias and type,
                    // kept in the order the layer reports them.
                    list.Add(new InputDatasetBase.FieldInfo(field.Name, field.Alias, field.Type));
                }

                return list.ToArray();
            });
        }

        public override async Task<DataTable> QueryDataTableAsync(List<string> fields)
        {
            // This check runs before the hop to the worker thread, and a missing layer gives null
            // rather than an empty table.
            if (_featureLayer == null)
            {
                return null;
            }

            return await QueuedTask.Run<DataTable>(() =>
            {
                var featureClass = _featureLayer.GetFeatureClass();

                if (featureClass == null)
                {
                    return null;
                }

                // The caller's field list is handed straight to the ToDataTable extension, which
                // builds the table from the feature class.
                return featureClass.ToDataTable(fields);
            });
        }

        public override async Task<string> QueryFeatureClassNameAsync()
        {
            return await QueuedTask.Run(() =>
            {
                if (_featureLayer == null || _featureLayer.GetFeatureClass() == null)
                {
                    return null;
                }

                //In ArcGIS Pro when an SDE table is read, it returns a fully qualified
                //name (Ex: "database.owner.TEST"), but we need
                //the name after the last decimal. We check if the source table is an
                //sde table, then convert the table name to something we can use.
                if (SDETools.IsSDE(_featureLayer.GetDataConnection()))
                {
                    // For example "owner.PARCELS" splits into two parts and "PARCELS" is returned,
                    // while a name without dots gives one part and is returned unchanged.
                    string[] dbSplit = _featureLayer.GetFeatureClass().GetName().Split(".");

                    if (dbSplit.Length <= 1)
                    {
                        return _featureLayer.GetFeatureClass().GetName();
                    }
                    else
                    {
                        return dbSplit.Last();
                    }
                }
                //Not a SDE FC, just return the name
                else
                {
                    return _featureLayer.GetFeatureClass().GetName();
                }
            });
        }

        public override string ToString()
        {
            return this.Path;
        }

        public override async Task<string> QueryOidField()
        {
            return await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                // Unlike the other queries, a missing layer or feature class yields an empty
                // string here, not null.
                return _featureLayer?.GetFeatureClass()?.GetDefinition().GetObjectIDField() ?? String.Empty;
            });
        }

        public override async Task<FeatureClass> GetFeatureClass()
        {
            return await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                return _featureLayer.GetFeatureClass();
            });
        }

        public override Task<object> GetGpValue()
        {
            // No worker-thread hop is needed because the layer object itself is returned without
            // reading from it.
            return Task.FromResult((object)_featureLayer);
        }

        public override async Task<string> QueryDisplayFieldNameAsync()
        {
            return await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                // A null layer or a definition that is not a CIMFeatureLayer leaves gdef null, so
                // no display field is reported.
                CIMFeatureLayer gdef = _featureLayer?.GetDefinition() as CIMFeatureLayer;

                if (gdef == null)
                {
                    return null;
                }

                var displayField = gdef.FeatureTable?.DisplayField;

                if (string.IsNullOrEmpty(displayField))
                {
                    return null;
                }

                // The display field named in the definition is returned only if the layer reports
                // a field with exactly that name; the comparison is case-sensitive, so "NAME"
                // would not match "Name" and null would result.
                var matchedFieldDescription = _featureLayer
                    ?.QueryLayerFieldInfo()
                    ?.FirstOrDefault(f => f.Name == displayField);

                if (matchedFieldDescription == null)
                {
                    return null;
                }

                return matchedFieldDescription.Name;
            });
        }
    }
}
