/*
 * Backs the panel that turns a map selection of polyline contour features into elevation points. A
 * change in map selection runs PopulateTreeAsync under a one-slot semaphore: it keeps only
 * polyline feature layers, clears the tree and asks the defense mapping service for tops and
 * depressions, passing this object as the callback. The callback methods AddIds, PopulateTree and
 * UpdateProgress build tree nodes for each layer path and report cancel flags. Executing hands off
 * to ElevationPointFromContourTool, and afterwards the spot flags and IsCanceling choose the
 * message shown. The chosen elevation field, elevation layer URI and tree contents together decide
 * CanExecute.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.DefenseMapping;
using ArcGIS.Desktop.DefenseMapping.Internal.Properties;
using ArcGIS.Desktop.DefenseMapping.Internal.Tools;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.DefenseMapping.Internal.Core;
using ArcGIS.Desktop.DefenseMapping.ServiceContracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping.Events;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;
using ArcGIS.Desktop.DefenseMapping.ViewModels;

namespace ArcGIS.Desktop.DefenseMapping.Internal.ViewModels
{
    using Resources = ArcGIS.Desktop.DefenseMapping.Internal.Properties.Resources;
	internal partial class ElevationPointFromContourViewModel : BaseSelectToolViewModel, IElevationPointsCallback
	{
		private RelayCommand _cancelCmd;

		private bool _isCanceling;

		private bool cancelPopulatingTree;

		/// <summary>
		/// Static, so the chosen elevation layer is shared by every instance and is kept when the
		/// panel is closed and opened again.
		/// </summary>
		private static string _elevationLayerUri = "";

		/// <summary>
		/// Static like the layer URI, so the chosen field is also kept across instances until
		/// Initialize picks a new one for a different map.
		/// </summary>
		private static Attribute _elevationField = null;

		private List<Attribute> _fieldList = null;

		private bool _isExecuting;

		private bool _hasCompleted;

		private RelayCommand _executeElevPointFromContourCommand;

		private bool _hasMessage;

		private bool _hasMapSelection;

		private bool _hasValidSelection;

		/// <summary>
		/// A count of one, so only one PopulateTreeAsync started from a selection change runs at a
		/// time; a later one waits for the current one to finish.
		/// </summary>
		private readonly SemaphoreSlim _lockKey = new SemaphoreSlim(1, 1);

		/// <summary>
		/// Set to false while the tree is being filled, so selection changes raised during that
		/// time are ignored.
		/// </summary>
		private bool _canPopulateTree = true;

		private bool _isCancelable = true;

		private string _mapUri = "";

		private string _message = string.Empty;

		private MessageType _messageType = MessageType.Info;

		public ElevationPointFromContourViewModel(XElement options, bool canChangeOptions)
			: base(options, canChangeOptions)
		{
			base.ToolID = "esri_defensemapping_elevationpointfromcontour";
		}

		public override async Task OpenAsync()
		{
			Initialize();
			// Asks the framework to make this tool current on the main CIM thread; the panel then
			// opens without waiting for that switch.
			QueuedTask.Run(() => FrameworkApplication.SetCurrentToolAsync("esri_defensemapping_elevationpointfromcontour"));
			await base.OpenAsync();
		}

		public override Task CloseAsync()
		{
			// Reset on close so that closing during a population does not leave later selection
			// changes blocked.
			_canPopulateTree = true;
			return base.CloseAsync();
		}

		public override void Dispose()
		{
			if (_lockKey != null)
			{
				_lockKey.Dispose();
			}
			base.Dispose();
		}

		protected override async Task OnSelectCommandClicked()
		{
			// While the tool is executing, pressing select first clears the whole map selection by
			// applying an empty selection dictionary, then runs the base handling.
			if (IsExecuting)
			{
				Map map = MapView.Active?.Map;
				await QueuedTask.Run(delegate
				{
					map?.SetSelection(SelectionSet.FromDictionary(new Dictionary<MapMember, List<long>>()));
				});
			}
			await base.OnSelectCommandClicked();
		}

		public void Initialize()
		{
			// With no active map the field list is left as it was.
			if (MapView.Active == null || MapView.Active.Map == null)
			{
				return;
			}
			string activeMapUri = MapView.Active?.Map?.URI;
			// The same map URI means the fields were already loaded, so the current field list and
			// ElevationField are kept.
			if (string.Equals(_mapUri, activeMapUri))
			{
				return;
			}
			MapURI = activeMapUri;
			if (_fieldList != null)
			{
				_fieldList.Clear();
			}
			Inspector inspector = EditingTemplate.Current?.Inspector;
			// Fields come from the current editing template's inspector and are limited to
			// editable, non-system numeric fields with no domain and no subtype; with no template
			// the list is empty.
			FieldList = (from a in inspector?.ToList() ?? new List<Attribute>()
				where a.IsEditable && !a.IsSystemField && !a.HasDomain && !a.IsSubtype && (a.FieldType == FieldType.Double || a.FieldType == FieldType.Single || a.FieldType == FieldType.Integer || a.FieldType == FieldType.SmallInteger)
				select a).ToList();
			// Defaults to the field named "zvh", compared without regard to case; when it is
			// absent ElevationField becomes null and CanExecute stays false.
			ElevationField = FieldList.Find((Attribute a) => string.Compare(a.FieldName, "zvh", ignoreCase: true) == 0);
		}

		protected override async Task OnSelectionChanged(MapSelectionChangedEventArgs args)
		{
			// The flag is tested before waiting on the semaphore, and a skipped change bypasses
			// the base handler as well.
			if (_canPopulateTree)
			{
				await base.OnSelectionChanged(args);
				await _lockKey.WaitAsync();
				try
				{
					_canPopulateTree = false;
					await PopulateTreeAsync(args.Selection);
				}
				finally
				{
					_canPopulateTree = true;
					_lockKey.Release();
				}
			}
		}

		/// <summary>
		/// Two selections are equal when they have the same layers and each layer holds the same
		/// number of ids with none missing from the other; order is ignored, so [3,1] and [1,3]
		/// match.
		/// </summary>
		private bool IsSelectionSame(Dictionary<MapMember, List<long>> dic1, Dictionary<MapMember, List<long>> dic2)
		{
			if (dic1.Count == dic2.Count && !dic1.Keys.Except(dic2.Keys).Any<MapMember>())
			{
				return (from a in dic1.Join(dic2, (KeyValuePair<MapMember, List<long>> kvp) => kvp.Key, (KeyValuePair<MapMember, List<long>> kvp) => kvp.Key, (KeyValuePair<MapMember, List<long>> kvp1, KeyValuePair<MapMember, List<long>> kvp2) => new
				{
					l1 = kvp1.Value,
					l2 = kvp2.Value
				})
					select a.l1.Count == a.l2.Count && !a.l1.Except(a.l2).Any<long>()).All((bool a) => a);
			}
			return false;
		}

		public async Task PopulateTreeAsync(SelectionSet selectionSet = null)
		{
			// HasValidSelection starts true and is only cleared below when the map and tree counts
			// differ.
			_hasMapSelection = false;
			_hasValidSelection = true;
			CancelPopulatingTree = false;
			SetMessage(MessageType.Info, Resources.ElevationPointCancelTree);
			Map map = MapView.Active?.Map;
			// A selection passed in by the event is used first; otherwise the current map
			// selection is read on the main CIM thread.
			Dictionary<MapMember, List<long>> dictionary = (selectionSet)?.ToDictionary();
			if (dictionary == null)
			{
				dictionary = await QueuedTask.Run(() => map?.GetSelection()?.ToDictionary());
			}
			// Returning early here leaves the info message from above in place, because HasMessage
			// is only cleared at the end.
			if (map == null || dictionary == null || TreeViewModel == null)
			{
				return;
			}
			// The tree is emptied before the request, so nodes from an earlier selection do not
			// remain; new nodes arrive through AddIds when PopulateTree is called on this object.
			TreeViewModel.Items = null;
			// Only entries whose key is a FeatureLayer with ShapeType mitaDorType.mitaDorPolyline
			// are kept; every other map member is dropped.
			dictionary = dictionary?.Where(delegate(KeyValuePair<MapMember, List<long>> a)
			{
				if (a.Key is FeatureLayer)
				{
					FeatureLayer featureLayer = a.Key as FeatureLayer;
					return featureLayer != null && featureLayer.ShapeType == mitaDorType.mitaDorPolyline;
				}
				return false;
			}).ToDictionary((KeyValuePair<MapMember, List<long>> a) => a.Key, (KeyValuePair<MapMember, List<long>> a) => a.Value);
			if (dictionary != null && dictionary.Count > 0)
			{
				TreeViewModel?.ItemSelection?.ClearSelection();
				_hasMapSelection = true;
				await QueuedTask.Run(delegate
				{
					DefenseMappingManager.DefenseMappingService.GetTopsAndDepressions(Project.Current.GetID(), map.URI, this);
				});
				SelectionQueryManager selectionQueryManager = new SelectionQueryManager(TreeViewModel);
				Dictionary<MapMember, List<long>> selection = selectionQueryManager.GetSelection(esri: false);
				// For example, five selected polylines on the map against four ids in the tree
				// makes HasValidSelection false.
				int mapSelectionCount = dictionary.Values.Sum((List<long> list) => list.Count);
				int treeSelectionCount = selection.Values.Sum((List<long> list) => list.Count);
				if (mapSelectionCount != treeSelectionCount)
				{
					_hasValidSelection = false;
				}
				// The map is synced to the tree only while this tool is current and the two
				// selections differ, which avoids a sync when they already match.
				if (Utils.STREQUALS(FrameworkApplication.CurrentTool, "esri_defensemapping_elevationpointfromcontour") && !IsSelectionSame(dictionary, selection))
				{
					await TreeViewModel?.SyncMapWithTree();
				}
			}
			HasMessage = false;
			NotifyPropertyChanged(() => HasMapSelection);
			NotifyPropertyChanged(() => HasValidSelection);
		}

		public ICommand CancelCmd
		{
			get
			{
				if (_cancelCmd == null)
				{
					_cancelCmd = new RelayCommand(delegate
					{
						Cancel();
					});
				}
				return _cancelCmd;
			}
		}

		/// <summary>
		/// Only sets the flag; UpdateProgress reports it, and OnExecuteElevPointFromContourCommand
		/// reads it to choose the canceled message and then clears it.
		/// </summary>
		private void Cancel()
		{
			IsCanceling = true;
		}

		public bool IsCancelEnabled
		{
			get
			{
				return _isCancelable;
			}
			set
			{
				SetProperty(ref _isCancelable, value, "IsCancelEnabled");
			}
		}

		public bool IsCanceling
		{
			get
			{
				return _isCanceling;
			}
			set
			{
				SetProperty(ref _isCanceling, value, "IsCanceling");
			}
		}

		public bool CancelPopulatingTree
		{
			get
			{
				return cancelPopulatingTree;
			}
			set
			{
				SetProperty(ref cancelPopulatingTree, value, "CancelPopulatingTree");
			}
		}

		public string MapURI
		{
			get
			{
				return _mapUri;
			}
			set
			{
				SetProperty(ref _mapUri, value, () => MapURI);
			}
		}

		public Func<MapMember, bool> MapMemberFilter
		{
			get
			{
				return MapMemberFilterFunc;
			}
		}

		/// <summary>
		/// Connected raster, mosaic and image service layers pass; a group layer passes when any
		/// child passes, checked recursively; every other member, and any disconnected raster,
		/// fails.
		/// </summary>
		public bool MapMemberFilterFunc(MapMember layer)
		{
			if (layer is RasterLayer || layer is MosaicLayer || layer is ImageServiceLayer)
			{
				return layer.ConnectionStatus == ConnectionStatus.Connected;
			}
			if (layer is GroupLayer)
			{
				foreach (Layer childLayer in (layer as GroupLayer).Layers)
				{
					if (MapMemberFilterFunc(childLayer))
					{
						return true;
					}
				}
			}
			return false;
		}

		public string ElevationLayerURI
		{
			get
			{
				return _elevationLayerUri;
			}
			set
			{
				// Choosing another layer hides the current message and refreshes CanExecute; the
				// same holds for the field setter below.
				HasMessage = false;
				SetProperty(ref _elevationLayerUri, value, () => ElevationLayerURI);
				NotifyPropertyChanged(() => CanExecute);
			}
		}

		public List<Attribute> FieldList
		{
			get
			{
				return _fieldList;
			}
			set
			{
				SetProperty(ref _fieldList, value, "FieldList");
			}
		}

		public Attribute ElevationField
		{
			get
			{
				return _elevationField;
			}
			set
			{
				HasMessage = false;
				SetProperty(ref _elevationField, value, () => ElevationField);
				NotifyPropertyChanged(() => CanExecute);
			}
		}

		public Dictionary<MapMember, List<long>> Selection
		{
			get
			{
				SelectionQueryManager selectionQueryManager = new SelectionQueryManager(TreeViewModel);
				return selectionQueryManager.GetSelection(esri: false);
			}
		}

		public bool IsExecuting
		{
			get
			{
				return _isExecuting;
			}
			set
			{
				SetProperty(ref _isExecuting, value, "IsExecuting");
				NotifyPropertyChanged(() => CanExecute);
			}
		}

		public bool HasCompleted
		{
			get
			{
				return _hasCompleted;
			}
			set
			{
				SetProperty(ref _hasCompleted, value, "HasCompleted");
				if (_hasCompleted)
				{
					IsExecuting = false;
				}
			}
		}

		public bool CanExecute
		{
			get
			{
				// All four conditions are needed: tree items present, not already executing, a
				// field chosen and a non-blank layer URI.
				if (TreeViewModel?.Items?.Count > 0 && !IsExecuting && ElevationField != null && !string.IsNullOrWhiteSpace(ElevationLayerURI))
				{
					return true;
				}
				return false;
			}
		}

		public bool HasCreatedAllSpots { get; set; }

		public bool NoSpotsCreated { get; set; }

		public ICommand ExecuteElevPointFromContourCommand
		{
			get
			{
				return _executeElevPointFromContourCommand ?? (_executeElevPointFromContourCommand = new RelayCommand(async delegate
				{
					await OnExecuteElevPointFromContourCommand();
				}));
			}
		}

		internal async Task OnExecuteElevPointFromContourCommand()
		{
			// When the command is blocked, SetError explains the first condition that failed.
			if (!CanExecute)
			{
				SetError();
				return;
			}
			if (!"esri_defensemapping_elevationpointfromcontour".Equals(FrameworkApplication.CurrentTool, StringComparison.OrdinalIgnoreCase))
			{
				await FrameworkApplication.SetCurrentToolAsync("esri_defensemapping_elevationpointfromcontour");
			}
			// If the active tool is not ElevationPointFromContourTool, the method returns without
			// a message and IsExecuting stays false.
			if (!(FrameworkApplication.ActiveTool is ElevationPointFromContourTool elevationPointFromContourTool))
			{
				return;
			}
			IsExecuting = true;
			IsCancelEnabled = true;
			// Both spot flags are reset before Execute and read after it, so whatever changes them
			// during the run decides the message.
			HasCreatedAllSpots = true;
			NoSpotsCreated = false;
			bool executed = await elevationPointFromContourTool.Execute();
			// The checks are ordered: no spots, then some spots missing, then success when not
			// canceled, then canceled; if Execute returns false and no cancel was requested, no
			// message is set.
			if (executed && NoSpotsCreated)
			{
				SetMessage(MessageType.Warning, Resources.ElevationPointNotCreated);
			}
			else if (executed && !HasCreatedAllSpots)
			{
				SetMessage(MessageType.Warning, Resources.ElevationPointNotAllCreated);
			}
			else if (executed && !IsCanceling)
			{
				SetMessage(MessageType.Confirmation, string.Format(Resources.ElevationPointAddConfirmation, "'" + EditingTemplate.Current?.Layer?.Name + "'"));
			}
			else if (IsCanceling)
			{
				IsCanceling = false;
				SetMessage(MessageType.Warning, Resources.ElevationPointCanceled);
			}
			IsCanceling = false;
			// Setting HasCompleted to true also sets IsExecuting to false through its setter,
			// which refreshes CanExecute.
			HasCompleted = true;
		}

		public string Message
		{
			get
			{
				return _message;
			}
			set
			{
				SetProperty(ref _message, value, "Message");
			}
		}

		public MessageType MessageType
		{
			get
			{
				return _messageType;
			}
			set
			{
				SetProperty(ref _messageType, value, "MessageType");
			}
		}

		public bool HasMessage
		{
			get
			{
				return _hasMessage;
			}
			set
			{
				SetProperty(ref _hasMessage, value, "HasMessage");
			}
		}

		private void SetError()
		{
			HasMessage = true;
			MessageType = MessageType.Error;
			// Checked in the same order as CanExecute's conditions, so only the first missing
			// condition is reported; when none is missing the generic failure text is used.
			if (!(TreeViewModel?.Items?.Count > 0))
			{
				Message = Resources.ElevationPointTopOrDepressionError;
			}
			else if (string.IsNullOrWhiteSpace(ElevationLayerURI))
			{
				Message = Resources.ElevationPointElevationLayerError;
			}
			else if (ElevationField == null)
			{
				Message = Resources.ElevationPointElevationFieldError;
			}
			else if (IsExecuting)
			{
				Message = Resources.ElevationPointToolAlreadyExecuting;
			}
			else
			{
				Message = Resources.ElevationPointToolFailed;
			}
		}

		public void SetMessage(MessageType messageType, string message)
		{
			HasMessage = true;
			MessageType = messageType;
			Message = message;
		}

		public bool HasMapSelection
		{
			get
			{
				return _hasMapSelection;
			}
			set
			{
				SetProperty(ref _hasMapSelection, value, "HasMapSelection");
			}
		}

		public bool HasValidSelection
		{
			get
			{
				return _hasValidSelection;
			}
			set
			{
				SetProperty(ref _hasValidSelection, value, "HasValidSelection");
			}
		}

		public void AddIds(string layerPath, long[] ids)
		{
			// A top-level tree node whose map member URI matches layerPath takes the ids as new
			// child nodes; otherwise new top-level nodes are built for the layer.
			if (TreeViewModel?.Items != null && TreeViewModel.Items.OfType<TreeViewObjectViewModel>().Any((TreeViewObjectViewModel a) => a.Item is MapMember m && Utils.STREQUALS(m.URI, layerPath)))
			{
				// The nodes are added on the UI thread, and their display expressions are then set
				// on the main CIM thread.
				Utils.RunOnUiThread(async delegate
				{
					foreach (TreeViewObjectViewModel item in TreeViewModel?.Items)
					{
						if (!(item.Item is MapMember mapMember) || !Utils.STREQUALS(mapMember.URI, layerPath))
						{
							continue;
						}
						foreach (long id in ids)
						{
							TreeViewObjectViewModel treeViewObjectViewModel = new TreeViewObjectViewModel(TreeViewModel, id, item, isParent: false);
							item.Children.Add(treeViewObjectViewModel);
						}
						SelectionQueryManager selectionQueryManager = new SelectionQueryManager(TreeViewModel);
						await QueuedTask.Run(() => selectionQueryManager.SetDisplayExpressions(item, ids));
					}
				});
			}
			else
			{
				// When the tree has no node for this layer, one is built from this layer's ids
				// with its nodes expanded.
				Dictionary<MapMember, List<long>> layerIds = new Dictionary<MapMember, List<long>>();
				MapMember layerMember = DefenseMappingModule.MappingInternal.GetMapMember(layerPath);
				layerIds[layerMember] = ids.OfType<long>().ToList();
				if (!Utils.IsEmpty(layerIds))
				{
					SelectionQueryManager selectionQueryManager = new SelectionQueryManager(TreeViewModel);
					ObservableCollection<TreeViewObjectViewModel> items = selectionQueryManager.GetItems(layerIds);
					foreach (TreeViewObjectViewModel newItem in items)
					{
						newItem.IsExpanded = true;
					}
					// Existing nodes are put in front of the new ones in their first order, so
					// existing [A,B] plus new [C] gives [A,B,C].
					if (TreeViewModel.Items != null)
					{
						int index = 0;
						foreach (TreeViewObjectViewModel existing in TreeViewModel.Items)
						{
							items.Insert(index++, existing);
						}
					}
					TreeViewModel.Items = items;
				}
			}
		}

		public bool PopulateTree(string layerPath, long[] ids)
		{
			// The identity Select followed by ToArray passes a new array holding the same ids; the
			// returned value is the tree-cancel flag that PopulateTreeAsync cleared at its start.
			AddIds(layerPath, ids.Select((long item) => item).ToArray());
			return CancelPopulatingTree;
		}

		/// <summary>
		/// Returns true once CancelCmd has run, and stays true until
		/// OnExecuteElevPointFromContourCommand clears it.
		/// </summary>
		public bool UpdateProgress()
		{
			return IsCanceling;
		}
	}
}
