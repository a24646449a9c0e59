/*
 * Shared base for the variography wizard pages: it holds the variogram parameters (nugget, lags,
 * lag size, shifts, measurement error and three model components) and trades them with the wizard
 * as XML commands. The constructor registers reply handlers in _promis_map by cookie, and commands
 * carry one of those cookies. Activate sends the activate command and fetches the chart and map
 * views on a thread-pool thread, and initUI handles the activation reply. Subclasses supply
 * cookie_prefix and handle_params, which rebuild _params through handle_variable, handle_shifts
 * and handle_model_nugget. Edits go out through send_new_param, and the refresh reply comes back
 * into handle_params.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using WizardAPI;
using Wp = System.Windows;
using Wc = System.Windows.Controls;
using Wd = System.Windows.Data;
using Wi = System.Windows.Input;
using Wm = System.Windows.Media;

namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>
    /// Subclasses set cookie_prefix, which starts every command and view name, so prefix "x" gives
    /// "x-activate", "x-set-param", "x-chart" and "x-map".
    /// </summary>
    internal abstract class VariographyBase : WPageBase
    {
        /// <summary>
        /// Reply cookie for set-param commands; its handler passes the reply's model element to
        /// handle_params so the page rebuilds from the wizard's answer.
        /// </summary>
        protected const string refresh_cookie = "variography-params-refresh";
        private const string activated_cookie = "variography-activated";
        /// <summary>
        /// Filled by initUI; both stay at their last value (0 at first) when the activation reply
        /// lacks the expected elements, because parse errors there are swallowed.
        /// </summary>
        private int _datalayer_count;
        private int _dataset_count;
        protected int datalayer_count => _datalayer_count;
        protected int dataset_count => _dataset_count;
        /// <summary>
        /// One tuple per variable, built from the "info" elements as (type, d, i);
        /// make_variable_name uses Item2 and Item3 as zero-based indices. It stays null until the
        /// Datalayer2DatasetMap reply arrives.
        /// </summary>
        protected IReadOnlyList<Tuple<string, int, int>> _dl2ds_info;
        protected section_list _section_nugget = new section_list("VARIOGRAM_NUGGET_SECTION", enable_list) { Key = "NuggetOn" };
        /// <summary>
        /// Bounds allow 5 to 100 lags.
        /// </summary>
        protected paramResNumeric<int> _nlag = new paramResNumeric<int>("VARIOGRAM_LAG_N") { Key = "NumberOfLags", Value = "0", _min = 5, _max = 100 };
        /// <summary>
        /// With _min_include false the lag size must be strictly greater than zero.
        /// </summary>
        protected paramResNumeric<double> _lagSize = new paramResNumeric<double>("VARIOGRAM_LAG_SIZE") { Key = "LagSize", Value = "0", _min = 0, _min_include = false };
        protected param_nugget _ng = new param_nugget();
        protected variogram_variable _variable = new variogram_variable();
        protected param_measurement_error _measurement_error = new param_measurement_error();
        protected param_shifts _shifts = new param_shifts("VARIOGRAM_SHIFT") { Key = "Shift", CheckInfo = ga_res.items["VARIOGRAM_SHIFT_CALC"].name };
        /// <summary>
        /// Three model components; each index goes into the "idx" attribute of its XML and into its
        /// title suffix, 1 to 3.
        /// </summary>
        protected vmodel[] _vmodels = new[] { new vmodel(0), new vmodel(1), new vmodel(2) };
        /// <summary>
        /// Holds the [a, b] pair from the "cur_sel" element and stays {0, 0} when no such element
        /// has come.
        /// </summary>
        protected int[] _dl2ds_info_cur = new int[2]; // cur_sel

        /// <summary>
        /// The keys "true" and "false" are the nugget section values; handle_model_nugget compares
        /// against "true".
        /// </summary>
        private static readonly KeyValuePair<string, string>[] enable_list = new[]
        {
            new KeyValuePair<string, string>("true", ga_res.items["VARIOGRAM_NUGGET_ENABLE"].name),
            new KeyValuePair<string,string>("false", ga_res.items["VARIOGRAM_NUGGET_DISABLE"].name),
        };
        /// <summary>
        /// Keys are the model type values read from and written to XML; vmodel.clear resets to
        /// "none", and "Stable", "BesselK" and "BesselJ" get their own parameter info in
        /// vmodel.setFromXML.
        /// </summary>
        private static readonly KeyValuePair<string, string>[] vmodels_list = new[]
        {
            new KeyValuePair<string, string>("none",                ga_res.items["NAME_NONE"].name),
            new KeyValuePair<string, string>("Circular",            ga_res.items["VARIOGRAM_MODEL_CIRCULAR"].name),
            new KeyValuePair<string, string>("Spherical",           ga_res.items["VARIOGRAM_MODEL_SPHERICAL"].name),
            new KeyValuePair<string, string>("TetraSpherical",      ga_res.items["VARIOGRAM_MODEL_TETRASPHERICAL"].name),
            new KeyValuePair<string, string>("PentaSpherical",      ga_res.items["VARIOGRAM_MODEL_PENTASPHERICAL"].name),
            new KeyValuePair<string, string>("Exponential",         ga_res.items["VARIOGRAM_MODEL_EXPONENTIAL"].name),
            new KeyValuePair<string, string>("Gaussian",            ga_res.items["VARIOGRAM_MODEL_GAUSSIAN"].name),
            new KeyValuePair<string, string>("RationalQuadratic",   ga_res.items["VARIOGRAM_MODEL_RATIONAL"].name),
            new KeyValuePair<string, string>("HoleEffect",          ga_res.items["VARIOGRAM_MODEL_HOLE"].name),
            new KeyValuePair<string, string>("BesselK",             ga_res.items["VARIOGRAM_MODEL_KBESSEL"].name),
            new KeyValuePair<string, string>("BesselJ",             ga_res.items["VARIOGRAM_MODEL_JBESSEL"].name),
            new KeyValuePair<string, string>("Stable",              ga_res.items["VARIOGRAM_MODEL_STABLE"].name),
        };

        /// <summary>
        /// Sync objects passed to GetView for the chart and map views; the map one reports replies
        /// through its completion handler.
        /// </summary>
        private GAViewSync _chartSync = new GAViewSync(1);
        private GAViewSync _mapSync = new GAViewSync(1);
        protected VariogramSearchingSector _searchSector = new VariogramSearchingSector();
        protected section_check _ebd = new section_check("VARIOGRAM_BIVARIATE") { Key = "examin-bivariate", IsEnabled = false };
        protected abstract string cookie_prefix { get; }

        protected VariographyBase()
        {
            // Map view replies such as "map_type" and "tooltip_info" reach onHitTest.
            _mapSync._handle_complete = onHitTest;
            _promis_map[activated_cookie] = initUI;
            _promis_map.Add(refresh_cookie, e =>
            {
                handle_params(e.Element("model"));
            });
            _promis_map.Add("variogram-model-string", e =>
            {
                SetProperty(ref _model_text, ga_res.items["VARIOGRAM_FORMULA_PREFIX"].name + e.Value, () => ModelText);
            });
            _promis_map.Add("variography-Datalayer2DatasetMap", parce_dl_info);
            // Weak handlers keep the sector and its params from holding this page alive; changes
            // to the sector itself and to each of its params both end in SerchDirection_Changed.
            System.Windows.WeakEventManager<PropertyChangedBase, PropertyChangedEventArgs>.AddHandler(_searchSector, "PropertyChanged", SerchDirection_Changed);
            _searchSector.Params.ForEach(it =>
            {
                System.Windows.WeakEventManager<PropertyChangedBase, PropertyChangedEventArgs>.AddHandler(it, "PropertyChanged", SerchDirection_Changed);
            });
        }

        public override void Activate(IGAWizard wizard)
        {
            base.Activate(wizard);
            // A non-null wizard starts view setup off the UI thread, while null means deactivation
            // and drops both views.
            if (wizard != null)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        // Checks the _wizard field, not the captured argument, so nothing is sent
                        // if the page lost its wizard before the work item ran.
                        if (_wizard == null) return;
                        _wizard.Command(wizard_vm.make_command(cookie_prefix + "-activate", activated_cookie));
                        _chart_view = _wizard.GetView(cookie_prefix + "-chart", _chartSync);
                        _map_view = _wizard.GetView(cookie_prefix + "-map", _mapSync);
                        // Sends all chart axis and series label resource keys in one command.
                        var chart_cmd = make_resource_cmd(
                            "VARIOGRAM_CHART_AXISX",
                            "VARIOGRAM_CHART_AXISY",
                            "VARIOGRAM_CHART_AXISY_C",
                            "VARIOGRAM_LABEL_BINNED",
                            "VARIOGRAM_LABEL_MODEL",
                            "VARIOGRAM_LABEL_MODEL_EBD",
                            "VARIOGRAM_LABEL_AVERAGED",
                            "VARIOGRAM_LABEL_ALL_LINES");
                        _chart_view?.Command(chart_cmd);
                        // The same foreground and background colour command goes to both views.
                        var brushes_cmd = wizard_vm.make_command("set-colors", null, ServiceMethods.fg_color, ServiceMethods.bg_color);
                        _chart_view?.Command(brushes_cmd);
                        _map_view?.Command(brushes_cmd);
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged and not rethrown, because an unhandled exception on a
                        // thread-pool thread would end the process.
                        System.Diagnostics.Trace.TraceError("VariographyBase activation: " + ex);
                    }
                });
            }
            else
            {
                _chart_view = null;
                _map_view = null;
            }
        }
        /// <summary>
        /// The XML of p is built now, before queueing, so the command holds the parameter as it was
        /// at call time; the reply comes back under refresh_cookie.
        /// </summary>
        protected void send_new_param(paramBase p)
        {
            ThreadPool.QueueUserWorkItem(o => _wizard?.Command(o as string),
                wizard_vm.make_command(cookie_prefix + "-set-param", refresh_cookie, p.ToXML()));
        }
        private void onHitTest(string cmd, XElement reply)
        {
            switch (cmd)
            {
                case "map_type":
                    {
                        // The is_covariance flag picks the _C or _S resource titles for both map
                        // and chart at once.
                        var is_typeC = (bool)reply.Attribute("is_covariance");
                        _mapType = ga_res.items[is_typeC ? "VARIOGRAM_SURFACE_TITLE_C" : "VARIOGRAM_SURFACE_TITLE_S"].name;
                        _chartType = ga_res.items[is_typeC ? "VARIOGRAM_VARIABLE_C" : "VARIOGRAM_VARIABLE_S"].name;
                        NotifyPropertyChanged(nameof(MapTitle));
                        NotifyPropertyChanged(nameof(ChartTitle));
                    }
                    break;
                case "tooltip_info":
                    var hitted = false;
                    // Only a hit fills the tooltip. If the z, w or rgb attribute is missing or the
                    // colour string cannot be parsed, the error is ignored: the old text and
                    // colour stay and the tooltip is still shown.
                    if ((bool)reply.Attribute("result"))
                    {
                        hitted = true;
                        try
                        {
                            _mapTooltip = new[] { reply.Attribute("z").Value, reply.Attribute("w").Value };
                            _mapTooltipColor = (Wm.Color)Wm.ColorConverter.ConvertFromString(reply.Attribute("rgb").Value);
                            NotifyPropertyChanged(nameof(MapTooltipBrush));
                            NotifyPropertyChanged(nameof(MapTooltip));
                        }
                        catch { }
                    }
                    // A miss, or a reply with result false, hides the tooltip.
                    ShowMapTooltip = hitted;
                    break;
            }
        }

        /// <summary>
        /// Reads the "model" element of the activation reply; subclasses override it to read more.
        /// </summary>
        protected virtual void initUI(XElement reply)
        {
            var model = reply.Element("model");
            try
            {
                // Counts "item" elements whose name is "Dataset"; this is assigned first, so it
                // can update even when the DatalayerCount lookup below fails.
                _dataset_count = model.Element("items").Elements("item").Count(it => it.Attribute("name").Value == "Dataset");
                // Single throws when there is no DatalayerCount value or more than one, which
                // leaves _datalayer_count unchanged.
                _datalayer_count = (int)model.Element("model").Elements("value").Single(it => it.Attribute("name").Value == "DatalayerCount");
            }
            catch { }
        }

        private Wm.Color _mapTooltipColor;
        private string[] _mapTooltip;
        private bool _showMapTooltip;
        public string[] MapTooltip => _mapTooltip;
        /// <summary>
        /// Each read builds a new brush from the colour of the last hit.
        /// </summary>
        public Wm.Brush MapTooltipBrush => new Wm.SolidColorBrush(_mapTooltipColor);
        public GAViewSync Chart => _chartSync;
        public GAViewSync Map => _mapSync;
        public VariogramSearchingSector MapSearchingSector => _searchSector;
        private string _mapType, _chartType;
        public string MapTitle => _mapType;
        public string ChartTitle => _chartType;
        public bool ShowMapTooltip
        {
            get => _showMapTooltip; set => SetProperty(ref _showMapTooltip, value);
        }
        /// <summary>
        /// Passes through to the search sector's visibility and notifies only on a real change; the
        /// sector's own change also resends the search direction through SerchDirection_Changed.
        /// </summary>
        public bool IsDirection
        {
            get => _searchSector.IsVisible;
            set
            {
                if (_searchSector.IsVisible != value)
                {
                    _searchSector.IsVisible = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _isLines;
        private bool _isBinned = true;
        private bool _isAverage = true;
        /// <summary>
        /// Each toggle sends a series-visibility command only when SetProperty reports a change;
        /// the strings are the series names the chart view knows.
        /// </summary>
        public bool IsLines { get => _isLines; set { if (SetProperty(ref _isLines, value)) update_visible("lines", _isLines); } }
        public bool IsBinned { get => _isBinned; set { if (SetProperty(ref _isBinned, value)) update_visible("binned", _isBinned); } }
        public bool IsAverage { get => _isAverage; set { if (SetProperty(ref _isAverage, value)) update_visible("avaraged", _isAverage); } }
        protected List<menuItem> _betweenItems;
        protected menuItem _betweenItems_sel;
        public IList<menuItem> BetweenItems => _betweenItems;
        /// <summary>
        /// Shows the selected item's name with a drop-down marker, or an empty string when nothing
        /// is selected.
        /// </summary>
        public string BetweenSelectedItem => _betweenItems_sel != null ? _betweenItems_sel.Name + " ▼" : string.Empty;
        protected XElement _betweenTT;
        public XElement BetweenTT => _betweenTT;
        public paramBase Bivariate => _ebd;
        /// <summary>
        /// Keeps the menu single-choice: another checked item is unchecked through set_check, which
        /// skips its callback. SingleOrDefault throws if more than one other item is checked, so at
        /// most one may be. The command then sends the item's two indices as a and b and its
        /// covariance flag as c.
        /// </summary>
        protected void onMenuItemChecked(menuItem it)
        {
            _betweenItems.SingleOrDefault(e => e != it && e.IsChecked)?.set_check(false);
            _betweenItems_sel = it;
            NotifyPropertyChanged(nameof(BetweenSelectedItem));
            ThreadPool.QueueUserWorkItem(o => _wizard?.Command(o as string),
                wizard_vm.make_command(cookie_prefix + "-select-variogram", null,
                new XAttribute("a", it._dl2ds_index[0]),
                new XAttribute("b", it._dl2ds_index[1]),
                new XAttribute("c", it._ebd_isCovar)));
        }
        private void update_visible(string series_name, bool b)
        {
            var cmd = wizard_vm.make_command("series-visibility", null, new XAttribute("name", series_name), b);
            ThreadPool.QueueUserWorkItem(o => _chart_view?.Command(o as string), cmd);
        }
        /// <summary>
        /// Takes a ticket from the shared static counter, so a queued command runs only if no newer
        /// call came in before it; every page shares this counter.
        /// </summary>
        private void update_searchdiretion()
        {
            var cmd = _searchSector.get_cmd();
            var ord = ++searchdiretion_order;
            ThreadPool.QueueUserWorkItem(o => { if (ord == searchdiretion_order) _chart_view?.Command(o as string); }, cmd);
        }

        private static int searchdiretion_order = 0;
        /// <summary>
        /// Only visibility and value changes resend the sector; other property names are ignored.
        /// </summary>
        private void SerchDirection_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(paramBase.IsVisible):
                case nameof(paramBase.Value):
                case nameof(paramBase.DisplayValue):
                    update_searchdiretion();
                    break;
            }
        }
        protected abstract void handle_params(XElement modelK);
        /// <summary>
        /// Appends to _params without clearing it, so the order of the handle_ calls sets the
        /// display order.
        /// </summary>
        protected void handle_shifts(bool shiftOn, XElement shift)
        {
            _shifts.IsChecked = shiftOn;
            _shifts.setFromXML(shift);
            _params.Add(_shifts);
        }
        /// <summary>
        /// Does nothing when the reply has no NuggetOn entry. When the section is "true" the nugget
        /// element must be present, since elms[_ng.Key] is read without a check. Measurement error
        /// is added only after the variable map has arrived and only when its element exists.
        /// </summary>
        protected void handle_model_nugget(IReadOnlyDictionary<string, XElement> elms)
        {
            if (!elms.ContainsKey(_section_nugget.Key)) return;
            _section_nugget.setFromXML(elms[_section_nugget.Key].Value);
            _params.Add(_section_nugget);
            if (_section_nugget.Value == "true")
            {
                _ng.setFromXML(elms[_ng.Key]);
                _params.Add(_ng);

                if (_dl2ds_info != null)
                {
                    if (elms.ContainsKey(_measurement_error.Key))
                    {
                        _measurement_error.setFromXML(elms[_measurement_error.Key]);
                        // Pairs each measurement-error value with the nugget value at the same
                        // position; Zip stops at the shorter list, so extra entries on either side
                        // stay untouched.
                        _measurement_error.Values.Zip(_ng.Values, (a, b) => new { a, b }).ToList().ForEach(it => (it.a as param_measurement_error.measurement_val).update_list((it.b as param_doubleM).ValueT));
                        // Per-variable names are set only for more than one variable, and N keeps
                        // i inside both lists.
                        if (_dl2ds_info.Count > 1)
                        {
                            for (int i = 0, N = Math.Min(_dl2ds_info.Count, _measurement_error.Values.Count); i < N; i++)
                                _measurement_error.update_name(i, make_variable_name(_dl2ds_info[i]));
                        }
                        _params.Add(_measurement_error);
                    }
                }
            }
        }
        /// <summary>
        /// Example: ("Indicator", 0, 2) gives the VARIOGRAM_ITEM text plus "1", then ":", the
        /// indicator text and "3"; a "Threshold" tuple gets only the threshold text after the
        /// colon, and other types get no suffix.
        /// </summary>
        internal static string make_variable_name(Tuple<string, int, int> e)
        {
            var name = $"{ga_res.items["VARIOGRAM_ITEM"].name}{e.Item2 + 1}";
            switch (e.Item1)
            {
                case "Threshold":
                    name += ":" + ga_res.items["VARIOGRAM_ITEM_THRESHOLD"].name;
                    break;
                case "Indicator":
                    name += $":{ga_res.items["VARIOGRAM_ITEM_INDICATOR"].name}{e.Item3 + 1}";
                    break;
            }
            return name;
        }
        private void parce_dl_info(XElement e)
        {
            // Parses every "info" element; a missing type, d or i attribute throws here.
            _dl2ds_info = e.Elements("info").Select(it => Tuple.Create(it.Attribute("type").Value, (int)it.Attribute("d"), (int)it.Attribute("i"))).ToList();
            // The nugget and each model's sill get the same list instance, so they all see one
            // variable map.
            _ng._dl2ds = _dl2ds_info;
            Array.ForEach(_vmodels, it => it._sill._dl2ds = _dl2ds_info);
            // The current selection is optional; without it _dl2ds_info_cur keeps its old value.
            var c = e.Element("cur_sel");
            if (c != null)
                _dl2ds_info_cur = new[] { (int)c.Attribute("a"), (int)c.Attribute("b") };
        }

        private string _model_text = string.Empty;
        public string ModelText => _model_text;
        /// <summary>
        /// Requires _dl2ds_info to be set already, since its Count is read without a null check.
        /// With one variable, name 0 is set to null.
        /// </summary>
        protected void handle_variable(XElement e)
        {
            _variable.setFromXML(e);
            if (_dl2ds_info.Count > 1)
            {
                for (int i = 0, N = _dl2ds_info.Count; i < N; i++)
                    _variable.update_name(i, make_variable_name(_dl2ds_info[i]));
            }
            else
                _variable.update_name(0, null);
            _params.Add(_variable);
        }

        private int _mapR;
        public int MapSize => _mapR;
        /// <summary>
        /// The chart gets the size unchanged; _chart_view is read each time the action runs.
        /// </summary>
        public Action<Wp.Size> OnChartResize
        {
            get
            {
                return sz => resize(_chart_view, sz);
            }
        }
        public Action<Wp.Size> OnMapResize
        {
            get
            {
                return sz =>
                {
                    // Makes the map square on the smaller side, so 400 by 300 becomes 300 by 300,
                    // and resizes the search sector to match.
                    _mapR = (int)Math.Min(sz.Width, sz.Height);
                    sz.Width = sz.Height = _mapR;
                    NotifyPropertyChanged(nameof(MapSize));
                    _searchSector.Resize(sz);
                    resize(_map_view, sz);
                };
            }
        }

        /// <summary>
        /// The view is captured when the call is made; the out positions are discarded.
        /// </summary>
        private static void resize(IGAWizardView view, Wp.Size sz)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                view?.ReSize((int)sz.Width, (int)sz.Height, string.Empty, out var x, out var y);
            });
        }
        private IGAWizardView _chart_view;
        private IGAWizardView _map_view;

        /// <summary>
        /// Ticket counter for map hit tests, shared by all instances; a queued hit test is dropped
        /// when a newer mouse move has taken a later ticket.
        /// </summary>
        private static int hittest_order = 0;
        private void map_hittest(Wp.Point pt, Wi.MouseEventArgs e)
        {
            try
            {
                // Any pressed left button hides the tooltip and skips the hit test.
                if (e.LeftButton != Wi.MouseButtonState.Released)
                {
                    ShowMapTooltip = false;
                    return;
                }
                var c = e.Source as Wp.FrameworkElement;
                // Subscribes so that leaving the control hides the tooltip, and onMouseLeave
                // removes itself. If Source is not a FrameworkElement, the null dereference is
                // caught and the hit test still goes ahead.
                c.MouseLeave += onMouseLeave;
            }
            catch { }
            var ord = ++hittest_order;
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    if (ord == hittest_order)
                    {
                        // The point comes as the state object, so each work item tests the
                        // position from its own move.
                        var p = (Wp.Point)o;
                        _map_view?.HitTest("hit", p.X, p.Y);
                    }
                }
                catch { }
            }, pt);
        }
        private void onMouseLeave(object sender, Wi.MouseEventArgs e)
        {
            try
            {
                var c = e.Source as Wp.FrameworkElement;
                    c.MouseLeave -= onMouseLeave;
                ShowMapTooltip = false;
            }
            catch { }
        }
        public Action<Wp.Point, Wi.MouseEventArgs> OnMapMouseMove => map_hittest;


        /// <summary>
        /// One variogram model component. Only its type shows until setFromXML lists the parameters
        /// present in the wizard XML, and every sub-parameter change is raised as a change of this
        /// object's Value.
        /// </summary>
        internal class vmodel : paramBase
        {
            private section_list _type;
            private param_param _param;
            private param_double_auto _range, _minor_range, _direction;
            private true_false_param _anisotropy;
            internal param_sill _sill;
            private int _idx;
            /// <summary>
            /// Adds a fixed suffix to the section title, such as "1" for the first model.
            /// </summary>
            internal sealed class section_list_name : section_list
            {
                private string _name_sufix;
                internal section_list_name(string res_key, string sufix, IEnumerable<KeyValuePair<string, string>> items) : base(res_key, items)
                {
                    _name_sufix = sufix;
                }
                public override string Name => $"{base.Name}{_name_sufix}";
            }
            /// <summary>
            /// Lets the Stable and Bessel model types swap in their own info node and help id for
            /// the shared parameter field; null restores the base ones.
            /// </summary>
            internal sealed class param_param : param_double_auto
            {
                ga_res.res_item _override_info = null;
                public param_param() : base("VARIOGRAM_MODEL_PARAM")
                {
                    Key = "Parameter";
                }
                internal void new_info(ga_res.res_item res)
                {
                    _override_info = res;
                    NotifyPropertyChanged("InfoNode");
                    NotifyPropertyChanged("helpid");
                }
                public override XElement InfoNode => _override_info != null ? _override_info.node : base.InfoNode;
                public override string helpid => _override_info != null ? _override_info.helpid : base.helpid;
            }
            public override string Name => _type.Name;
            public override string Info => _type.Info;
            public override XElement InfoNode => _type.InfoNode;

            /// <summary>
            /// Example: idx 1 with no override title uses VARIOGRAM_MODEL_SECTION with suffix "2",
            /// while an override title gets no suffix.
            /// </summary>
            public vmodel(int idx, string override_type_title = null)
            {
                Key = "VariogramModel";
                _idx = idx;
                _type = new section_list_name(
                    override_type_title == null ? "VARIOGRAM_MODEL_SECTION" : override_type_title,
                    override_type_title == null ? (idx + 1).ToString() : string.Empty,
                    vmodels_list) { Key = "ModelType" };
                _param = new param_param();
                _range = new param_double_auto("VARIOGRAM_MODEL_MAJOR") { Key = "Range", Value = "0" };
                _minor_range = new param_double_auto("VARIOGRAM_MODEL_MINOR") { Key = "MinorRange", Value = "0" };
                _direction = new param_double_auto("VARIOGRAM_MODEL_DIRECTION") { Key = "Direction", Value = "0" };
                _anisotropy = new true_false_param("VARIOGRAM_MODEL_ANISOTROPY", false) { Key = "Anisotropy" };
                _sill = new param_sill("VARIOGRAM_SILL") { Key = "Sill" };
                foreach (var x in all())
                {
                    System.Windows.WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(x, "PropertyChanged", Parameter_Changed);
                }
                // Starts with only the type shown; the other parameters appear when setFromXML
                // finds them.
                _params = new List<paramBase> { _type };
            }
            /// <summary>
            /// True until the wizard sends model XML, and clear sets it back; ToXML writes it as
            /// the "auto" attribute.
            /// </summary>
            private bool _auto = true;
            public void clear()
            {
                _type.Value = "none";
                _auto = true;
                _params = new List<paramBase> { _type };
                NotifyPropertyChanged(nameof(Params));
            }
            private IEnumerable<paramBase> all()
            {
                yield return _type;
                yield return _param;
                yield return _range;
                yield return _anisotropy;
                yield return _minor_range;
                yield return _direction;
                yield return _sill;
            }
            private List<paramBase> _params;
            public IReadOnlyList<paramBase> Params => _params;
            private void Parameter_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case nameof(paramBase.Value):
                    case nameof(paramBase.DisplayValue):
                    case nameof(param_auto.IsChecked):
                        NotifyPropertyChanged(nameof(Value));
                        break;
                }
            }
            public override void setFromXML(string str) { }
            /// <summary>
            /// Gathers enum, value and bool children by name, and ToDictionary throws if two of
            /// them share a name. _params keeps the order of all(), not the order in the XML, and
            /// holds only the parameters the XML names.
            /// </summary>
            public override void setFromXML(XElement m)
            {
                _auto = false;
                var elms = m.Elements("enum")
                    .Concat(m.Elements("value"))
                    .Concat(m.Elements("bool"))
                    .ToDictionary(e => e.Attribute("name").Value, e => e);
                _params = all().Where(it => elms.ContainsKey(it.Key)).ToList();
                _params.ForEach(it => it.setFromXML(elms[it.Key]));
                // Picks the parameter info by the model type just read; any other type clears the
                // override.
                switch (_type._value)
                {
                    case "Stable":
                        _param.new_info(ga_res.items["VARIOGRAM_MODEL_STABLE"]);
                        break;
                    case "BesselK":
                        _param.new_info(ga_res.items["VARIOGRAM_MODEL_KBESSEL"]);
                        break;
                    case "BesselJ":
                        _param.new_info(ga_res.items["VARIOGRAM_MODEL_JBESSEL"]);
                        break;
                    default:
                        _param.new_info(null);
                        break;
                }
                NotifyPropertyChanged(nameof(Params));
            }
            /// <summary>
            /// The type goes out as an attribute and the other shown parameters as child elements,
            /// so a cleared model writes only name, idx, auto="true" and ModelType="none".
            /// </summary>
            public override XElement ToXML()
            {
                return new XElement("param",
                    new XAttribute("name", Key),
                    new XAttribute("idx", _idx),
                    new XAttribute("auto", _auto),
                    new XAttribute(_type.Key, _type.Value),
                    _params.Where(it => it != _type).Select(it => it.ToXML()));
            }
        }
        /// <summary>
        /// Entry of the between-variables menu; _dl2ds_index holds the two indices sent as a and b
        /// when it is selected.
        /// </summary>
        internal class menuItem : PropertyChangedBase
        {
            public menuItem(int[] dl2ds_index)
            {
                _dl2ds_index = dl2ds_index;
            }
            internal bool _ebd_isCovar;
            private bool _isChecked;
            internal string _name;
            internal Action<menuItem> _onChecked;
            internal int[] _dl2ds_index;
            /// <summary>
            /// Changes the check state without running _onChecked, so onMenuItemChecked can uncheck
            /// others without re-entering itself.
            /// </summary>
            internal void set_check(bool b)
            {
                _isChecked = b;
                NotifyPropertyChanged(nameof(IsChecked));
            }
            public bool IsChecked
            {
                get => _isChecked;
                set
                {
                    // _onChecked runs on any real change, including to false, and must be set
                    // before the binding first changes the value.
                    if (SetProperty(ref _isChecked, value))
                    {
                        _onChecked(this);
                    }
                }
            }
            public string Name => _name;
        }
    }
}
