/*
 * Drives the areal kriging step of a wizard. It holds parameter objects for output type, lattice
 * spacing, variogram variable, lag size, lag count and model, and sends each user change to the
 * wizard engine as a "set-param" command on a thread-pool thread. It then rebuilds its state from
 * the "params-refresh" reply in OnParamsRefresh. Reply handlers are registered by name in the
 * constructor. A chart view obtained on activation receives label, color, confidence and
 * series-visibility commands. _ready is cleared whenever a request goes out and gates CanGo and
 * menu selection, while _loading keeps values applied from a reply from being sent back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Geometry;
using System.Xml.Linq;
using System.Threading;
using WizardAPI;
using System.ComponentModel;

namespace ArcGIS.Desktop.GAWizard
{
    class ArealKrigingPage : WPageBase
    {
        /// <summary>
        /// Page identifier returned by ID.
        /// </summary>
        public const string sID = "method:ArealKriging";

        public override string ID { get { return sID; } }
        public override string Title
        {
            get
            {
                // The title text comes from the resource table entry for this method.
                return ga_res.items["METHOD_AREAL_KRIGING"].name;
            }
        }

        /// <summary>
        /// Section heading shared by all instances; it is always the first entry of _params.
        /// </summary>
        static separator _genaral   = new separator("METHOD_AREAL_KRIGING")
                                        {
                                            Key = "-//-", 
                                            _name=WPageBaseInW.general_section_label
                                        };
        /// <summary>
        /// The two result types offered; the first key, "Prediction", is the initial value of
        /// _output_type.
        /// </summary>
        static readonly KeyValuePair<string, string>[] output_list = new[] {
                                                                new KeyValuePair<string, string>("Prediction",                ga_res.items["RTYPE_PREDICTION"].name),
                                                                new KeyValuePair<string, string>("PredictionStandardError",   ga_res.items["RTYPE_PREDICTION_SE"].name),
                                                            };

        /// <summary>
        /// Runs once per type before the first instance is created, so the XAML resources of the
        /// page are loaded before it is shown.
        /// </summary>
        static ArealKrigingPage()
        {
            wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/Kriging/ArealKriging.xaml");
        }

        /// <summary>
        /// Starts disabled; OnParamsRefresh enables it the first time a reply reports lattice
        /// spacing as not automatic.
        /// </summary>
        fixedList _output_type      = new fixedList("AI_OUTPUT_TYPE", output_list) 
                                        { 
                                            Key="KrigingResultType", 
                                            Value=output_list[0].Key,
                                            IsEnabled=false
                                        };

        /// <summary>
        /// Holds "0" and stays disabled until the first refresh supplies a value and enables it.
        /// </summary>
        paramResNumeric <double> _latticeSpacing   = new paramResNumeric<double>("AI_CELLSIZE")
                                        {
                                            Key = "LatticeSpacing", 
                                            Value = "0",
                                            IsEnabled = false
                                        };
        #region semivariogram / covariogram modeling parameters
        /// <summary>
        /// One menu item per unordered dataset pair (i, j) with i &lt;= j, or null when there are
        /// fewer than two pairs; _betweenItems_sel is the checked one.
        /// </summary>
        List<VariographyBase.menuItem> _betweenItems;
        VariographyBase.menuItem _betweenItems_sel;
        variogram_variable _variable    = new variogram_variable();

        VariographyBase.vmodel _vmodel = new VariographyBase.vmodel(0, "AI_VARIOGRAM_MODEL_SECTION");
        /// <summary>
        /// Lag count is limited to the range 5 to 100.
        /// </summary>
        paramResNumeric<int> _nlag      = new paramResNumeric<int>("VARIOGRAM_LAG_N") 
                                            { 
                                                Key = "NumberOfLags", 
                                                Value = "0",
                                                _min = 5,
                                                _max = 100
                                            };
        /// <summary>
        /// Lag size must be strictly positive: the minimum 0 is excluded.
        /// </summary>
        paramResNumeric <double> _lagSize  = new paramResNumeric<double>("VARIOGRAM_LAG_SIZE")
                                        {
                                            Key = "LagSize", 
                                            Value = "0",
                                            _min = 0,
                                            _min_include = false
                                        };
        #endregion semivariogram

        /// <summary>
        /// Confidence level parameter, defaulting to 90 and held within 1 to 99, with a command
        /// that steps it by the amount passed as the command parameter.
        /// </summary>
        internal class up_down : paramResNumeric<double>
        {
            public up_down() : base("AI_CONFIDENCE_LEVEL")
            {
                Value = "90";
                _min = 1;
                _max = 99;
            }
            public ICommand OnUpDown
            {
                get
                {
                    // The parameter string is parsed as the step and the result is clamped, e.g.
                    // ValueT 97 with "5" gives 102, clamped to 99; if the value is already 99,
                    // curr equals ValueT and nothing is raised.
                    return new RelayCommand(o => 
                                    {
                                        double w = double.Parse((string)o);
                                        double curr = this.ValueT + w;
                                        if (curr > _max)
                                            curr = (double)_max;
                                        if (curr < _min)
                                            curr = (double)_min;
                                        if (curr != this.ValueT)
                                        {
                                            // Writes the backing field and raises "Value"
                                            // explicitly, which is what triggers
                                            // confidenceLevel_Changed on the page.
                                            this._value = curr.ToString();
                                            this.NotifyPropertyChanged("Value");
                                        }
                                    },
                                    ()=>true);
                }
            }
        }
        private up_down _confidenceLevel = new up_down();
        
        /// <summary>
        /// Sync object handed to the chart view; its completion callback is set to onChartUpdated
        /// in the constructor.
        /// </summary>
        GAViewSync _chartSync = new GAViewSync(1);
        /// <summary>
        /// Visibility of the averaged and interval chart series; both start shown.
        /// </summary>
        bool _isAverage = true;
        bool _isInterval = true;
        string _model_text = string.Empty;
        string _chartType;
        IGAWizardView _chart_view;

        public ArealKrigingPage()
        {
            // The engine's reply to "set-param" and "activate-main" is routed here by the name
            // "params-refresh".
            _promis_map.Add("params-refresh", OnParamsRefresh);
            // Prefixes the model formula with a resource string and raises ModelText.
            _promis_map.Add("variogram-model-string", e => SetProperty(ref _model_text, ga_res.items["VARIOGRAM_FORMULA_PREFIX"].name + e.Value, () => ModelText));
            // Builds the dataset-pair menu only on the first message, while _dl2ds is still null;
            // later messages of this kind are ignored.
            _promis_map.Add("variography-Datalayer2DatasetMap", (XElement e) =>
                                                                    {
                                                                        if (_vmodel._sill._dl2ds == null)
                                                                        {
                                                                            // Each "info" element becomes a (type, d, i) tuple;
                                                                            // all three attributes must be present or the casts
                                                                            // throw.
                                                                            _vmodel._sill._dl2ds = e.Elements("info")
                                                                                                .Select(it => new Tuple<string, int, int>(it.Attribute("type").Value,
                                                                                                                                          (int)it.Attribute("d"),
                                                                                                                                          (int)it.Attribute("i"))).ToList();
                                                                            XElement cur_sel = e.Element("cur_sel");
                                                                            // Without a "cur_sel" element the selection defaults
                                                                            // to {0, 0}, the pair of the first dataset with
                                                                            // itself.
                                                                            int[] _currrent = cur_sel != null ? new int[] { (int)cur_sel.Attribute("a"),
                                                                                                                            (int)cur_sel.Attribute("b") }
                                                                                                              : new int[2];
                                                                            var covars = _vmodel._sill._dl2ds;
                                                                            var pairs = new List<int[]>();
                                                                            int sz = covars.Count;
                                                                            // With 2 datasets this yields (0,0), (0,1), (1,1):
                                                                            // three items; with 1 dataset only (0,0), which the
                                                                            // count check below turns into no menu.
                                                                            for (int i = 0; i < sz; ++i)
                                                                            {
                                                                                for (int j = i; j < sz; ++j)
                                                                                {
                                                                                    pairs.Add(new int[] { i, j });
                                                                                }
                                                                            }
                                                                            _betweenItems = pairs.Select(it => {
                                                                                string _1 = VariographyBase.make_variable_name(covars[it[0]]);
                                                                                string _2 = VariographyBase.make_variable_name(covars[it[1]]);
                                                                                return new VariographyBase.menuItem(it)
                                                                                              {
                                                                                                  _name = _1 + " - " + _2,
                                                                                                  _onChecked = onMenuItemChecked
                                                                                              };
                                                                            }).ToList();
                                                                            // A single pair gives nothing to choose, so the menu
                                                                            // and selection are both cleared.
                                                                            if (_betweenItems.Count < 2)
                                                                            {
                                                                                _betweenItems = null;
                                                                                _betweenItems_sel = null;
                                                                            }
                                                                            else
                                                                            {
                                                                                // Pairs are unique, so at most one item matches;
                                                                                // when cur_sel names no pair, the first item is
                                                                                // used.
                                                                                _betweenItems_sel = _betweenItems.SingleOrDefault(it => it._dl2ds_index[0] == _currrent[0] && it._dl2ds_index[1] == _currrent[1]);
                                                                                if(_betweenItems_sel == null)
                                                                                {
                                                                                    _betweenItems_sel = _betweenItems[0];
                                                                                }
                                                                                _betweenItems_sel.set_check(true);
                                                                            }
                                                                            
                                                                            // Raised even when the menu was cleared, so the
                                                                            // bindings show the empty state.
                                                                            NotifyPropertyChanged("BetweenItems");
                                                                            NotifyPropertyChanged("BetweenSelectedItem");
                                                                        }

                                                                    }
                                                                );
            // Chart replies come back through onChartUpdated.
            _chartSync._handle_complete = onChartUpdated;

            // Weak handlers keep the parameter objects from holding the page alive; each value
            // change is sent to the engine.
            WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(_output_type, "PropertyChanged", Parameter_Changed);
            WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(_latticeSpacing, "PropertyChanged", Parameter_Changed);
            WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(_variable, "PropertyChanged", Parameter_Changed);
            WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(_vmodel, "PropertyChanged", Parameter_Changed);
            WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(_lagSize, "PropertyChanged", Parameter_Changed);
            WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(_nlag, "PropertyChanged", Parameter_Changed);
            // The confidence level goes to the chart view, not the engine, so it has its own
            // handler.
            WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(_confidenceLevel, "PropertyChanged", confidenceLevel_Changed);

            // Before the first non-automatic refresh, only the heading, output type and lattice
            // spacing are shown.
            _params = new List<object>()
                        {
                            _genaral, _output_type, _latticeSpacing
                        };
        }
        private void confidenceLevel_Changed(object sender, PropertyChangedEventArgs e)
        {
            // Only value changes matter; other property notifications are ignored.
            if (e.PropertyName != "Value")
                return;

            // The value is captured when queued and sent only if it is still current when the work
            // item runs, so rapid steps 90, 95, 99 may send just 99.
            ThreadPool.QueueUserWorkItem(o => 
                                            {
                                                double value = (double)o;
                                                if (value == this._confidenceLevel.ValueT)
                                                {
                                                    string cmd = wizard_vm.make_command("set-confidence", null, new XAttribute("value", value));
                                                    this._chart_view?.Command(cmd);
                                                }
                                            }, 
                                            this._confidenceLevel.ValueT);
        }

        /// <summary>
        /// Only "chart_type" is handled: the is_covariance attribute chooses between the covariance
        /// and semivariogram titles.
        /// </summary>
        private void onChartUpdated(string cmd, XElement reply)
        {
            switch (cmd)
            {
                case "chart_type":
                    bool iscov = (bool)reply.Attribute("is_covariance");
                    string title = ga_res.items[iscov ? "VARIOGRAM_VARIABLE_C" : "VARIOGRAM_VARIABLE_S"].name;
                    SetProperty(ref _chartType, title, () => ChartTitle);
                    break;
            }
        }

        /// <summary>
        /// Clears _ready before sending, so CanGo stays false until OnParamsRefresh processes the
        /// engine's "params-refresh" reply.
        /// </summary>
        private void send_new_param(XElement param_xml)
        {
            ThreadPool.QueueUserWorkItem(_ =>
                        {
                            _ready = false;
                            _wizard?.Command(wizard_vm.make_command("set-param", "params-refresh", param_xml));
                        });

        }
        bool _loading = false;
        /// <summary>
        /// _loading is set while OnParamsRefresh applies a reply, so values it sets are not echoed
        /// back as new requests.
        /// </summary>
        private void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_loading) return;
            paramBase param = sender as paramBase;
            switch (e.PropertyName)
            {
                case "Value":
                case "DisplayValue":
                    send_new_param(param.ToXML());
                    break;
            }
        }

        /// <summary>
        /// Ignored until the page is ready; it unchecks any other checked item, so at most one pair
        /// stays checked, and then asks the engine for the variogram of the chosen pair by its two
        /// indices.
        /// </summary>
        void onMenuItemChecked(VariographyBase.menuItem it)
        {
            if(!_ready) return;
            // SingleOrDefault expects at most one other checked item, which the unchecking here
            // maintains.
            var previousChecked = _betweenItems.SingleOrDefault(e => e!=it && e.IsChecked);
            if (previousChecked != null)
            {
                previousChecked.set_check(false);
            }
            _betweenItems_sel = it;
            NotifyPropertyChanged("BetweenSelectedItem");

            ThreadPool.QueueUserWorkItem(o =>
                                            {
                                                _wizard?.Command(o as string);
                                            },
                                            wizard_vm.make_command("variography-select-variogram", null,
                                                                   new XAttribute("a", it._dl2ds_index[0]),
                                                                   new XAttribute("b", it._dl2ds_index[1])));
        }
        /// <summary>
        /// After base activation, a pool thread requests fresh parameters, obtains the chart view
        /// and sends it labels, colors and the current confidence level, in that order.
        /// </summary>
        public override void Activate(IGAWizard wizard)
        {
            base.Activate(wizard);
            if (wizard != null)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    // The wizard field is checked again because it can be null by the time the
                    // work item runs.
                    if (_wizard == null)
                        return;

                    _ready = false;
                    try
                    {
                        _wizard.Command(wizard_vm.make_command("activate-main", "params-refresh"));

                        // Passing _chartSync routes this view's replies to onChartUpdated.
                        _chart_view = _wizard.GetView("variogram-chart", _chartSync);

                        string cmd = WPageBase.make_resource_cmd("VARIOGRAM_CHART_AXISX", "VARIOGRAM_CHART_AXISY", "VARIOGRAM_CHART_AXISY_C",
                                                                 "VARIOGRAM_LABEL_AVERAGED", "VARIOGRAM_LABEL_MODEL", "VARIOGRAM_LABEL_CONFIDENCE_INTERVALS");
                        _chart_view.Command(cmd);

                        cmd = wizard_vm.make_command("set-colors", null, ServiceMethods.fg_color, ServiceMethods.bg_color);
                        _chart_view.Command(cmd);

                        cmd = wizard_vm.make_command("set-confidence", null, new XAttribute("value", _confidenceLevel.ValueT));
                        _chart_view.Command(cmd);
                    }
                    catch (Exception ex)
                    {
                        // Failures are only traced; _ready stays false, so CanGo blocks
                        // navigation.
                        System.Diagnostics.Trace.TraceError("ArealKrigingPage activation: " + ex);
                    }
                });
            }
        }

        /// <summary>
        /// Volatile because it is written on pool threads and read from the UI through CanGo.
        /// </summary>
        volatile bool _ready = false;
        public bool CanGo()
        {
            return _ready;
        }

        /// <summary>
        /// Applies an engine reply; an "err" element leaves the page not ready and changes nothing
        /// else.
        /// </summary>
        void OnParamsRefresh(XElement root)
        {
            var err_node = root.Element("err");
            if(err_node != null)
            {
                _ready = false;
                return;
            }
            _loading = true;
            // The flag is held true only while the reply's values are applied and reset before
            // returning.
            has_auto.update_value = true;
            var model = root.Element("model");
            // Top-level "enum" and "value" children are keyed by their name attribute; names must
            // be unique and the keys used below must exist, or the lookups throw.
            var d = model.Elements("enum").Concat(model.Elements("value")).ToDictionary(e => e.Attribute("name").Value, e => e);

            _output_type.setFromXML(d[_output_type.Key]);
            _latticeSpacing.setFromXML(d[_latticeSpacing.Key]);
            _latticeSpacing.IsEnabled = true;

            // The nested "model" element holds the variogram settings and must be present; Single
            // requires exactly one match per name.
            var pp = model.Element("model");

            _variable.setFromXML(pp.Elements("enum").Single(e => e.Attribute("name").Value == _variable.Key));

            var vv = pp.Elements("value").ToList();
            _lagSize.setFromXML(vv.Single(e => e.Attribute("name").Value == _lagSize.Key));

            var nlag_ = vv.Single(e => e.Attribute("name").Value == _nlag.Key);
            _nlag.setFromXML(nlag_);

            // A missing inner model clears the variogram model instead of keeping stale values.
            var vmodel = pp.Element("model");
            if(vmodel != null)
                _vmodel.setFromXML(vmodel);
            else
                _vmodel.clear();

            // One-time expansion: the first reply whose lattice spacing is not automatic enables
            // the output type and shows the variogram parameters; later replies skip this because
            // the output type is already enabled.
            if (!_output_type.IsEnabled && 
                !(bool)d[_latticeSpacing.Key].Attribute("auto"))
            {
                _output_type.IsEnabled = true;

                _params = new List<object>
                        {
                            _genaral, _output_type, _latticeSpacing,
                            _variable, _lagSize, _nlag, _vmodel
                        };
                NotifyPropertyChanged("Params");
            }
            has_auto.update_value = false;
            // The page becomes ready only when the lag count is not automatic.
            _ready = !(bool)nlag_.Attribute("auto");
            _loading = false;

        }

        #region Binding

        public IList<VariographyBase.menuItem> BetweenItems { get { return _betweenItems; } }
        /// <summary>
        /// Shows the selected pair with a drop-down marker, or an empty string when there is no
        /// menu.
        /// </summary>
        public string BetweenSelectedItem { get { return _betweenItems_sel == null ? string.Empty : _betweenItems_sel.Name + " ▼"; } }

        public paramBase ConfidenceLevel { get { return _confidenceLevel; } }

        /// <summary>
        /// Builds the visibility command on the calling thread and sends it to the chart view from
        /// the pool; it does nothing if no view exists yet.
        /// </summary>
        void update_visible(string series_name, bool b)
        {                     
            string cmd = wizard_vm.make_command("series-visibility", null,
                                                    new XAttribute("name", series_name),
                                                    b);

            ThreadPool.QueueUserWorkItem(o =>
                                    {
                                        _chart_view?.Command(o as string);
                                    },
                                    cmd);
        }
        public bool IsAverage 
        { 
            get 
            { 
                return _isAverage; 
            }
            set 
            { 
                // The series is toggled only when the value actually changes.
                if(SetProperty(ref _isAverage, value, "IsAverage"))
                {
                    update_visible("avaraged", _isAverage);
                }
            } 
        }
        public bool IsInterval
        {
            get
            {
                return _isInterval;
            }
            set
            {
                if (SetProperty(ref _isInterval, value, "IsInterval"))
                {
                    update_visible("interval", _isInterval);
                }
            }
        }

        public string ChartTitle { get { return _chartType; } }

        public GAViewSync Chart { get { return _chartSync; } }
        public string ModelText
        {
            get
            {
                return _model_text;
            }
        }
        /// <summary>
        /// Skips a missing view; the two values returned by ReSize are discarded.
        /// </summary>
        static private void resize(IGAWizardView view, Size sz)
        {
            if (view == null) return;

            ThreadPool.QueueUserWorkItem(o =>
                                    {
                                        double x1, x2;
                                        view?.ReSize((int)sz.Width, (int)sz.Height, string.Empty, out x1, out x2);
                                    });
        }
        public Action<Size> OnChartResize
        {
            get
            {
                // The delegate reads _chart_view when it is invoked, so a resize uses the view
                // present at that time.
                return sz => resize(_chart_view, sz);
            }
        }
        #endregion
    }
}
