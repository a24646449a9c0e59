/*
 * Drives a neighborhood preview. A click or an edit of the predicted X/Y fields sends a hit-test
 * request to the view on the thread pool, and the "neighborhood" result returns as XML through the
 * sync's completion callback. OnPredicted copies the reported location into the X/Y fields, then
 * on the UI dispatcher rebuilds the predicted values, neighbor weights and polygon list, and tries
 * to reselect the previously selected neighbor by OID. Selection and overlay changes are sent to
 * the view as commands, and the copy commands put tab-separated text on the clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WizardAPI;
using ArcGIS.Desktop.Core;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Media.Media3D;

namespace ArcGIS.Desktop.GAWizard
{
	internal sealed class preview : pointsView
    {
        /// <summary>
        /// One neighbor row: weight and oid come straight from XML attributes, and color is
        /// resolved by fromAttr.
        /// </summary>
        public sealed class ns_weight : PropertyChangedBase
        {
            public string weight { get; set; }
            public string oid { get; set; }
            public SolidColorBrush color { get; set; }
            /// <summary>
            /// Static cache keyed by the raw rgb text, shared by all rows, so each distinct string
            /// is converted only once.
            /// </summary>
            static Dictionary<string, SolidColorBrush> brushes_cache = new Dictionary<string, SolidColorBrush>();
            /// <summary>
            /// ColorConverter accepts color names or hex text; a value it cannot parse falls back
            /// to Cyan, and that fallback is cached too, so the failure is not retried.
            /// </summary>
            public static SolidColorBrush fromAttr(XElement it)
            {
                var v = it.Attribute("rgb").Value;
                SolidColorBrush brush;
                if (!brushes_cache.TryGetValue(v, out brush))
                {
                    try
                    {
                        brush = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(v));
                    }
                    catch
                    {
                        brush = new SolidColorBrush(System.Windows.Media.Colors.Cyan);
                    }
                    brushes_cache[v] = brush;
                }
                return brush;
            }
        }
        /// <summary>
        /// The shared rule and section header always start the predicted list, followed by the X
        /// and Y fields.
        /// </summary>
        private static separator_hr hr = new separator_hr();
        private static paramRes _pred_sep = new separator($"GENERAL_PREDICTED_SECTION"){ Key="-//-" };
        /// <summary>
        /// Set while OnPredicted writes X/Y from XML, so predictAt_Changed does not send a new
        /// request for values that came from the view; volatile because it may be written and read
        /// on different threads.
        /// </summary>
        volatile bool _loading;

        /// <summary>
        /// Get list of strings to show it in the preview item
        /// </summary>
        public IReadOnlyList<paramBase> PredictItems => _list;


        paramResNumeric<double> _pos_x = new paramResNumeric<double>("GENERAL_PREDICTED_X") { Key="predicted_x" };
		paramResNumeric<double> _pos_y = new paramResNumeric<double>("GENERAL_PREDICTED_Y") { Key="predicted_y" };
		paramBase _pos_z = null;
		List<paramBase> _list;
        List<ns_weight> _weights;
        List<KeyValuePair<int, string>> _polygons= new List<KeyValuePair<int, string>>();
        bool _oidOnly = false;
        /// <summary>
        /// Index into _weights, with -1 meaning no selection; _cursel2 is the same for _polygons.
        /// </summary>
        int _cursel = -1;
		int _cursel2 = -1;
        bool _enableOverlay = false;

		/// <summary>
		/// n sets the number of image slots. Weak handlers mean the X/Y fields do not keep this
		/// preview alive.
		/// </summary>
		internal preview(int n, string view_id) : base(view_id, new GAViewSync(n)) {
			_list = new List<paramBase>() { hr, _pred_sep, _pos_x, _pos_y };
			_sync._handle_complete = OnPredicted;
            WeakEventManager<paramRes, PropertyChangedEventArgs>.AddHandler(_pos_x, "PropertyChanged", predictAt_Changed);
            WeakEventManager<paramRes, PropertyChangedEventArgs>.AddHandler(_pos_y, "PropertyChanged", predictAt_Changed);
        }

		/// <summary>
		/// To request loc-at-neighborhood for new position
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void predictAt_Changed(object sender, PropertyChangedEventArgs e)
		{
			// Only changes to Value count. Both typed values are copied into locals before
			// queuing, so the request uses the position at the time of the edit; a conversion
			// failure lands in the catch and sends nothing.
			if (e.PropertyName != "Value")
				return;
            if (_loading)
                return; // updated from WizardVM
			try {
                double x = double.PositiveInfinity;
                double y = double.PositiveInfinity;
                x = _pos_x.ValueT;
				y = _pos_y.ValueT;
				NotifyPropertyChanged("posXY");
                ThreadPool.QueueUserWorkItem((_) => {
                    _view?.HitTest("neighborhood-at-loc", x, y);
                });
			}catch{
			}
		}


		/// <summary>
		/// Toggles the second image slot, so the preview must be created with n of at least 2.
		/// </summary>
		public bool EnableSource { 
			get { return _sync.Items[1].Enable; } 
			set { _sync.Items[1].Enable = value; NotifyPropertyChanged("EnableSource"); } 
		}

		/// <summary>
		/// show-ns-overlay is sent only when the value actually changes.
		/// </summary>
		public bool EnableOverlay { 
			get { 
				return _enableOverlay; 
			} 
			set { 
				if (SetProperty(ref _enableOverlay, value, () => EnableOverlay)) {
                    ThreadPool.QueueUserWorkItem((_) => {
                        _view?.Command(wizard_vm.make_command("show-ns-overlay", null, _enableOverlay));
                    });
                }
			}
		}

		/// <summary>
		/// The click position is sent as a neighborhood-at hit test; its result comes back through
		/// OnPredicted.
		/// </summary>
		internal override void onmouse_click(Point pt) {
			if (_view==null)
				return;

            ThreadPool.QueueUserWorkItem((_) => {
                _view?.HitTest("neighborhood-at", pt.X, pt.Y);
            });
        }

		internal override void onmousemove(Point pt) {
			if (_view == null)
				return;
		}

		/// <summary>
		/// The field is only stored; it joins the list the next time OnPredicted rebuilds it, after
		/// X and Y.
		/// </summary>
		internal void add_elevation(paramBase ctrl) {
			_pos_z = ctrl;
		}

		public bool OverlayVisible { get; set; }

		public string[] posXY { get { return new string[] { _pos_x.Value, _pos_y.Value }; } }
        /// <summary>
        /// The follow-up request uses positive infinity for both coordinates.
        /// </summary>
        protected override void reset_transformation() {
            base.reset_transformation();
            // reset predicted image too
            ThreadPool.QueueUserWorkItem((_) => {
                _view?.HitTest("neighborhood-at-loc", double.PositiveInfinity, double.PositiveInfinity);
            });
        }
        /// <summary>
        /// Only "neighborhood" is handled. X/Y are set at once under _loading. The list and
        /// selection rebuild then runs on the UI dispatcher at Background priority, because it
        /// changes collections bound to the UI.
        /// </summary>
        private void OnPredicted(string cmd, XElement e) {
			if (cmd == "predicted") {
				return;
			} else if (cmd == "neighborhood") {
				_loading = true;
				_pos_x.setFromXML(e.Attribute("x").Value);
				_pos_y.setFromXML(e.Attribute("y").Value);
				NotifyPropertyChanged("posXY");
				_loading = false;
                ((System.Windows.Threading.DispatcherObject)Application.Current).Dispatcher.InvokeAsync(() =>
				{
					// Each rt element becomes a disabled entry named and keyed by its type
					// attribute; the query is evaluated when AddRange runs.
					var predicted = e.Elements("rt").Select(it => new paramRes(it.Attribute("type").Value) { Key = it.Attribute("type").Value, IsEnabled = false, Value = it.Value });
					// A new list replaces the old one instead of changing it, so a binding still
					// holding the previous list never sees it change.
					_list = new List<paramBase>() { hr, _pred_sep, _pos_x, _pos_y };
					if (_pos_z != null)
						_list.Add(_pos_z);
					_list.AddRange(predicted);
					NotifyPropertyChanged("PredictItems");

                    var weights = e.Elements("n").Select(it => new ns_weight { weight = it.Attribute("w").Value, oid = it.Attribute("oid").Value, color=ns_weight.fromAttr(it) }).ToList();
                    // An empty result stays null when there were no weights before, but replaces
                    // an existing list with an empty one.
                    if (_weights == null && weights.Count == 0)
                        weights = null;
                    // The previously selected OID is captured before _weights is replaced.
                    var oid = _cursel==-1||_weights == null ? string.Empty : _weights[_cursel].oid; // remember previously selected
                    _weights = weights;
                    // Fields are reset directly, so no command is sent here; notifications follow
                    // after the new lists are set.
                    _cursel = -1; // reset
					_cursel2 = -1;
					{
                        // polygons
                        var idx = 0;
                        // idx is captured and incremented once per element while ToList runs,
                        // giving keys 0, 1, 2 and so on.
                        _polygons = e.Elements("p").Select(it => new KeyValuePair<int, string>(idx++, it.Attribute("val").Value)).ToList();
                    }
                    NotifyPropertyChanged("Weights");
                    NotifyPropertyChanged("Polygons");
                    NotifyPropertyChanged("SelectedPolygon");
                    // _cursel is -1 here, so a found index always changes SelectedNB and sends
                    // neighborhood-select. If the OID is gone, i is -1, SetProperty reports no
                    // change, and the notification is raised explicitly.
                    if (!string.IsNullOrEmpty(oid)) {
                        var w = _weights.SingleOrDefault((x) => x.oid == oid);
                        var i = _weights.IndexOf(w);
                        SelectedNB = i;  // this will trigger request for new server's image
                        if (i == -1)
                            NotifyPropertyChanged("SelectedNB");
                    }
                    else
                        NotifyPropertyChanged("SelectedNB");
                }, System.Windows.Threading.DispatcherPriority.Background);
			}
        }

        public IReadOnlyList<ns_weight> Weights => _weights;

        /// <summary>
        /// Empties the Weights binding without sending any command.
        /// </summary>
        public void drop_weights() {
            _weights = null;
            NotifyPropertyChanged("Weights");
        }

        /// <summary>
        /// Copy Weights to clipboard. Format is
        /// OID	W
        /// W - is double value or color name
        /// </summary>
        public ICommand CopyWeights => new RelayCommand((o) => {
            // Nothing is copied when there are neither weights nor polygons. The normal mode
            // writes a header and then weight rows, or polygon index/value rows when weights are
            // null. OID-only mode writes just the OIDs, which is only the header when weights are
            // null. A new command object is built on each read.
            if (_weights ==null && _polygons.Count==0)
                return;
            var txt = new StringBuilder();
            if (!_oidOnly) {
                txt.AppendLine("OID\tWeight");
                if (_weights != null) {
                    _weights.ForEach((it) => {
                        txt.AppendLine($"{it.oid}\t{it.weight}");
                    });
                }
                else {
                    _polygons.ForEach((it) => {
                        txt.AppendLine($"{it.Key}\t{it.Value}");
                    });
                }
            }
            else {
                txt.AppendLine("OID");
                _weights?.ForEach((it) => {
                    txt.AppendLine($"{it.oid}");
                });
            }
            Clipboard.SetText(txt.ToString());
        }, () => true, true, true);

        /// <summary>
        /// Every non-separator entry becomes one Name-tab-Value line, in list order.
        /// </summary>
        public ICommand CopyPredictItems => new RelayCommand((o) => {
            var txt = new StringBuilder();
            _list.ForEach((it) => {
                if (it is separator)
                    return;
                txt.AppendLine($"{it.Name}\t{it.Value}");
            });
            Clipboard.SetText(txt.ToString());
        }, () => true, true, true);

        /// <summary>
        /// Changing this raises no notification; it only affects the next copy.
        /// </summary>
        public bool OIDOnly { get { return _oidOnly; } set { _oidOnly = value; } }

        public IReadOnlyList<KeyValuePair<int, string>> Polygons { get { return _polygons; } }

        /// <summary>
        /// The background lambda reads _cursel when it runs, so rapid changes can send the newer
        /// index more than once.
        /// </summary>
        public int SelectedNB {
            get {
                return _cursel;
            }
            set {
                if (SetProperty(ref _cursel, value, () => SelectedNB)) {
                    ThreadPool.QueueUserWorkItem((_) => {
                        _view?.Command(wizard_vm.make_command("neighborhood-select", null, _cursel));
                    });
                }
            }
        }
        /// <summary>
        /// Same pattern as SelectedNB, sending polygon-select with the polygon index.
        /// </summary>
        public int SelectedPolygon {
            get {
                return _cursel2;
            }
            set {
                if (SetProperty(ref _cursel2, value, () => SelectedPolygon)) {
                    ThreadPool.QueueUserWorkItem((_) => {
                        _view?.Command(wizard_vm.make_command("polygon-select", null, _cursel2));
                    });
                }
            }
        }
        public string Name => string.Empty;
    }
}
