/*
 * Backs the wizard's dataset inputs with bindable items. Each dataset_item wraps a
 * dataset_item_base that holds the path and chosen field names, and it shares a shared_cache with
 * sibling items so each path's field list and Z units are fetched only once. Setting path either
 * reuses the cached fields or shows a loading row, queries the wizard service on a worker thread,
 * and picks default fields on the UI thread from per-path history or name scores. Browse commands
 * pick datasets, and ToXML writes each item with attributes chosen by its data type. The
 * collection classes hold a growing list of raster items that keeps a trailing empty slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;

using System.Windows.Controls;

using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core;
using System.IO;
using System.ComponentModel;
using System.Runtime.InteropServices;

using System.Threading;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>
    /// Bindable view over one dataset_item_base. Setters write straight into the wrapped object, so
    /// items built from the same base (see the copy constructor) edit the same path and fields.
    /// </summary>
    class dataset_item : PropertyChangedBase
    {
        /// <summary>
        /// Stays null for items made with the protected constructor, which is why most members
        /// check it before use.
        /// </summary>
        private dataset_item_base _dataset = null;
        /// <summary>
        /// One cache instance is passed to every related item, so fields loaded for a path by one
        /// item are reused by the others.
        /// </summary>
        protected shared_cache _cache = null;
        private string _data_type = null;
        /// <summary>
        /// Holds state shared across items: path pairs, field lists keyed by resolved path, and Z
        /// units keyed the same way.
        /// </summary>
        public class shared_cache
        {
            /// <summary>
            /// Each entry is a pair: index 0 is the path as entered and index 1 is the path that
            /// get_uri resolves it to.
            /// </summary>
            internal System.Collections.ObjectModel.ObservableCollection<string[]> _path_list = null;
            public IReadOnlyList<string[]> path_list { get { return _path_list; } }
            /// <summary>
            /// Maps a resolved path to its fields, each stored as [alias, name]. A path may briefly
            /// map to a one-row loading placeholder.
            /// </summary>
            public Dictionary<string, List<string[]>> field_list = null;
            /// <summary>
            /// Unit code read from the dataset's zunits attribute, or 0 when it gives none or has
            /// not loaded yet.
            /// </summary>
            public Dictionary<string, int> default_unit = new Dictionary<string, int>(); // Collect unit for each of Z field(shp)
        }
        /// <summary>
        /// Replaces the wrapped dataset and registers its path as a pair that maps to itself.
        /// </summary>
        private dataset_item_base dataset
        {
            set
            {
                _dataset = value;
                // The lookup compares index 0 with the lowercased path, but the pair is stored
                // with the path's original case.
                if (!_cache.path_list.Any(it => it[0] == _dataset._path.ToLower()))
                    _cache._path_list.Add(new string[] { _dataset._path, _dataset._path });
            }
        }

        /// <summary>
        /// When an item becomes active and its path has no cached fields, it starts loading them.
        /// The empty old path only satisfies the signature.
        /// </summary>
        internal virtual void activate(bool active)
        {
            if (_dataset != null)
            {
                if (active)
                {
                    string path = get_uri(this);
                    if (!String.IsNullOrEmpty(path) && !_cache.field_list.ContainsKey(path))
                        path_Changed(string.Empty);
                }
            }
        }
        /// <summary>
        /// Resolves an item's path through the shared pairs. An unpaired path, or a null one, is
        /// returned as it is.
        /// </summary>
        public static string get_uri(dataset_item item)
        {
            string path = item._dataset?._path;
            var pair = item._cache.path_list.FirstOrDefault(it => it[0] == path);
            return pair == null ? path : pair[1];
        }

        /// <summary>
        /// Changing the path through SetProperty raises the change notification and then reloads or
        /// reuses the fields. An unchanged value does nothing.
        /// </summary>
        public string path
        {
            get { return _dataset?._path; }
            set
            {
                if (_dataset == null)
                    return;
                var old_path = _dataset._path;
                if (SetProperty(ref _dataset._path, value, () => path))
                {
                    path_Changed(old_path);
                }
            }
        }
        /// <summary>
        /// Refreshes field lists and default picks for the current path. Cached paths are handled
        /// at once, empty paths get an empty list, and other paths are loaded in the background.
        /// </summary>
        private void path_Changed(string old_path)
        {
            var plist = _cache.path_list;
            string real_path = get_uri(this);
            // Contains fails both for an unknown path and for an empty one, so the empty case is
            // handled in the else branch.
            if (!String.IsNullOrEmpty(real_path) && _cache.field_list.ContainsKey(real_path))
            {// Already known Path
                NotifyPropertyChanged("field_list");
                NotifyPropertyChanged("field2_list");
                // Only items with a Z resource pick a Z field. The Z field is picked first so the
                // main field can avoid it.
                if (isZ())
                {
                    NotifyPropertyChanged("fieldZ_list");
                    try
                    {
                        string historyFieldZ;
                        history_pick_fieldsZ.TryGetValue(real_path, out historyFieldZ);
                        // An earlier user pick for this path wins. Otherwise the highest Z score
                        // wins, for example "SHAPE&Z" (8) over "elev" (4).
                        _dataset._fieldZ = pick_default_field(_cache.field_list[real_path], historyFieldZ, scored_Z_fields);
                        _default_unit = _cache.default_unit[real_path];
                        // A unit from the dataset overrides the user's unit only when the
                        // geometry's own Z is used.
                        if (_dataset._fieldZ == "SHAPE&Z" && _default_unit != 0)
                            unitsZ = _default_unit;
                        NotifyPropertyChanged("fieldZ");
                        NotifyPropertyChanged("isUnitsVisible");
                    }
                    catch
                    {
                    }
                }
                // Exceptions are swallowed so that a missing cache entry or a null Z field leaves
                // the previous choice in place.
                try
                {
                    string au;
                    history_pick_fields.TryGetValue(real_path, out au);
                    var lst = _cache.field_list[real_path];
                    if (isZ())
                    {
                        // The copy gives the chosen Z field a negative score so it ranks below
                        // unknown fields (0) and skipped ones (-1) when the main field is picked.
                        var exZ = new Dictionary<string, int>(scored_Z_fields);
                        exZ[_dataset._fieldZ.ToLower()] = -2;
                        _dataset._field = pick_default_field(lst, au, exZ);
                    }
                    else
                        _dataset._field = pick_default_field(lst, au);

                    NotifyPropertyChanged("field");
                }
                catch
                {
                }
            }
            else
            {
                var flist = new List<string[]>();
                // An empty path gets an empty field list and unit 0 cached under the empty key, so
                // bound lists clear without a service call.
                if (String.IsNullOrEmpty(real_path))
                {
                    _cache.field_list[real_path] = flist;
                    _cache.default_unit[real_path] = 0;
                    NotifyPropertyChanged("field_list");
                    NotifyPropertyChanged("field2_list");
                    NotifyPropertyChanged("fieldZ_list");
                    return;
                }

                // Placeholder row with an empty field name, shown in the bound lists until the
                // query finishes.
                flist.Add(new string[] { "... Loading ...", string.Empty });
                _cache.field_list[real_path] = flist;
                _cache.default_unit[real_path] = 0;
                NotifyPropertyChanged("field_list");
                NotifyPropertyChanged("field2_list");
                NotifyPropertyChanged("fieldZ_list");
                string path = real_path;
                // The repID is read now so the background query uses the value current when the
                // load was requested.
                int rep = ServiceMethods.repID;
                // The worker only builds the results. The cache and the picks change inside the
                // dispatcher call below.
                ThreadPool.QueueUserWorkItem(_=>
                {
                    List<string[]> flist = null;
                    _default_unit = 0;
                    try
                    {
                        // The service returns XML. Each field element gives [alias attribute,
                        // element text], and the root's optional zunits attribute gives the unit
                        // code.
                        var doc = XDocument.Parse(ServiceMethods.CreateObject<WizardAPI.IGAWizardService>().QueryDataset(rep, path));
                        flist = doc.Root.Elements((XName)"field").Select(it => new string[] { (it.Attribute((XName)"alias")).Value, it.Value }).ToList();
                        XAttribute zu = doc.Root.Attribute((XName)"zunits");
                        _default_unit = zu == null ? 0 : (int)zu;
                    }
                    catch
                    {
                        // Any failure in the query or the parse becomes an empty field list, which
                        // also keeps the path out of path_list below.
                        flist = new List<string[]>();
                    }

                    // Cache updates and property notifications go back to the UI thread, because
                    // bound WPF controls and the shared cache are used there.
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        _cache.field_list[real_path] = flist;
                        _cache.default_unit[real_path] = _default_unit;

                        // Only paths that produced fields are added to path_list, as pairs that
                        // map to themselves.
                        if (flist.Count > 0)
                            if (!plist.Any(it => it[1] == real_path))
                                _cache._path_list.Add(new string[] { real_path, real_path });

                        NotifyPropertyChanged("field_list");
                        NotifyPropertyChanged("field2_list");
                        NotifyPropertyChanged("fieldZ_list");
                        // If the user moved to another path while this query ran, the lists are
                        // refreshed but no fields are picked for the stale path.
                        if (get_uri(this) != path)
                            return;
                        if (isZ())
                        {
                            try
                            {
                                // A positive dataset unit is applied even before the Z field is
                                // chosen, then applied again if "SHAPE&Z" is picked.
                                if (_default_unit > 0)
                                    unitsZ = _default_unit;
                                string historyFieldZ;
                                history_pick_fieldsZ.TryGetValue(path, out historyFieldZ);
                                _dataset._fieldZ = pick_default_field(flist, historyFieldZ, scored_Z_fields);
                                if (_dataset._fieldZ == "SHAPE&Z" && _default_unit != 0)
                                    unitsZ = _default_unit;
                                NotifyPropertyChanged("fieldZ");
                                NotifyPropertyChanged("isUnitsVisible");
                            }
                            catch
                            {
                            }
                        }
                        try
                        {
                            string au;
                            history_pick_fields.TryGetValue(path, out au);
                            if (isZ())
                            {
                                var exZ = new Dictionary<string, int>(scored_Z_fields);
                                // Same exclusion as in the cached branch: the chosen Z field drops
                                // below every other field.
                                exZ[_dataset._fieldZ.ToLower()] = -3;
                                _dataset._field = pick_default_field(flist, au, exZ);
                            }
                            else
                                _dataset._field = pick_default_field(flist, au);
                            NotifyPropertyChanged("field");
                        }
                        catch
                        {
                        }
                    }));
                });
            }
        }


        // Best field & its units evaluation
        readonly private static string[] skip_default_field = new string[] { "x", "y", "latitude", "longitude", "lat", "lon", "date", "txt", "text", "id", "fid", "oid", "objectid", "shape&z", "shape&m" };
        /// <summary>
        /// In the Z scores, "shape&amp;z" appears in both lists, and the later loop overrides its
        /// -1 with 8, making it the top Z choice.
        /// </summary>
        readonly private static string[] default_z_fields = new string[] { "height", "heights", "elev", "elevation", "deep", "deeps", "z", "shape&z" };
        readonly private static string[] default_fields = new string[] { "measure", "value", "values", "data" };
        /// <summary>
        /// Lowercased name to score: skipped names get -1, and preferred names get their 1-based
        /// position in their list, so later names rank higher.
        /// </summary>
        readonly private static IDictionary<string, int> scored_fields;
        readonly private static IDictionary<string, int> scored_Z_fields;
        /// <summary>
        /// Last user choice per resolved path, stored lowercased, so revisiting a path restores it
        /// ahead of the scores.
        /// </summary>
        internal static Dictionary<string, string> history_pick_fields = new Dictionary<string, string>(), history_pick_fieldsZ = new Dictionary<string, string>();
        /// <summary>
        /// Builds both score tables and the unit list once, before the type is first used.
        /// </summary>
        static dataset_item()
        {
            // Prepare 
            scored_fields = new Dictionary<string, int>(skip_default_field.ToDictionary(it => it, it => -1));
            // Gives measure=1, value=2, values=3, data=4, so "data" beats "value" when both exist.
            int i = 1;
            foreach (string n in default_fields)
                scored_fields[n] = i++;

            scored_Z_fields = new Dictionary<string, int>(skip_default_field.ToDictionary(it => it, it => -1));
            i = 1;
            foreach (string n in default_z_fields)
                scored_Z_fields[n] = i++;

            // Prepare list of supported terrain Z units
            _unitsList = new List<KeyValuePair<string, int> >()
            {
            new KeyValuePair<string, int>( ga_res.items["U_INCHE"].name , 1),
            new KeyValuePair<string, int>( ga_res.items["U_FOOT"].name  , 3),
            new KeyValuePair<string, int>( ga_res.items["U_YARD"].name  , 4),
            new KeyValuePair<string, int>( ga_res.items["U_MILE"].name  , 5),
            new KeyValuePair<string, int>( ga_res.items["U_NMILE"].name , 6),
            new KeyValuePair<string, int>( ga_res.items["U_MILLIMETER"].name , 7),
            new KeyValuePair<string, int>( ga_res.items["U_CENTIMETER"].name , 8),
            new KeyValuePair<string, int>( ga_res.items["U_DECIMETER"].name , 12),
            new KeyValuePair<string, int>( ga_res.items["U_METER"].name  , 9),
            new KeyValuePair<string, int>( ga_res.items["U_KILOMETER"].name  , 10),
            new KeyValuePair<string, int>( ga_res.items["U_INCHE_INT"].name , 13),
            new KeyValuePair<string, int>( ga_res.items["U_FOOT_INT"].name  , 14),
            new KeyValuePair<string, int>( ga_res.items["U_YARD_INT"].name  , 15),
            new KeyValuePair<string, int>( ga_res.items["U_MILE_INT"].name  , 16),
            new KeyValuePair<string, int>( ga_res.items["U_NMILE_INT"].name , 17),
            };
        }
        readonly static List<string[]> fields2_none = new List<string[]>() { new string[] { string.Empty, string.Empty } };
        public static readonly IReadOnlyList<string[]> fields_none = new List<string[]>();
        /// <summary>
        /// Scores each [alias, name] by its lowercased name and falls back to the alias when the
        /// name scores 0. The first highest score wins, and OrderByDescending keeps list order
        /// among ties. It returns a field name, or null for an empty list.
        /// </summary>
        private static string pick_default_field(IReadOnlyList<string[]> flist, string alredy_used, IDictionary<string, int> scored = null)
        {
            scored = scored ?? scored_fields;
            // For example, with fields fid, value and an unknown name, the scores are -1, 2 and 0,
            // so "value" is chosen.
            String suggested = flist.Select(it =>
            {
                string nm = it[1].ToLower();
                int sco = 0;
                // Alredy used have top priority
                if (nm == alredy_used)
                    sco = (int)scored.Count();// abs(any)
                else
                    scored.TryGetValue(nm, out sco);
                if (sco == 0)
                {// Is not well known too, by calculated OID?
                    nm = it[0].ToLower();
                    scored.TryGetValue(nm, out sco);
                }
                return new { score = sco, fld = it };
            }).OrderByDescending(it => it.score).FirstOrDefault()?.fld[1];
            // Reached only when flist is empty, so the result stays null.
            if (suggested == null)
                suggested = flist.FirstOrDefault()?[1];
            return suggested;
        }


        /// <summary>
        /// Pairs of localized unit name and the unit code written as unitsZ into the XML.
        /// </summary>
        private static List<KeyValuePair<string, int>> _unitsList;
        public string data_type
        {
            get { return _data_type; }
        }
        public string title
        {
            get; internal set;
        }
        /// <summary>
        /// Localized titles and tooltip nodes. A null Z resource marks an item that needs no Z
        /// field.
        /// </summary>
        internal ga_res.res_item _path_res = null, _field_res = null, _field2_res = null, _fieldZ_res = null;

        /// <summary>
        /// Unit for the current path, set from the cache or the background query. It controls unit
        /// overrides and isUnitsVisible.
        /// </summary>
        private int _default_unit = 0;

        public string path_title { get { return _path_res.name; } }
        public XElement path_TT { get { return _path_res.node; } }

        public string field_title { get { return _field_res?.name; } }
        public XElement field_TT { get { return _field_res?.node; } }

        public string field2_title { get { return _field2_res?.name; } }
        public XElement field2_TT { get { return _field2_res?.node; } }

        public string fieldZ_title { get { return _fieldZ_res?.name; } }
        public XElement fieldZ_TT { get { return _fieldZ_res?.node; } }

        public IReadOnlyList<string[]> path_list => _cache.path_list;
        bool isZ() { return _fieldZ_res != null; }


        public string field
        {
            get
            {
                return _dataset?._field;
            }
            set
            {
                if (_dataset == null)
                    return;
                // Only real changes with a non-null value are saved as this path's history pick.
                if (SetProperty(ref _dataset._field, value, "field") && value != null)
                    history_pick_fields[get_uri(this)] = value.ToLower();
            }
        }
        public string field2
        {
            get
            {
                return _dataset?._field2;
            }
            set
            {
                SetProperty(ref _dataset._field2, value, "field2");
            }
        }
        public string fieldZ
        {
            get
            {
                return _dataset?._fieldZ;
            }
            set
            {
                if (_dataset == null)
                    return;
                // Saving the Z pick also re-applies the dataset unit for "SHAPE&Z" and refreshes
                // whether the unit selector shows.
                if (SetProperty(ref _dataset._fieldZ, value, "fieldZ") && value != null)
                {
                    history_pick_fieldsZ[get_uri(this)] = value.ToLower();
                    if (_dataset._fieldZ == "SHAPE&Z" && _default_unit != 0)
                        unitsZ = _default_unit;
                    NotifyPropertyChanged("isUnitsVisible");
                }
            }
        }

        public static IReadOnlyList<KeyValuePair<string, int>> unitsList { get { return _unitsList; } }
        /// <summary>
        /// Default unit code 9, which is the entry keyed U_METER in the unit list.
        /// </summary>
        int _unitsZ = 9;
        public int unitsZ
        {
            get { return _unitsZ; }
            set { SetProperty(ref _unitsZ, value, "unitsZ"); }
        }
        /// <summary>
        /// The unit selector is hidden only when "SHAPE&amp;Z" is chosen and the dataset supplied
        /// its own unit. The match is case-sensitive.
        /// </summary>
        public bool isUnitsVisible { get { return _dataset?._fieldZ != null && (_dataset._fieldZ != "SHAPE&Z" || _dataset._fieldZ == "SHAPE&Z" && _default_unit == 0); } }

        protected static string safe_field(string fld)
        {
            if (!String.IsNullOrEmpty(fld))
                return fld;
            else
                return string.Empty;
        }

        /// <summary>
        /// Clears the path first, which caches an empty field list for the empty key, and then
        /// clears the field choices.
        /// </summary>
        public virtual void clean()
        {
            if (_dataset == null)
                return;
            path = string.Empty;
            fieldZ = string.Empty;
            field2 = string.Empty;
            field = string.Empty;
            NotifyPropertyChanged("field_list");
            NotifyPropertyChanged("field2_list");
            NotifyPropertyChanged("fieldZ_list");
        }

        /// <summary>
        /// When true, field2_list starts with a blank row so the second field can be left unset.
        /// </summary>
        protected bool _fields2_empty_first = true;

        /// <summary>
        /// Returns the cached fields for the resolved path, or the shared fields_none instance,
        /// which field2_list checks by reference.
        /// </summary>
        public IReadOnlyList<string[]> field_list
        {
            get
            {
                List<string[]> lst = null;
                if (!String.IsNullOrEmpty(_dataset._path))
                    _cache.field_list.TryGetValue(get_uri(this), out lst);
                return lst ?? fields_none;
            }
        }

        public IReadOnlyList<string[]> field2_list
        {
            get
            {
                // With no fields at all, a single blank row is returned.
                if (field_list == fields_none)
                    return fields2_none;
                // A copy is made so the inserted blank row never goes into the shared cache list.
                List<string[]> lst = new List<string[]>(field_list);
                if (_fields2_empty_first)
                    lst.Insert(0, new string[] { string.Empty, string.Empty });
                return lst;
            }
        }

        public IReadOnlyList<string[]> fieldZ_list
        {
            get
            {
                List<string[]> lst = null;
                if (!String.IsNullOrEmpty(_dataset._path))
                    _cache.field_list.TryGetValue(get_uri(this), out lst);
                return lst ?? fields_none;
            }
        }

        public bool is_empty { get { return String.IsNullOrEmpty(_dataset._path); } }

        /// <summary>
        /// Builds an item without a wrapped dataset, used by collections that only hold child
        /// items.
        /// </summary>
        protected dataset_item(string dt, shared_cache cache)
        {
            _data_type = dt;
            _cache = cache;
        }

        public dataset_item(dataset_item_base inner, string dt, shared_cache cache)
        {
            _data_type = dt;
            _cache = cache;
            _dataset = inner;
        }
        /// <summary>
        /// Copies titles and resources and shares the same dataset and cache, so one dataset can be
        /// shown under a different data type.
        /// </summary>
        public dataset_item(dataset_item c, string dt)
        {
            _data_type = dt;
            _cache = c._cache;
            _dataset = c._dataset;
            title = c.title;
            _field_res = c._field_res;
            _field2_res = c._field2_res;
            _fieldZ_res = c._fieldZ_res;
            _path_res = c._path_res;
        }
        /// <summary>
        /// Remembers the folder of the last Pro browse for all items, so the next dialog opens
        /// there.
        /// </summary>
        static string _last_path = null;
        private static void handle_browse_button(dataset_item self)
        {
            string[] ds = browse_picker(self.data_type);
            if (ds.Length > 0)
                self.path = ds[0];
        }

        /// <summary>
        /// Shows a picker filtered by data type and returns the chosen paths, or an empty array
        /// when cancelled.
        /// </summary>
        internal static string[] browse_picker(string data_type)
        {
            bool isRaster = false;
            if (ServiceMethods.isPro)
            {
                var browseFilter = new BrowseProjectFilter();
                switch (data_type)
                {
                    case "DSR-collection":
                        isRaster = true;
                        browseFilter.Filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_rasters"));
                        break;
                    case "DSR":
                        browseFilter.Filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_rasters"));
                        break;
                    case "AD_00":
                        browseFilter.Filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_polygon"));
                        break;
                    case "DSF":
                        browseFilter.Filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_polygon"));
                        browseFilter.Filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_line"));
                        break;
                    case "DS3D_XX":
                        browseFilter.Filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_point"));
                        break;
                    default:
                        browseFilter.Filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_point"));
                        browseFilter.Filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_multipoint"));
                        browseFilter.Filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_polygon"));
                        break;
                }
                // Multiple selection is turned on only for the raster collection.
                var bds = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment(browseFilter) { Title = ga_res.items["CREATE_METHOD_BROWSE"].name, IsMultipleSelect = isRaster, InitialLocation = _last_path };
                var result = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(bds);
                if (!result.GetValueOrDefault())
                    return new string[] { };
                _last_path = bds.CurrentRootPath;
                // Selected items with empty paths are dropped.
                return bds.SelectedItems.Where(it => !String.IsNullOrEmpty(it.Path)).Select(it => it.Path).ToArray();
            }
            else
            {
                var dlg = new Microsoft.Win32.OpenFileDialog() { Title = "Select Dataset" };
                // Without Pro, a plain file dialog is used instead. It offers .img only for "DSR"
                // and the raster collection, and .shp for everything else.
                dlg.Filter = (data_type == "DSR" || data_type == "DSR-collection" ? "Raster Files(*.img)|*.img|" : "Shape Files(*.shp)|*.shp|") +
                        "All Files(*.*)|*.*";
                var result = ArcGIS.Desktop.Internal.Framework.DialogManager.ShowFileDialog(dlg, Application.Current.MainWindow);
                if (!result.GetValueOrDefault())
                    return new string[] { };
                return new string[] { dlg.FileName };
            }
        }

        /// <summary>
        /// Builds a new command on each get, which browses and sets this item's path to the first
        /// selection.
        /// </summary>
        public ICommand OnBrowse
        {
            get
            {
                return new RelayCommand(() => handle_browse_button(this), true);
            }
        }
        /// <summary>
        /// States which fields each data type needs before the wizard can go on. Unknown types are
        /// never ready.
        /// </summary>
        public virtual bool IsReady()
        {
            switch (data_type)
            {
                case "DVA":
                case "GWR":
                case "DSA-X0":
                case "DSA-XX":
                    return !String.IsNullOrEmpty(_dataset._path) && !String.IsNullOrEmpty(_dataset._field);
                case "DS3D_XX":
                    return !String.IsNullOrEmpty(_dataset._path) && !String.IsNullOrEmpty(_dataset._field) && !string.IsNullOrEmpty(_dataset._fieldZ);
                case "DSR":
                case "AD_00":
                    return !String.IsNullOrEmpty(_dataset._path);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Writes an item element with a type attribute and the resolved path as text. Empty fields
        /// are written as empty strings, and only DS3D_XX adds fieldZ and unitsZ.
        /// </summary>
        public virtual XElement ToXML()
        {
            var xml = new XElement("item"
                 , new XAttribute("type", data_type)
                 , get_uri(this)
               );
            switch (data_type)
            {
                case "DVA":
                case "DSA-X0":
                    xml.Add(new XAttribute("field", safe_field(field)));
                    break;
                case "DSA-XX":
                    xml.Add(new XAttribute("field", safe_field(field)),
                            new XAttribute("field2", safe_field(field2))
                            );
                    break;
                case "GWR":
                    xml.Add(new XAttribute("field", safe_field(field)),
                            new XAttribute("field2", safe_field(field2))
                            );
                    break;
                case "DS3D_XX":
                    xml.Add(new XAttribute("field", safe_field(field)),
                            new XAttribute("field2", safe_field(field2)),
                            new XAttribute("fieldZ", safe_field(fieldZ)),
                              new XAttribute("unitsZ", _unitsZ)
                            );
                    break;
            }
            return xml;
        }
    }

    /// <summary>
    /// Base for items made of a variable list of child items. It has no dataset of its own and
    /// writes, clears and activates its children.
    /// </summary>
    abstract class dataset_dynamic_collection : dataset_item
    {
        protected List<dataset_item> _items = new List<dataset_item>();
        public IEnumerable<dataset_item> items => _items;


        protected dataset_dynamic_collection(string dtype, shared_cache cache) : base(dtype, cache)
        {

        }
        public override XElement ToXML()
        {
            XElement xml = new XElement("items");
            // Empty children are left out, so the trailing empty slot is never written.
            foreach (var it in _items.Where(it => !it.is_empty))
                xml.Add(it.ToXML());
            return xml;
        }
        protected abstract dataset_item add_new();
        /// <summary>
        /// Clears the first non-empty child until none is left. The list is looked up again each
        /// pass because clearing a path can remove items from it.
        /// </summary>
        public override void clean()
        {
            while (true)
            {
                var it = _items.FirstOrDefault(that => !that.is_empty);
                if (it == null)
                    break;
                it.clean();
            }
            base.clean();
        }
        abstract protected void update_titles();
        /// <summary>
        /// Passes activation to every child, so each starts loading its own missing field list.
        /// </summary>
        internal override void activate(bool active)
        {
            _items.ForEach(it => 
            it.activate(active)
            ); 
        }

    }



    /// <summary>
    /// Explanatory raster list with one "DSR" child per raster. It keeps an empty slot at the end
    /// for the next pick, up to a size cap.
    /// </summary>
    sealed class explanatory_rasters : dataset_dynamic_collection
    {
        /// <summary>
        /// The command parameter is the row's item, so the first picked raster goes into the row
        /// that was clicked.
        /// </summary>
        public ICommand OnBrowseRaster
        {
            get
            {
                return new RelayCommand((o) => handle_browse_button(this, o as dataset_item), (() => true)
                                        , true, true
                                        );
            }

        }
        /// <summary>
        /// Extra rasters from a multiple selection fill the trailing empty slot or new slots. It
        /// stops quietly at the cap and ends by making sure an empty slot follows.
        /// </summary>
        private static void handle_browse_button(explanatory_rasters self, dataset_item item)
        {
            string[] ds = browse_picker(self.data_type);
            if (ds.Length == 0)
                return;
            item.path = ds[0];
            for (int i = 1; i < ds.Length; i++)
            {
                // Setting a path on the trailing slot fires item_PropertyChanged, which may
                // already have added the next empty slot.
                var last = self._items.Last();
                if (!last.is_empty)
                    last = self.add_new();
                if (last == null)
                    return;
                last.path = ds[i];
            }
            if (!self._items.Last().is_empty)
                self.add_new();
        }
        protected override dataset_item add_new()
        {
            // Returns null once more than 61 items exist, so the list holds at most 62.
            if (_items.Count() > 61)
                return null;
            dataset_item new_item = new dataset_item(new dataset_item_base(), "DSR", _cache)
            { _path_res = ga_res.items["DATASET_EBKPR_RASTER"] };
            new_item.PropertyChanged += item_PropertyChanged;
            _items.Add(new_item);
            // The list is replaced with a new instance so that bindings notified of "items" see a
            // new reference and refresh.
            _items = new List<dataset_item>(_items);
            NotifyPropertyChanged("items");
            update_titles();
            return new_item;
        }

        /// <summary>
        /// Numbers the titles from 1 in list order, so the rows are renumbered after removals.
        /// </summary>
        protected override void update_titles()
        {
            for (int i = 0; i < _items.Count(); i++)
                _items[i].title = ga_res.items["DATASET_EBKPR_RASTER"].name + String.Format(" {0}", i + 1);
            for (int i = 0; i < _items.Count(); i++)
                NotifyPropertyChanged(() => _items[i].title);
        }


        /// <summary>
        /// Starts with one empty slot for the first raster.
        /// </summary>
        public explanatory_rasters(shared_cache cache) : base("DSR-collection", cache)
        {
            title = ga_res.items["EXPLANATORY_VARIABLES"].name;
            add_new();
        }

        /// <summary>
        /// After any child's path changes, emptied rows other than the last are removed. For
        /// example, clearing the first of A, B and an empty row leaves B and the empty row,
        /// renumbered. A new empty row is added if the last one was filled.
        /// </summary>
        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "path")
            {
                if (_items.RemoveAll(it => it.is_empty && !it.Equals(_items.Last())) > 0)
                {
                    _items = new List<dataset_item>(_items);
                    NotifyPropertyChanged("items");
                    update_titles();
                }
                if (!_items.Last().is_empty)
                    add_new();
            }
        }

        /// <summary>
        /// Ready when at least one raster path is set.
        /// </summary>
        public override bool IsReady()
        {
            return _items.Count(it => !it.is_empty) > 0;
        }

    }
}
