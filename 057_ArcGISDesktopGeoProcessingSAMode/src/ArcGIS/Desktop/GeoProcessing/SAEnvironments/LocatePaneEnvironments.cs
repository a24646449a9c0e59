/*
 * Loads geoprocessing environment settings from an environment service, keeps a fixed subset as
 * editable value controls and groups them by category for display. GetEnvironmentsAsync must run
 * first: it fetches and caches the XML description in static state, records every param's name and
 * value in _env_last (and, once per process, a copy in _env_default), then builds the controls in
 * category order. Each control binds back to this object through IValueEdit, which reads values
 * from the service on the queued thread and writes edits into _env_last. Groups is built lazily
 * from Items.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing.SAModels;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAEnvironments
{
    public sealed class LocatePaneEnvironments : IValueEdit
    {
        ObservableCollection<group_type> _groups = new ObservableCollection<group_type>();
        /// <summary>
        /// Built only once, on the first read after Items has entries; later changes to Items are
        /// not regrouped, and controls with an empty Category are left out.
        /// </summary>
        internal ObservableCollection<group_type> Groups
        {
            get
            {
                if (_groups.Count == 0 && _items.Count != 0)
                {
                    var query = _items.Where(it => ((it as ValueControlBase).Category != string.Empty))
                        .GroupBy(it => (it as ValueControlBase).Category)
                        .Select(g => g);

                    foreach (var q in query)
                    {
                        var tmp = new ObservableCollection<IValueControl>(q.ToList());
                        _groups.Add(new group_type(q.Key, tmp));
                    }
                }
                return _groups;
            }
        }

        object _locks = new object();
        ObservableCollection<IValueControl> _items = new ObservableCollection<IValueControl>();
        public ObservableCollection<IValueControl> Items { get { return _items; } }

        public string this[string name]
        {
            get
            {
                // Returns an empty string when no control has the name; SingleOrDefault throws if
                // more than one does.
                var ctrl = _items.SingleOrDefault(it => it.paramName == name);
                if (ctrl == null)
                    return string.Empty;
                return ctrl.Value;
            }
        }

        /// <summary>
        /// Only params with these exact names become controls; every other param is still recorded
        /// in _env_last.
        /// </summary>
        readonly string[] _envs = new[] { "outputCoordinateSystem", "geographicTransformations", "extent", "cellSize", "cellSizeProjectionMethod", "mask", "snapRaster",
                    "configKeyword", "autoCommit", "rasterStatistics", "compression","tileSize"  };

        internal LocatePaneEnvironments(IGPEnvironmentService service)
        {
            _service = service;
            // Both collections share one lock so that WPF bindings can read them while they are
            // filled off the UI thread.
            BindingOperations.EnableCollectionSynchronization(_groups, _locks);
            BindingOperations.EnableCollectionSynchronization(_items, _locks);
        }

        public async Task GetEnvironmentsAsync(ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor)
        {
            // Loads once per instance; a second call returns at once.
            if (_items.Count != 0)
                return;

            // The XML is fetched only while the static cache is empty; a failing query is logged
            // and leaves the cache empty, so the check below returns with no controls.
            if (string.IsNullOrEmpty(_environmentsInfo))
                await QueuedTask.Run(() =>
                {
                    try
                    {
                        _environmentsInfo = _service.QueryEnvironmentsInfo();
                    }
                    catch (Exception ex) { System.Diagnostics.Trace.TraceError(ex.ToString()); }
                }, progressor);

            if (string.IsNullOrEmpty(_environmentsInfo))
                return;

            XDocument doc = XDocument.Parse(_environmentsInfo);
            // Records every param element, not only the ones in _envs, as name and value text.
            _env_last = doc.Root.Elements("param").Select(it => new KeyValuePair<string, string>(it.Attribute("name").Value, it.Element("value").Value)).ToList();

            System.Windows.Application.Current.Properties["InternalReadonlyGPEnvironments"] = _env_last.AsReadOnly();

            // Static, so the defaults are captured only on the first load in the process and keep
            // those values after later loads.
            if (_env_default == null)
            {
                _env_default = new List<KeyValuePair<string, string>>(_env_last);
                fix_wks();
            }

            // A category missing from category_order sorts as 99, after every known one (the
            // highest is 19). The order attribute is cast to uint, so -1 becomes 4294967295 and
            // sorts last within its category.
            var lst =
                from it in doc.Root.Elements("param")
                orderby (category_order.TryGetValue(it.Element("category").Value, out int odr) ? odr : 99), (uint)Convert.ToInt32(it.Attribute("order").Value)
                select it;

            foreach (var each in lst.Select(it =>
            {
                // Every param gets a control that is bound and updated before the name filter
                // below, including the ones that are then dropped.
                var ctrl = ValueControlBase.createControl(it);
                ctrl.bind(this);
                ctrl.update_value();
                return ctrl;
            }))
            {
                if (_envs.Any(each.paramName.Equals))
                    _items.Add(each);
            }
        }

        #region Environments
        /// <summary>
        /// The environment values as first read, with the workspace entries cleared.
        /// KeyValuePair is with <string name, string value> (both are text).
        /// </summary>
        internal static List<KeyValuePair<string, string>> _env_default = null;

        /// <summary>
        /// The environment values as last read, updated with each control's value::<name, value> text
        /// </summary>
        internal static List<KeyValuePair<string, string>> _env_last = null;

        /// <summary>
        /// The environments description - cached because it is the same for all instances.
        /// </summary>
        internal static string _environmentsInfo = string.Empty;
        /// <summary>
        /// Keys are resource strings, so a param's category text must equal them exactly to get its
        /// rank.
        /// </summary>
        internal static readonly Dictionary<string, int> category_order = new Dictionary<string, int>()
        {
            {SaModelsResources.EnvCatWorkspace, 1},
            {SaModelsResources.EnvCatScWorkspace, 2},
            {SaModelsResources.EnvCatOutCoordSys, 3},
            {SaModelsResources.EnvCatProcExtent, 4},
            {SaModelsResources.EnvCatParProc, 5},
            {SaModelsResources.EnvCatRasAnalysis, 6},

            {SaModelsResources.EnvCatGeoDB, 7},
            {SaModelsResources.EnvCatGeoDBAdv, 8},

            {SaModelsResources.EnvCatFields, 9},
            {SaModelsResources.EnvCatXYVals, 10},
            {SaModelsResources.EnvCatMVals, 11},
            {SaModelsResources.EnvCatZVals, 12},
            {SaModelsResources.EnvRandNums, 13},

            {SaModelsResources.EnvCatCarto, 14},

            {SaModelsResources.EnvCatCover, 15},
            {SaModelsResources.EnvCatRasStor, 16},
            {SaModelsResources.EnvCatTerrDS, 17},
            {SaModelsResources.EnvCatTIN, 18},

            {SaModelsResources.EnvCatGeoStat, 19},
        };

        #endregion

        #region Complex Editor Base Override
        bool IValueEdit.NoLabels()
        {
            return true;
        }

        bool IValueEdit.add_many(IValueControl param, string[] values) { return false; }

        /// <summary>
        /// Returns null at once when _ignore_service is set. Otherwise the value is queried on the
        /// queued thread: extent and cellSize go through the extent or cell size updater, the other
        /// ten listed names through the general updater, and any other name is returned raw. Any
        /// exception yields null.
        /// </summary>
        Task<string> IValueEdit.GetValueAsync(IValueControl paramViewModel)
        {
            if (_ignore_service)
                return Task.FromResult<string>(null);
            return QueuedTask.Run(() =>
            {
                try
                {
                    string text = _service.QueryEnvironmentValue(paramViewModel.paramName);
                    SAModelsUtil mUtil = new SAModelsUtil();
                    if (paramViewModel.paramName == "extent")
                        return mUtil.UpdateExtentOrCellSizeEnvironmentParamValue(text, "extent", "LocateEnvironments");
                    if (paramViewModel.paramName == "cellSize")
                        return mUtil.UpdateExtentOrCellSizeEnvironmentParamValue(text, "cellSize", "LocateEnvironments");
                    if (paramViewModel.paramName == "outputCoordinateSystem" ||
                        paramViewModel.paramName == "geographicTransformations" ||
                        paramViewModel.paramName == "cellSizeProjectionMethod" ||
                        paramViewModel.paramName == "mask" ||
                        paramViewModel.paramName == "snapRaster" ||
                        paramViewModel.paramName == "configKeyword" ||
                        paramViewModel.paramName == "autoCommit" ||
                        paramViewModel.paramName == "rasterStatistics" ||
                        paramViewModel.paramName == "compression" ||
                        paramViewModel.paramName == "tileSize"
                        )
                    {
                        return mUtil.UpdateEnvironmentParamValue(text, paramViewModel.paramName, "LocateEnvironments");
                    }
                    else
                        return text;
                }
                catch { return null; }
            });
        }

        /// <summary>
        /// Replaces the entry in place so _env_last keeps its order. Single throws if the name is
        /// missing or duplicated; the empty catch then swallows it and update_value is skipped.
        /// </summary>
        void IValueEdit.UpdateValue(IValueControl param)
        {
            if (param == null)
                return;
            try
            {
                string text = param.getValueRaw();
                string name = param.paramName;
                _env_last[_env_last.IndexOf(_env_last.Single(it => it.Key == name))] = new KeyValuePair<string, string>(name, text);
                param.update_value();
            }
            catch { }
        }

        Task<string> IValueEdit.getMetadataAsync(string paramName)
        {
            paramName.StartsWith("$");
            // Drops the first character, so "$extent" becomes "extent".
            string name = paramName.Substring(1);
            return Task.FromResult(SysToolsUtil.get_environment_help(ref name));
        }

        IValueControl[] IValueEdit.GetDependency(IValueControl from)
        {
            return null;
        }

        void IValueEdit.SetBusy(bool busy)
        {
        }
        #endregion

        private static readonly string[] _over_env = new string[] { "scratchWorkspace", "workspace" };
        /// <summary>
        /// Blanks the workspace and scratch workspace values in the defaults. Both keys must be
        /// present, because FindIndex returns -1 for a missing key and the indexer then throws.
        /// </summary>
        static void fix_wks()
        {
            foreach (var it in _over_env)
            {
                int index = _env_default.FindIndex(i => i.Key == it);
                _env_default[index] = new KeyValuePair<string, string>(it, string.Empty);
            }
        }

        bool _ignore_service;
        IGPEnvironmentService _service;

        /// <summary>
        /// Pairs a category name with its controls for the Groups view.
        /// </summary>
        internal class group_type
        {
            public string Key { get; internal set; }
            public ObservableCollection<IValueControl> Value { get; internal set; }
            public group_type(string k, ObservableCollection<IValueControl> v)
            {
                Key = k;
                Value = v;
            }
        }
    }
}
