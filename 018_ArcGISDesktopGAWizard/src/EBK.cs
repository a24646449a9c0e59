/*
 * Holds the shared parameter types and the base page for empirical Bayesian kriging. fixedList2
 * switches between two option lists and keeps a value for each; threashold fills its options from
 * dataset statistics the first time its popup opens; elevation_slider_ctrl takes its range from
 * "min;max;z" text. EBKPageBase.init wires the parameters, preview, chart sync and stats request,
 * and derived pages may set _genaral and _nb before calling it. Parameter edits are sent as XML
 * unless _loading is set. OnParamsRefresh rebuilds the visible parameter list from the engine's
 * XML.
 */
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using WizardAPI;
using ArcGIS.Core.Data;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.GAWizard
{
	#region EBK

	/// <summary>
	/// Offers _list1 or _list2 depending on _switch. _valueX keeps the value that belongs to the
	/// list not shown.
	/// </summary>
	internal sealed class fixedList2 : fixedListBase
	{
		internal KeyValuePair<string, string>[] _list1;
		internal KeyValuePair<string, string>[] _list2;

		bool _switch;
		internal string _valueX;
		internal fixedList2(string res_key) : base(res_key)
		{
		}

		public override IEnumerable<KeyValuePair<string, string>> Items
		{
			get
			{
				return (_switch == false) ? _list1 : _list2;
			}
		}

		/// <summary>
		/// If the current value exists in the new list it is kept and also remembered. Otherwise it
		/// is swapped with _valueX: with "A" chosen and the new list lacking "A", the value becomes
		/// the one stored for that list, and "A" returns when switching back.
		/// </summary>
		public void switch_list(bool bSecond)
		{
			if (_switch != bSecond)
			{
				_switch = bSecond;

				if (Items.Any(it => it.Key == _value))
				{
					_valueX = _value;
				}
				else
				{
					var tmp = _value; _value = _valueX; _valueX = tmp;
					NotifyPropertyChanged("Value");
				}
				NotifyPropertyChanged("Items");
			}
		}
	}

	internal sealed class threashold : fixedListBase
	{
		/// <summary>
		/// Starts with a single placeholder entry with an empty key until statistics arrive; edits
		/// outside the list are allowed.
		/// </summary>
		public threashold() : base("KRIGING_THRESHOLD_VALUE") { AllowEdit = true; _strict = false; Key = "Threshold"; _list = new ObservableCollection<KeyValuePair<string, string>>() { new KeyValuePair<string, string>("", "calculating...") }; }

		private ObservableCollection<KeyValuePair<string, string>> _list;
		bool _once;
		public override IEnumerable<KeyValuePair<string, string>> Items
		{
			get { return _list; }
		}

		/// <summary>
		/// Marshals to the UI thread because the stats reply can arrive on a worker thread. It
		/// replaces the placeholder with mid-range and appends median and mean.
		/// </summary>
		internal void set_stats(double midRange, double median, double mean)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				_list[0] = new KeyValuePair<string, string>(midRange.ToString(), string.Format("{0} (mid-range)", midRange));
				_list.Add(new KeyValuePair<string, string>(median.ToString(), string.Format("{0} (median)", median)));
				_list.Add(new KeyValuePair<string, string>(mean.ToString(), string.Format("{0} (mean)", mean)));
			});
		}

		/// <summary>
		/// Only text that parses as a double changes Value; any exception is swallowed and the old
		/// value stays.
		/// </summary>
		public override void setFromXML(string str)
		{
			try
			{
				var v = Number.TryFromString<double>(str, true);
				if (v != null) Value = v.Value.ToString();
			}
			catch { };
		}

		internal Action _fnComputeStats;

		public override bool IsPopup
		{
			get { return _isPopup; }
			set
			{
				// The statistics request runs only the first time the popup opens; _once blocks
				// later requests.
				if (SetProperty(ref _isPopup, value, () => IsPopup) && value && !_once)
				{
					_once = true;
					_fnComputeStats();
				}
			}
		}
	}

	internal sealed class elevation_slider_ctrl : paramResNumeric<double>
	{
		public elevation_slider_ctrl() : base("GENERAL_PREDICTED_Z")
		{
			Key = "predicted_z";
			IsEnabled = true;
			_min = 0;
			_max = 1;
		}

		/// <summary>
		/// Needs exactly three ';' parts. Unparsable parts become 0 through TryParse, and the range
		/// widens to include z: "0;10;12" gives min 0, max 12 and step 0.12.
		/// </summary>
		public void setFromText(string txt)
		{
			try
			{
				var p = txt.Split(';');

				if (p.Count() != 3) return;
				double z_min, z_max, z;

				double.TryParse(p[0], out z_min);
				double.TryParse(p[1], out z_max);
				double.TryParse(p[2], out z);

				_max = Math.Max(z, z_max);
				_min = Math.Min(z, z_min);

				setFromXML(p[2]);

				NotifyPropertyChanged(() => MinValue);
				NotifyPropertyChanged(() => MaxValue);
				NotifyPropertyChanged(() => StepValue);
			}
			catch { }
		}

		public double MinValue { get { return _min.Value; } }

		public double MaxValue { get { return _max.Value; } }

		public double StepValue { get { return (_max.Value - _min.Value) / 100; } }
	}

	internal abstract class EBKPageBase : WPageBaseInW
	{
		protected separator _genaral = null;
		protected Neighborhood _nb = null;
		protected paramRes _transformation_type = null;
		protected bool _noPolygons;

		/// <summary>
		/// The variogram subset size is limited to 20..1000 and overlap to 0.01..5.
		/// </summary>
		protected paramRes _subset = new paramResNumeric<int>("EBK_VARIOGRAMSIZE") { Key = "VariogramSize", Value = "100", _min = 20, _max = 1000 };
		protected paramResNumeric<double> _overlap = new paramResNumeric<double>("EBK_QUALITY") { Key = "Overlapping", Value = "1", _min = 0.01, _max = 5 };
		private paramRes _simulations = new paramResNumeric<int>("EBK_SIMULATION") { Key = "Simulation", Value = "100" };
		private paramRes _output_type = new fixedList("EBK_OUTPUT_TYPE", output_list) { Key = "KrigingResultType", Value = output_list[0].Key };
		protected fixedList2 _semivariogram_type = new fixedList2("EBK_SEMIVARIOGRAMMODEL_TYPE") { Key = "SemivariogramModelType" };
		protected paramRes _quantiles = new paramRes("KRIGING_QUANTILE") { Key = "Quantile", Value = 0.5.ToString() };
		protected paramRes _threashold_exceed = new fixedList("KRIGING_THRESHOLD", exceed_list) { Key = "ThresholdExceed", Value = "true" };

		protected threashold _threashold = new threashold();

		private GAViewSync _chartSync = new GAViewSync(1);

		List<string> _charts_title = new System.Collections.Generic.List<string>();
		protected List<paramBase> _all = new List<paramBase>();
		public bool NoPolygons { get { return _noPolygons; } }
		public GAViewSync Chart { get { return _chartSync; } }

		private paramRes _nbr_count = new paramRes("GENERAL_NEIGHBORS") { Value = "", IsEnabled = false };

		protected EBKPageBase() : base("InW")
		{
		}

		/// <summary>
		/// True only after chart titles have arrived; a null list also gives false.
		/// </summary>
		public bool CanGo()
		{
			return _charts_title?.Count() > 0;
		}

		protected virtual void init()
		{
			if (_genaral == null) _genaral = new separator("METHOD_EMPIRICALBAYESIANKRIGING") { Key = "-//-", _name = general_section_label };
			if (_nb == null) _nb = new Neighborhood(new string[] { "Standard-NOEllipse", "Smooth-NOEllipse" });

			// Routes the "updateStats" reply of the dataset-stats command below to updateStats.
			_promis_map["updateStats"] = updateStats;

			_preview_iw.OverlayVisible = true;
			_preview_iw.OIDOnly = true;
			_chartSync._handle_complete = chart_handle_complete;
			// The stats command runs on a worker task, and its failures are swallowed so that
			// opening the popup never throws.
			_threashold._fnComputeStats = () =>{
				Task.Run(() =>
				{
					try
					{
						_wizard?.Command(wizard_vm.make_command("dataset-stats", "updateStats", "0"));
					}
					catch { }
				});
			};

			WeakEventManager<preview, PropertyChangedEventArgs>.AddHandler(_preview_iw, "PropertyChanged", new EventHandler<PropertyChangedEventArgs>(Preview_Changed));
			WeakEventManager<Neighborhood, PropertyChangedEventArgs>.AddHandler(_nb, "PropertyChanged", new EventHandler<PropertyChangedEventArgs>(Parameter_Changed));

			// Every parameter in _all gets a change handler, including ones not in the initial
			// _params, so parameters added later by OnParamsRefresh are already wired.
			_all.AddRange(new paramBase[] { _subset, _overlap, _simulations, _output_type, _threashold_exceed, _threashold, _quantiles, _transformation_type, _semivariogram_type });
			_all.ForEach(it => WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(it, "PropertyChanged", new EventHandler<PropertyChangedEventArgs>(Parameter_Changed)));
			_params = new List<object> { _genaral, _subset, _overlap, _simulations, _output_type, _transformation_type, _semivariogram_type };
		}

		/// <summary>
		/// Handles the "chart2type" reply, reading the active index (0 if unparsable) and mapping
		/// type names to resource text. Nothing is updated when the titles are unchanged. Otherwise
		/// the index is first announced as -1 while the titles change and then as the received
		/// value; the setter does not resize for negative indices.
		/// </summary>
		private void chart_handle_complete(string id, XElement root)
		{
			if (id == "chart2type")
			{
				int index = 0;
				int.TryParse(root.Attribute("active").Value, out index);

				var items = root.Elements("type").Select(it => ga_res.items[it.Attribute("name").Value].name).ToList();
				if (!items.SequenceEqual(_charts_title))
				{
					Application.Current.Dispatcher.Invoke(() =>
					{
						_charts_title = items;
						_active_chart_index = -1;
						NotifyPropertyChanged("charts_title");

						_active_chart_index = index;
						NotifyPropertyChanged("active_chart_index");
					});
				}
			}
		}

		public string chart_header { get; internal set; }

		void Preview_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (_disposed) return;

			try
			{
				switch (e.PropertyName)
				{
					case "Weights":
						// A null Weights leaves the neighbor count unchanged.
						if (_preview_iw.Weights == null) break;
						_nbr_count.Value = _preview_iw.Weights.Count.ToString();
						break;

					case "posXY":
						// posXY supplies the two values formatted into the chart header text.
						chart_header = string.Format(ga_res.items["EBK_EXPLORE_VIEW"].name, _preview_iw.posXY[0], _preview_iw.posXY[1]);
						NotifyPropertyChanged("chart_header");
						break;
				}
			}
			catch { }
		}

		protected void Parameter_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (_loading) return;

			paramBase param = sender as paramBase;
			switch (e.PropertyName)
			{
				case "Value":
				case "DisplayValue":
				case "IsExceed":
				case "auto_flag":
					// A transformation change switches the semivariogram list to _list2 for
					// anything but "EBKTransformation_None". _loading suppresses the swapped
					// value's own notification, so both parameters go out together in one message.
					if (param == _transformation_type)
					{
						_loading = true;
						_semivariogram_type.switch_list(_transformation_type._value != "EBKTransformation_None");
						_loading = false;
						send_new_param(_transformation_type.ToXML(), _semivariogram_type.ToXML());
					}
					else send_new_param(param.ToXML());
					break;
			}
		}

		void updateStats(XElement stats)
		{
			// The attribute casts throw if min, max, median or mean is missing. With min 2 and max
			// 10 the mid-range is 6.
			var min = (double)stats.Attribute("min");
			var max = (double)stats.Attribute("max");

			_threashold.set_stats((min + max) / 2, (double)stats.Attribute("median"), (double)stats.Attribute("mean"));
		}

		private static KeyValuePair<string, string>[] output_list = new KeyValuePair<string, string>[]
		{
			new KeyValuePair<string, string>("Prediction", ga_res.items["RTYPE_PREDICTION"].name),
			new KeyValuePair<string, string>("Quantile", ga_res.items["RTYPE_QIANTILE"].name),
			new KeyValuePair<string, string>("Probability", ga_res.items["RTYPE_PROBABILITY"].name),
			new KeyValuePair<string, string>("PredictionStandardError", ga_res.items["RTYPE_PREDICTION_SE"].name),
		};

		int _active_chart_index = 0;
		public int active_chart_index
		{
			get { return _active_chart_index; }
			// Only a real change to a non-negative index redraws the chart, on a worker task at
			// the last known size.
			set { if (SetProperty(ref _active_chart_index, value, () => active_chart_index) && _active_chart_index >= 0) { Task.Run(() => { double size; _chart_view?.ReSize((int)_sz.Width, (int)_sz.Height, _active_chart_index.ToString(), out size, out size); }); } }
		}
		public IEnumerable<string> charts_title { get { return _charts_title; } }
		public Action<System.Windows.Size> OnResize { get { return resize; } }
		IGAWizardView _chart_view;
		void resize(System.Windows.Size sz)
		{
			// Sizes are rounded up, so a width of 200.2 is drawn as 201.
			_sz.Width = (int)Math.Ceiling(sz.Width);
			_sz.Height = (int)Math.Ceiling(sz.Height);
			Task.Run(() =>
			{
				if (_chart_view != null && _active_chart_index >= 0)
				{
					double size;
					_chart_view.ReSize((int)_sz.Width, (int)_sz.Height, _active_chart_index.ToString(), out size, out size);
				}
			});
		}

		System.Windows.Size _sz = new System.Windows.Size();

		private static KeyValuePair<string, string>[] exceed_list = new KeyValuePair<string, string>[]
		{
			new KeyValuePair<string, string>("true", ga_res.items["KRIGING_THRESHOLD_VALUE_ITEM1"].name),
			new KeyValuePair<string, string>("false", ga_res.items["KRIGING_THRESHOLD_VALUE_ITEM2"].name),
		};

		public override void Activate(IGAWizard wizard)
		{
			base.Activate(wizard);
			// The chart view is fetched and set up on a worker task: colors first, then axis
			// labels for chart types 0, 1 and 2. Failures are only traced.
			if (wizard != null) Task.Run(() =>
			{
				try
				{
					_chart_view = _wizard.GetView("EBK-Chart", _chartSync);
					_chart_view.Command(wizard_vm.make_command("set-colors", null, ServiceMethods.fg_color, ServiceMethods.bg_color));
					_chart_view.Command(make_resource_cmd(new XAttribute("type", "0"), "EBK_GRAPH_NU_AXISX", "EBK_GRAPH_NU_AXISY"));
					_chart_view.Command(make_resource_cmd(new XAttribute("type", "1"), "EBK_VARIOGRAM_CHART_AXISX", "EBK_VARIOGRAM_CHART_AXISY"));
					_chart_view.Command(make_resource_cmd(new XAttribute("type", "2"), "EBK_GRAPH_TRANSFORMATION_AXISX", "EBK_GRAPH_TRANSFORMATION_AXISY"));
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.TraceError("EBK activation: " + ex);
				}
			});
		}

		protected override void OnParamsRefresh(XElement root)
		{
			_loading = true;

			// The join keeps the order of _all, so the visible list is _genaral followed by every
			// matched parameter. Each one gets its value as AddRange enumerates, while _loading is
			// still true.
			var elements = root.Elements("enum").Concat(root.Elements("value")).Concat(root.Elements("bool"));
			var iterator = from p in _all join e in elements on p.Key equals e.Attribute("name").Value select new { p, e };

			_params = new List<object> { _genaral };
			_params.AddRange(iterator.Select(it =>
			{
				it.p.setFromXML(it.e);
				return it.p;
			}));

			var model = root.Elements("model").SingleOrDefault(it => it.Attribute("name").Value == "NeighbourSearch");
			if (model != null)
			{
				// The neighborhood editor is shown only when the NeighbourSearch model exists and
				// none of its values is marked auto; SingleOrDefault throws if that model appears
				// twice.
				if (!model.Elements("value").Any(it => ((bool?)it.Attribute("auto")) == true))
				{
					_params.Add(_nb);
					_nb.update(model);
				}
			}
			_loading = false;
		}
	}
	#endregion
}
