/*
 * Models the kriging-method settings of a geostatistical wizard and turns them into editable,
 * grouped property lists and XML. Each dset holds one input dataset's transformation, trend,
 * Box-Cox, declustering, mean-value and cutoff parameters, and only the ones a method uses are
 * created. Each output binds an output type to its own parameters. A kmethod owns its outputs and
 * one dset per dataset. It builds a grouped collection view: a general group for the selected
 * output, then one group per dataset. It also loads and saves every dset through matching fromXML
 * and ToXML methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Data;
using System.Globalization;
using System.ComponentModel;

namespace ArcGIS.Desktop.GAWizard
{
	/// <summary>
	/// Per-dataset parameter set; its transformation and trend lists must be set by a create_*
	/// factory before any other method is called.
	/// </summary>
	internal class dset
	{
		/// <summary>
		/// Zero-based dataset index, written to XML as "idx" and passed to the mean-value callback.
		/// </summary>
		internal int _idx;

		/// <summary>
		/// A list with a single choice is treated as fixed: it is neither shown nor read from XML.
		/// </summary>
		private fixedList _trans, _trends;

		/// <summary>
		/// Created only for indicator kriging; null elsewhere.
		/// </summary>
		private cutoffs _cutoffs = null;

		private paramBase _box_cox_param;

		/// <summary>
		/// Created only by create_SK and create_DK, together with _use_declastering.
		/// </summary>
		private mean_value_param _mean_value_param = null;

		private true_false_param _use_declastering = null;

		private static paramBase make_box_cox_param()
		{
			return new paramResNumeric<double>("KRIGING_TRANS_BOX_COX_PARAM")
			{
				Key = "Parameter",
				Value = (1.0).ToString()
			};
		}

		/// <summary>
		/// Maps each transformation enum name to the resource key whose display name labels that
		/// choice.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, string> trans_map = new Dictionary<string, string>()
		{
			 { nameof(TransformationType.TransformationNone), "KRIGING_TRANS_NONE" },
			 { nameof(TransformationType.TransformationLog), "KRIGING_TRANS_LOG" },
			 { nameof(TransformationType.TransformationBoxCox), "KRIGING_TRANS_BOX_COX" },
			 { nameof(TransformationType.TransformationArcsin), "KRIGING_TRANS_ARCSIN" },
			 { nameof(TransformationType.TransformationNormalScore), "KRIGING_TRANS_NORMAL_SCORE" },
		};
		/// <summary>
		/// Builds the transformation choice list from the given enum names, selecting
		/// trans[default_idx]. Each name must be a key of trans_map.
		/// </summary>
		public static fixedList make_trans(int default_idx, params string[] trans)
		{
			var l = trans.Select(it => new KeyValuePair<string, string>(it, ga_res.items[trans_map[it]].name)).ToList();
			return new fixedList("KRIGING_TRANS_TYPE", l)
			{
				Key = "TransformationType",
				Value = trans[default_idx]
			};
		}

		/// <summary>
		/// Maps each trend enum name to its resource key for the display name.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, string> trend_map = new Dictionary<string, string>()
		{
			 { nameof(TrendType.None), "KRIGING_TREND_NONE" },
			 { nameof(TrendType.Const), "KRIGING_TREND_CONST" },
			 { nameof(TrendType.First), "KRIGING_TREND_FIRST" },
			 { nameof(TrendType.Second), "KRIGING_TREND_SECOND" },
			 { nameof(TrendType.Third), "KRIGING_TREND_THIRD" },
		};

		/// <summary>
		/// Builds the trend choice list; the first name given is always the default selection.
		/// </summary>
		public static fixedList make_tends(params string[] trends)
		{
			var l = trends.Select(it => new KeyValuePair<string, string>(it, ga_res.items[trend_map[it]].name)).ToList();
			return new fixedList("KRIGING_TREND_ORDER", l)
			{
				Key = "TrendType",
				Value = trends[0]
			};
		}

		/// <summary>
		/// With visible_only false, returns every parameter the dataset owns, as allparams needs.
		/// With true, it returns only those the current choices make relevant.
		/// </summary>
		public IEnumerable<paramBase> get_parameters(bool visible_only)
		{
			var res = new List<paramBase>();
			// All transformation-dependent parameters sit inside this check, so a dataset with a
			// fixed transformation, such as indicator kriging, never exposes them.
			if (_trans.Items.Count() > 1)
			{
				res.Add(_trans);
				if (_box_cox_param != null)
				{
					if (!visible_only)
						res.Add(_box_cox_param);
					else if (_trans.Value == nameof(TransformationType.TransformationBoxCox))
						res.Add(_box_cox_param);

				}
				if (_use_declastering != null)
				{
					if (!visible_only)
						res.Add(_use_declastering);
					else if (_trans.Value == nameof(TransformationType.TransformationNormalScore))
						res.Add(_use_declastering);
				}
				// The mean is shown only when the transformation is not normal score and no trend
				// is removed.
				if (_mean_value_param != null)
				{
					if (!visible_only)
						res.Add(_mean_value_param);
					else if (_trans.Value != nameof(TransformationType.TransformationNormalScore) && _trends.Value == nameof(TrendType.None))
						res.Add(_mean_value_param);
				}
			}
			// A universal-kriging dataset still shows its four trend choices, because only Const
			// through Third are offered.
			if (_trends.Items.Count() > 1)
				res.Add(_trends);
			if (_cutoffs != null)
				res.AddRange(_cutoffs.get_parameters(visible_only));
			return res;
		}

		/// <summary>
		/// Restores the selections from a dataset's XML item. It always returns true.
		/// </summary>
		public bool fromXML(XElement root)
		{
			if (_trans.Items.Count() > 1)
			{
				// The first "model" child whose name starts with "Transformation" gives the
				// choice; if no such child exists, the choice falls back to none. SingleOrDefault
				// throws if more than one child matches.
				var node = root.Elements("model").SingleOrDefault(it => it.Attribute("name").Value.StartsWith("Transformation"));
				if (node == null)
				{
					_trans.Value = nameof(TransformationType.TransformationNone);
				}
				else
				{
					_trans.Value = node.Attribute("name").Value;
					// Declustering is on only when the normal-score model holds a child model
					// whose name starts with "Decluster".
					if (_use_declastering != null && _trans.Value == nameof(TransformationType.TransformationNormalScore))
					{
						var ch = node.Elements("model").SingleOrDefault(it => it.Attribute("name").Value.StartsWith("Decluster"));
						_use_declastering.Value = ch == null ? "false" : "true";
					}
				}
				if (_trans.Value == nameof(TransformationType.TransformationBoxCox) && node != null)
				{
					_box_cox_param.setFromXML(node.Element("value").Value);
				}
			}
			if (_trends.Items.Count() > 1)
			{
				var node = root.Elements("enum").SingleOrDefault(it => it.Attribute("name").Value == nameof(TrendType));
				_trends.setFromXML(node.Value);
			}
			// A mean stored in XML is kept only if it was not automatic and no earlier computed
			// mean clashes with the current transformation. For example, if the mean was computed
			// under "TransformationLog:1" and the XML now selects Box-Cox, the pair is
			// "TransformationBoxCox:1". The pairs differ, so the field is disabled and the
			// callback is asked to compute a fresh mean for _idx.
			if (_mean_value_param != null)
			{
				var node = root.Elements("value").SingleOrDefault(it => it.Attribute("name").Value == _mean_value_param.Key);
				if (node != null)
				{
					var tr_pair = string.Format("{0}:{1}", _trans.Value, _box_cox_param.Value);
					if (node.Attribute("auto").Value == "true" || _mean_value_tr_pair != string.Empty && _mean_value_tr_pair != tr_pair)
					{
						_mean_value_param.IsEnabled = false;
						_mean_value_param._fnBeginComputeMean(_idx);
					}
					else
						_mean_value_param.setFromXML(node.Value);
				}
			}
			if (_cutoffs != null)
				_cutoffs.fromXML(root);


			return true;
		}
		/// <summary>
		/// Transformation and Box-Cox pair in force when the mean was last computed; it stays empty
		/// until the first computed mean arrives.
		/// </summary>
		private string _mean_value_tr_pair = string.Empty;
		/// <summary>
		/// Stores a computed mean, records the transformation pair it belongs to and re-enables the
		/// field. It returns true when the value is NaN.
		/// </summary>
		internal bool update_mean_value(string xml_value)
		{
			_mean_value_tr_pair = string.Format("{0}:{1}", _trans.Value, _box_cox_param.Value);
			_mean_value_param.setFromXML(xml_value);
			_mean_value_param.IsEnabled = true;
			return double.IsNaN(_mean_value_param.ValueT);
		}

		/// <summary>
		/// Serializes the dataset as a "dataset" param element holding the transformation, trend,
		/// optional mean and optional cutoffs.
		/// </summary>
		public XElement ToXML()
		{
			var root = new XElement("param", new XAttribute("name", "dataset"),
				new XAttribute("idx", _idx));
			// The transformation element's text is cleared; the choice goes into a "type"
			// attribute, with the Box-Cox value and the declustering flag added as attributes when
			// they apply.
			var accum = _trans.ToXML();
			accum.Value = string.Empty;
			accum.SetAttributeValue("type", _trans.Value);
			if (_trans.Value == nameof(TransformationType.TransformationBoxCox))
				accum.SetAttributeValue(_box_cox_param.Key, _box_cox_param.Value);
			if (_use_declastering != null && _trans.Value == nameof(TransformationType.TransformationNormalScore))
				accum.SetAttributeValue("declustering", _use_declastering.Value);
			root.Add(accum);
			root.Add(_trends.ToXML());

			if (_mean_value_param != null)
			{
				accum = _mean_value_param.ToXML();
				// double.Equals treats NaN as equal to NaN, so a mean that has not been computed
				// is marked auto="true" for the reader to recompute.
				if (_mean_value_param.ValueT.Equals(double.NaN))
					accum.SetAttributeValue("auto", "true");
				root.Add(accum);
			}

			if (_cutoffs != null)
				root.Add(_cutoffs.ToXML());

			return root;
		}

		/// <summary>
		/// Ordinary kriging: four transformations, defaulting to none, and all five trend orders,
		/// defaulting to none.
		/// </summary>
		public static dset create_OK(int idx)
		{
			var res = new dset();
			res._idx = idx;

			res._trans = make_trans(0, nameof(TransformationType.TransformationNone), nameof(TransformationType.TransformationLog),
				nameof(TransformationType.TransformationBoxCox), nameof(TransformationType.TransformationArcsin));
			res._box_cox_param = make_box_cox_param();
			res._trends = make_tends(nameof(TrendType.None), nameof(TrendType.Const), nameof(TrendType.First),
				nameof(TrendType.Second), nameof(TrendType.Third));
			return res;
		}

		/// <summary>
		/// Simple kriging adds normal score, selected by default through index 4, plus declustering
		/// and a mean that starts as NaN. It uses fnMean to request the mean.
		/// </summary>
		public static dset create_SK(int idx, Action<int> fnMean)
		{
			var res = new dset();
			res._idx = idx;
			res._trans = make_trans(4, nameof(TransformationType.TransformationNone), nameof(TransformationType.TransformationLog),
				nameof(TransformationType.TransformationBoxCox), nameof(TransformationType.TransformationArcsin),
				nameof(TransformationType.TransformationNormalScore));
			res._box_cox_param = make_box_cox_param();
			res._use_declastering = new true_false_param("KRIGING_DECLUSTER", false);
			res._trends = make_tends(nameof(TrendType.None), nameof(TrendType.Const), nameof(TrendType.First),
				nameof(TrendType.Second), nameof(TrendType.Third));
			res._mean_value_param = new mean_value_param("KRIGING_MEAN_VALUE", fnMean)
			{
				Key = "Mean",
				Value = double.NaN.ToString()
			};

			return res;
		}

		/// <summary>
		/// Universal kriging omits the "None" trend, so its default trend is Const.
		/// </summary>
		public static dset create_UK(int idx)
		{
			var res = new dset();
			res._idx = idx;
			res._trans = make_trans(0, nameof(TransformationType.TransformationNone), nameof(TransformationType.TransformationLog),
				nameof(TransformationType.TransformationBoxCox), nameof(TransformationType.TransformationArcsin));
			res._box_cox_param = make_box_cox_param();
			res._trends = make_tends(nameof(TrendType.Const), nameof(TrendType.First),
				nameof(TrendType.Second), nameof(TrendType.Third));
			return res;
		}

		/// <summary>
		/// Indicator kriging fixes both the transformation and the trend, leaving only cutoffs to
		/// edit.
		/// </summary>
		public static dset create_IK(int idx)
		{
			var res = new dset();
			res._idx = idx;
			res._trans = make_trans(0, nameof(TransformationType.TransformationNone));
			res._trends = make_tends(nameof(TrendType.None));
			// The first dataset starts with zero cutoffs and every later one with one.
			res._cutoffs = new cutoffs(idx == 0 ? 0 : 1);
			return res;
		}

		/// <summary>
		/// Probability kriging offers five transformations but no trend choice and no mean or
		/// declustering parameters.
		/// </summary>
		public static dset create_PK(int idx)
		{
			var res = new dset();
			res._idx = idx;
			res._trans = make_trans(0, nameof(TransformationType.TransformationNone), nameof(TransformationType.TransformationLog),
				nameof(TransformationType.TransformationBoxCox), nameof(TransformationType.TransformationArcsin),
				nameof(TransformationType.TransformationNormalScore));
			res._trends = make_tends(nameof(TrendType.None));
			res._box_cox_param = make_box_cox_param();
			return res;
		}

		/// <summary>
		/// Disjunctive kriging is built with the same parameters as simple kriging.
		/// </summary>
		public static dset create_DK(int idx, Action<int> fnMean)
		{
			var res = new dset();
			res._idx = idx;
			res._trans = make_trans(4, nameof(TransformationType.TransformationNone), nameof(TransformationType.TransformationLog),
				nameof(TransformationType.TransformationBoxCox), nameof(TransformationType.TransformationArcsin),
				nameof(TransformationType.TransformationNormalScore));
			res._box_cox_param = make_box_cox_param();
			res._use_declastering = new true_false_param("KRIGING_DECLUSTER", false);
			res._trends = make_tends(nameof(TrendType.None), nameof(TrendType.Const), nameof(TrendType.First),
				nameof(TrendType.Second), nameof(TrendType.Third));
			res._mean_value_param = new mean_value_param("KRIGING_MEAN_VALUE", fnMean)
			{
				Key = "Mean",
				Value = double.NaN.ToString()
			};

			return res;
		}

		/// <summary>
		/// Formats the dataset section heading; callers pass the one-based number.
		/// </summary>
		public static string title(int idx)
		{
			return string.Format(ga_res.items["KRIGING_DATASET_SECTION"].name, idx);
		}

		/// <summary>
		/// Holds a count selector (0 to 3) and three numeric cutoff fields; the count decides how
		/// many fields are shown and saved.
		/// </summary>
		private sealed class cutoffs
		{
			private fixedList _nParam;
			static private paramBase make_cutoff_param()
			{
				return new paramResNumeric<double>("KRIGING_CUTOFFS_ITEM")
				{
					Key = "CutOff",
					Value = double.NaN.ToString()
				};
			}
			/// <summary>
			/// Count choices, each with the same key and label.
			/// </summary>
			private static readonly KeyValuePair<string, string>[] l = new KeyValuePair<string, string>[]
			{
				new KeyValuePair<string,string>("0", "0"),new KeyValuePair<string,string>("1", "1"),
				new KeyValuePair<string,string>("2", "2"),new KeyValuePair<string,string>("3", "3"),
			};
			/// <summary>
			/// Cutoff values start as NaN.
			/// </summary>
			private paramBase[] _list = new paramBase[] { make_cutoff_param(), make_cutoff_param(), make_cutoff_param() };

			/// <summary>
			/// The count selector always comes first, followed by all three fields, or in visible
			/// mode only as many as the count says.
			/// </summary>
			public IEnumerable<paramBase> get_parameters(bool visible_only)
			{
				yield return _nParam;
				int n = _list.Count();
				if (visible_only)
					n = int.Parse(_nParam._value);
				for (int i = 0; i < n; ++i)
					yield return _list[i];
			}
			public cutoffs(int n)
			{
				_nParam = new fixedList("KRIGING_CUTOFFS_NUMBER", l)
				{
					Key = "-nc",
					Value = n.ToString()
				};
			}

			/// <summary>
			/// Reads the non-automatic "CutOff" value. Its "v" children each fill one field in
			/// order; with no children, the node itself fills the first field. For example, two "v"
			/// children set fields 0 and 1 and a count of "2". No matching node sets the count to
			/// 0.
			/// </summary>
			internal void fromXML(XElement root)
			{
				var node = root.Elements("value").SingleOrDefault(it => it.Attribute("name").Value == "CutOff" && it.Attribute("auto").Value != "true");
				int n = 0;
				if (node != null)
				{
					var arr = node.HasElements ? node.Elements("v").ToArray() : new XElement[] { node };
					n = arr.Count();
					for (int i = 0; i < n; ++i)
						_list[i].setFromXML(arr[i].Value);
				}
				_nParam.setFromXML(n.ToString());
			}

			/// <summary>
			/// Writes only the first n cutoff values, where n is the selected count.
			/// </summary>
			internal XElement ToXML()
			{
				var root = new XElement("param", new XAttribute("name", "cutoffs"));
				int n = int.Parse(_nParam._value);
				root.Add(_list.Take(n).Select(it => it.ToXML()));
				return root;
			}
		}

		/// <summary>
		/// Numeric mean field that also carries the callback which starts a mean computation for a
		/// dataset index.
		/// </summary>
		public sealed class mean_value_param : paramResNumeric<double>
		{
			public mean_value_param(string res_key, Action<int> fnBeginComputeMean) : base(res_key)
			{
				_fnBeginComputeMean = fnBeginComputeMean;
			}

			internal Action<int> _fnBeginComputeMean;
		}
	}

	/// <summary>
	/// One selectable result kind of a kriging method, together with the parameters that kind
	/// needs.
	/// </summary>
	internal class output
	{
		private otype _ot;
		/// <summary>
		/// Resource keys for the output type names.
		/// </summary>
		static public readonly string[] resID = { "RTYPE_PREDICTION", "RTYPE_QIANTILE", "RTYPE_PROBABILITY", "RTYPE_PREDICTION_SE", "RTYPE_STDERR_IND" };

		public output(otype t, params paramBase[] p)
		{
			_params = p;
			_ot = t;
		}

		public otype type { get { return _ot; } }

		paramBase[] _params;

		internal IEnumerable<paramBase> get_parameters()
		{
			return _params;
		}
	}

	/// <summary>
	/// One kriging method: its fixed list of outputs, the selected output and its datasets. It
	/// exposes their parameters as a grouped view and notifies the UI through "properties".
	/// </summary>
	internal class kmethod : PropertyChangedBase
	{
		readonly output[] _olist;

		readonly ktype _type;

		/// <summary>
		/// Selected output; while it is null, no property view is built.
		/// </summary>
		output _sel = null;

		dset[] _datasets = null;

		/// <summary>
		/// One row of the property grid. grp_id is 0 for general parameters and dataset index + 1
		/// for dataset parameters.
		/// </summary>
		private class grp
		{
			internal int grp_id;
			public string grp_name { get; internal set; }
			public paramBase param { get; internal set; }
			public XElement tooltip { get; set; }
		}

		/// <summary>
		/// Groups rows by grp_id. Each row object serves as its own group name and rows match when
		/// their ids are equal, so every dataset forms one group.
		/// </summary>
		private class dataset_descr : PropertyGroupDescription
		{
			public dataset_descr() : base("grp_name")
			{
			}
			public override object GroupNameFromItem(object item, int level, CultureInfo culture)
			{
				return item;
			}

			public override bool NamesMatch(object groupName, object itemName)
			{
				return (groupName as grp).grp_id == (itemName as grp).grp_id;
			}
		}

		private List<grp> _properties = null;
		private ICollectionView _properties_cv = null;

		/// <summary>
		/// The factories differ only in the outputs passed here. Where one output list uses the
		/// same threshold parameter objects for two outputs, those outputs share them.
		/// </summary>
		private kmethod(ktype t, params output[] list)
		{
			_type = t;
			_olist = list;
		}

		/// <summary>
		/// Ordinary, simple and universal kriging all offer prediction, quantile, probability and
		/// prediction standard error.
		/// </summary>
		static public kmethod make_ordinary(paramBase quantile_param, paramBase threshold_param, paramBase threshold_value_param)
		{
			return new kmethod(ktype.Ordinary,
				new output(otype.Prediction),
				new output(otype.Quantile, quantile_param),
				new output(otype.Probability, threshold_param, threshold_value_param),
				new output(otype.PredictionStandardError));
		}
		static public kmethod make_simple(paramBase quantile_param, paramBase threshold_param, paramBase threshold_value_param)
		{
			return new kmethod(ktype.Simple,
				new output(otype.Prediction),
				new output(otype.Quantile, quantile_param),
				new output(otype.Probability, threshold_param, threshold_value_param),
				new output(otype.PredictionStandardError));
		}
		static public kmethod make_universal(paramBase quantile_param, paramBase threshold_param, paramBase threshold_value_param)
		{
			return new kmethod(ktype.Universal,
				new output(otype.Prediction),
				new output(otype.Quantile, quantile_param),
				new output(otype.Probability, threshold_param, threshold_value_param),
				new output(otype.PredictionStandardError));
		}
		/// <summary>
		/// Indicator and probability kriging offer only probability and standard error of
		/// indicators, and both outputs share the threshold parameters.
		/// </summary>
		static public kmethod make_indicator(paramBase threshold_param, paramBase threshold_value_param)
		{
			return new kmethod(ktype.Indicator, new output(otype.Probability, threshold_param, threshold_value_param),
				new output(otype.StandardErrorOfIndicators, threshold_param, threshold_value_param));
		}
		static public kmethod make_probability(paramBase threshold_param, paramBase threshold_value_param)
		{
			return new kmethod(ktype.Probability, new output(otype.Probability, threshold_param, threshold_value_param),
				new output(otype.StandardErrorOfIndicators, threshold_param, threshold_value_param));
		}
		/// <summary>
		/// Disjunctive kriging offers prediction, probability and both standard-error outputs.
		/// </summary>
		static public kmethod make_disjnctive(paramBase threshold_param, paramBase threshold_value_param)
		{
			return new kmethod(ktype.Disjunctive, new output(otype.Prediction), new output(otype.Probability, threshold_param, threshold_value_param),
				new output(otype.PredictionStandardError),
				new output(otype.StandardErrorOfIndicators, threshold_param, threshold_value_param));
		}


		static public readonly string[] resID = { "KRIGING_TYPE_ORDINARY", "KRIGING_TYPE_SIMPLE", "KRIGING_TYPE_UNIVERSAL", "KRIGING_TYPE_INDICATOR", "KRIGING_TYPE_PROBABILITY", "KRIGING_TYPE_DISJUNCTIVE" };

		public ktype type { get { return _type; } }

		public IEnumerable<output> olist { get { return _olist; } }

		internal void select_output(output sel)
		{
			_sel = sel;
		}

		/// <summary>
		/// Replaces the datasets with n new ones suited to the method type; only simple and
		/// disjunctive kriging receive fnMean. An output must already be selected for the rebuilt
		/// view to be non-null.
		/// </summary>
		internal void set_ds(int n, Action<int> fnMean)
		{
			switch (_type)
			{
				case ktype.Ordinary:
					_datasets = Enumerable.Range(0, n).Select(i => dset.create_OK(i)).ToArray();
					break;
				case ktype.Simple:
					_datasets = Enumerable.Range(0, n).Select(i => dset.create_SK(i, fnMean)).ToArray();
					break;
				case ktype.Universal:
					_datasets = Enumerable.Range(0, n).Select(i => dset.create_UK(i)).ToArray();
					break;
				case ktype.Indicator:
					_datasets = Enumerable.Range(0, n).Select(i => dset.create_IK(i)).ToArray();
					break;
				case ktype.Probability:
					_datasets = Enumerable.Range(0, n).Select(i => dset.create_PK(i)).ToArray();
					break;
				case ktype.Disjunctive:
					_datasets = Enumerable.Range(0, n).Select(i => dset.create_DK(i, fnMean)).ToArray();
					break;
			}
			update_properties();
		}

		internal List<XElement> _ds_info = null;
		/// <summary>
		/// Serializes each dataset, then each general-group parameter of the selected output, if a
		/// view has been built.
		/// </summary>
		public List<XElement> toXML()
		{
			IEnumerable<XElement> e = _datasets.Select(it => it.ToXML());
			if (_properties != null)
				e = e.Concat(_properties.Where(it => it.grp_id == 0).Select(it => it.param.ToXML()));
			return e.ToList();
		}

		/// <summary>
		/// Handles a computed-mean message by forwarding its "mean_value" to the dataset named by
		/// "dataset_idx". It returns true if the mean is NaN.
		/// </summary>
		public bool on_mean_value(XElement root)
		{
			int ds_idx = int.Parse(root.Attribute("dataset_idx").Value);
			return _datasets[ds_idx].update_mean_value(root.Attribute("mean_value").Value);
		}

		/// <summary>
		/// Pairs "items/item" elements with datasets by position; Zip stops at the shorter
		/// sequence, so extra items or datasets are left untouched.
		/// </summary>
		public void fromXML(XElement root)
		{
			var nodes = root.Element("items").Elements("item");
			foreach ((var d, var e) in _datasets.Zip(nodes, (d, e) => (d, e)))
				d.fromXML(e);

			update_properties();
		}

		internal void update_properties()
		{
			if (_sel == null || _datasets == null)
				_properties = null;
			else
			{
				// General rows come from the selected output's parameters and use the
				// general-section resource for both name and tooltip.
				_properties = _sel.get_parameters().Select(p => new grp()
				{
					grp_id = 0,
					grp_name = ga_res.items["KRIGING_GENERAL_SECTION"].name,
					param = p,
					tooltip = ga_res.items["KRIGING_GENERAL_SECTION"].node
				}).ToList();
				// Dataset rows use only the currently visible parameters, so this method must run
				// again after any choice changes visibility. The tooltip comes from _ds_info when
				// it is set.
				_properties.AddRange(from d in _datasets
									 from p in d.get_parameters(true)
									 select new grp()
									 {
										 grp_id = d._idx + 1,
										 grp_name = dset.title(d._idx + 1),
										 param = p,
										 tooltip = _ds_info?[d._idx]
									 });
			}

			//to avoid group order flipping
			_properties_cv = null;

			NotifyPropertyChanged("properties");
		}

		/// <summary>
		/// Builds the default collection view lazily and attaches grouping once per new list. It
		/// returns null while no property list exists.
		/// </summary>
		public System.ComponentModel.ICollectionView properties
		{
			get
			{
				if (_properties_cv == null && _properties != null)
				{
					_properties_cv = System.Windows.Data.CollectionViewSource.GetDefaultView(_properties);
					_properties_cv.GroupDescriptions.Add(new dataset_descr());

				}
				return _properties_cv;
			}
		}

		/// <summary>
		/// Collects every parameter regardless of visibility, from all datasets and from every
		/// output, not only the selected one.
		/// </summary>
		internal IEnumerable<paramBase> allparams()
		{
			return _datasets.Where(it => it != null).SelectMany(it => it.get_parameters(false)).Concat(_olist.SelectMany(it => it.get_parameters()));
		}
	}
}
