/*
 * Filters S-100 map members by a band of compilation scales. Two editable scale strings feed
 * integer bounds, _lowCompScale and a nullable _highCompScale where null means no upper limit, and
 * two ascending pick lists; the setters keep the bounds ordered and insert typed values into both
 * lists. The Set and Append commands collect the selected feature layers, tables and subtype group
 * layers, keep those having both compilationScale and minimumCompilationScale fields, build a
 * where clause and install it as a named definition query on the worker thread. Two dictionaries
 * remember each member's earlier active query and the band clauses applied so far, so Append can
 * OR bands together and Clear can restore the earlier query.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Internal.Mapping.TOC.Categories;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Mapping;

using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
	/// <summary>
	/// Construction starts asynchronous initialization without waiting, so the pick lists and the
	/// mapping module stay null until InitializeAsync has filled them.
	/// </summary>
	internal class S100SetScaleBandVM : CustomControl
	{
		/// <summary>
		/// Text shown for an open upper bound; HighCompScaleString treats it, null and empty text
		/// alike as no upper limit.
		/// </summary>
		private const string NULL_STRING = "<null>";
		/// <summary>
		/// Starts at -1 so the first real scale assigned through LowCompScaleString always counts
		/// as a change.
		/// </summary>
		private int _lowCompScale = -1;
		private string _lowCompScaleString = "";
		private ObservableCollection<int> _lowCompilationScales;
		/// <summary>
		/// Null omits the minimumCompilationScale term from the query; the -1 start makes the first
		/// assignment, whether a number or the null text, count as a change.
		/// </summary>
		private int? _highCompScale = -1;
		private string _highCompScaleString = "";
		private ObservableCollection<int?> _highCompilationScales;

		private IInternalMappingModule _internalMapping;
		private Task _initialization;

		private RelayCommand _setScaleBandCmd;
		private RelayCommand _appendScaleBandCmd;
		private RelayCommand _clearScaleBandCmd;

		/// <summary>
		/// Each flag backs a bound property and the can-execute test of its command; SetScaleBand
		/// turns all three off while it runs and back on in its finally block.
		/// </summary>
		private bool _setScaleBandEnabled = true;
		private bool _appendScaleBandEnabled = true;
		private bool _clearScaleBandEnabled = true;

		/// <summary>
		/// Default scales in ascending order. The low list puts 0 in front and the high list puts
		/// null at the end, so entries at the same index pair up as a band, e.g. low[1]=1000 with
		/// high[1]=2000.
		/// </summary>
		private List<int> _compilationScales = new() { 1000, 2000, 3000, 4000, 8000, 12000, 22000, 45000, 90000, 180000, 350000, 700000, 1500000, 3500000, 10000000 };

		/// <summary>
		/// Active definition query a member had before a band query replaced it; ClearFilters makes
		/// it active again and removes the entry.
		/// </summary>
		private Dictionary<MapMember, DefinitionQuery> _mapMember2PreviousDefnFilter = new();
		/// <summary>
		/// Band clauses applied to each member since its last clear, in order of application;
		/// Append ORs all of them together.
		/// </summary>
		private Dictionary<MapMember, List<string>> _mapMember2ExistingScaleFilters = new();

		public S100SetScaleBandVM() : base()
		{
			// The task is stored rather than awaited, since a constructor can't await.
			_initialization = this.InitializeAsync();
		}

		private async Task InitializeAsync()
		{
			// grab the mapping internals
			await QueuedTask.Run(() =>
			{
				// The module lookup runs on the queued worker thread; the lists below are built
				// only after it returns.
				_internalMapping = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
			});

			// A leading 0 lets a band start below the smallest listed scale.
			LowCompScaleList = new ObservableCollection<int>(new int[] { 0 }.Concat(_compilationScales));
			// The trailing null stands for no upper bound.
			HighCompScaleList = new ObservableCollection<int?>(_compilationScales.Cast<int?>().Concat(new int?[] { null }));

			// Low starts at 1000. Because _highCompScale is still -1, the setter also moves the
			// high bound to high[1], which is 2000; the next line then replaces that with no upper
			// bound.
			LowCompScaleString = LowCompScaleList[1].ToString();
			HighCompScaleString = NULL_STRING;

			// Starts with no remembered queries or bands.
			_mapMember2PreviousDefnFilter.Clear();
			_mapMember2ExistingScaleFilters.Clear();
		}

		public string LowCompScaleString
		{
			get => _lowCompScaleString;
			set
			{
				// Null or empty input is ignored and keeps the previous value; text that parses
				// under neither culture is ignored as well.
				if (value != null && value.Length > 0)
				{
					// Whitespace is removed and thousands separators of the current culture or
					// commas are allowed, so "  12,000 " and "12000" both parse as 12000.
					string sParsed = new string(value.Where(c => !char.IsWhiteSpace(c)).ToArray());
					// Current culture is tried first, then invariant, so comma grouping still
					// parses under a culture with another separator. AllowThousands alone rejects
					// signs and decimal points.
					if (Int32.TryParse(sParsed, NumberStyles.AllowThousands, System.Globalization.CultureInfo.CurrentCulture, out int nScaleValue) ||
						Int32.TryParse(sParsed, NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out nScaleValue))
					{
						// Re-entering the current value does nothing, which also stops the two
						// setters from calling each other back and forth.
						if (_lowCompScale != nScaleValue)
						{
							sParsed = nScaleValue.ToString("n0"); // readd the formatted version of the string to the control
							// The display string is stored before the integer; e.g. 12000 shows as
							// 12,000 under a culture that groups with commas.
							SetProperty(ref _lowCompScaleString, sParsed, nameof(LowCompScaleString));
							_lowCompScale = nScaleValue;
							// A typed scale missing from the low list goes before the first larger
							// entry in both lists, keeping them ascending; e.g. 5000 lands between
							// 4000 and 8000, and the pairing of indexes between the lists holds.
							if (!_lowCompilationScales.Contains(nScaleValue))
							{
								// add it relatively sorted to the own compilation scales
								for (int i = 0; i < _lowCompilationScales.Count; i++)
								{
									if (_lowCompilationScales[i] > nScaleValue)
									{
										_lowCompilationScales.Insert(i, nScaleValue);
										break;
									}
								}

								// add it relatively sorted to the upper compilation scales as well
								for (int i = 0; i < _highCompilationScales.Count; i++)
								{
									if (_highCompilationScales[i] > nScaleValue)
									{
										_highCompilationScales.Insert(i, nScaleValue);
										// Only the high list is named here; both lists also report
										// their own insertions as observable collections.
										NotifyPropertyChanged(nameof(HighCompScaleList));
										break;
									}
								}
							}
							// If the lower scale set in the UI is greater than the upper scale adjust it
							if (nScaleValue > _highCompScale)
							{
								// When the low bound passes the high one, the high bound takes the
								// entry at the same index in the high list, the next scale up;
								// e.g. low 90000 at index 9 gives high 180000. A null high bound
								// never compares as smaller, so an open band stays open.
								int nIdx = _lowCompilationScales.IndexOf(nScaleValue);
								// Falls back to no upper bound when the value has no index in the
								// low list.
								HighCompScaleString = nIdx >= 0 ? _highCompilationScales[nIdx].ToString() : NULL_STRING;
							}
						}
					}
				}
			}
		}
		public string HighCompScaleString
		{
			get => _highCompScaleString;
			set
			{
				// The string is reset only when a number was set, so repeated clears raise no
				// change notification.
				if (value == null || value.Length == 0 || value == NULL_STRING)
				{
					if (_highCompScale.HasValue)
					{
						_highCompScale = null;
						SetProperty(ref _highCompScaleString, NULL_STRING, nameof(HighCompScaleString));
					}
					return;
				}

				// Parsing follows the same two-culture rule as the low setter.
				string sParsed = new (value.Where(c => !char.IsWhiteSpace(c)).ToArray());    // remove any spaces that were entered
				if (Int32.TryParse(sParsed, NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out int nScaleValue) ||
					Int32.TryParse(sParsed, NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out nScaleValue))
				{
					// A null current bound always differs from a parsed number, so any number
					// entered after an open bound is taken.
					if (_highCompScale != nScaleValue)
					{
						sParsed = nScaleValue.ToString("n0"); // readd the formatted version of the string to the control
						SetProperty(ref _highCompScaleString, sParsed, nameof(HighCompScaleString));
						_highCompScale = nScaleValue;

						if (!_highCompilationScales.Contains(nScaleValue))
						{
							// The low list already begins with 0, so adding 0 there again would
							// duplicate it.
							if (nScaleValue != 0)
							{
								for (int i = 0; i < _lowCompilationScales.Count; i++)
								{
									if (_lowCompilationScales[i] > nScaleValue)
									{
										_lowCompilationScales.Insert(i, nScaleValue);
										break;
									}
								}
							}
							// The trailing null never compares as larger, so it stays last in the
							// high list.
							for (int i = 0; i < _highCompilationScales.Count; i++)
							{
								if (_highCompilationScales[i] > nScaleValue)
								{
									_highCompilationScales.Insert(i, nScaleValue);
									NotifyPropertyChanged(nameof(HighCompScaleList));
									break;
								}
							}
						}
						// If the maximum scale set in the UI is less than the minimum scale, adjust it
						if (nScaleValue < _lowCompScale)
						{
							// When the high bound drops below the low one, the low bound takes the
							// entry at the same index in the low list, the next scale down; e.g.
							// high 8000 at index 4 gives low 4000. Without an index it falls back
							// to the last low entry.
							int nIdx = _highCompilationScales.IndexOf(nScaleValue);
							LowCompScaleString = _lowCompilationScales[nIdx >= 0 ? nIdx : _lowCompilationScales.Count - 1].ToString();
						}
					}
				}
			}
		}
		/// <summary>
		/// The setter is private; after initialization the string setters insert into the list in
		/// place rather than replacing it.
		/// </summary>
		public ObservableCollection<int> LowCompScaleList
		{
			get => _lowCompilationScales;
			private set => SetProperty(ref _lowCompilationScales, value, nameof(LowCompScaleList));
		}
		public ObservableCollection<int?> HighCompScaleList
		{
			get => _highCompilationScales;
			private set => SetProperty(ref _highCompilationScales, value, nameof(HighCompScaleList));
		}
		/// <summary>
		/// Gathers feature layers selected in the map view, every layer and standalone table of
		/// maps selected in the contents pane, the direct children of selected group layers,
		/// selected subtype group layers, selected tables and members of selected data-source
		/// categories. A feature layer whose parent is a subtype group layer is swapped for that
		/// parent at the end.
		/// </summary>
		private HashSet<MapMember> GetSelectedFeatureLayersAndTables()
		{
			HashSet<MapMember> members = new HashSet<MapMember>();

			var MapViewSelLayers = Enumerable.Empty<Layer>();
			// Without an active map view only contents pane selections count.
			if (MapView.Active != null)
				MapViewSelLayers = MapViewSelLayers.Union(MapView.Active.GetSelectedLayers());

			var maps = _internalMapping.ActiveTOC?.SelectedMaps;
			if (maps != null)
			{
				foreach (Map m in maps)
				{
					// A selected map contributes all its layers as if each were selected.
					MapViewSelLayers = MapViewSelLayers.Union(m.Layers).ToList().AsReadOnly();
					members.UnionWith(m.StandaloneTables);
				}
			}

			// From the layer selection only feature layers are taken directly; group and subtype
			// group layers are handled below.
			if (MapViewSelLayers != null)
				members.UnionWith(MapViewSelLayers.OfType<BasicFeatureLayer>());

			// IF we find a group layer after this search, make sure to add all related subtype group layers to the set.
			var sglLayers = Enumerable.Empty<SubtypeGroupLayer>();
			foreach (var thisLayer in MapViewSelLayers.OfType<GroupLayer>())
			{
				var layers = thisLayer.Layers;
				var sgl = layers.OfType<SubtypeGroupLayer>();
				members.UnionWith(sgl);

				var sglsSubLayers = sgl.Select(s => s.GetLayersAsFlattenedList()).SelectMany(i => i);
				var layersNoSubLayers = layers.Except(sglsSubLayers);
				// Direct children of the group layer are added, minus any that are sublayers of
				// its subtype group layers.
				members.UnionWith(layersNoSubLayers);
			}

			sglLayers = MapViewSelLayers.OfType<SubtypeGroupLayer>();
			members.UnionWith(sglLayers);

			var tables = MapView.Active?.GetSelectedStandaloneTables();
			if (tables != null)
			{
				members.UnionWith(tables);
			}

			// Categories that act as data sources add all of their members.
			if (_internalMapping.ActiveTOC != null)
			{
				foreach (var cat in _internalMapping.ActiveTOC.SelectedCategories)
				{
					if (cat is ITOCDataSource tocCat)
					{
						members.UnionWith(tocCat.GetMembers());
					}
				}
			}
			// Sublayers are replaced by their parent; the set keeps that parent once even if
			// several of its sublayers were selected.
			var arSubLayers = members.Where(member => member is BasicFeatureLayer ft_layer && ft_layer.Parent is SubtypeGroupLayer).ToList();
			members.ExceptWith(arSubLayers);
			foreach (var gl in arSubLayers)
			{
				members.Add(((BasicFeatureLayer)gl).Parent as SubtypeGroupLayer);
			}
			return members;
		}

		public bool SetScaleBandEnabled
		{
			get => _setScaleBandEnabled;
			private set => SetProperty(ref _setScaleBandEnabled, value, nameof(SetScaleBandEnabled));
		}
		public bool AppendScaleBandEnabled
		{
			get => _appendScaleBandEnabled;
			private set => SetProperty(ref _appendScaleBandEnabled, value, nameof(AppendScaleBandEnabled));
		}
		public bool ClearScaleBandEnabled
		{
			get => _clearScaleBandEnabled;
			private set => SetProperty(ref _clearScaleBandEnabled, value, nameof(ClearScaleBandEnabled));
		}
		/// <summary>
		/// Runs as async void from the commands, so failures are caught here and shown in a message
		/// box. Drawing is paused and the three commands disabled for the whole run, then restored
		/// in finally on every exit, early returns included. With bAppendQuery false the selected
		/// members' earlier bands are cleared first; with true the new band is ORed with bands
		/// already applied.
		/// </summary>
		private async void SetScaleBand(bool bAppendQuery)
		{
			if (MapView.Active == null)
			{
				if (EventLog.ShouldLog(EventLog.EventType.Error))
					EventLog.Write(EventLog.EventType.Error, "Maritime (S100 Set Scale Band): No active map view.");
				return;
			}
			var activeView = MapView.Active;
			// The earlier paused state is saved so finally restores it rather than forcing drawing
			// back on.
			var bWasPaused = activeView.DrawingPaused;
			try
			{
				MapView.Active.DrawingPaused = true;

				SetScaleBandEnabled = false;
				AppendScaleBandEnabled = false;
				ClearScaleBandEnabled = false;
				HashSet<MapMember> selectedMapMemberSet = GetSelectedFeatureLayersAndTables() as HashSet<MapMember>;
				if ((selectedMapMemberSet == null) || (selectedMapMemberSet.Count == 0))
				{
					MessageBox.Show(SetScaleBandRes.InvalidSelectionSetFilter, SetScaleBandRes.InvalidSelectionCaption,
						MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				if (!bAppendQuery)
				{
					// Replace mode clears the members' band queries and remembered bands before
					// the new band is built.
					ClearFilters(selectedMapMemberSet);
				}

				// Create a scale band filter that is the same for all layers
				string sNewDefinitionQuery = "(compilationScale >= " + _lowCompScale.ToString();
				if (_highCompScale.HasValue)
					sNewDefinitionQuery += " AND minimumCompilationScale <= " + _highCompScale.ToString();
				sNewDefinitionQuery += ")";

				// Grab selected feature layers that are S-100 feature layers
				var listFeatureLayerAndQuery = new List<Tuple<BasicFeatureLayer, string>>();
				// Feature layers, tables and subtype group layers get the same treatment in three
				// passes; a member lacking either scale field is skipped.
				foreach (BasicFeatureLayer ftLayer in selectedMapMemberSet.OfType<BasicFeatureLayer>())
				{
					if (await DoesMapMemberHaveCompScaleFieldsAsync(ftLayer))
					{
						// We save the query so we can append new queries if requested, as well as clear it when requested
						if (!_mapMember2ExistingScaleFilters.ContainsKey(ftLayer))
							_mapMember2ExistingScaleFilters[ftLayer] = new List<string>();
						// The new band is recorded before the clause is built, so the OR list
						// below already contains it.
						_mapMember2ExistingScaleFilters[ftLayer].Add(sNewDefinitionQuery);

						string sScaleBandDefinitionQuery = "";
						// Three cases: with no query text the band stands alone; with an active
						// band query in append mode the clause is rebuilt from the saved earlier
						// query and all recorded bands; otherwise the current text is ANDed with
						// the new band.
						if(ftLayer.DefinitionQuery?.Length > 0)
						{
							// The layer already has an S100 Definition query
							if ((ftLayer.ActiveDefinitionQuery.Name == SetScaleBandRes.S100SetScaleBand) && bAppendQuery)
							{
								if (_mapMember2PreviousDefnFilter.ContainsKey(ftLayer))
								{
									// Example: earlier query X and recorded bands B1 then B2 give
									// (X) AND (B1 OR B2); without a saved earlier query it is just
									// (B1 OR B2).
									string sPrevious = _mapMember2PreviousDefnFilter[ftLayer]?.WhereClause;
									if (sPrevious?.Length > 0)
										sScaleBandDefinitionQuery = "(" + sPrevious + ") AND ";
								}
								sScaleBandDefinitionQuery += "(";
								bool bFirst = true;
								foreach(string s in _mapMember2ExistingScaleFilters[ftLayer])
								{
									if (!bFirst)
										sScaleBandDefinitionQuery += " OR ";
									else
										bFirst = false;

									sScaleBandDefinitionQuery += s;
								}
								sScaleBandDefinitionQuery += ")";
							}
							else
							{
								// The member's current query text is wrapped in parentheses and
								// ANDed with the new band.
								sScaleBandDefinitionQuery = "(" + ftLayer.DefinitionQuery + ") AND (" + sNewDefinitionQuery + ")";
							}
						} 
						else
						{
							sScaleBandDefinitionQuery = sNewDefinitionQuery;
						}
						listFeatureLayerAndQuery.Add(Tuple.Create<BasicFeatureLayer, string>(ftLayer, sScaleBandDefinitionQuery));						
					}
				}

				var listStandaloneTableAndQuery = new List<Tuple<StandaloneTable, string>>();
				// Same clause construction as for feature layers.
				foreach (StandaloneTable table in selectedMapMemberSet.OfType<StandaloneTable>())
				{
					if (await DoesMapMemberHaveCompScaleFieldsAsync(table))
					{
						if (!_mapMember2ExistingScaleFilters.ContainsKey(table))
							_mapMember2ExistingScaleFilters[table] = new List<string>();
						_mapMember2ExistingScaleFilters[table].Add(sNewDefinitionQuery);

						string sScaleBandDefinitionQuery = "";
						if (table.DefinitionQuery?.Length > 0)
						{
							// The layer already has an S100 Definition query
							if ((table.ActiveDefinitionQuery.Name == SetScaleBandRes.S100SetScaleBand) && bAppendQuery)
							{
								if(_mapMember2PreviousDefnFilter.ContainsKey(table))
								{
									string sPrevious = _mapMember2PreviousDefnFilter[table]?.WhereClause;
									if (sPrevious?.Length > 0)
										sScaleBandDefinitionQuery = "(" + sPrevious + ") AND ";
								}
								sScaleBandDefinitionQuery += "(";
								bool bFirst = true;
								foreach (string s in _mapMember2ExistingScaleFilters[table])
								{
									if (!bFirst)
										sScaleBandDefinitionQuery += " OR ";
									else
										bFirst = false;

									sScaleBandDefinitionQuery += s;
								}
								sScaleBandDefinitionQuery += ")";
							}
							else
							{
								sScaleBandDefinitionQuery = "(" + table.DefinitionQuery + ") AND (" + sNewDefinitionQuery + ")";
							}
						}
						else
						{
							sScaleBandDefinitionQuery = sNewDefinitionQuery;
						}
						listStandaloneTableAndQuery.Add(Tuple.Create<StandaloneTable, string>(table, sScaleBandDefinitionQuery));
					}
				}

				var listSubtypeGroupLayerAndQuery = new List<Tuple<SubtypeGroupLayer, string>>();
				// Same clause construction again; the field check for these reads the first
				// sublayer's table.
				foreach (SubtypeGroupLayer subtypeGroupLayer in selectedMapMemberSet.OfType<SubtypeGroupLayer>())
				{
					if (await DoesMapMemberHaveCompScaleFieldsAsync(subtypeGroupLayer))
					{
						if (!_mapMember2ExistingScaleFilters.ContainsKey(subtypeGroupLayer))
							_mapMember2ExistingScaleFilters[subtypeGroupLayer] = new List<string>();
						_mapMember2ExistingScaleFilters[subtypeGroupLayer].Add(sNewDefinitionQuery);

						string sScaleBandDefinitionQuery = "";
						if (subtypeGroupLayer.DefinitionQuery?.Length > 0)
						{
							// The layer already has an S100 Definition query
							if ((subtypeGroupLayer.ActiveDefinitionQuery.Name == SetScaleBandRes.S100SetScaleBand) && bAppendQuery)
							{
								if (_mapMember2PreviousDefnFilter.ContainsKey(subtypeGroupLayer))
								{
									string sPrevious = _mapMember2PreviousDefnFilter[subtypeGroupLayer]?.WhereClause;
									if (sPrevious?.Length > 0)
										sScaleBandDefinitionQuery = "(" + sPrevious + ") AND ";
								}
								sScaleBandDefinitionQuery += "(";
								bool bFirst = true;
								foreach (string s in _mapMember2ExistingScaleFilters[subtypeGroupLayer])
								{
									if (!bFirst)
										sScaleBandDefinitionQuery += " OR ";
									else
										bFirst = false;

									sScaleBandDefinitionQuery += s;
								}
								sScaleBandDefinitionQuery += ")";
							}
							else
							{
								sScaleBandDefinitionQuery = "(" + subtypeGroupLayer.DefinitionQuery + ") AND (" + sNewDefinitionQuery + ")";
							}
						}
						else
						{
							sScaleBandDefinitionQuery = sNewDefinitionQuery;
						}
						listSubtypeGroupLayerAndQuery.Add(Tuple.Create<SubtypeGroupLayer, string>(subtypeGroupLayer, sScaleBandDefinitionQuery));
					}
				}

				// Members were selected but none of them has both scale fields.
				if ((listFeatureLayerAndQuery.Count == 0) && (listStandaloneTableAndQuery.Count == 0) && 
					(listSubtypeGroupLayerAndQuery.Count == 0))
				{
					MessageBox.Show(SetScaleBandRes.NoS100LayersSelected, SetScaleBandRes.InvalidSelectionCaption,
						MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				// All definition query edits run in one worker-thread task, after every field
				// check has finished.
				await QueuedTask.Run(() =>
				{
					// Do the feature layers first
					foreach (Tuple<BasicFeatureLayer, string> t in listFeatureLayerAndQuery) 
					{
						// Clear any existing scaleband definition query on the layer - we place it at the beginning of the query string
						// so there will be at most one scaleband filter in the DefinitionQueries
						var activeDefinitionQuery = t.Item1.ActiveDefinitionQuery;
						// Any band query is removed by name before the new one goes in, so a
						// member holds at most one query under the band name.
						if (t.Item1.DefinitionQueries.Where(dq => dq.Name == SetScaleBandRes.S100SetScaleBand).Any())
						{
							t.Item1.RemoveDefinitionQueries(new List<string>() { SetScaleBandRes.S100SetScaleBand });
						}

						// With no active query a fresh named query is inserted and made active;
						// otherwise the active one is cloned under the band name with the new
						// clause.
						if (activeDefinitionQuery == null)
							t.Item1.InsertDefinitionQuery(new DefinitionQuery(SetScaleBandRes.S100SetScaleBand, t.Item2), true);
						else
						{
							// We need to store this so we can put back the previous query if needed
							if (activeDefinitionQuery.Name != SetScaleBandRes.S100SetScaleBand)
								_mapMember2PreviousDefnFilter[t.Item1] = activeDefinitionQuery;

							t.Item1.InsertDefinitionQuery(CloneDefinitionQuery(activeDefinitionQuery, SetScaleBandRes.S100SetScaleBand, t.Item2), true);
						}
					}
					// Then do the standalone tables.
					foreach (Tuple<StandaloneTable, string> t in listStandaloneTableAndQuery)
					{
						// Clear any existing scaleband definition query on the layer - we place it at the beginning of the query string
						// so there will be at most one scaleband filter in the DefinitionQueries
						var activeDefinitionQuery = t.Item1.ActiveDefinitionQuery;
						// Same replacement steps as for feature layers.
						if (t.Item1.DefinitionQueries.Where(dq => dq.Name == SetScaleBandRes.S100SetScaleBand).Any())
						{
							t.Item1.RemoveDefinitionQueries(new List<string>() { SetScaleBandRes.S100SetScaleBand });
						}

						if (activeDefinitionQuery == null)
							t.Item1.InsertDefinitionQuery(new DefinitionQuery(SetScaleBandRes.S100SetScaleBand, t.Item2), true);
						else
						{
							if (activeDefinitionQuery.Name != SetScaleBandRes.S100SetScaleBand)
								_mapMember2PreviousDefnFilter[t.Item1] = activeDefinitionQuery;

							t.Item1.InsertDefinitionQuery(
								CloneDefinitionQuery(activeDefinitionQuery, SetScaleBandRes.S100SetScaleBand, t.Item2), true);
						}
					}
					// And finally, all the subtype group layers
					foreach (Tuple<SubtypeGroupLayer, string> t in listSubtypeGroupLayerAndQuery)
					{
						// Clear any existing scaleband definition query on the layer - we place it at the beginning of the query string
						// so there will be at most one scaleband filter in the DefinitionQueries
						var activeDefinitionQuery = t.Item1.ActiveDefinitionQuery;
						// Same replacement steps as for feature layers.
						if (t.Item1.DefinitionQueries.Where(dq => dq.Name == SetScaleBandRes.S100SetScaleBand).Any())
						{
							t.Item1.RemoveDefinitionQueries(new List<string>() { SetScaleBandRes.S100SetScaleBand });
						}

						if (activeDefinitionQuery == null)
							t.Item1.InsertDefinitionQuery(new DefinitionQuery(SetScaleBandRes.S100SetScaleBand, t.Item2), true);
						else
						{
							if (activeDefinitionQuery.Name != SetScaleBandRes.S100SetScaleBand)
								_mapMember2PreviousDefnFilter[t.Item1] = activeDefinitionQuery;

							t.Item1.InsertDefinitionQuery(
								CloneDefinitionQuery(activeDefinitionQuery, SetScaleBandRes.S100SetScaleBand, t.Item2), true);
						}
					}
				});
			}
			catch (Exception ex)
			{
				// Exceptions from the selection, the field checks or the query edits end here;
				// finally still restores drawing and the commands.
				MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			finally
			{
				activeView.DrawingPaused = bWasPaused;
				SetScaleBandEnabled = true;
				AppendScaleBandEnabled = true;
				ClearScaleBandEnabled = true;
			}
		}

		public ICommand SetScaleBandCommand
		{
			get
			{
				// Built once and cached; can-execute reads SetScaleBandEnabled, and the lambda
				// starts SetScaleBand without awaiting it.
				return _setScaleBandCmd ??
					(_setScaleBandCmd = new RelayCommand(async () =>
					{
						SetScaleBand(false);
					}, () => SetScaleBandEnabled, true, true));
			}
		}
		public ICommand AppendScaleBandCommand
		{
			get
			{
				// Same as SetScaleBandCommand but in append mode, guarded by
				// AppendScaleBandEnabled.
				return _appendScaleBandCmd ??
					(_appendScaleBandCmd = new RelayCommand(async () =>
					{
						SetScaleBand(true);
					}, () => AppendScaleBandEnabled, true, true));
			}
		}

		/// <summary>
		/// True only when the layer's table definition has both fields; a null table gives false.
		/// Table and definition are disposed when the worker-thread lambda exits.
		/// </summary>
		private async Task<bool> DoesMapMemberHaveCompScaleFieldsAsync(BasicFeatureLayer featureLayer)
		{
			bool bResult = false;
			await QueuedTask.Run(() =>
			{
				using var ftLayerTable = featureLayer.GetTable();
				if (ftLayerTable != null)
				{
					using var td = ftLayerTable.GetDefinition();
					if ((td.FindField("compilationScale") >= 0) && (td.FindField("minimumCompilationScale") >= 0))
					{
						bResult = true;
					}
				}
			});
			return bResult;
		}
		private async Task<bool> DoesMapMemberHaveCompScaleFieldsAsync(SubtypeGroupLayer subtypeGroupLayer)
		{
			bool bResult = false;
			await QueuedTask.Run(() =>
			{
				// Only the first sublayer is checked; a first layer that isn't a feature layer
				// gives false, and an empty sublayer list makes First throw, which reaches the
				// catch in SetScaleBand.
				using var ftLayerTable = (subtypeGroupLayer.Layers.First() as BasicFeatureLayer)?.GetTable();
				if (ftLayerTable != null)
				{
					using var td = ftLayerTable.GetDefinition();
					if ((td.FindField("compilationScale") >= 0) && (td.FindField("minimumCompilationScale") >= 0))
					{
						bResult = true;
					}
				}
			});
			return bResult;
		}
		/// <summary>
		/// Same check against the standalone table's own table.
		/// </summary>
		private async Task<bool> DoesMapMemberHaveCompScaleFieldsAsync(StandaloneTable standaloneTable)
		{
			bool bResult = false;
			await QueuedTask.Run(() =>
			{
				using var stTable = standaloneTable.GetTable();
				if (stTable != null)
				{
					using var td = stTable.GetDefinition();
					if ((td.FindField("compilationScale") >= 0) && (td.FindField("minimumCompilationScale") >= 0))
					{
						bResult = true;
					}
				}
			});
			return bResult;
		}

		/// <summary>
		/// Needs an active map view and a non-empty selection, then removes band queries from the
		/// selected members.
		/// </summary>
		public ICommand ClearScaleBandCommand
		{
			get
			{
				return _clearScaleBandCmd ??
					(_clearScaleBandCmd = new  RelayCommand(() =>
					{
						if (MapView.Active == null)
						{
							if (EventLog.ShouldLog(EventLog.EventType.Error))
								EventLog.Write(EventLog.EventType.Error, "Maritime (S100 Set Scale Band): No active map view.");
							return;							
						}

						HashSet<MapMember> selectedMapMemberSet = GetSelectedFeatureLayersAndTables() as HashSet<MapMember>;
						if ((selectedMapMemberSet == null) || (selectedMapMemberSet.Count == 0))
						{
							MessageBox.Show(SetScaleBandRes.InvalidSelectionClearFilter, SetScaleBandRes.InvalidSelectionCaption,
								MessageBoxButton.OK, MessageBoxImage.Error);
							return;
						}

						ClearFilters(selectedMapMemberSet);
					}, true));
			}
		}
		/// <summary>
		/// Queues its work and returns without waiting. For each member the remembered bands are
		/// dropped; if a band query is present and an earlier query was saved, that query is found
		/// and made active in its place, then the band query is removed by name.
		/// </summary>
		private void ClearFilters(IEnumerable<MapMember> mapMembers)
		{
			QueuedTask.Run(() =>
			{
				foreach (var mapMember in mapMembers)
				{
					if (_mapMember2ExistingScaleFilters.ContainsKey(mapMember))
						_mapMember2ExistingScaleFilters.Remove(mapMember);

					if (mapMember is BasicFeatureLayer ftLayer)
					{
						if (ftLayer.DefinitionQueries.Where(dq => dq.Name == SetScaleBandRes.S100SetScaleBand).Any())
						{
							// If there was a filter that was there before applying the S-100, restore that as the active query
							if (_mapMember2PreviousDefnFilter.TryGetValue(mapMember,out var oDefnQuery))
							{
								// Lookup is by name first; when no current query has the saved
								// name, one with the same where clause, geometry and spatial
								// reference is used.
								var afterQuery = ftLayer.DefinitionQueries.Where(df => df.Name == oDefnQuery.Name).FirstOrDefault();
								if(afterQuery == null)
								{
									afterQuery = ftLayer.DefinitionQueries.Where(df => 
										(df.WhereClause == oDefnQuery.WhereClause) && (df.GeometryUri == oDefnQuery.GeometryUri) 
										&& (df.SpatialReference == oDefnQuery.SpatialReference)).FirstOrDefault();
								}

								// The active query changes only while the band query is active, so
								// any other active query is left as it is.
								if ((ftLayer.ActiveDefinitionQuery?.Name == SetScaleBandRes.S100SetScaleBand) && (afterQuery != null))
									ftLayer.SetActiveDefinitionQuery(afterQuery.Name);
								// The saved entry is dropped even when no matching query was
								// found.
								_mapMember2PreviousDefnFilter.Remove(ftLayer);
							}

							// Removal happens whether or not an earlier query was saved.
							ftLayer.RemoveDefinitionQueries(new string[] { SetScaleBandRes.S100SetScaleBand });
						}
					}
					else if(mapMember is StandaloneTable table)
					{
						if (table.DefinitionQueries.Where(dq => dq.Name == SetScaleBandRes.S100SetScaleBand).Any())
						{
							// Same restoration steps as for feature layers.
							if (_mapMember2PreviousDefnFilter.TryGetValue(mapMember, out var oDefnQuery))
							{
								var afterQuery = table.DefinitionQueries.Where(df => df.Name == oDefnQuery.Name).FirstOrDefault();
								if (afterQuery == null)
								{
									afterQuery = table.DefinitionQueries.Where(df => 
										(df.WhereClause == oDefnQuery.WhereClause) && (df.GeometryUri == oDefnQuery.GeometryUri) 
										&& (df.SpatialReference == oDefnQuery.SpatialReference)).FirstOrDefault();
								}

								if ((table.ActiveDefinitionQuery?.Name == SetScaleBandRes.S100SetScaleBand) && (afterQuery != null))
									table.SetActiveDefinitionQuery(afterQuery.Name);
								_mapMember2PreviousDefnFilter.Remove(table);
							}

							table.RemoveDefinitionQueries(new string[] { SetScaleBandRes.S100SetScaleBand });
						}
					}
					else if (mapMember is SubtypeGroupLayer subtypeGroupLayer)
					{
						if (subtypeGroupLayer.DefinitionQueries.Where(dq => dq.Name == SetScaleBandRes.S100SetScaleBand).Any())
						{
							// Same restoration steps as for feature layers.
							if (_mapMember2PreviousDefnFilter.TryGetValue(mapMember, out var oDefnQuery))
							{
								var afterQuery = subtypeGroupLayer.DefinitionQueries.Where(df => df.Name == oDefnQuery.Name).FirstOrDefault();
								if (afterQuery == null)
								{
									afterQuery = subtypeGroupLayer.DefinitionQueries.Where(df =>
										(df.WhereClause == oDefnQuery.WhereClause) && (df.GeometryUri == oDefnQuery.GeometryUri)
										&& (df.SpatialReference == oDefnQuery.SpatialReference)).FirstOrDefault();
								}

								if ((subtypeGroupLayer.ActiveDefinitionQuery?.Name == SetScaleBandRes.S100SetScaleBand) && (afterQuery != null))
									subtypeGroupLayer.SetActiveDefinitionQuery(afterQuery.Name);
								_mapMember2PreviousDefnFilter.Remove(mapMember);
							}

							subtypeGroupLayer.RemoveDefinitionQueries(new string[] { SetScaleBandRes.S100SetScaleBand });
						}
					}
				}
			});
		}

		/// <summary>
		/// Builds a new query from the source's CIM filter and then sets the band name and new
		/// clause; other settings the CIM filter carries come over from the source.
		/// </summary>
		private static DefinitionQuery CloneDefinitionQuery(DefinitionQuery source, string newName, string newWhereClause)
		{
			var cim = source.ToCIMDefinitionFilter();
			var query = DefinitionQuery.FromCIMDefinitionFilter(cim);
			query.WhereClause = newWhereClause;
			query.Name = newName;
			return query;
		}
	}
}
