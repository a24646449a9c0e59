/*
 * Backs a dialog that builds a dynamic-text table token, either for a field value or for a
 * statistic over a layer or table. Both public constructors gather their settings and start
 * InitAsync without awaiting it. InitAsync resolves the map member, map, filling strategy, Arcade
 * expression, query, field picker, sort fields and number formatting, and announces each through
 * property-change notifications. Later edits arrive through property setters that start the
 * Set*Async methods, and these pick new defaults when the map, member, type or field changes. Many
 * visibility getters read the shared state in _selectedType, _selectedFieldType, MapMember and
 * FieldProperties. OnOk applies any pending query edits, then CreateToken writes the "<dyn
 * type=\"table\" .../>" string into Token.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Models.Utilities;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using FieldType = ArcGIS.Core.Data.FieldType;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	/// <summary>
	/// Shared state is changed from both the calling thread and QueuedTask lambdas, and many
	/// setters start work without awaiting it, so property values can still change after a setter
	/// returns.
	/// </summary>
	internal class TableTextDialogViewModel : ViewModelBase
	{
		private bool _disposed;
		private Layout _layout;
		private string _mapUri;
		private string _mapFrameName;
		public MapMember MapMember;
		private string _mapMemberUri;
		private TableTextTypeItem _selectedType;
		/// <summary>
		/// The most recent real field chosen (never the expression option). It seeds the
		/// "$feature." expression and is restored when the expression builder is cancelled.
		/// </summary>
		private string _lastFieldName;
		/// <summary>
		/// Type of the field currently picked. It decides which statistics FillTypes offers,
		/// whether distinct is allowed, and whether the number-format options show.
		/// </summary>
		private FieldType _selectedFieldType;
		/// <summary>
		/// Sentinel value: passing exactly this string as sql makes InitAsync replace it with
		/// GetDefaultSQL's clause.
		/// </summary>
		private string _defaultSql = "<default>";
		private TableFrameFillingStrategy _fillingStrategy;
		private bool _isShowDistinctVisible;
		private bool _showDistinct;
		private bool _sortAscending = true;
		private TableTextSortItem _selectedSortField;
		private TableTextSortItem[] _sortFields;
		/// <summary>
		/// Set only by OnOk, so Token stays null until OK succeeds.
		/// </summary>
		private string _token;
		private bool? _dialogResult;

		/// <summary>
		/// Leaves every field at its default; InitAsync is not run, so no map member, query or
		/// field picker exists.
		/// </summary>
		internal TableTextDialogViewModel()
			: base()
		{
		}

		/// <summary>
		/// Reads a saved token's attributes from props. Missing values default to isdynamic false,
		/// sortascending true, decimalplaces 2 and separator true. InitAsync runs unawaited, so the
		/// constructor returns before initialization ends.
		/// </summary>
		public TableTextDialogViewModel(Layout layout, Dictionary<string, string> props)
		{
#pragma warning disable CA2012 // Use ValueTasks correctly
			InitAsync(layout,
				DynamicTextUtil.ReadProp(props, "property"),
				DynamicTextUtil.ReadProp(props, "mapframe"),
				DynamicTextUtil.ReadProp(props, "mapmemberuri"),
				DynamicTextUtil.ReadBoolProp(props, "isdynamic", false),
				DynamicTextUtil.ReadBoolProp(props, "usemapseriesshape", false),
				DynamicTextUtil.ReadProp(props, "sql"),
				DynamicTextUtil.ReadProp(props, "arcade"),
				DynamicTextUtil.ReadProp(props, "field"),
				DynamicTextUtil.ReadProp(props, "sortfield"),
				DynamicTextUtil.ReadBoolProp(props, "sortascending", true),
				DynamicTextUtil.ReadProp(props, "delimiter"),
				DynamicTextUtil.ReadIntProp(props, "decimalplaces", 2),
				DynamicTextUtil.ReadBoolProp(props, "separator", true));
#pragma warning restore CA2012 // Use ValueTasks correctly
		}

		/// <summary>
		/// Used for a new insert. It requests a dynamic, map-series-shape fill and the _defaultSql
		/// sentinel. InitAsync downgrades the fill when map series or visible filtering are
		/// unavailable, and replaces the sentinel with a default where clause.
		/// </summary>
		public TableTextDialogViewModel(TableTextDefaults defaults, string typeName = null)
		{
			var mapFrame = LayoutsModule.ActiveLayoutView?.DefaultMapFrame;
			// When the default map frame shows a different map than the member's, the first frame
			// in the active layout that shows that map is used instead; mapFrame becomes null if
			// none does.
			if ((mapFrame?.Map != defaults.mapMember?.Map))
			{
				mapFrame = (LayoutsModule.ActiveLayoutView?.Layout.GetFlattenedElements()?.OfType<MapFrame>())?.FirstOrDefault(mf =>
				{
					return mf.Map == defaults.mapMember?.Map;
				});
			}
#pragma warning disable CA2012 // Use ValueTasks correctly
			InitAsync(LayoutsModule.ActiveLayoutView?.Layout,
				typeName,
				mapFrame?.Name,
				defaults.mapMember?.URI,
				true,
				true,
				_defaultSql,
				null,
				defaults.fieldName,
				null,
				true,
				" ",
				2,
				true);
#pragma warning restore CA2012 // Use ValueTasks correctly
		}

		internal async Task InitAsync(Layout layout,
			string typeName, string mapFrameName, string mapMemberUri,
			bool isDynamic, bool useMapSeriesShape, string sql, string arcade, string fieldName,
			string sortFieldName, bool sortAscending, string delimiter, int decimalPlaces, bool showThousandsSeparator,
			bool isMapMemberVisible = true)
		{
			// Any typeName other than "value" or "distinctValues", including null, is treated as a
			// statistic.
			IsStatistic = (typeName != "value") && (typeName != "distinctValues");
			NotifyPropertyChanged("IsStatistic");
			Title = IsStatistic ? Properties.Resources.InsertTableStatistic : Properties.Resources.InsertTableText;
			NotifyPropertyChanged("Title");
			Caption = IsStatistic ? Properties.Resources.InsertTableStatisticCaption : Properties.Resources.InsertTableTextCaption;
			NotifyPropertyChanged("Caption");
			// FillTypes reads _selectedFieldType as it stands at this point, before any field has
			// been resolved here.
			FillTypes(typeName);

			_layout = layout;
			// The layout picker is shown only when no layout was given and the project does not
			// hold exactly one layout.
			IsLayoutVisible = layout is null && (LayoutNames is null || LayoutNames.Count() != 1);
			NotifyPropertyChanged("IsLayoutVisible");

			NotifyPropertyChanged("LayoutNames");
			LayoutName = (layout != null) ? layout.Name : GetDefaultLayoutName();
			NotifyPropertyChanged("LayoutName");

			_mapFrameName = string.IsNullOrEmpty(mapFrameName) ? LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name : mapFrameName;
			NotifyPropertyChanged("MapFrameName");

			IsMapMemberVisible = isMapMemberVisible;
			NotifyPropertyChanged("IsMapMemberVisible");

			MapMember mapMember = null;
			// A lookup that throws is handled like an unknown URI, leaving mapMember null.
			try
			{
				mapMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(mapMemberUri);
			}
			catch (Exception)
			{
				mapMember = null;
			}

			// When a frame is named but the member could not be resolved, a default member and
			// field are taken from that frame's map, replacing the caller's fieldName, and the
			// member picker is forced visible.
			if (!string.IsNullOrEmpty(_mapFrameName) && (mapMember == null))
			{
				var defaults1 = await GetDefaultsAsync(MapFrame?.Map, null, typeName);
				mapMember = defaults1.mapMember;
				fieldName = defaults1.fieldName;
				IsMapMemberVisible = true;
			}

			mapMemberUri = mapMember?.URI;
			// With no member, initialization stops here. Delimiter, expression, query, field
			// picker and sort list stay unset, and IsOkEnabled stays false because MapMemberURI is
			// empty.
			if (string.IsNullOrEmpty(mapMemberUri))
			{
				return;
			}

			Map = mapMember?.Map;
			_mapUri = Map?.URI;

			MapMember = mapMember;
			_mapMemberUri = mapMemberUri;
			NotifyPropertyChanged("MapURI");
			NotifyPropertyChanged("MapMemberURI");

			if (delimiter == null)
			{
				delimiter = " ";
			}
			Delimiter = delimiter;
			NotifyPropertyChanged("Delimiter");

			// Reference-free string comparison against the sentinel; only the exact text triggers
			// the default where clause.
			if (sql == _defaultSql)
			{
				sql = await GetDefaultSQL(mapMember);
			}
			// Dynamic filling wins over any sql; otherwise a non-empty sql selects the query
			// strategy and an empty one means no filter.
			if (isDynamic)
			{
				_fillingStrategy = useMapSeriesShape ?
					TableFrameFillingStrategy.DynamicMapSeriesShape : TableFrameFillingStrategy.DynamicMapFrameExtent;
			}
			else if (!string.IsNullOrEmpty(sql))
			{
				_fillingStrategy = TableFrameFillingStrategy.SelectedRecordsQuery;
			}
			else
			{
				_fillingStrategy = TableFrameFillingStrategy.NoVisibleFilter;
			}

			// Downgrades in a chain: series shape falls to frame extent, which falls to no filter.
			// For example, a dynamic series-shape request with no spatial map series and no map
			// frame ends as NoVisibleFilter. Both checks read MapMember, so it must be set above
			// first.
			if (_fillingStrategy == TableFrameFillingStrategy.DynamicMapSeriesShape && !IsMapSeriesEnabled)
			{
				_fillingStrategy = TableFrameFillingStrategy.DynamicMapFrameExtent;
			}
			if (_fillingStrategy == TableFrameFillingStrategy.DynamicMapFrameExtent && !IsShowVisibleEnabled)
			{
				_fillingStrategy = TableFrameFillingStrategy.NoVisibleFilter;
			}

			NotifyPropertyChanged("FillingStrategy");
			NotifyPropertyChanged("IsShowVisibleEnabled");
			NotifyPropertyChanged("IsMapSeriesEnabled");

			// Setting the name to null first makes the picker raise a change even when the
			// expression option was already selected. The command is disabled for statistics.
			ShowExpressionBuilderCmd = new RelayCommand(() =>
			{
				FieldProperties.SelectedFieldName = null;
				//need to trigger property change so need to fake it out
				FieldProperties.SelectedFieldName = Properties.Resources.ExpressionOption;
			}, () => !IsStatistic);

			// The expression editor offers only the Arcade engine, and the saved expression is
			// XML-decoded first.
			ExpressionVM = new BasicExpressionViewModel(await TableUtil.GetMapMemberOrTransientAsync(mapMember?.URI),
				DynamicTextUtil.DecodeXml(arcade), Properties.Resources.Expression,
				new List<LabelExpressionEngine>()
				{
					LabelExpressionEngine.Arcade,
				}, LabelExpressionEngine.Arcade);
			ExpressionVM.ExpressionType = ExpressionType.Arcade;
			NotifyPropertyChanged("ShowExpressionBuilderCmd");
			// Must follow the MapMember assignment, because InitQueryAsync initializes the query
			// only when a member exists.
			await InitQueryAsync(DynamicTextUtil.DecodeXml(sql));

			// Field properties are refreshed before sort fields, because RefreshSortFields reads
			// FieldProperties.SelectedFieldName.
			await RefreshFieldPropertiesAsync(fieldName);

			await RefreshSortFields(sortFieldName);
			// Assigned to the backing field with an explicit notification instead of through the
			// setter.
			_sortAscending = sortAscending;
			NotifyPropertyChanged("SortAscending");

			DecimalPlaces = decimalPlaces;
			NotifyPropertyChanged("DecimalPlaces");
			NotifyPropertyChanged("IsDecimalPlacesVisible");

			ShowThousandsSeparator = showThousandsSeparator;
			NotifyPropertyChanged("ShowThousandsSeparator");
			NotifyPropertyChanged("IsShowThousandsVisible");

			NotifyPropertyChanged("IsOkEnabled");
		}

		/// <summary>
		/// Setting _disposed makes later SetMapURIAsync calls return at once. Handlers are detached
		/// so the released picker and query no longer call back into this instance.
		/// </summary>
		internal void Dispose()
		{
			_disposed = true;
			if (FieldProperties != null)
			{
				FieldProperties.PropertyChanged -= OnFieldChanged;
				FieldProperties = null;
			}
			if (Query != null)
			{
				Query.PropertyChanged -= OnQueryExpressionChanged;
				Query.Dispose();
				Query = null;
			}
			if (ShowExpressionBuilderCmd != null)
			{
				ShowExpressionBuilderCmd.Disconnect();
				ShowExpressionBuilderCmd = null;
			}
		}

		private bool SupportsDistinct(string typeName)
		{
			return (typeName == "value") || (typeName == "distinctValues");
		}

		public bool IsStatistic { get; set; }
		/// <summary>
		/// True only for the "count" statistic; false while no type is selected.
		/// </summary>
		public bool IsCount => SelectedType?.TableTextType == "count";
		public string Title { get; set; }
		public string Caption { get; set; }

		/// <summary>
		/// GetDefaultsAsync tries these types in this order and stops at the first match on the
		/// target map, so a String field is preferred over numeric ones.
		/// </summary>
		internal static FieldType[] s_allFieldTypes = new FieldType[]
		{
			FieldType.String,
			FieldType.SmallInteger,
			FieldType.Integer,
			FieldType.BigInteger,
			FieldType.Single,
			FieldType.Double,
			FieldType.Date,
			FieldType.DateOnly,
			FieldType.TimeOnly,
			FieldType.TimestampOffset,
			FieldType.OID,
			FieldType.GUID,
			FieldType.GlobalID,
			FieldType.XML
		};

		/// <summary>
		/// Same as s_allFieldTypes without OID; RefreshSortFields offers only fields of these
		/// types.
		/// </summary>
		internal static FieldType[] s_sortFieldTypes = new FieldType[]
		{
			FieldType.String,
			FieldType.SmallInteger,
			FieldType.Integer,
			FieldType.BigInteger,
			FieldType.Single,
			FieldType.Double,
			FieldType.Date,
			FieldType.DateOnly,
			FieldType.TimeOnly,
			FieldType.TimestampOffset,
			FieldType.GUID,
			FieldType.GlobalID,
			FieldType.XML
		};

		/// <summary>
		/// The float types are excluded because distinct counts are not offered on Single or Double
		/// fields.
		/// </summary>
		internal static FieldType[] s_allNonFloatFieldTypes = new FieldType[]
		{
			FieldType.String,
			FieldType.SmallInteger,
			FieldType.Integer,
			FieldType.BigInteger,
			FieldType.Date,
			FieldType.DateOnly,
			FieldType.TimeOnly,
			FieldType.TimestampOffset,
			FieldType.OID,
			FieldType.GUID,
			FieldType.GlobalID,
			FieldType.XML
		};

		/// <summary>
		/// Used for every statistic not listed in GetFieldTypes; Double is tried first when
		/// defaults are chosen.
		/// </summary>
		internal static FieldType[] s_numericFieldTypes = new FieldType[]
		{
			FieldType.Double,
			FieldType.Single,
			FieldType.Integer,
			FieldType.SmallInteger,
			FieldType.BigInteger
		};

		/// <summary>
		/// "value", "distinctValues", "count" and "nullCount" accept every type, "distinctCount"
		/// drops the float types, and any other name, including null, accepts only numeric types.
		/// </summary>
		private static FieldType[] GetFieldTypes(string typeName)
		{
			switch (typeName)
			{
				case "value":
				case "distinctValues":
				case "count":
				case "nullCount":
					return s_allFieldTypes;
				case "distinctCount":
					return s_allNonFloatFieldTypes;
				default:
					return s_numericFieldTypes;
			}
		}

		/// <summary>
		/// Starts from the first pane whose view is initialized, or else the first pane. A later
		/// pane replaces it when both have an extent and the later one's area is larger. With no
		/// layout panes open, it takes the first layout in the project.
		/// </summary>
		private string GetDefaultLayoutName()
		{
			var panes = LayoutFrameworkExtender.FindLayoutPanes(FrameworkApplication.Panes);
			if (panes != null && panes.Any())
			{
				var pane = panes.FirstOrDefault(l => (l as LayoutPaneViewModel)?.View?.IsInitialized ?? (false));
				pane ??= panes.FirstOrDefault();

				foreach (var p in panes)
				{
					if (p.ViewState?.Extent != null)
					{
						if (pane.ViewState?.Extent != null)
						{
							if (pane.ViewState.Extent.Area < p.ViewState.Extent.Area)
							{
								pane = p;
							}
						}
					}
				}

				return pane?.LayoutView?.Layout?.Name;
			}

			return LayoutNames?.FirstOrDefault();
		}

		public bool IsLayoutVisible { get; private set; }

		public string LayoutName { get; set; }

		public string[] LayoutNames
		{
			get
			{
				// Rebuilt from LayoutsModule.Layouts on every read, so it follows layouts added or
				// removed while the dialog is open.
				return LayoutsModule.Layouts.Select(l => l.Name).ToArray();
			}
		}

		/// <summary>
		/// Runs on the QueuedTask. With no map given, it uses the active layout's default map
		/// frame. A layer or table selected in the table frame overrides both the member and the
		/// map. Each allowed field type is tried in order on the target map until one gives a
		/// member and field. If none does, the other map frames of the active layout are scanned.
		/// </summary>
		internal static Task<TableTextDefaults> GetDefaultsAsync(Map targetMap = null, MapMember targetMapMember = null, string typeName = null)
		{
			return QueuedTask.Run(() =>
			{
				if (targetMap is null)
				{
					targetMap = LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Map;
				}

				if (targetMapMember == null)
				{
					if (!string.IsNullOrEmpty(TableFrame.SelectedLayerOrTable?.URI))
					{
						try
						{
							targetMapMember = TableFrame.SelectedLayerOrTable;
							targetMap = targetMapMember?.Map;
						}
						catch (Exception)
						{
							//ignore
						}
					}
				}

				TableTextDefaults cell = new TableTextDefaults { mapMember = null, fieldName = null };
				// maxFieldCount is passed by value, so each GetDefaults call starts again from
				// long.MinValue and only its own copy grows.
				long maxFieldCount = long.MinValue;

				var fieldTypes = GetFieldTypes(typeName);
				if (targetMap != null)
				{
					foreach (var fieldType in fieldTypes)
					{
						// GetFieldTypes gives "distinctValues" the full list, so the float types
						// are skipped here; for "distinctCount" they are already absent.
						if (((typeName == "distinctValues") || (typeName == "distinctCount")) &&
							((fieldType == FieldType.Single) || (fieldType == FieldType.Double)))
						{
							continue;
						}
						GetDefaults(targetMap, targetMapMember, maxFieldCount, fieldType, ref cell);
						if ((cell.mapMember != null) && !string.IsNullOrEmpty(cell.fieldName))
						{
							break;
						}
					}
				}

				// This fallback has no early exit, so the last frame and field type that produce a
				// match decide the result.
				if (cell.mapMember == null)
				{
					foreach (var fieldType in fieldTypes)
					{
						var mapFrames = LayoutsModule.ActiveLayoutView.Layout.GetFlattenedElements()?.OfType<MapFrame>();
						if (mapFrames == null)
							continue;

						foreach (var mapFrame in mapFrames)
						{
							if (mapFrame.Map is null || mapFrame.Map == targetMap)
								continue;

							GetDefaults(mapFrame.Map, targetMapMember, maxFieldCount, fieldType, ref cell);
						}
					}
				}

				return cell;
			});
		}

		/// <summary>
		/// Must run on the CIM thread. It checks only the given member, or else every layer that
		/// can open a table pane plus every standalone table. Among these, a member with strictly
		/// more fields than the best so far wins if it has a field of fieldType. For example, with
		/// members of 5 and 8 fields that both hold a String field, the 8-field member is kept, and
		/// on a tie the first one stays.
		/// </summary>
		private static void GetDefaults(Map targetMap, MapMember targetMapMember, long maxFieldCount, FieldType fieldType, ref TableTextDefaults cell)
		{
			LayoutUtil.EnsureCIMThread();

			List<string> uris = new List<string>();
			if (targetMapMember is not null)
			{
				uris.Add(targetMapMember.URI);
			}
			else
			{
				var layerUris = targetMap.GetLayersAsFlattenedList()?.Where(layer => TableManager.CanOpenTablePane(layer)).Select(layer => layer.URI);
				if (layerUris != null)
				{
					uris.AddRange(layerUris);
				}
				var tableUris = targetMap.GetStandaloneTablesAsFlattenedList()?.Select(table => table.URI);
				if (tableUris != null)
				{
					uris.AddRange(tableUris);
				}
			}

			foreach (var uri in uris)
			{
				var member = LayoutsModule.MappingInternal.GetMapMember(uri);
				if (member != null)
				{
					// Blocks on the task result; this is acceptable only because the method
					// already runs on the CIM thread.
					var fieldDescriptions = ((IInternalMapMember)member).GetFieldDescriptions().Result;
					if (fieldDescriptions != null && 0 < fieldDescriptions.Count())
					{
						if (maxFieldCount < fieldDescriptions.Count())
						{
							foreach (var field in fieldDescriptions)
							{
								if (fieldType == field.Type)
								{
									//found a field type
									maxFieldCount = fieldDescriptions.Count();
									cell.mapMember = member;
									cell.fieldName = field.Name;
									break;
								}
							}
						}
					}
				}
			}
		}

		public Map Map { get; set; }

		public string MapURI
		{
			get
			{
				return _mapUri;
			}
			set
			{
#pragma warning disable CA2012 // Use ValueTasks correctly
				// Starts the async update without awaiting it, so Map and MapMember change after
				// the setter returns.
				SetMapURIAsync(value);
#pragma warning restore CA2012 // Use ValueTasks correctly
			}
		}

		/// <summary>
		/// Ignored after Dispose, for an empty URI, or when the URI is unchanged. On the QueuedTask
		/// it resolves the map, and for a scene it drops the dynamic strategies. It keeps the
		/// current member if the map's Layers or StandaloneTables contain its URI, and otherwise
		/// switches to the map's default member.
		/// </summary>
		internal Task SetMapURIAsync(string mapUri)
		{
			if (_disposed || string.IsNullOrEmpty(mapUri))
			{
				return Task.FromResult(false);
			}

			if (!SetProperty(ref _mapUri, mapUri, () => MapURI))
				return Task.FromResult(false);

			return QueuedTask.Run(() =>
			{
				Map = LayoutsModule.MappingInternal.FindMap(mapUri);
				if (Map is null)
					return;

				if (Map.IsScene)
				{
					if (FillingStrategy == TableFrameFillingStrategy.DynamicMapSeriesShape ||
						FillingStrategy == TableFrameFillingStrategy.DynamicMapFrameExtent)
					{
						FillingStrategy = TableFrameFillingStrategy.NoVisibleFilter;
					}
				}
				NotifyPropertyChanged("IsShowVisibleEnabled");
				NotifyPropertyChanged("IsMapSeriesEnabled");

				if (MapMember != null)
				{
					if ((Map?.Layers?.Any(l => l.URI == MapMember.URI) ?? false) ||
						(Map?.StandaloneTables?.Any(t => t.URI == MapMember.URI) ?? false))
					{
						return;
					}
				}
				// Reads _selectedType.TableTextType without a null check, so a type must already
				// be selected when the map changes.
				var defaults = GetDefaultsAsync(Map, null, _selectedType.TableTextType).Result;
				SetMapMemberURIAsync(defaults.mapMember?.URI).Wait();
			});
		}

		public string MapFrameName
		{
			get
			{
				return _mapFrameName;
			}
			set
			{
#pragma warning disable CA2012 // Use ValueTasks correctly
				SetMapFrameNameAsync(value);
#pragma warning restore CA2012 // Use ValueTasks correctly
			}
		}

		/// <summary>
		/// A frame name is applied by switching to the URI of that frame's map; an empty name or an
		/// unchanged name does nothing.
		/// </summary>
		internal Task SetMapFrameNameAsync(string mapFrameName)
		{
			if (string.IsNullOrEmpty(mapFrameName) || !SetProperty(ref _mapFrameName, mapFrameName, () => MapFrameName))
				return Task.FromResult(false);
			return SetMapURIAsync(MapFrame?.Map?.URI);
		}

		/// <summary>
		/// Looks the frame up by name on the layout passed to InitAsync, so it is null when no
		/// layout was given.
		/// </summary>
		private MapFrame MapFrame
		{
			get
			{
				return _layout?.FindElement(_mapFrameName) as MapFrame;
			}
		}

		public bool IsMapMemberVisible
		{
			get;
			private set;
		}

		public string MapMemberURI
		{
			get
			{
				return _mapMemberUri;
			}
			set
			{
#pragma warning disable CA2012 // Use ValueTasks correctly
				SetMapMemberURIAsync(value);
#pragma warning restore CA2012 // Use ValueTasks correctly
			}
		}

		/// <summary>
		/// An unchanged URI does nothing. An unknown URI clears _mapMemberUri without a
		/// notification. Otherwise the query is rebuilt from the default where clause, the picker
		/// moves to the new member's default field, and the sort list is rebuilt around that field.
		/// </summary>
		internal Task SetMapMemberURIAsync(string mapMemberUri)
		{
			if (!SetProperty(ref _mapMemberUri, mapMemberUri, () => MapMemberURI))
				return Task.FromResult(false);

			return QueuedTask.Run(() =>
			{
				MapMember = LayoutsModule.MappingInternal.GetMapMember(mapMemberUri);
				if (MapMember is null)
				{
					_mapMemberUri = null;
					return;
				}
				// Blocking waits are used because this lambda already runs on the QueuedTask.
				string sql = GetDefaultSQL(MapMember).Result;
				InitQueryAsync(sql).Wait();

				var defaults = GetDefaultsAsync(Map, MapMember, _selectedType?.TableTextType).Result;
				if (FieldProperties != null)
				{
					FieldProperties.LayerOrTable = MapMember;
					FieldProperties.SelectedFieldName = defaults.fieldName;
				}
				Util.NonAwaitCall(RefreshSortFields(defaults.fieldName));

				NotifyPropertyChanged("IsOkEnabled");
			});
		}

		public System.Func<MapMember, bool> MapMemberFilter => TableFramePanelVM.MapMemberFilterFunc;

		public TableTextTypeItem SelectedType
		{
			get
			{
				return _selectedType;
			}
			set
			{
#pragma warning disable CA2012 // Use ValueTasks correctly
				SetSelectedTypeAsync(value);
#pragma warning restore CA2012 // Use ValueTasks correctly
			}
		}

		/// <summary>
		/// The current field is kept when its type suits the new type; otherwise a default field is
		/// looked up. For example, moving from "count" on a String field to "mean" finds the String
		/// type outside the numeric list, so a default numeric field is chosen.
		/// </summary>
		internal async Task SetSelectedTypeAsync(TableTextTypeItem value)
		{
			if (value is null || !SetProperty(ref _selectedType, value, () => SelectedType))
				return;

			string selectedFieldName = null;
			var fieldTypesValid = GetFieldTypes(value.TableTextType).Contains(_selectedFieldType);
			if (!fieldTypesValid)
			{
				var defaults = await GetDefaultsAsync(Map, MapMember, value.TableTextType);
				// When the field stays valid, selectedFieldName stays null, and
				// RefreshFieldPropertiesAsync then keeps the picker's existing selection.
				selectedFieldName = defaults.fieldName;
			}

			await RefreshFieldPropertiesAsync(selectedFieldName);
			IsShowDistinctVisible = SupportsDistinct(value.TableTextType);

			NotifyPropertyChanged("IsDecimalPlacesVisible");
			NotifyPropertyChanged("IsShowThousandsVisible");
			NotifyPropertyChanged("IsStatistic");
			NotifyPropertyChanged("IsCount");
		}

		public TableTextTypeItem[] Types { get; set; }

		/// <summary>
		/// For value types, only the selected item and the distinct flag are set; Types is left as
		/// it was. Statistic types build a sorted list, and the numeric statistics are offered only
		/// when the current field type is numeric. If typeName matches no statistic, the lookup
		/// falls back to the count statistic.
		/// </summary>
		private void FillTypes(string typeName)
		{
			_isShowDistinctVisible = SupportsDistinct(typeName);
			NotifyPropertyChanged("IsShowDistinctVisible");

			if (!IsStatistic)
			{
				switch (typeName)
				{
					case "value":
						_selectedType = new TableTextTypeItem(Properties.Resources.TableTextValue, Properties.Resources.TableTextValueTip, "value");
						_showDistinct = false;
						break;
					case "distinctValues":
						_selectedType = new TableTextTypeItem(Properties.Resources.TableTextDistinctValues, Properties.Resources.TableTextDistinctValuesTip, "distinctValues");
						_showDistinct = true;
						break;
				}
				// For a typeName other than the two value types, _selectedType is left unchanged,
				// but ShowDistinct is still announced.
				NotifyPropertyChanged("ShowDistinct");
			}
			else
			{
				List<TableTextTypeItem> types = new List<TableTextTypeItem>();
				types.Add(new TableTextTypeItem(Properties.Resources.TableTextCount, Properties.Resources.TableTextCountTip, "count"));
				types.Add(new TableTextTypeItem(Properties.Resources.TableTextDistinctCount, Properties.Resources.TableTextDistinctCountTip, "distinctCount"));
				types.Add(new TableTextTypeItem(Properties.Resources.TableTextNullCount, Properties.Resources.TableTextNullCountTip, "nullCount"));
				if (TableUtil.IsNumeric(_selectedFieldType))
				{
					types.Add(new TableTextTypeItem(Properties.Resources.TableTextMin, Properties.Resources.TableTextMinTip, "min"));
					types.Add(new TableTextTypeItem(Properties.Resources.TableTextMax, Properties.Resources.TableTextMaxTip, "max"));
					types.Add(new TableTextTypeItem(Properties.Resources.TableTextRange, Properties.Resources.TableTextRangeTip, "range"));
					types.Add(new TableTextTypeItem(Properties.Resources.TableTextMean, Properties.Resources.TableTextMeanTip, "mean"));
					types.Add(new TableTextTypeItem(Properties.Resources.TableTextSum, Properties.Resources.TableTextSumTip, "sum"));
					types.Add(new TableTextTypeItem(Properties.Resources.TableTextMedian, Properties.Resources.TableTextMedianTip, "median"));
					types.Add(new TableTextTypeItem(Properties.Resources.TableTextStdDev, Properties.Resources.TableTextStdDevTip, "stddev"));
					types.Add(new TableTextTypeItem(Properties.Resources.TableTextVariance, Properties.Resources.TableTextVarianceTip, "variance"));
					types.Add(new TableTextTypeItem(Properties.Resources.TableTextSkewness, Properties.Resources.TableTextSkewnessTip, "skewness"));
					types.Add(new TableTextTypeItem(Properties.Resources.TableTextKurtosis, Properties.Resources.TableTextKurtosisTip, "kurtosis"));
					types.Add(new TableTextTypeItem(Properties.Resources.TableTextQuantile25, Properties.Resources.TableTextQuantile25Tip, "quantile25"));
					types.Add(new TableTextTypeItem(Properties.Resources.TableTextQuantile75, Properties.Resources.TableTextQuantile75Tip, "quantile75"));
				}
				types.Sort();
				Types = types.ToArray();
				NotifyPropertyChanged("Types");

				_selectedType = Types.Where(t => t.TableTextType == typeName).FirstOrDefault();
				if (_selectedType == null)
				{
					_selectedType = Types.Where(t => t.TableTextType == "count").FirstOrDefault();
				}
				NotifyPropertyChanged("SelectedType");
				NotifyPropertyChanged("IsStatistic");
				NotifyPropertyChanged("IsCount");
			}
		}

		public string Delimiter { get; set; }

		/// <summary>
		/// Builds a new picker each time. The old picker's handler is removed first so it stops
		/// driving OnFieldChanged. A non-empty Arcade expression takes precedence over any field
		/// name. The field type is read before the new handler is attached, and RefreshDistinct may
		/// then switch distinct off for float fields.
		/// </summary>
		private async Task RefreshFieldPropertiesAsync(string fieldName = null)
		{
			if (FieldProperties != null)
			{
				FieldProperties.PropertyChanged -= OnFieldChanged;
			}
			FieldsPickerProperties fieldProps = new FieldsPickerProperties(MapMember, true, false);
			if (!IsStatistic)
			{
				fieldProps.AdditionalValues = new List<string>() { Properties.Resources.ExpressionOption };
			}
			if (!string.IsNullOrEmpty(ExpressionVM?.Expression))
			{
				fieldProps.SelectedFieldName = Properties.Resources.ExpressionOption;
				_lastFieldName = null;
			}
			else
			{
				// An empty fieldName carries over the previous picker's selection.
				fieldProps.SelectedFieldName = string.IsNullOrEmpty(fieldName) ? FieldProperties?.SelectedFieldName : fieldName;
				_lastFieldName = fieldProps.SelectedFieldName;
			}

			_selectedFieldType = await TableUtil.GetFieldTypeAsync(MapMember, fieldProps.SelectedFieldName);

			fieldProps.PropertyChanged += OnFieldChanged;
			FieldProperties = fieldProps;
			NotifyPropertyChanged("FieldProperties");
			RefreshDistinct();
		}

		public FieldsPickerProperties FieldProperties { get; set; }

		private void OnFieldChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedFieldName")
			{
#pragma warning disable CA2012 // Use ValueTasks correctly
				SetFieldNameAsync(FieldProperties?.SelectedFieldName);
#pragma warning restore CA2012 // Use ValueTasks correctly
			}
		}

		/// <summary>
		/// Choosing the expression option opens the builder. A real field clears the expression,
		/// records the field and its type, and rebuilds the sort list. A null name only refreshes
		/// the distinct state and visibility.
		/// </summary>
		internal async Task SetFieldNameAsync(string fieldName)
		{
			if (FieldProperties != null)
			{
				FieldProperties.SelectedFieldName = fieldName;
			}

			if (fieldName == Properties.Resources.ExpressionOption)
			{
				ShowExpressionBuilder();
			}
			else if (fieldName != null)
			{
				_selectedFieldType = await TableUtil.GetFieldTypeAsync(FieldProperties.LayerOrTable, fieldName);
				_lastFieldName = fieldName;
				ExpressionVM.Expression = null;
				Util.NonAwaitCall(RefreshSortFields());
			}
			RefreshDistinct();

			NotifyPropertyChanged("IsDecimalPlacesVisible");
			NotifyPropertyChanged("IsShowThousandsVisible");
		}

		/// <summary>
		/// Only Single and Double count as float; distinct is disabled for these types.
		/// </summary>
		private bool IsFloatFieldSelected
		{
			get
			{
				return ((_selectedFieldType == FieldType.Single) || (_selectedFieldType == FieldType.Double));
			}
		}

		internal BasicExpressionViewModel ExpressionVM { get; set; }

		public RelayCommand ShowExpressionBuilderCmd { get; private set; }

		private static string _queryExpression_Mode = string.Empty;
		private static string _queryExpression_Text = string.Empty;
		private static string _queryExpression_IsEditingClause = string.Empty;

		/// <summary>
		/// async void, so callers cannot await it. An empty expression is seeded from the last
		/// field, for example POP gives "$feature.POP". An accepted, non-empty expression keeps the
		/// expression option. Otherwise the picker goes back to the last real field if it was left
		/// on the expression option. The previous sort field is reselected in both cases.
		/// </summary>
		internal async void ShowExpressionBuilder()
		{
			string lastSortField = _selectedSortField?.Field;
			if (string.IsNullOrEmpty(ExpressionVM.Expression))
			{
				ExpressionVM.Expression = "$feature." + _lastFieldName;
			}

			ExpressionVM.MapMember = await TableUtil.GetMapMemberOrTransientAsync(MapMember?.URI);

			var epvm = new ExpressionBuilderPopupViewModel(ExpressionVM);
			DialogManager.ShowDialog(epvm);
			if (epvm.DialogResult.GetValueOrDefault() && !string.IsNullOrEmpty(ExpressionVM.Expression))
			{
				FieldProperties.SelectedFieldName = Properties.Resources.ExpressionOption;
				Util.NonAwaitCall(RefreshSortFields(lastSortField));
			}
			else
			{
				if (FieldProperties.SelectedFieldName == Properties.Resources.ExpressionOption)
				{
					await SetFieldNameAsync(_lastFieldName);
				}
				Util.NonAwaitCall(RefreshSortFields(lastSortField));
			}
			NotifyPropertyChanged("FieldProperties");
			NotifyPropertyChanged("IsDecimalPlacesVisible");
			NotifyPropertyChanged("IsShowThousandsVisible");
		}

		/// <summary>
		/// Only the "value" type gets a clause, the one selecting object ID 1; every other type
		/// gets an empty string, which InitAsync maps to NoVisibleFilter when not dynamic.
		/// </summary>
		internal Task<string> GetDefaultSQL(MapMember mapMember)
		{
			if (_selectedType?.TableTextType == "value")
			{
				return GetObjectIDWhereClause(mapMember, 1);
			}
			return Task.FromResult("");
		}

		/// <summary>
		/// Uses the first visible OID field, giving for example "OBJECTID=1" when objectID is 1.
		/// With no visible OID field the clause is empty.
		/// </summary>
		internal static Task<string> GetObjectIDWhereClause(MapMember mapMember, long objectID = 1)
		{
			return QueuedTask.Run(() =>
			{
				var objectIdName = "";
				var fieldDescriptions = ((IInternalMapMember)mapMember).GetFieldDescriptions().Result;
				if (fieldDescriptions != null && 0 < fieldDescriptions.Count())
				{
					foreach (var fd in fieldDescriptions)
					{
						if ((fd.Type == FieldType.OID) && fd.IsVisible)
						{
							objectIdName = fd.Name;
							break;
						}
					}
				}

				if (!string.IsNullOrEmpty(objectIdName))
				{
					return objectIdName + "=" + objectID.ToString();
				}

				return "";
			});
		}

		/// <summary>
		/// Reads and writes the same field that InitAsync and CreateToken use; setting it does not
		/// recheck IsShowVisibleEnabled or IsMapSeriesEnabled.
		/// </summary>
		public TableFrameFillingStrategy FillingStrategy
		{
			get { return _fillingStrategy; }
			set { SetProperty(ref _fillingStrategy, value, () => FillingStrategy); }
		}

		/// <summary>
		/// Visible-extent filtering needs a resolved map frame and a Layer accepted by
		/// TableFrame.CheckMapMember, and it is refused for scenes.
		/// </summary>
		public bool IsShowVisibleEnabled
		{
			get
			{
				if (MapFrame == null)
					return false;

				if (!(MapMember is Layer) || !TableFrame.CheckMapMember(MapMember))
					return false;

				if (MapMember?.Map?.IsScene == true)
					return false;

				return true;
			}
		}

		/// <summary>
		/// Needs a spatial map series in the project and a member that is not in a scene.
		/// </summary>
		public bool IsMapSeriesEnabled
		{
			get
			{

				if (MapMember?.Map?.IsScene == true)
					return false;

				return MapSeries.IsDefined(MapSeriesType.SpatialSeries);
			}
		}

		public QueryBuilderExpression Query
		{
			get;
			set;
		}

		/// <summary>
		/// Disposes the previous query before replacing it. Without a map member, the new query is
		/// left uninitialized.
		/// </summary>
		private async Task InitQueryAsync(string defaultSql)
		{
			if (Query != null)
			{
				Query.PropertyChanged -= OnQueryExpressionChanged;
				Query.Dispose();
			}
			Query = new QueryBuilderExpression();
			if (MapMember != null)
			{
				await Query.InitializeAsync(new MapMember[] { MapMember }, defaultSql, Progressor.None, false);
			}
			
			if (Query == null)
				return;
			
			NotifyPropertyChanged("IsOkEnabled");

			_queryExpression_Mode = ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => Query.Mode);
			_queryExpression_Text = ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => Query.Text);
			_queryExpression_IsEditingClause = ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => Query.IsEditingClause);
			// Subscribing lets every change to the query text or mode re-evaluate IsOkEnabled.
			Query.PropertyChanged += OnQueryExpressionChanged;
			NotifyPropertyChanged("Query");
		}

		private void OnQueryExpressionChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyPropertyChanged("IsOkEnabled");
		}

		public bool IsShowDistinctVisible
		{
			get
			{
				return _isShowDistinctVisible;
			}
			set
			{
				SetProperty(ref _isShowDistinctVisible, value, () => IsShowDistinctVisible);
			}
		}

		public bool IsShowDistinctEnabled
		{
			get
			{
				return !IsFloatFieldSelected;
			}
		}

		/// <summary>
		/// For value types, toggling rebuilds the selected type between "value" and
		/// "distinctValues" and restricts or widens the sort list. For statistics, only the flag is
		/// stored.
		/// </summary>
		public bool ShowDistinct
		{
			get
			{
				return _showDistinct;
			}
			set
			{
				if (SetProperty(ref _showDistinct, value, () => ShowDistinct) && !IsStatistic)
				{
					FillTypes(value ? "distinctValues" : "value");
					Util.NonAwaitCall(RefreshSortFields(_selectedSortField?.Field));
				}
			}
		}

		/// <summary>
		/// Turning distinct off for a float field goes through the setter, so a "distinctValues"
		/// selection drops back to "value".
		/// </summary>
		private void RefreshDistinct()
		{
			if (IsFloatFieldSelected)
			{
				ShowDistinct = false;
			}
			NotifyPropertyChanged("IsShowDistinctEnabled");
		}

		public TableTextSortItem SelectedSortField
		{
			get
			{
				return _selectedSortField;
			}
			set
			{
				if (SetProperty(ref _selectedSortField, value, () => SelectedSortField))
				{
					NotifyPropertyChanged("IsSortAscendingEnabled");
				}
			}
		}

		public TableTextSortItem[] SortFields
		{
			get { return _sortFields; }
		}

		/// <summary>
		/// Statistics get no sort list, and the previous array stays in SortFields. The first entry
		/// is always None with a null field. An expression gets a single "&lt;expression&gt;"
		/// entry, distinct values get only the selected field, and all other cases list each field
		/// of a sortable type.
		/// </summary>
		private async Task RefreshSortFields(string fieldName = null)
		{
			_selectedSortField = null;

			if (IsStatistic)
				return;

			List<TableTextSortItem> fields = new List<TableTextSortItem>();
			fields.Add(new TableTextSortItem(Properties.Resources.None, null));

			if (FieldProperties?.SelectedFieldName == Properties.Resources.ExpressionOption)
			{
				fields.Add(new TableTextSortItem(Properties.Resources.ExpressionOption, "<expression>"));
			}
			else
			{
				if (_showDistinct)
				{
					var fieldDescriptions = await ((IInternalMapMember)MapMember).GetFieldDescriptions();
					var selectedFieldName = FieldProperties?.SelectedFieldName;
					if (fieldDescriptions is not null && selectedFieldName is not null)
					{
						var fd = fieldDescriptions?.FirstOrDefault(fd => fd.Name == selectedFieldName);
						if (fd is not null)
							fields.Add(new TableTextSortItem(fd.Alias, fd.Name));
					}
				}
				else
				{
					var fieldDescriptions = await ((IInternalMapMember)MapMember).GetFieldDescriptions();
					if (fieldDescriptions != null && fieldDescriptions.Any())
					{
						foreach (var fd in fieldDescriptions)
						{
							if (s_sortFieldTypes.Contains(fd.Type))
							{
								fields.Add(new TableTextSortItem(fd.Alias, fd.Name));
							}
						}
					}
				}
			}

			_sortFields = fields.ToArray();
			NotifyPropertyChanged("SortFields");

			// The selection was cleared above, so an empty fieldName matches the None entry, whose
			// Field is null; an unknown name also falls back to None.
			if (string.IsNullOrEmpty(fieldName))
			{
				fieldName = _selectedSortField?.Field;
			}
			_selectedSortField = _sortFields.FirstOrDefault(f => f.Field == fieldName);
			if (_selectedSortField == null)
			{
				_selectedSortField = _sortFields.FirstOrDefault();
			}
			NotifyPropertyChanged("SelectedSortField");
			NotifyPropertyChanged("IsSortAscendingEnabled");
		}

		public bool IsSortAscendingEnabled
		{
			get
			{
				// False for the None entry, so sort direction is only editable once a real sort
				// field is chosen.
				return !string.IsNullOrEmpty(_selectedSortField?.Field);
			}
		}

		public bool SortAscending
		{
			get
			{
				return _sortAscending;
			}
			set
			{
				SetProperty(ref _sortAscending, value, () => SortAscending);
			}
		}

		/// <summary>
		/// Count-type statistics never show decimal places; every other case follows
		/// IsShowThousandsVisible.
		/// </summary>
		public bool IsDecimalPlacesVisible
		{
			get
			{
				if (IsStatistic)
				{
					if ((_selectedType.TableTextType == "count") ||
						(_selectedType.TableTextType == "distinctCount") ||
						(_selectedType.TableTextType == "nullCount"))
					{
						return false;
					}
				}
				return IsShowThousandsVisible;
			}
		}

		public int DecimalPlaces { get; set; }

		public bool IsShowThousandsVisible
		{
			get
			{
				if (IsStatistic)
				{
					return true;
				}
				// For value types, formatting applies only to a numeric field, never to an Arcade
				// expression.
				return (FieldProperties?.SelectedFieldName != Properties.Resources.ExpressionOption) &&
					(TableUtil.IsNumeric(_selectedFieldType));
			}
		}

		public bool ShowThousandsSeparator { get; set; }

		public string Token
		{
			get
			{
				return _token;
			}
		}

		/// <summary>
		/// Each segment closes the previous attribute's quote before opening the next, and the
		/// final "\"/&gt;" closes the last one. For a "count" on field POP in frame F with member
		/// URI U, the result is &lt;dyn type="table" property="count" mapFrame="F" mapMemberUri="U"
		/// field="POP" separator="true"/&gt;. Only the sql and arcade values are XML-encoded.
		/// </summary>
		private string CreateToken()
		{
			if (SelectedType == null)
			{
				return null;
			}

			string token = "<dyn type=\"table\" property=\"";
			token += SelectedType.TableTextType;
			token += "\" mapFrame=\"";
			token += MapFrameName;
			token += "\" mapMemberUri=\"";
			token += MapMemberURI;

			switch (FillingStrategy)
			{
				case TableFrameFillingStrategy.DynamicMapFrameExtent:
					token += "\" isDynamic=\"true";
					break;
				case TableFrameFillingStrategy.DynamicMapSeriesShape:
					token += "\" isDynamic=\"true";
					// The series-shape flag is written only while a spatial map series exists;
					// otherwise the token records just a dynamic extent fill.
					if (IsMapSeriesEnabled)
					{
						token += "\" useMapSeriesShape=\"true";
					}
					break;
				case TableFrameFillingStrategy.SelectedRecordsQuery:
					token += "\" sql=\"";
					string sql = ArcGIS.Desktop.Internal.Layouts.Utilities.DynamicTextUtil.EncodeXml(Query.Text);
					token += sql;
					break;
				case TableFrameFillingStrategy.NoVisibleFilter:
					break;
			}

			if (FieldProperties.SelectedFieldName == ArcGIS.Desktop.Internal.Layouts.Properties.Resources.ExpressionOption)
			{
				token += "\" arcade=\"";
				token += ArcGIS.Desktop.Internal.Layouts.Utilities.DynamicTextUtil.EncodeXml(ExpressionVM.Expression);
			}
			else if (!string.IsNullOrEmpty(FieldProperties.SelectedFieldName))
			{
				token += "\" field=\"";
				token += FieldProperties.SelectedFieldName;
			}
			if (_selectedSortField?.Field != null)
			{
				token += "\" sortField=\"";
				token += _selectedSortField.Field;
				token += "\" sortAscending=\"";
				token += _sortAscending ? "true" : "false";
			}
			// Delimiter is written only for value types, since a statistic yields a single value.
			if (!IsStatistic)
			{
				token += "\" delimiter=\"";
				token += Delimiter;
			}
			if (IsDecimalPlacesVisible)
			{
				token += "\" decimalPlaces=\"";
				token += DecimalPlaces.ToString();
			}
			if (IsShowThousandsVisible)
			{
				token += "\" separator=\"";
				token += ShowThousandsSeparator ? "true" : "false";
			}
			token += "\"/>";

			return token;
		}

		public bool? DialogResult
		{
			get
			{
				return _dialogResult;
			}
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}
		/// <summary>
		/// Needs a map member. Under the query strategy, only the query's validity decides.
		/// Otherwise a field must be picked, and the expression option also needs a non-empty
		/// Arcade expression.
		/// </summary>
		public bool IsOkEnabled
		{
			get
			{
				if (string.IsNullOrEmpty(MapMemberURI))
				{
					return false;
				}

				if (_fillingStrategy == TableFrameFillingStrategy.SelectedRecordsQuery)
				{
					return Query?.IsValid == true;
				}
				if (string.IsNullOrEmpty(FieldProperties?.SelectedFieldName))
				{
					return false;
				}
				if ((FieldProperties?.SelectedFieldName == Properties.Resources.ExpressionOption) &&
					string.IsNullOrEmpty(ExpressionVM.Expression))
				{
					return false;
				}

				return true;
			}
		}
#pragma warning disable CA1030 // Use events where appropriate
		/// <summary>
		/// Pending query edits are applied first. If they fail, DialogResult becomes false and no
		/// token is built.
		/// </summary>
		public async void OnOk()
#pragma warning restore CA1030 // Use events where appropriate
		{
			bool okClicked = true;
			if (_fillingStrategy == TableFrameFillingStrategy.SelectedRecordsQuery)
			{
				okClicked = await Query.ApplyValidEdits(Progressor.None);
			}

			try
			{
				if (!okClicked)
				{
					NotifyPropertyChanged("IsOkEnabled");
					DialogResult = false;
				}
				else
				{
					_token = CreateToken();
					DialogResult = true;
				}
			}
			catch (Exception)
			{
				//dummy handler to prevent Visual Studio from breaking
			}
		}
#pragma warning disable CA1030 // Use events where appropriate
		public void OnCancel()
#pragma warning restore CA1030 // Use events where appropriate
		{
			// Leaves Token as it was.
			DialogResult = false;
		}
	}
}
