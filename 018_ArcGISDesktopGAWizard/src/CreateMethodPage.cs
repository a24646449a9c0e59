/*
 * Builds the wizard's first page, where the user picks an interpolation method and its input
 * datasets. The constructor fills five shared layer lists from the active map, pre-selects a
 * source layer, and wires each method_item to its dataset_item list. Several methods share dataset
 * items and one field cache. OnMapChanged clears every item and rebuilds the lists under _locks.
 * CurSel activates the chosen method's items and saves its index in settings for the next session.
 * The two converters below build a cross-validation GridView from column descriptors and fill a
 * table row group from key/value pairs.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.ComponentModel;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
	internal sealed class CreateMethodPage : WPageBase
	{
		/// <summary>
		/// Calls wizard_vm.load_rd with this page's XAML resource path once, before the type is
		/// first used.
		/// </summary>
		static CreateMethodPage()
		{
			wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/CreateMethod.xaml");
		}

		private string _title;

		/// <summary>
		/// These indices name the slots of _path_list in the order update_layers_list fills them.
		/// </summary>
		private const int point_idx = 0;
		private const int polygon_line_idx = 1;
		private const int polygon_idx = 2;
		private const int raster_idx = 3;
		private const int point_only_idx = 4;

		public override string ID { get { return "Create-Method"; } }
		public override string Title { get { return _title; } }

		internal sealed class method_item : paramRes
		{
			private string _grp;
			internal dataset_item[] _data_collection;

			/// <summary>
			/// The group key is resolved to its display name, which MethodList groups on; _pages is
			/// the page sequence that query_method_pages returns for _id.
			/// </summary>
			internal method_item(string group, string res_key, string _id, params Type[] _pages) :
				base(res_key)
			{
				_grp = ga_res.items[group].name;
				Key = _id;
				pages = _pages;
			}

			public string grp { get { return _grp; } }
			public IReadOnlyList<dataset_item> data_collection { get { return _data_collection; } }

			/// <summary>
			/// A method is ready only when it has data items and pages, and its required items are
			/// ready. For the regression method that is items 0 and 2, the dependent dataset and
			/// the explanatory rasters; the zone item 1 is not checked.
			/// </summary>
			public bool IsReady()
			{
				if (_data_collection == null)
					return false;

				if (pages == null || pages.Length == 0)
					return false;

				if(Key == "method:EmpiricalBayesianKrigingRegression")
				{
					return _data_collection[0].IsReady() &&
						_data_collection[2].IsReady();
				}

				return _data_collection[0].IsReady();
			}

			public string[] page_headers { get; internal set; }
			public Type[] pages { get; internal set; }

			/// <summary>
			/// Remembers the lowercased field of each ready, non-dynamic item under its dataset URI
			/// in history_pick_fields. A failure there is swallowed, so every item is still written
			/// to the XML.
			/// </summary>
			internal XElement makeDataCollectionXML()
			{
				return new XElement("items", _data_collection.Select(it =>
				{
					try
					{
						if(it.IsReady() && !(it is dataset_dynamic_collection))
						{
							dataset_item.history_pick_fields[dataset_item.get_uri(it)] = it.field.ToLower();
						}
					}
					catch { }
					return it.ToXML();
				}));
			}
		}

		#region data_collection
		private object _locks = new object();
		/// <summary>
		/// Clears all five lists before refilling them. In the isPro branch the result is true when
		/// at least one layer was added; the other branch leaves it false.
		/// </summary>
		private static bool update_layers_list(ObservableCollection<string[]>[] path_list, IInternalMap map)
		{
			bool rr = false;

			if(ServiceMethods.isPro)
			{
				#region Pro
				foreach(var it in path_list)
					it.Clear();

				if(map == null)
					return rr;

				try
				{
					// Containers are skipped except NetworkAnalystLayer. Grouping by map member ID
					// lists a layer that appears several times only once, using its first
					// occurrence.
					foreach(var by in from it in map.GetFlattenedNonServiceSubLayers()
														where !(it is ILayerContainer) || it is NetworkAnalystLayer
														group it by ((IInternalMapMember)it).ID into g
														select g)
					{
						Layer lyr = by.First();
						if(lyr is BasicFeatureLayer)
						{
							switch((lyr as BasicFeatureLayer).ShapeType)
							{
								case ArcGIS.Core.CIM.mitaDorType.mitaDorPoint:
								case ArcGIS.Core.CIM.mitaDorType.mitaDorMultipoint:
									path_list[0].Add(new string[] { lyr.Name, lyr.URI });
									path_list[4].Add(new string[] { lyr.Name, lyr.URI });
									rr = true;
									break;
								case ArcGIS.Core.CIM.mitaDorType.mitaDorPolyline:
									path_list[1].Add(new string[] { lyr.Name, lyr.URI });
									rr = true;
									break;
								// A polygon layer is offered in slots 0, 1 and 2, so it can serve
								// as source, line-or-polygon and polygon input. A point layer goes
								// to slots 0 and 4.
								case ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon:
									path_list[0].Add(new string[] { lyr.Name, lyr.URI });
									path_list[1].Add(new string[] { lyr.Name, lyr.URI });
									path_list[2].Add(new string[] { lyr.Name, lyr.URI });
									rr = true;
									break;
							}
							// Feature layers of any other shape type are dropped here and never
							// reach the raster check.
							continue;
						}

						if(lyr is IInternalBasicRasterLayer)
						{
							path_list[3].Add(new string[] { lyr.Name, lyr.URI });
							rr = true;
						}
					}
				}
				catch
				{

				}

				#endregion
			}
			else
			{
				string data = string.Empty;

				try
				{
					// Parses entries separated by '*', each a one-digit slot key followed by names
					// separated by '|'; this is the format s_path_list_to_string writes. Each name
					// is used as both display name and URI.
					foreach(var it in from it in data.Split('*').ToDictionary(it => it[0] - '0', it => new ObservableCollection<string>(it.Substring(1).Split('|')))
						from name in it.Value
						select new { key = it.Key, name = name })
					{
						path_list[it.key].Add(new string[] { it.name, it.name });
					}
				}
				catch { }
			}

			return rr;
		}
		#endregion

		#region methods
		private method_item _method_idw = new method_item("GROUP_DETERMINISTIC", "METHOD_IDW", "method:IDW",
			typeof(IDWPage), typeof(CrossValidation));
		private method_item _method_gpi = new method_item("GROUP_DETERMINISTIC", "METHOD_GPI", "method:GPI",
			typeof(GPIPage), typeof(CrossValidation));
		private method_item _method_rbf = new method_item("GROUP_DETERMINISTIC", "METHOD_RBF", "method:RBF",
			typeof(RBFPage), typeof(CrossValidation));
		private method_item _method_lpi = new method_item("GROUP_DETERMINISTIC", "METHOD_LPI", "method:LPI",
			typeof(LPIPage), typeof(CrossValidation));

		private method_item _method_kriging = new method_item("GROUP_GEOSTATISTICAL", "METHOD_KRIGING", "method:Kriging",
			typeof(KrigingSelectPage), typeof(KrigingTrend), typeof(KrigingDecluster), typeof(KrigingNST), typeof(Variography), typeof(VariogramExaminBivariate), typeof(KrigingNeighborhood), typeof(CrossValidation));

		private method_item _method_areal = new method_item("GROUP_GEOSTATISTICAL", "METHOD_AREAL_KRIGING", "method:ArealKriging",
			typeof(ArealKrigingPage), typeof(ArealKrigingNeighborhood), typeof(CrossValidation));
		private method_item _method_ebk = new method_item("GROUP_GEOSTATISTICAL", "METHOD_EMPIRICALBAYESIANKRIGING", "method:EmpiricalBayesianKriging",
			typeof(EBKPage), typeof(CrossValidation));
		private method_item _method_ebk_pr = new method_item("GROUP_GEOSTATISTICAL", "METHOD_EBK_RP", "method:EmpiricalBayesianKrigingRegression",
			typeof(EBKRPPage),
			typeof(CrossValidation));
		private method_item _method_ebk_3d = new method_item("GROUP_3D", "METHOD_EBK_3D", "method:EmpiricalBayesianKriging3D",
			typeof(EBK3dPage), typeof(CrossValidation));

		private method_item _method_kernel = new method_item("GROUP_BARRIERS", "METHOD_LI", "method:LI",
			typeof(KernelSmoothingPage), typeof(CrossValidation));
		private method_item _method_diffusion = new method_item("GROUP_BARRIERS", "METHOD_MA", "method:DiffusionKernel",
			typeof(DiffusionPage), typeof(CrossValidation));
		#endregion

		#region data_actions
		private ObservableCollection<string[]>[] _path_list = new[]
		{
			new ObservableCollection<string[]>(),
			new ObservableCollection<string[]>(),
			new ObservableCollection<string[]>(),
			new ObservableCollection<string[]>(),
			new ObservableCollection<string[]>(),
		};
		/// <summary>
		/// The order of this array sets the display order and the index stored in
		/// Settings.selected_method. Reordering it changes which method a saved index restores.
		/// </summary>
		private method_item[] _methods;


		#endregion

		protected override void Dispose(bool p)
		{
			if (ServiceMethods.isPro)
			{
				// Unsubscribes so map-view changes no longer reach a disposed page.
				ActiveMapViewChangedEvent.Unsubscribe(OnMapChanged);
			}

			base.Dispose(p);
		}

		internal CreateMethodPage()
		{
			_methods = new[] 
			{
				//EBK
				_method_ebk,
				_method_ebk_pr,
				_method_ebk_3d,

				_method_kriging,
				_method_areal,
				_method_kernel,
				_method_diffusion,

				_method_lpi,
				_method_idw,
				_method_rbf,
				_method_gpi,
			};

			// Binding with the same lock that OnMapChanged takes lets WPF views read these
			// collections while update_layers_list rewrites them.
			foreach (var it in _path_list)
				BindingOperations.EnableCollectionSynchronization(it, _locks);

			if (ServiceMethods.isPro)
			{
				update_layers_list(_path_list, ServiceMethods.MappingInternal.ActiveMapView?.Map);
				ActiveMapViewChangedEvent.Subscribe(OnMapChanged, false);
			}

			#region 
			string path_1 = null, path_2 = null, path_2D_zone = null;
			try
			{
				// Each default prefers the entry whose URI matches the most recently selected
				// layer, else the first entry's name, else null. SingleOrDefault throws when two
				// entries share that URI; the catch then leaves the remaining paths null.
				Layer sel_lyr = ServiceMethods.MappingInternal?.ActiveTOC?.MostRecentlySelectedLayer;

				var _tmpval = _path_list[0].SingleOrDefault(it => it[1] == sel_lyr?.URI);
				path_1 = _tmpval != null ? _tmpval[0] : _path_list[0].FirstOrDefault()?[0];

				_tmpval = _path_list[2].SingleOrDefault(it => it[1] == sel_lyr?.URI);
				path_2 = _tmpval != null ? _tmpval[0] : _path_list[2].FirstOrDefault()?[0];

				_tmpval = _path_list[4].SingleOrDefault(it => it[1] == sel_lyr?.URI);
				path_2D_zone = _tmpval != null ? _tmpval[0] : _path_list[4].FirstOrDefault()?[0];
			}
			catch
			{

			}

			var field_data = ga_res.items["CREATE_METHOD_FIELD_DATA"];
			var field_weight = ga_res.items["CREATE_METHOD_FIELD_WEIGHT"];

			var _d1 = new dataset_item_base() { _path = path_1 };
			// This one field cache is shared by every shared_cache created below, so fields
			// fetched for a dataset are reused across methods.
			var _d1_cache = new Dictionary<string, List<string[]>>();
			var _d1_fields = new dataset_item.shared_cache { _path_list = _path_list[0], field_list = _d1_cache };
			var _d2 = new dataset_item_base() { _path = path_2D_zone,  };
			var _d2_cache = new dataset_item.shared_cache { _path_list = _path_list[4], field_list = _d1_cache };

			var dataset = new dataset_item[]
			{
				new dataset_item(_d1, "DSA-XX", _d1_fields)
				{
					title = ga_res.items["INPUT_DATASET_GROUP_TITLE"].name,
					_path_res = ga_res.items["SOURCE_DATASET"],
					_field_res = field_data, 
					_field2_res = field_weight
				},
			};

			// IDW, GPI and LPI share one array, so a source or field chosen under one appears
			// under the others.
			_method_idw._data_collection = dataset;
			_method_gpi._data_collection = dataset;
			_method_rbf._data_collection = new[]
			{
				new dataset_item(dataset[0], "DVA"),
			};

			_method_lpi._data_collection = dataset;

			_method_kriging._data_collection = new dataset_item[]
			{
				new dataset_item(dataset[0], "DVA")
				{
					title = dataset[0].title + " 1",
				},
				new cokriging_dataset_collection(_d1_fields),
			};

			//zones
			var _d2z = new dataset_item_base() { _path = path_2 };
			var _d2z_fields = new dataset_item.shared_cache { _path_list = _path_list[2], field_list = _d1_cache };

			// The second areal item starts with an empty base and is built with true; the first
			// uses the polygon default path_2 and false.
			_method_areal._data_collection = new dataset_item[]
			{
				new areal_data_item(_d2z, _d2z_fields, false)
				{
					title = dataset[0].title + " 1",
					_path_res = ga_res.items["AREAL_DATASET"], path = path_2
				},
				new areal_data_item(new dataset_item_base(), _d2z_fields, true)
				{
					title = dataset[0].title + " 2",
					_path_res = ga_res.items["AREAL_DATASET"]
				},
			};

			_method_ebk._data_collection = new[]
			{
				new dataset_item(dataset[0], "DSA-X0"),
			};

			//ebk pro
			var _ebkpr_zone = new dataset_item.shared_cache { _path_list = _path_list[2], field_list = _d1_cache };
			var _ebkpr_field = new dataset_item.shared_cache { _path_list = _path_list[3], field_list = _d1_cache };

			_method_ebk_pr._data_collection = new dataset_item[]
			{
				new dataset_item(dataset[0], "GWR") { _field_res = ga_res.items["FLD_DEPENDENT_VAR"], _field2_res = ga_res.items["FLD_MEASUREMENTERROR"] },
				new dataset_item(new dataset_item_base(), "AD_00", _ebkpr_zone) { _path_res = ga_res.items["DATASET_EBKPR_ZONE"] },
				new explanatory_rasters(_ebkpr_field),
			};

			_method_ebk_3d._data_collection = new[]
			{
				new dataset_item(_d2, "DS3D_XX", _d2_cache)
				{
					title = ga_res.items["INPUT_DATASET_GROUP_TITLE"].name,
					_path_res = ga_res.items["SOURCE_DATASET"],
					_field_res = field_data,
					_field2_res = ga_res.items["FLD_MEASUREMENTERROR"],
					_fieldZ_res = ga_res.items["FLD_FIELD_Z"],
				},
			};

			var _todo_polygon_1 = new dataset_item.shared_cache { _path_list = _path_list[1], field_list = _d1_cache };
			// The same barrier item is placed in both the kernel and diffusion collections, so its
			// selection is shared.
			var _barrier_dataset = new dataset_item(new dataset_item_base(), "DSF", _todo_polygon_1)
			{
				title = ga_res.items["FEATURE_BARRIER"].name,
				_path_res = ga_res.items["FEATURE_BARRIER_DATASET"],
			};


			_method_kernel._data_collection = new[]
			{
				new dataset_item(dataset[0], "DSA-XX")
				{
					title = ga_res.items["GENERAL_DATASET"].name,
				},
				_barrier_dataset,
			};

			var _d4 = new barrier_raster_item(new dataset_item_base(), _ebkpr_field)
			{
				_path_res = ga_res.items["RASTER_BARRIER_DATASET"],
				_field_res = ga_res.items["RASTER_BARRIER_TYPE"],
				title = ga_res.items["RASTER_BARRIER_GROUP"].name,
				type = barrier_raster_item.type_list[0],
			};

			_method_diffusion._data_collection = new[]
			{
				new dataset_item(dataset[0], "DSA-XX"),
				_barrier_dataset,
				_d4,
			};

			// Restores the last chosen method; the saved value must be a valid index into
			// _methods.
			CurSel = _methods[Properties.Settings.Default.selected_method];
			#endregion
		}
		/// <summary>
		/// Cleans every data item of every method before the layer lists change, then rebuilds them
		/// from the incoming view's map. A null map leaves all lists empty.
		/// </summary>
		private void OnMapChanged(ActiveMapViewChangedEventArgs args)
		{
			foreach (var it in _methods)
				foreach (var dataItem in it._data_collection)
					dataItem.clean();

			lock (_locks)
			{
				update_layers_list(_path_list, args.IncomingView?.Map);
			}
		}

		public ICollectionView MethodList
		{
			get
			{
				// The default view is shared for the same source, so the group description is
				// added only on the first get; without the check each get would nest another
				// grouping.
				var view = CollectionViewSource.GetDefaultView(_methods);
				if (view.GroupDescriptions.Count() == 0)
				{
					view.GroupDescriptions.Add(new PropertyGroupDescription("grp"));
				}
				return view;
			}
		}

		private method_item _cur;
		public method_item CurSel
		{
			get { return _cur; }
			// Old items are deactivated before the new ones are activated. Items shared by both
			// methods therefore end up active.
			set
			{
				if(_cur?.data_collection != null)
					foreach (var it in _cur.data_collection)
						it.activate(false);

				_cur = value;

				if(_cur?.data_collection != null)
					foreach (var it in _cur.data_collection)
						it.activate(true);

				try
				{
					if(_cur != null)
					{
						// Persists the position in _methods that the constructor reads back.
						// Settings errors are swallowed, and the change notifications still fire.
						Properties.Settings.Default.selected_method = Array.IndexOf(_methods, _cur);
						Properties.Settings.Default.Save();
					}
					_title = _cur?.Name;
				}
				catch
				{

				}
				NotifyPropertyChanged("CurSel");
				NotifyPropertyChanged("Title");
			}
		}

		/// <summary>
		/// Returns null for an unknown id. The lookup assumes Keys are unique, as they are in the
		/// list built here.
		/// </summary>
		public Type[] query_method_pages(string id)
		{
			var a = _methods.SingleOrDefault(it => it.Key == id);
			return a?.pages;
		}

		public bool CanGo()
		{
			// False when no method is selected.
			return _cur?.IsReady() ?? false;
		}

		/// <summary>
		/// Writes each slot key followed by its display names joined by '|', with slots joined by
		/// '*'. For example, {0: ["a","b"], 3: ["r"]} gives "0a|b*3r".
		/// </summary>
		private static string s_path_list_to_string(Dictionary<int, ObservableCollection<string[]>> path_list)
		{
			return string.Join("*", path_list.Select(it => it.Key.ToString()
				+ string.Join("|", it.Value.Select(v => v[0]))));
		}
	}

	#region ENVI
	/// <summary>
	/// Turns an array of cross-validation column descriptors into a GridView. Any other value
	/// returns Binding.DoNothing, which leaves the target unchanged.
	/// </summary>
	internal class cv_column_builder : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
		{
			if (value is CrossValidation.table.column[] arr)
			{
				var grid_view = new System.Windows.Controls.GridView();
				foreach (var col in arr)
				{
					var cb = new System.Windows.Data.Binding(col.displaymemberbinding);

					// The header runs the column's on_click command with the column itself as
					// parameter. Its content is bound to the column's header property, so a later
					// header change is shown.
					var gvch = new System.Windows.Controls.GridViewColumnHeader { Command = col.on_click, CommandParameter = col };

					System.Windows.Data.BindingOperations.SetBinding(gvch, System.Windows.Controls.GridViewColumnHeader.ContentProperty, new System.Windows.Data.Binding("header") { Source = col });

					grid_view.Columns.Add(new System.Windows.Controls.GridViewColumn
					{
						Header = gvch,
						DisplayMemberBinding = cb,
					});
				}

				return grid_view;
			}
			else
			{
				return System.Windows.Data.Binding.DoNothing;
			}
		}

		/// <summary>
		/// One-way only.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	internal sealed class cv_converter : IMultiValueConverter
	{
		/// <summary>
		/// value[0] must be a TableRowGroup and value[1] a key/value sequence. Rows are cleared
		/// first so repeated conversions do not stack up. Each pair becomes a row with a bold key
		/// cell and a value cell.
		/// </summary>
		public object Convert(object[] value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
		{
			System.Windows.Documents.TableRowGroup grp = value[0] as System.Windows.Documents.TableRowGroup;

			grp.Rows.Clear();

			foreach (var kv in value[1] as IEnumerable<KeyValuePair<string, string>>)
			{
				var row = new System.Windows.Documents.TableRow();
				var p1 = new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(kv.Key))
				{
					FontWeight = System.Windows.FontWeights.Bold
				};
				var p2 = new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(kv.Value));

				row.Cells.Add(new System.Windows.Documents.TableCell(p1));
				row.Cells.Add(new System.Windows.Documents.TableCell(p2));

				grp.Rows.Add(row);
			}

			// The real work is the change to the row group; the returned true only gives the
			// binding a value.
			return true;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, global::System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
	#endregion
}
