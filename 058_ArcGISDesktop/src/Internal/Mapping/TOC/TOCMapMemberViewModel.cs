using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.DesignView.Containers;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Internal.Mapping.Table.ChangeVersion;
using ArcGIS.Desktop.Internal.Mapping.Table.QueryTable;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using System.Windows.Media;
using Input = System.Windows.Input;
using WpfApplication = System.Windows.Application;
using WpfMessageBox = System.Windows.MessageBox;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
	public partial class TOCMapMemberViewModel : TOCItemViewModel, IAdornableTOCItem, ITOCDragSource
	{
		protected TOCView _tocView;
		private MapMember _mapMember;
		protected bool? _isVisibilityEnabled;

		protected string _toolTip, _charmString, _charmHelpTopic = string.Empty;
		protected ImageSource _charm;
		protected string _charmToolTip;

		protected bool _showCharm, _showCharmString;

		public TOCMapMemberViewModel(MapMember mapMember, TOCControlViewModel control, ITreeViewRootNode root, TreeViewItemViewModel parent)
		: base(control, root, parent, false)
		{
			Model = _mapMember = mapMember;
			// _tocView must be assigned before RefreshCharms, which calls into it unguarded.
			// RefreshExpander returns early on a null view, but FlagIsEnabled and FlagIsVisible do
			// not.
			_tocView = FindParent<TOCMapViewModel>().TOCView;
			RefreshCharms();
			RefreshExpander();
			this._mapMember.PropertyChanged += new PropertyChangedEventHandler(this.MapMember_PropertyChanged);
			_automationId = TOCUtils.FormatAutomationID(mapMember.GetType().Name, mapMember.Name);
		}

		public object DraggedModel => Model;

		public override string ToString()
		{
			// Returns null once disposed.
			return _mapMember?.Name;
		}

		public override void Dispose()
		{
			if (_disposed)
				return;

			if (_mapMember != null)
			{
				// The member's event holds a reference to this view model, so unsubscribing must
				// happen before the reference is dropped.
				_mapMember.PropertyChanged -= this.MapMember_PropertyChanged;
				_mapMember = null;
			}
			base.Dispose();
		}

		public override Task EnsureLoaded()
		{
			if (IsLoaded)
				return Task.CompletedTask;
			
			return LoadChildrenAsync();
		}

		internal TOCView TOCView
		{
			get { return _tocView; }
		}

		internal virtual async Task SetTOCView(TOCView value)
		{
			// Nothing below runs when SetProperty reports no change, so passing the same view does
			// not reload children.
			if (SetProperty(ref _tocView, value, () => TOCView))
			{
				bool loaded = this.IsLoaded;
				// IsLoaded is captured first because ClearChildren resets it to false. Children
				// are rebuilt only if this item had been loaded before the view changed.
				DisposeChildren();
				ClearChildren();
				if (loaded)
				{
					if (RequiresAsyncExpansion)
						await LoadChildrenAsync();
					else
						LoadChildren();
				}

				// expander flyout button state
				RefreshExpander();

				// update state of per-member flag indicators
				NotifyPropertyChanged("FlagIsEnabled");
				NotifyPropertyChanged("FlagIsVisible");
				NotifyPropertyChanged("FlagValue");
				NotifyPropertyChanged("FlagTooltip");

				RefreshCharms();
			}
		}

		// implemented by derived classes
		internal virtual void LoadChildren() {}
		
		public virtual bool IsLoaded { get; protected set; }

		protected override void ClearChildren()
		{
			base.ClearChildren();
			// Validate requires an unloaded item to have no children, so clearing and resetting
			// the flag go together.
			IsLoaded = false;
		}

		internal void ReloadChildren()
		{
			DisposeChildren();
			ClearChildren();
			LoadChildren();
			RefreshExpander();
		}

		internal virtual void RefreshExpander()
		{
			if ((_mapMember == null) || (_tocView == null))
				return;

			_tocView.RefreshExpander(this);
		}

		public virtual bool FlagIsEnabled 
		{
			get 
			{
				// An explicit IsVisibilityEnabled value wins; null defers to the current TOC
				// view's rule for this member.
				return _isVisibilityEnabled.HasValue ? _isVisibilityEnabled.Value : _tocView.MapMemberFlagIsEnabled(_mapMember);
			}
		}

		/// <summary>
		/// Whether or not visibility (Flag) is enabled in this TOC.
		/// Setting this to a value will explicitly enable or disable visibility for this TOC item.
		/// Null (the default value) means to use the default.
		/// </summary>
		public virtual bool? IsVisibilityEnabled
		{
			get { return _isVisibilityEnabled; }
			set
			{
				_isVisibilityEnabled = value;
				NotifyPropertyChanged("FlagIsEnabled");
			}
		}

		public bool FlagIsVisible
		{
			get { return _tocView.MapMemberFlagIsVisible(_mapMember); }
		}
		
		public bool? FlagValue
		{
			get
			{
				// The visibility that the map's item gives the member (a map frame's override) wins over its own.
				if (_tocView.MapMemberFlag == MapMemberFlag.Visibility && GetOverrideVisibility() is bool overridden)
					return overridden;
				// A missing member or property yields null, meaning indeterminate rather than
				// false.
				var value = _mapMember?.GetProperty(_tocView.MapMemberFlag.ToLayerProperty());
				if (value == null)
					return null;
					
				try
				{
					// Unboxing throws for any non-bool value, which is reported as null instead.
					return (bool)value;
				}
				catch (Exception)
				{
					return null;
				}
			}
		}

		public string FlagTooltip
		{
			get
			{
				return _tocView.MapMemberFlagTooltip;
			}
		}

		protected virtual void MapMember_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// check for change to flag property
			if (String.Compare(e.PropertyName, _tocView.FlagPropertyName, true) == 0)
				NotifyPropertyChanged("FlagValue");

			// Names are compared case-insensitively, and a name listed twice triggers one refresh
			// per entry.
			foreach (string name in _tocView.CharmPropertyNames)
			{
				if (string.Compare(e.PropertyName, name, true) == 0)
					RefreshCharms();
			}
		}

		internal void NotifyFlagValueChanged()
		{
			NotifyPropertyChanged("FlagValue");
		}

		protected async Task<string> TryGetUserRepairVersion(MapMember member)
		{
			//empty string the default if someone doesnt repair    
			string dataConnectionXml = string.Empty;

			var workspaceConnection = DesignViewUtil.CreateWorkspaceConnection(((IInternalMapMember)member).DataConnection);
			//Only relevant for enterprise geodatabases
			if (workspaceConnection?.WorkspaceConnectionString.Contains("VERSION=") != true)
			{
				return dataConnectionXml;
			}

			// The dialog is offered only when the versioned workspace cannot be reached; a
			// reachable one returns an empty string.
			if (!await DesignViewUtil.CanConnectToWorkspace(workspaceConnection))
			{
				var changeVersionDialog = new ChangeVersionDialogViewModel(new ExternalDependencyContainer());
				var showDialog =
					await changeVersionDialog.InitializeForRepair(member.Map, member, true);

				if (showDialog)
				{
					DialogManager.ShowDialog(changeVersionDialog);

					// A null DialogResult counts as cancel and leaves the empty string.
					if (changeVersionDialog.DialogResult.GetValueOrDefault())
					{
						dataConnectionXml = await QueuedTask.Run(() =>
																	 ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(changeVersionDialog.DataConnection));
					}
				}
				else
				{
					return dataConnectionXml;
				}
			}
			return dataConnectionXml;
		}
		protected async Task<string> TryGetUserRepairQueryLayer(MapMember member)
		{
			//empty string the default if someone doesnt repair    
			string dataConnectionXml = string.Empty;

			var existingConnection = ((IInternalMapMember)member).DataConnection;
			var existingSqlConnection = existingConnection as CIMSqlQueryDataConnection;
			if (existingSqlConnection == null)
			{
				return dataConnectionXml;
			}

			//get the bind variables if they exist
			var bindVariablesXml = await QueuedTask.Run(() =>
				{
					CIMBindVariable[] bindVariables = null;
					var layer = member as Layer;
					if (layer != null)
					{
						var def = layer.GetDefinition() as CIMFeatureLayer;
						bindVariables = def?.FeatureTable.BindVariables;
					}
					else
					{
						var table = member as StandaloneTable;
						if (table != null)
						{
							bindVariables = table.GetDefinition()?.BindVariables;
						}
					}
					return ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(bindVariables);
				});

			var dlg = new QueryTableDialogViewModel(true);

			//Init can be cancelled. Calling NonAwaitCall to avoid
			//change to signature TOCControlViewModel.ContextMenu_Opening 
			Util.NonAwaitCall(() => dlg.InitializeAsync(existingConnection, bindVariablesXml));

			DialogManager.ShowDialog(dlg);
			// Cancelling returns null, while a non-SQL connection or an empty built connection
			// returns an empty string, so callers can tell the two apart.
			if (dlg.DialogResult != true)
				return null;

			var queryTableSql = dlg.RealizedQuery ?? dlg.Query;
			// A blank or whitespace Srid falls back to 3857. Any other non-numeric text makes
			// Convert.ToInt32 throw a FormatException.
			var queryTableSrid = !string.IsNullOrWhiteSpace(dlg.Srid) ? Convert.ToInt32(dlg.Srid) : 3857;
			var (connection, _) = await member.Map.BuildQueryLayerDataConnectionAsync(
									 CancelableProgressor.None,
									 dlg.SourceConnectionXml,
									 dlg.Name,
									 dlg.MaterializedViewName,
									 queryTableSql,
									 dlg.MaterializedViewQuery,
									 dlg.GetOidFields(),
									 dlg.GetSelectedmitaDorType(),
									 dlg.MaterializedViewExpiration,
									 queryTableSrid,
									 dlg.SpatialReferenceXml,
									 dlg.IsTableBased,
									 dlg.IsCloudDataWarehouse,
									 dlg.IsUserDefiningSpatialProperties == true,
									 dlg.GetExtentValues(),
									 dlg.HasMValues,
									 dlg.HasZValues,
									 true
								);
			if (string.IsNullOrEmpty(connection))
				return dataConnectionXml;

			//set the sql and the extents as needed
			dataConnectionXml = await QueuedTask.Run(() =>
			{
				// If the built XML is not a SQL query connection, the result is an empty string,
				// as if nothing had been repaired.
				var connector = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(connection) as CIMSqlQueryDataConnection;
				if (connector == null)
					return string.Empty;

				//CreateMSD might have set this - if so preserve it.
				if (connector.Extent == null)
					connector.Extent = existingSqlConnection.Extent;

				//Need to preserve user formatting so use the unvalidated query
				connector.SqlQuery = dlg.Query;

				return ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(connector);
			});

			return dataConnectionXml;
		}

		protected void UpdateMapHasVersionableDataSourcesState()
		{
			var activeMapView = TOCControlViewModel.Maps[0];
			// No map view, we're done
			if (activeMapView.MapView == null)
				return;
			// if the active versionable data source category is non-null we will get/set the state in MapViewImpl.OnMapMembersAddedAsync()
			if (activeMapView.Map.ActiveVersionableDataSourceCategory != null)
				return;

			var activePaneState = ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane?.State;
			activeMapView.MapView.UpdateMapHasVersionableDataSourcesState(activePaneState);
		}

		// note, this is a common place to do it for layers and standalone tables alike (calling through MemberViewModel)
		private static string GetOperationNameForExpansion(bool expand, MapMember[] members)
		{
			// A single member that is neither a layer nor a table leaves the name empty. An empty
			// array falls to the mixed-members text with a count of 0.
			string name = string.Empty;
			var includesLayers = false;
			var includesTables = false;

			foreach (var item in members)
			{
				if (item is Layer)
					includesLayers = true;
				else if (item is StandaloneTable)
					includesTables = true;

				// Once both kinds have been seen, further items cannot change the wording.
				if (includesLayers && includesTables)
					break;
			}

			if (expand)
			{
				if (members.Length == 1)
				{
					if (includesLayers)
						name = String.Format(OperationsRes.ExpandLayer, members[0].Name);
					else if (includesTables)
						name = String.Format(OperationsRes.ExpandTable, members[0].Name);
				}
				else if (includesLayers && !includesTables)
					name = String.Format(OperationsRes.ExpandLayers, members.Length);
				else if (includesTables && !includesLayers)
					name = String.Format(OperationsRes.ExpandTables, members.Length);
				else
					name = String.Format(OperationsRes.ExpandMembers, members.Length);
			}
			else
			{
				if (members.Length == 1)
				{
					if (includesLayers)
						name = String.Format(OperationsRes.CollapseLayer, members[0].Name);
					else if (includesTables)
						name = String.Format(OperationsRes.CollapseTable, members[0].Name);
				}
				else if (includesLayers && !includesTables)
					name = String.Format(OperationsRes.CollapseLayers, members.Length);
				else if (includesTables && !includesLayers)
					name = String.Format(OperationsRes.CollapseTables, members.Length);
				else
					name = String.Format(OperationsRes.CollapseMembers, members.Length);
			}

			return name;
		}

		protected static Task ExpandMapMembersAsync(bool expand, Map map, MapMember[] members)
		{
			// One value per member, all equal to expand, in the same order as members. For
			// example, 3 members give [expand, expand, expand].
			var list = new List<bool>(Enumerable.Repeat(expand, members.Length));
			string name = GetOperationNameForExpansion(expand, members);

			var operation = new UpdateMapMemberOperation(map, members, LayerProperty.Expansion, list.Cast<object>().ToArray(), name, "");
			return map.OperationManager.DoAsync(operation);
		}

		private static void TraverseChildren(TOCMapMemberViewModel memberItem, Action<TOCMapMemberViewModel> action)
		{
			if ((action == null) || (memberItem == null))
				return;

			// action on parent
			action(memberItem);

			// call recursive for children
			foreach (var child in memberItem.Children)
				TraverseChildren(child as TOCLayerViewModel, action);
		}

		public override Task ExpandThisItemAndNeighborsAsync(bool value)
		{
			// Returns a completed task without touching the map when the state already matches.
			if (value == IsExpanded)
				return Task.FromResult(0);

			var viewModel = FindParent<TOCMapViewModel>();
			if (viewModel.IsInSearchMode || TOCControlViewModel.IsFilterSet)
				return base.ExpandAsync(value); // just this view model because search results list flattened layers

			// Holding Shift widens the scope from this item's siblings to every top-level item in
			// this TOC.
			bool expandAll = ((Input.Keyboard.Modifiers & Input.ModifierKeys.Shift) > 0);

			IList<TreeViewItemViewModel> itemsToCheck = expandAll ? viewModel.Children : Parent.Children;

			// suppress expanding and collapsing group display elements...
			if (expandAll && (viewModel.Categorization != null))
			{
				// Under categorization, the top-level children are categories, so their members
				// are collected instead. This keeps the group display nodes themselves from being
				// expanded or collapsed.
				itemsToCheck = new List<TreeViewItemViewModel>();

				foreach (var category in viewModel.Children)
					foreach (var element in category.Children)
						itemsToCheck.Add(element);
			}

			var list = new List<MapMember>();
			// True only when this item is the sole selection.
			bool skipVMCheck = ((this.Root as IMultiSelectTreeViewModel).ItemSelection.SelectedItems.Count == 1) && IsSelected;
			foreach (TreeViewItemViewModel item in itemsToCheck)
			{
				// only involve checked or selected items when SHIFT is depressed
				// expand all only does this TOC's members
				// must be root-selected
				// if shift-click with multiple items selected do not include children VMs
				if (expandAll || skipVMCheck || !IsSelected || item.IsSelected)
				{
					var memberItem = item as TOCMapMemberViewModel;
					if (memberItem != null)
					{
						IEnumerable<MapMember> neighbors = null;
						var asLayerContainer = memberItem.Model as ILayerContainer;
						var asTableContainer = memberItem.Model as IStandaloneTableContainer;

						if (asLayerContainer != null || asTableContainer != null)
						{
							// when SHIFT is depressed and sync is false, handle child expansion directly
							// currently async and sync expand operations simply trace type of operation
							// and do not consider the current state of the members being affected
							// this prevents expanding already-expanded children
							if (expandAll)
							{
								if (!TOCControlViewModel.SyncLayerExpandState)
								{
									// do direct through-traversal when all children on an expanded node are loaded
									bool allLoaded = true;
									TraverseChildren(memberItem, (child) =>
									{
										if (!child.IsLoaded)
											allLoaded = false;
									});
									if (allLoaded)
									{
										// The container itself is skipped here; only its
										// descendants are set directly.
										TraverseChildren(memberItem, (child) =>
										{
											if (child == memberItem)
												return;
											child.IsExpanded = value;
										});
										// done processing this member node and children all at once, move to next one
										continue;
									}
								}

								// build neighbor list
								if (asLayerContainer != null)
									neighbors = asLayerContainer.GetLayersAsFlattenedList().Where(l => l.IsExpanded != value);
								if (asTableContainer != null)
								{
									if (neighbors != null)
										neighbors = neighbors.Concat(asTableContainer.GetSnapshot().Where(t => !((t as SubtypeGroupTable)?.IsExpanded is bool st && st == value)));
									else
										neighbors = asTableContainer.GetSnapshot();
								}
							}
						}

						// why check isExpanded and not IsLoaded? Because of GroupDisplayViewModel children.
						// we get a display model for a parent layer when a group is requested. that display model
						// has a child layerVM referencing the same actual layer instance but that layerVM is not loaded
						// till expanded.
						// It's better to do it this way because isExpanded is backed up by savable state while IsLoaded
						// essentially is not.
						if (memberItem.IsExpanded != value)
						{
							// need this so we know if we really have expanded children when syncing
							// the group toc node loads sublayers around the time the expand event gets raised - that's what sets 'loading=true'.
							if (value)
							{
								if (memberItem is TOCLayerViewModel layerVM && !layerVM.IsLoaded)
								{
									// Marking the layer as loading lets syncing tell whether
									// expanded children really exist before they are loaded.
									layerVM.IsLoading = true;
								}
							}
							list.Add(memberItem.Model as MapMember);
						}

						if (neighbors != null)
							list.AddRange(neighbors);
					}
				}
			}

			// skip expansion if not syncing the whole time - folder expansion relies on the non-synched expanders updating child states as well as parent (this toc node)
			if (!TOCControlViewModel.SyncLayerExpandState)
				return Task.CompletedTask;

			return TOCMapMemberViewModel.ExpandMapMembersAsync(value, viewModel.Map, list.ToArray());
		}

		#region Charms

		public string ToolTip
		{
			get { return _toolTip; }
			set
			{
				SetProperty(ref _toolTip, value, () => ToolTip);
			}
		}
		public ImageSource Charm
		{
			get { return _charm; }
			set
			{
				SetProperty(ref _charm, value, () => Charm);
			}
		}

		public string CharmString
		{
			get { return _charmString; }
			set
			{
				SetProperty(ref _charmString, value, () => CharmString);
			}
		}

		public string CharmToolTip
		{
			get { return _charmToolTip; }
			set
			{
				SetProperty(ref _charmToolTip, value, () => CharmToolTip);
			}
		}

		public bool ShowCharm
		{
			get { return _showCharm; }
			set
			{
				SetProperty(ref _showCharm, value, () => ShowCharm);
			}
		}
		public bool ShowCharmString
		{
			get { return _showCharmString; }
			set
			{
				SetProperty(ref _showCharmString, value, () => ShowCharmString);
			}
		}

		public string CharmHelpTopic
		{
			get { return _charmHelpTopic; }
			set
			{
				SetProperty(ref _charmHelpTopic, value, () => CharmHelpTopic);
			}
		}
		internal void RefreshCharms()
		{
			string toolTip = string.Empty;
			string charmString = string.Empty;
			string charmToolTip = string.Empty;
			string helpTopic = string.Empty;
			ImageSource charm = null;
			_tocView.QueryCharms(_mapMember, ref toolTip, ref charm, ref charmString, ref charmToolTip, ref helpTopic);
			// An empty tooltip becomes null, so no empty tooltip is shown.
			ToolTip = String.IsNullOrEmpty(toolTip) ? null : toolTip;
			Charm = charm;
			CharmString = charmString;
			CharmToolTip = String.IsNullOrEmpty(charmToolTip) ? null : charmToolTip;
			ShowCharm = (Charm != null);
			ShowCharmString = (!String.IsNullOrEmpty(CharmString));
			// The help topic is updated only while a charm is shown; otherwise the previous topic
			// is kept.
			if (ShowCharm)
			{
				CharmHelpTopic = helpTopic;
			}
		}

		#endregion
		public override void Validate()
		{
			if (_disposed)
			{
				// A disposed item must have released its member; holding it means Dispose did not
				// finish.
				if (_mapMember != null)
					throw new TOCValidationException("Invalid disposed state.");

				base.Validate();
				return;
			}

			// Model and the cached member must stay the same instance; the constructor is the only
			// place that sets both.
			if (_mapMember == null || (_mapMember != Model))
				throw new TOCValidationException("Invalid MapMember property.");

			if (!IsLoaded && (Children.Count > 0))
				throw new TOCValidationException("Unloaded TOCMapMemberVM should have no children.");

			base.Validate();
		}
	}
}
