/*
 * Drives a wizard page where the user picks a declustering method and its parameters, shown with a
 * cell chart and a points preview. Activate sends "decluster-activate"; the "decluster-activated"
 * reply runs initUI, which reads the datasets and asks for the active dataset's parameters. Each
 * "decluster-params-refresh" reply runs OnParamsRefresh, which rebuilds the shown parameter list
 * from the returned model. User edits raise PropertyChanged and are sent back as
 * "decluster-set-param", whose reply again goes through OnParamsRefresh, with _loading set so
 * refreshed values are not echoed. Mouse, resize and chart-index changes are forwarded to the
 * chart view on thread-pool threads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
    class KrigingDecluster : WPageBase
    {
        public const string sID = "KrigingDecluster";
        public override string ID => sID;
        public override string Title => ga_res.items["DECLUSTER_DLG_METHOD"].name;
        /// <summary>
        /// The first entry is both the default method and the key isCellDecluster compares against,
        /// so its position matters.
        /// </summary>
        static readonly KeyValuePair<string, string>[] decluster_type_list = new KeyValuePair<string, string>[]
        {
            new KeyValuePair<string, string>( "DeclusterCell", ga_res.items["DECLUSTER_DLG_METHOD_CELL"].name ),
            new KeyValuePair<string, string>( "DeclusterPolygonal", ga_res.items["DECLUSTER_DLG_METHOD_POLYGON"].name ),
        };
        /// <summary>
        /// The key is sent to the service as the Shift value and the second string is only the
        /// visible label.
        /// </summary>
        static readonly KeyValuePair<string, string>[] shifts_list = new KeyValuePair<string, string>[]
        {
            new KeyValuePair<string, string>( "Shift1",    "1"),
            new KeyValuePair<string, string>( "Shift2",    "2"),
            new KeyValuePair<string, string>( "Shift3",    "3"),
            new KeyValuePair<string, string>( "Shift4",    "4"),
            new KeyValuePair<string, string>( "Shift6",    "6"),
            new KeyValuePair<string, string>( "Shift8",    "8"),
            new KeyValuePair<string, string>( "Shift10",   "10"),
            new KeyValuePair<string, string>( "Shift12",   "12"),
            new KeyValuePair<string, string>( "Shift16",   "16"),
        };

        /// <summary>
        /// Choice of clipping layer for polygonal declustering: an empty "none" entry followed by
        /// the polygon layers of the active map.
        /// </summary>
        class clip_dataset : fixedListBase
        {
            /// <summary>
            /// Left internal so OnParamsRefresh can add or replace the entry the service reports
            /// when it is missing or has another label.
            /// </summary>
            internal List<KeyValuePair<string,string>> _items = new List<KeyValuePair<string, string>>();
            public clip_dataset()
                : base("DECLUSTER_DLG_CLIP")

            {
                // Key "0" with an empty label is the "no clip layer" entry, and OnParamsRefresh
                // selects it when the reply has no clip_ds attribute.
                Key = "clip-layer";
                _value = 0.ToString();
                _items = new List<KeyValuePair<string, string>>();
                _items.Add(new KeyValuePair<string, string>(_value, string.Empty));
                _items.AddRange(get_layers());
            }

            public override IEnumerable<KeyValuePair<string, string>> Items => _items;

            /// <summary>
            /// Returns an empty list outside Pro or with no active map view. Container layers are
            /// dropped unless they are network analyst layers, and only feature layers whose
            /// ShapeType is mitaDorPolygon are kept. Layers sharing one internal map member ID
            /// collapse to the first one, listed as URI and name.
            /// </summary>
            private List<KeyValuePair<string, string>> get_layers()
            {
                List<KeyValuePair<string, string>> ret = new List<KeyValuePair<string, string>>();
                if (!ServiceMethods.isPro)
                {
                    return ret;
                }
                var map = ServiceMethods.MappingInternal?.ActiveMapView?.Map;
                if (map == null)
                {
                    return ret;
                }
                var layers = map.GetFlattenedNonServiceSubLayers().Where(it => !(it is ArcGIS.Desktop.Mapping.ILayerContainer) || it is ArcGIS.Desktop.Mapping.NetworkAnalystLayer)
                    .Where(it => it is ArcGIS.Desktop.Mapping.BasicFeatureLayer && (it as ArcGIS.Desktop.Mapping.BasicFeatureLayer).ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon)
                    .ToLookup(it => ((ArcGIS.Desktop.Internal.Mapping.IInternalMapMember)it).ID, it => it);

                foreach (var g in layers)
                {
                    var first = g.First();
                    ret.Add(new KeyValuePair<string, string>(first.URI, first.Name));
                }

                return ret;
            }
        }

        List<paramBase> _all;
        previewBase _preview;
        dataset_helper _datasets;
        WizardAPI.IGAWizardView _chart_view;

        /// <summary>
        /// Static header shared by every instance and always placed first in _params.
        /// </summary>
        static separator _genaral = new separator("DECLUSTER_DLG_METHOD") { Key = "-//-", _name = WPageBaseInW.general_section_label };

        /// <summary>
        /// Loads the page's XAML resources once for the type, before any instance is built.
        /// </summary>
        static KrigingDecluster()
        {
            wizard_vm.load_rd(@"ArcGIS.Desktop.GAWizard;component/Pages/Kriging/KrigingDecluster.xaml");
        }

        paramRes _method_type = new fixedList("DECLUSTER_DLG_METHOD", decluster_type_list)
        {
            Key = "decluster_type",
            Value = decluster_type_list[0].Key
        };
        /// <summary>
        /// With _min_include false, zero itself is outside the allowed range, so only strictly
        /// positive cell sizes pass the bound.
        /// </summary>
        paramRes _cell_size = new paramResNumeric<double>("DECLUSTER_DLG_CELL")
        {
            Key = "CellSize",
            Value = 0.0.ToString(),
            _min = 0,
            _min_include = false,
        };
        /// <summary>
        /// Anisotropy must be strictly greater than zero; the default ratio is 1.
        /// </summary>
        paramRes _anisotropy = new paramResNumeric<double>("DECLUSTER_DLG_ANISOTROPY")
        {
            Key = "Anisotropy",
            Value = 1.0.ToString(),
            _min = 0,
            _min_include=false,
        };
        paramRes _angle = new paramResNumeric<double>("DECLUSTER_DLG_ANGLE")
        {
            Key = "Angle",
            Value = 0.0.ToString(),
        };
        paramRes _shift = new fixedList("DECLUSTER_DLG_SHIFT", shifts_list)
        {
            Key = "Shift",
            Value = shifts_list[0].Key,
        };
        clip_dataset _clip_ds = new clip_dataset();

        /// <summary>
        /// Its completion callback is pointed at chart_handle_complete, which ignores every reply.
        /// </summary>
        GAViewSync _chartSync = new GAViewSync(1);
        /// <summary>
        /// Holds the last size given to resize, so a chart switch redraws at the current size.
        /// </summary>
        Size _sz = new Size(0, 0);
        /// <summary>
        /// Registers the reply handlers by promise name and starts _params with only the header and
        /// method, so the page has content before the first refresh arrives.
        /// </summary>
        public KrigingDecluster()
        {
            _chartSync._handle_complete = chart_handle_complete;
            _preview = new pointsView("Decluster-View");

            _promis_map["decluster-activated"] = initUI;
            _promis_map.Add("decluster-params-refresh", OnParamsRefresh);

            // the parameters
            _all = new List<paramBase>()
            {
                _method_type,
                _cell_size,
                _anisotropy,
                _angle,
                _shift,
            };

            // Weak subscriptions keep the parameters from holding the page alive through their
            // PropertyChanged event.
            _all.ForEach(it => WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(it, nameof(paramBase.PropertyChanged), Parameter_Changed));
            // _clip_ds stays out of _all so the model join never matches it; its edits go through
            // Clip_Changed instead.
            WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(_clip_ds, nameof(paramBase.PropertyChanged), Clip_Changed);

            _params = new List<object>()
            {
                _genaral,
                _method_type,
            };

            // The callbacks raise the IsCokriging and Datasets notifications when
            // dataset_helper.parse finds a change.
            _datasets = new dataset_helper(() => NotifyPropertyChanged(() => IsCokriging),(() => NotifyPropertyChanged(() => Datasets)));
        }

        /// <summary>
        /// The preview and chart view are released only on the first call; base.Dispose runs on
        /// every call.
        /// </summary>
        protected override void Dispose(bool p)
        {
            if (!_disposed)
            {
                _preview?.Dispose();
                _preview = null;

                _chart_view = null;
            }
            base.Dispose(p);
        }

        void  chart_handle_complete(string cmd, XElement reply) { }
        public IReadOnlyList<dataset_helper.dataset> Datasets => _datasets._items;

        /// <summary>
        /// Collects polyline feature layers as name and URI pairs, one per internal map member ID.
        /// Any exception ends the scan silently and returns what was gathered so far.
        /// </summary>
        static List<string[]> get_layers(ArcGIS.Desktop.Internal.Mapping.IInternalMap map)
        {
            List<string[]> ret = new List<string[]>();
            if (!ServiceMethods.isPro)
            {
                return ret;
            }
            if (map == null)
            {
                return ret;
            }
            try
            {
                var layers = map.GetFlattenedNonServiceSubLayers().Where(it => !(it is ArcGIS.Desktop.Mapping.ILayerContainer) || it is ArcGIS.Desktop.Mapping.NetworkAnalystLayer)
                    .ToLookup(it => ((ArcGIS.Desktop.Internal.Mapping.IInternalMapMember)it).ID, it => it);
                foreach (var g in layers)
                {
                    var first = g.First();
                    if (first is ArcGIS.Desktop.Mapping.BasicFeatureLayer && (first as ArcGIS.Desktop.Mapping.BasicFeatureLayer).ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolyline)
                    {
                        ret.Add(new string[] { first.Name, first.URI });
                    }
                }
            }
            catch { }
            return ret;
        }

        int _active;
        /// <summary>
        /// A changed value asks the service for that dataset's parameters; the reply is handled by
        /// OnParamsRefresh. Setting the same value sends nothing.
        /// </summary>
        public int active
        {
            get { return _active; }
            set
            {
                if (SetProperty(ref _active, value, () => active))
                {
                    _wizard.Command(wizard_vm.make_command("decluster-set-active", "decluster-params-refresh", _active));
                }
            }
        }

        public bool IsCokriging => _datasets._isCokriging;

        public previewBase Preview => _preview;
        public GAViewSync Chart => _chartSync;

        /// <summary>
        /// True only when the method value equals "DeclusterCell", the first list entry.
        /// </summary>
        public bool isCellDecluster => _method_type.Value == decluster_type_list[0].Key;

        int _active_chart_index = 0;
        /// <summary>
        /// A changed index makes the chart view redraw at the stored size, with the index as the
        /// chart id, on a pool thread.
        /// </summary>
        public int active_chart_index
        {
            get { return _active_chart_index; }
            set
            {
                if (SetProperty(ref _active_chart_index, value, () => active_chart_index))
                {
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        _chart_view?.ReSize((int)_sz.Width, (int)_sz.Height, _active_chart_index.ToString(), out double ww, out ww);
                    });
                }
            }
        }
        /// <summary>
        /// Written from pool threads; reflects whether the most recent hit test succeeded.
        /// </summary>
        public bool show_cross { get; private set; }
        /// <summary>
        /// Each move queues a "query-chart-extent" hit test. A throw counts as outside the chart,
        /// and with no chart view the cross is hidden. The notification is raised only when the
        /// flag flips, so a pointer that keeps moving inside the chart raises it once.
        /// </summary>
        public Action<Point, MouseEventArgs> OnMouseMove => (pt, e) =>
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                if (_disposed)
                {
                    return;
                }
                bool show = show_cross;
                if (_chart_view != null)
                {
                    try { _chart_view.HitTest("query-chart-extent", pt.X, pt.Y); show = true; } catch { show = false; }
                }
                else
                {
                    show = false;
                }
                if (show != show_cross)
                {
                    show_cross = show;
                    NotifyPropertyChanged("show_cross");
                }
            });
        };

        public Action<Point, int> OnMouseUp => on_click;
        /// <summary>
        /// Only button 0 is handled; the point goes to the chart view as a "param-from-chart" hit
        /// test on a pool thread and is skipped once the page is disposed.
        /// </summary>
        void on_click(Point pt, int button)
        {
            if (button != 0) { return; }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                if (_disposed)
                {
                    return;
                }
                _chart_view?.HitTest("param-from-chart", pt.X, pt.Y);
            });
        }
        public Action<Size> OnResize => resize;
        /// <summary>
        /// Sizes are rounded up to whole pixels, for example 300.2 by 199.9 becomes 301 by 200, and
        /// stored so later chart switches reuse them.
        /// </summary>
        void resize(Size sz)
        {
            _sz.Width = (int)Math.Ceiling(sz.Width);
            _sz.Height = (int)Math.Ceiling(sz.Height);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                if (_disposed)
                {
                    return;
                }
                _chart_view?.ReSize((int)_sz.Width, (int)_sz.Height, _active_chart_index.ToString(), out double ww, out ww);
            });
        }

        bool _showDataset = true;
        /// <summary>
        /// A changed flag is forwarded to the preview service as "show_dataset" on a pool thread.
        /// </summary>
        public bool ShowDataset
        {
            get { return _showDataset; }
            set
            {
                if (SetProperty(ref _showDataset, value, () => ShowDataset))
                {
                    ThreadPool.QueueUserWorkItem(_ => 
                    {
                        _preview?.service.Command(wizard_vm.make_command("show_dataset", null, value));
                    });
                }
            }
        }

        /// <summary>
        /// Stamps the active dataset index on the parameter XML before sending, so the service
        /// applies the change to that dataset.
        /// </summary>
        async void send_new_param(XElement param_xml)
        {
            await Task.Run(() =>
            {
                if (_disposed)
                {
                    return;
                }
                param_xml.SetAttributeValue("active", _active);
                _wizard.Command(wizard_vm.make_command("decluster-set-param", "decluster-params-refresh", param_xml));
            });
        }

        /// <summary>
        /// True only while OnParamsRefresh applies service values; both change handlers return
        /// early while it is set.
        /// </summary>
        bool _loading = false;

        /// <summary>
        /// Clip edits also carry ServiceMethods.repID and mapPath as attributes, which the other
        /// parameters do not.
        /// </summary>
        private void Clip_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_loading) { return; }
            var it = (sender as paramBase);
            XElement param_xml;
            switch (e.PropertyName)
            {
                case nameof(paramBase.Value):
                case nameof(paramBase.DisplayValue):
                    param_xml = it.ToXML();
                    param_xml.SetAttributeValue("repID", ServiceMethods.repID);
                    param_xml.SetAttributeValue("mapPath", ServiceMethods.mapPath);
                    send_new_param(param_xml);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Only Value and DisplayValue changes are sent; any other property notification is
        /// ignored.
        /// </summary>
        private void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_loading) { return; }
            var it = (sender as paramBase);
            switch (e.PropertyName)
            {
                case nameof(paramBase.Value):
                case nameof(paramBase.DisplayValue):
                    send_new_param(it.ToXML());
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Writes _active directly and sends "decluster-set-active" itself, so the request goes out
        /// exactly once even when the index equals the current value.
        /// </summary>
        private void initUI(XElement root)
        {
            _datasets.parse(root);

            _active = (int)root.Attribute("active");
            NotifyPropertyChanged("active");
            _wizard.Command(wizard_vm.make_command("decluster-set-active", "decluster-params-refresh", _active));
        }

        /// <summary>
        /// The "diag" element from the last good refresh; null after an error reply.
        /// </summary>
        XElement _diag = null;
        /// <summary>
        /// An "err" element only clears the diagnostics and keeps the current parameter list.
        /// Otherwise the method type is set first so isCellDecluster matches the new model before
        /// parameters are chosen.
        /// </summary>
        private void OnParamsRefresh(XElement root)
        {
            if (root.Element("err") != null)
            {
                _diag = null;
                NotifyPropertyChanged(nameof(Diagnostics));
                return;
            }
            _loading = true;

            XElement model = root.Element("model");
            _method_type.Value = model.Attribute("name").Value;
            NotifyPropertyChanged(nameof(isCellDecluster));
            if (isCellDecluster)
            {
                if (_preview?.View!=null)
                {
                    _preview.View.EnableLegend = false;
                }
            }

            // Model values are matched to _all by Key against the name attribute, in _all order.
            // Unmatched parameters drop out, so a model with only CellSize and Anisotropy yields
            // header, method, cell size and anisotropy.
            var values = model.Elements("enum").Concat(model.Elements("value"));
            var join = from it in _all
                       join val in values on it.Key equals val.Attribute("name").Value
                       select new
                       {
                           p = it,
                           Value = val.Value,
                       };
            _params = new List<object>()
            {
                _genaral,
                _method_type,
            };
            // Values are applied while the list is built; this happens with _loading set, so no change
            // is echoed to the service.
            _params.AddRange(join.Select(it => { it.p.setFromXML(it.Value); return it.p; }));
            // For the polygonal method the reported clip entry is ensured in the list, then
            // selected. For example, clip_id "7" labelled "Parcels" that is not yet listed is
            // appended. With no clip_ds attribute the built-in "0" entry is chosen.
            if (!isCellDecluster)
            {
                var clip_ds = root.Attribute("clip_ds")?.Value;
                string clip_ds_id = root.Attribute("clip_id")?.Value;
                if (clip_ds == null)
                {
                    clip_ds = string.Empty;
                    clip_ds_id = 0.ToString();
                }
                var tmp = _clip_ds._items.FirstOrDefault(it => it.Key == clip_ds_id);
                // A default KeyValuePair has a null Key, which signals that no entry matched.
                if (tmp.Key == null)
                {
                    _clip_ds._items.Add(new KeyValuePair<string, string>(clip_ds_id, clip_ds));
                }
                else if (tmp.Value!=clip_ds)
                {
                    _clip_ds._items.Remove(tmp);
                    _clip_ds._items.Add(new KeyValuePair<string, string>(clip_ds_id, clip_ds));
                }
                _clip_ds.Value = clip_ds_id;

                _params.Add(_clip_ds);
            }

            // Notifications are raised only after the list is complete, while _loading is still
            // set.
            _diag = root.Element("diag");
            NotifyPropertyChanged(nameof(Params));
            NotifyPropertyChanged(nameof(Diagnostics));

            _loading = false;
        }

        public XElement Diagnostics => _diag;

        /// <summary>
        /// Base and preview activation run on the calling thread and the service calls run on a
        /// pool thread. The order is activate, get the chart view bound to _chartSync, send colors
        /// and resource labels, then raise Chart.
        /// </summary>
        public override async void Activate(WizardAPI.IGAWizard wizard)
        {
            base.Activate(wizard);
            _preview?.Activate(_wizard);
            if (wizard != null)
            {
                await Task.Run(new Action(() =>
                {
                    if (_disposed)
                    {
                        return;
                    }
                    try
                    {
                        _wizard.Command(wizard_vm.make_command("decluster-activate", "decluster-activated"));

                        // If this throws, _chart_view stays null and the mouse and resize handlers
                        // skip their chart calls.
                        _chart_view = _wizard.GetView("Decluster-Cell-Chart", _chartSync);

                        _chart_view.Command(wizard_vm.make_command("set-colors", null, ServiceMethods.fg_color, ServiceMethods.bg_color));

                        _chart_view.Command(make_resource_cmd(
                            "DECLUSTER_DLG_CELL",
                            "DECLUSTER_DLG_ANISOTROPY",
                            "DECLUSTER_DLG_ANGLE",
                            "DECLUSTER_DLG_AXIS_Y"
                        ));
                        NotifyPropertyChanged(nameof(Chart));
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("KrigingDecluster activation: " + ex);
                    }
                }));
            }
        }

    }    
}
