/*
 * Loads geoprocessing environment settings for a suitability pane and exposes a chosen subset as
 * editable value controls, grouped by category. GetEnvironmentsAsync fetches an XML description
 * through the service, caches it in a static string, and parses each param into _env_last. The
 * first successful load also snapshots that list as _env_default, with the workspace entries
 * blanked. It then builds controls sorted by category rank and in-category order, keeping only
 * names listed in _envs. The controls call back through the IValueEdit members: GetValueAsync asks
 * the service for a current value, and UpdateValue writes edited raw values back into _env_last.
 */
using ArcGIS.Desktop.GeoProcessing.SAModels;
using LocalResources = ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAEnvironments
{
    public sealed class SuitabilityPaneEnvironments : IValueEdit
    {
        private IGPEnvironmentService _service;
        /// <summary>
        /// Static snapshot taken on the first successful load and shared by all instances; fix_wks
        /// blanks workspace and scratchWorkspace in it.
        /// </summary>
        internal static List<KeyValuePair<String, String>> _env_default;
        /// <summary>
        /// Name/value pairs from the latest parse, replaced on each load and edited in place by
        /// UpdateValue.
        /// </summary>
        internal static List<KeyValuePair<String, String>> _env_last;
        /// <summary>
        /// When true, GetValueAsync returns a null value without calling the service.
        /// </summary>
        private bool _ignore_service;

        /// <summary>
        /// Constructor
        /// </summary>
        internal SuitabilityPaneEnvironments(IGPEnvironmentService service)
        {
            _service = service;
            // The shared lock lets WPF bindings read these collections while they are changed from
            // threads other than the UI thread.
            BindingOperations.EnableCollectionSynchronization(_groups, _locks);
            BindingOperations.EnableCollectionSynchronization(_items, _locks);
        }
        #region media
        private ObservableCollection<group_type> _groups = new ObservableCollection<group_type>();
        private object _locks = new object();
        internal ObservableCollection<group_type> Groups
        {
            get
            {
                // Filled only once, on the first read after Items has entries; later reads return
                // it unchanged even if Items grows, and items with an empty category are left out.
                if (_groups.Count == 0 && _items.Count != 0)
                {
                    foreach (var group in _items.Where(it => (it as ValueControlBase).Category != string.Empty).GroupBy(it => (it as ValueControlBase).Category).Select(g => g))
                    {
                        // Each group gets its own collection, so later changes to Items do not
                        // reach the groups.
                        var g1 = new ObservableCollection<IValueControl>(group.ToList());
                        _groups.Add(new group_type(group.Key, g1));
                    }
                }
                return _groups;
            }
        }
        public ObservableCollection<IValueControl> Items { get { return _items; } }
        public String this[String name]
        {
            get
            {
                // SingleOrDefault throws if two controls share a paramName; an unknown name yields
                // an empty string.
                var item = _items.SingleOrDefault(it => it.paramName == name);
                return (item == null) ? String.Empty : item.Value;
            }
        }
        internal class group_type
        {
            public string Key { get; internal set; }
            public ObservableCollection<IValueControl> Value { get; internal set; }
            public group_type(String k, ObservableCollection<IValueControl> v)
            {
                Key = k;
                Value = v;
            }
        }
        private ObservableCollection<IValueControl> _items = new ObservableCollection<IValueControl>();
        #endregion
        /// <summary>
        /// Only these environments reach Items; every other parsed param gets a control that is
        /// then dropped, and the names match the case list in GetValueAsync.
        /// </summary>
        private String[] _envs = new String[] { "outputCoordinateSystem", "geographicTransformations", "extent",
            "parallelProcessingFactor", "cellSize", "cellSizeProjectionMethod", "mask", "snapRaster", "configKeyword",
            "autoCommit", "compression", "tileSize"};

        /// <summary>
        /// Sort rank for categories; a category missing here gets 99 in GetEnvironmentsAsync, so it
        /// sorts after EnvCatGeoStat (19).
        /// </summary>
        internal static readonly Dictionary<String, int> category_order = new Dictionary<string, int>() {
            { LocalResources.SaModelsResources.EnvCatWorkspace             , 1},
            { LocalResources.SaModelsResources.EnvCatScWorkspace           , 2},
            { LocalResources.SaModelsResources.EnvCatOutCoordSys           , 3},
            { LocalResources.SaModelsResources.EnvCatProcExtent            , 4},
            { LocalResources.SaModelsResources.EnvCatParProc               , 5},
            { LocalResources.SaModelsResources.EnvCatRasAnalysis           , 6},
            { LocalResources.SaModelsResources.EnvCatGeoDB                 , 7},
            { LocalResources.SaModelsResources.EnvCatGeoDBAdv              , 8},
            { LocalResources.SaModelsResources.EnvCatFields                , 9},
            { LocalResources.SaModelsResources.EnvCatXYVals                , 10},
            { LocalResources.SaModelsResources.EnvCatMVals                 , 11},
            { LocalResources.SaModelsResources.EnvCatZVals                 , 12},
            { LocalResources.SaModelsResources.EnvRandNums                 , 13},
            { LocalResources.SaModelsResources.EnvCatCarto                 , 14},
            { LocalResources.SaModelsResources.EnvCatCover                 , 15},
            { LocalResources.SaModelsResources.EnvCatRasStor               , 16},
            { LocalResources.SaModelsResources.EnvCatTerrDS                , 17},
            { LocalResources.SaModelsResources.EnvCatTIN                   , 18},
            { LocalResources.SaModelsResources.EnvCatGeoStat               , 19},
            };
        /// <summary>
        /// Static cache of the XML, so the service is queried once per process unless the query
        /// fails and leaves it empty.
        /// </summary>
        internal static String _environmentsInfo = String.Empty;

        /// <summary>
        /// Retrieve and show the GP environment values. Also store these values in _env_last, so they can be replaced into the parameter value.
        /// Called "GetEnvironments" in Suitability modeler.
        /// </summary>
        public async Task GetEnvironmentsAsync(Progressor progressor)
        {
            // A second call does nothing once items exist, even if the environments have changed
            // since.
            if (_items.Count != 0)
                return;

            //first fetch the XML.
            if (String.IsNullOrEmpty(_environmentsInfo))
                await QueuedTask.Run(() => { try { _environmentsInfo = _service.QueryEnvironmentsInfo(); } catch (Exception ex) { System.Diagnostics.Trace.TraceError(ex.ToString()); } }, progressor);

            // If the query threw, the error was only traced and the string stays empty, so nothing
            // is built and the next call retries.
            if (String.IsNullOrEmpty(_environmentsInfo))
                return;

            // Each param must have a name attribute and a value child; if one is missing, a
            // NullReferenceException propagates to the caller.
            var xDoc = XDocument.Parse(_environmentsInfo);

            _env_last = xDoc.Root.
                Elements("param").
                Select(it => new KeyValuePair<String, String>(it.Attribute("name").Value, it.Element("value").Value)).
                ToList();
            // The read-only wrapper shows UpdateValue edits, but a later load assigns a new list,
            // which this wrapper does not follow until it is published again.
            Application.Current.Properties["InternalReadonlyGPEnvironments"] = _env_last.AsReadOnly();

            //since the workspace and scratchWorkspace is not saved in this in PP settings. we need to reset them to defaults.
            if (_env_default == null)
            {
                // The copy is made before fix_wks changes it, so _env_last keeps the workspace
                // values.
                _env_default = new List<KeyValuePair<string, string>>(_env_last);
                fix_wks();
            }

            // Order is compared numerically: within rank 3, order "2" precedes "10". The uint cast
            // puts negative values last, so "-1" becomes 4294967295.
            foreach (var it in xDoc.Root.Elements("param").OrderBy(it => category_order.TryGetValue(it.Element("category").Value, out var res) ? res : 99).ThenBy(it => (uint)Convert.ToInt32(it.Attribute("order").Value)).Select(it =>
            {
                // Every param gets a bound control with its value refreshed before the filter
                // below, which makes this the slow step.
                var res = ValueControlBase.createControl(it);
                res.bind(this);
                res.update_value();
                return res;
            }))//this is particularly slow
            {
                // Exact, case-sensitive match against the whitelist.
                if (_envs.Any(it.paramName.Equals))
                    _items.Add(it);
            }
        }
        // As we are opening the tool via CIM, the environment setting is not saved into project PP settings.
        // So we will use default value for these environments, not the last one run time.
        private static readonly String[] _over_env = new String[] { "scratchWorkspace", "workspace" };
        //since the workspace and scratchWorkspace is not saved in this in PP settings. we need to reset them to defaults.
        private static void fix_wks()
        {
            foreach (var p in _over_env)
            {
                // Both names must be present in the list; a missing one gives -1, and the indexer
                // then throws ArgumentOutOfRangeException.
                var indx = _env_default.FindIndex(it => it.Key == p);
                _env_default[indx] = new KeyValuePair<string, string>(p, String.Empty);
            }
        }

        #region IValueEdit implementation

        bool IValueEdit.NoLabels()
        {
            return true;
        }

        bool IValueEdit.add_many(IValueControl param, string[] values)
        {
            return false;
        }

        Task<string> IValueEdit.GetValueAsync(IValueControl paramViewModel)
        {
            if (_ignore_service)
                return Task.FromResult((string)null);

            return QueuedTask.Run(() =>
            {
                // Any exception from the service or the helpers becomes a null result rather than
                // a faulted task.
                try
                {
                    var val = _service.QueryEnvironmentValue(paramViewModel.paramName);
                    var saUtil = new SAModelsUtil();
                    switch (paramViewModel.paramName)
                    {
                        case "extent":
                            {
                                // Extent and cellSize share one helper, which takes the parameter
                                // name.
                                return saUtil.UpdateExtentOrCellSizeEnvironmentParamValue(val, "extent", "SuitabilityEnvironments");
                            }
                        case "cellSize":
                            {
                                return saUtil.UpdateExtentOrCellSizeEnvironmentParamValue(val, "cellSize", "SuitabilityEnvironments");
                            }
                        case "outputCoordinateSystem":
                        case "geographicTransformations":
                        case "parallelProcessingFactor":
                        case "cellSizeProjectionMethod":
                        case "mask":
                        case "snapRaster":
                        case "configKeyword":
                        case "autoCommit":
                        case "compression":
                        case "tileSize":
                            {
                                // The remaining whitelisted names go through the general helper.
                                return saUtil.UpdateEnvironmentParamValue(val, paramViewModel.paramName, "SuitabilityEnvironments");
                            }
                        default:
                            {
                                // Names outside the whitelist are returned as the service gave
                                // them.
                                return val;
                            }
                    }
                }
                catch { return null; }
            });
        }
        void IValueEdit.UpdateValue(IValueControl param)
        {
            if (param == null)
                return;
            try
            { //Computed values will end up here
                // The raw value is stored, not the display text, because computed values end up
                // here.
                var new_val = param.getValueRaw();
                var key = param.paramName;
                // Single throws if the key is missing or duplicated; the empty catch swallows it,
                // so _env_last is unchanged and update_value is skipped.
                var indx = _env_last.IndexOf(_env_last.Single(it => it.Key == key));
                _env_last[indx] = new KeyValuePair<String, String>(key, new_val);
                param.update_value();
            }
            catch { }
        }
        Task<string> IValueEdit.getMetadataAsync(string paramName)
        {
            // A leading "$" is stripped, so "$extent" is looked up as "extent".
            if (paramName.StartsWith("$"))
                paramName = paramName.Substring(1);

            // The helper receives the name by ref and may change it, and its result is returned as
            // an already-completed task.
            return Task.FromResult(SysToolsUtil.get_environment_help(ref paramName));
        }
        IValueControl[] IValueEdit.GetDependency(IValueControl from)
        {
            // No environment depends on another, so edits never trigger refreshes of other
            // controls.
            return Array.Empty<IValueControl>();
        }

        void IValueEdit.SetBusy(Boolean busy) { }

        #endregion IValueEdit implementation
    }
}
