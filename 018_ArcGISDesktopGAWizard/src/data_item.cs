/*
 * Provides dataset inputs for the wizard. cokriging_dataset_collection keeps up to three extra
 * datasets and adds an empty slot whenever the last one is filled. areal_data_item switches its
 * field prompts by areal type and writes type and offset codes into its XML. barrier_raster_item
 * encodes its chosen barrier kind as an offset into a lazily built name list.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel;	// PropertyChangedEventArgs
using System.Linq.Expressions;

namespace ArcGIS.Desktop.GAWizard
{
	internal sealed class cokriging_dataset_collection : dataset_dynamic_collection
	{
		public cokriging_dataset_collection(dataset_item.shared_cache cache) : base("DVA", cache)
		{
			add_new();
		}

		protected override dataset_item add_new()
		{
			// Caps the collection at three items and returns null when full.
			if (_items.Count >= 3) return null;

			var it = new dataset_item(new dataset_item_base(), data_type, _cache)
			{
				_path_res = ga_res.items["SOURCE_DATASET_SUB"],
				_field_res = ga_res.items["CREATE_METHOD_FIELD_DATA_SUB"],
			};
			it.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
			// Items after the first are activated when created.
			if (_items.Count > 0) it.activate(true);
			_items.Add(it);

			// A new list instance is made so bindings see a changed reference.
			_items = new List<dataset_item>(_items);
			NotifyPropertyChanged("items");
			update_titles();
			return it;
		}
		
		void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "path") return;

			// On a path change, empty items are removed except the last, and a new empty slot is
			// added if the last is filled. Example: [A, empty], filling B gives [A, B, empty];
			// clearing A then gives [B, empty].
			if (_items.RemoveAll(it => it.is_empty && it != _items.Last()) > 0)
			{
				_items = new List<dataset_item>(_items);
				NotifyPropertyChanged("items");

				update_titles();
			}

			if (!_items.Last().is_empty) add_new();
		}

		protected override void update_titles()
		{
			for (int i = 0; i < _items.Count; ++i)
			{
				// Numbering starts at 2, so the first item is titled with " 2".
				_items[i].title = ga_res.items["INPUT_DATASET_GROUP_TITLE"].name + string.Format(" {0}", i + 2);
				NotifyPropertyChanged(() => _items[i].title);
			}
		}

		public override bool IsReady()
		{
			return true;
		}
	}

	class areal_data_item : dataset_item
	{
		int _type;
		bool _second;

		public int type
		{
			get { return _type; }
			set
			{
				// Type 0 is average, 1 is rate (count and population) and 2 is event (count and
				// time). Only 1 and 2 use a second field, and only 2 offers an empty first choice
				// for it.
				if(SetProperty(ref _type, value))
				{
					switch (_type)
					{
						case 0:
							_field_res = ga_res.items["AREAL_FLT_AVERAGE"];
							_field2_res = null;
							break;
						case 1:
							_fields2_empty_first = false;
							_field_res = ga_res.items["AREAL_FLT_RATE_COUNT"];
							_field2_res = ga_res.items["AREAL_FLT_RATE_POPULATION"];
							NotifyPropertyChanged("field2_list");
							break;
						case 2:
							_fields2_empty_first = true;
							_field_res = ga_res.items["AREAL_FLT_EVENT_COUNT"];
							_field2_res = ga_res.items["AREAL_FLT_EVENT_TIME"];
							NotifyPropertyChanged("field2_list");
							break;
					}
					NotifyPropertyChanged("field_title");
					NotifyPropertyChanged("field_TT");
					NotifyPropertyChanged("field2_title");
					NotifyPropertyChanged("field2_TT");
				}
			}
		}

		public string type_title { get { return ga_res.items["AREAL_TYPE"].name; } }
		public XElement type_TT { get { return ga_res.items["AREAL_TYPE"].node; } }
		public static string[] type_list { get { return new string[] { ga_res.items["AREAL_TYPE_AVERAGE"].name, ga_res.items["AREAL_TYPE_RATE"].name, ga_res.items["AREAL_TYPE_EVENT"].name }; } }

		public areal_data_item(dataset_item_base c, shared_cache cache, bool second) : base(c, "AD_00", cache)
		{
			_second = second;
			_field_res = ga_res.items["AREAL_FLT_AVERAGE"];
		}

		public override XElement ToXML()
		{
			var root = new XElement("item",
				new XAttribute("type", _type == 0 ? "AD_X0" : "AD_XX"),
				new XAttribute("offset", _type + (_second ? 2 : 0)),
				new XAttribute("field", safe_field(field)),
				get_uri(this));
			if (_type != 0) root.SetAttributeValue("field2", safe_field(field2));

			return root;
		}

		public override bool IsReady()
		{
			// Only the rate type needs field2; average and event need only path and field.
			if (_type == 0) return !string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(field);
			else if (_type == 1) return !string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(field2);
			else return !string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(field);
		}
	}
	#region barrier

	class barrier_raster_item : dataset_item
	{
		public string type { get; set; }
		
		public static string[] type_list
		{
			get { return _list.Value; }
		}

		public barrier_raster_item(dataset_item_base inner, shared_cache cache) : base(inner, "DSR", cache)
		{
		}

		public override XElement ToXML()
		{
			return new XElement("item",
				new XAttribute("type", data_type),
				new XAttribute("offset", Array.IndexOf(_list.Value, type)),
				get_uri(this));
		}

		static Lazy<string[]> _list = new Lazy<string[]>(() => new string[] { ga_res.items["RASTER_BARRIER_ADDITIVE"].name, ga_res.items["RASTER_BARRIER_CUMULATIVE"].name, ga_res.items["RASTER_BARRIER_FLOW"].name });
	}
	#endregion
}
