/*
 * Provides the shared behavior for map tools that place and remove diagram flags on the active
 * network diagram layer. On activation it resolves the diagram context, the active diagram layer
 * and the map's spatial reference, and switches to the explore tool if any of them is missing.
 * Otherwise it installs the cursor feedback, subscribes to layer-removed and diagram-changed
 * events, and loads and draws the existing flags of the tool's _flagType. A mouse click locates a
 * flag under the pointer: a hit toggles the flag on that element, and a null result removes every
 * flag of the tool's type. _diagramFlags is the local list of flags drawn on the map, and it is
 * rebuilt after each server-side change. The "Op" variants run the same server calls inside an
 * EditOperation and update the local list only when the operation succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Feedback;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon {
	internal abstract class DiagramFlagTool : Tool {
		#region Fields
		/// <summary>
		/// Title and messages given to the EditOperation built by the "Op" methods.
		/// </summary>
		protected string _toolTitle;
		protected string _progressMessageOp;
		protected string _cancelMessageOp;
		protected string _errorMessageOp;
		protected DiagramLayer _diagramLayer;
		protected Cursor _cursor;
		protected NetworkDiagramContext _networkDiagramContext;
		/// <summary>
		/// Flag type this tool queries and removes; it is cast to int for the module calls.
		/// </summary>
		protected NetworkDiagramFlagType _flagType;
		/// <summary>
		/// A non-null token means the handler is subscribed. Activation checks this token so the
		/// handler is not subscribed a second time.
		/// </summary>
		private SubscriptionToken _onLayerRemovedToken;
		private SubscriptionToken _onDiagramChangedToken;
		/// <summary>
		/// Flags currently loaded for the diagram layer. The list is cleared on deactivation and
		/// rebuilt by LoadDiagramFlags.
		/// </summary>
		protected List<DiagramFlag> _diagramFlags = new List<DiagramFlag>();
		#endregion
		#region Constructor
		public DiagramFlagTool() {
		}
		#endregion
		#region Protected Methods
		#region Static Protected Methods
		/// <summary>
		/// Loads a cursor from an application resource at a relative URI. Any failure, such as a
		/// missing resource, falls back to the arrow cursor.
		/// </summary>
		protected static Cursor GetCursor(string cursorFile) {
			try {
				return new Cursor(System.Windows.Application.GetResourceStream(new Uri(cursorFile, UriKind.Relative)).Stream);
			}
			catch {

			}
			return Cursors.Arrow;
		}
		#endregion

		#region Overridden Protected Methods
		protected override async Task OnActivateAsync(bool active) {
			await base.OnActivateAsync(active);

			//Must perform Network Diagram Context is active check, then if not, deactivate the current tool.
			if (_networkDiagramContext==null)
				_networkDiagramContext = NetworkDiagramsModule.NetworkDiagramContext;
			// Without a network diagram context the tool cannot work, so it hands control back to
			// the explore tool.
			if (_networkDiagramContext == null) {
				await DeactivateTool();
				return;
			}

			if (active) {
				MapViewInternal mapView = NetworkDiagramsModule.MappingInternal.ActiveMapView;
				DiagramLayer diagramLayer = _networkDiagramContext.FindActiveDiagramLayerInMap(NetworkDiagramsUtil.GetMap(mapView));
				// Activation also needs an active map view that holds the active diagram layer.
				if (diagramLayer == null || mapView == null) {
					await DeactivateTool();
					return;
				}
				SpatialReference spatialRef = mapView.Map?.SpatialReference;
				// The spatial reference is required to build the DiagramFlag graphics, so
				// activation stops here if the map has none.
				if (spatialRef == null) {
					await DeactivateTool();
					return;
				}
				mapView.Feedback = new CursorFeedback(this) {
					Cursor = _cursor
				};
				_diagramLayer = diagramLayer;
				// Re-activation from OnDiagramChanged reaches this point with the tokens already
				// cleared, so the handlers are subscribed again.
				if (_onLayerRemovedToken == null) {
					_onLayerRemovedToken = LayersRemovedEvent.Subscribe(OnLayerRemoved);
				}
				if (_onDiagramChangedToken == null) {
					_onDiagramChangedToken = NetworkDiagramChangedEvent.Subscribe(OnDiagramChanged);
				}
				// LoadDiagramFlags hides any flags still drawn before it re-queries, so the list
				// is drawn once, after it has been rebuilt.
				await LoadDiagramFlags(mapView, diagramLayer, spatialRef, (int)_flagType);
				ShowDiagramFlags(mapView,true);
			}
			else {
				// Deactivation hides and forgets the flags, removes the cursor feedback, and
				// unsubscribes both handlers. The tokens are set to null so the next activation
				// subscribes again.
				MapViewInternal mapView = NetworkDiagramsModule.MappingInternal.ActiveMapView;
				if (mapView != null) {
					ShowDiagramFlags(mapView,false);
					_diagramFlags.Clear();
					mapView.Feedback = null;
				}
				_diagramLayer = null;
				if (_onLayerRemovedToken != null) {
					LayersRemovedEvent.Unsubscribe(_onLayerRemovedToken);
				}
				_onLayerRemovedToken = null;
				if (_onDiagramChangedToken != null) {
					NetworkDiagramChangedEvent.Unsubscribe(_onDiagramChangedToken);
				}
				_onDiagramChangedToken = null;
			}
		}

		protected override async void OnMouseDown(MouseButtonEventArgs e) {
			MapViewInternal mapView = NetworkDiagramsModule.MappingInternal.ActiveMapView;
			DiagramLayer diagramLayer = _networkDiagramContext.FindActiveDiagramLayerInMap(NetworkDiagramsUtil.GetMap(mapView));

			if (mapView == null) {
				return;
			}
			if (diagramLayer == null) {
				return;
			}
			// CoordX/CoordY hold the pointer position in map units. WorldToClient turns them into
			// client pixel coordinates, which are what LocateDiagramFlag receives.
			double x = mapView.CoordX;
			double y = mapView.CoordY;
			double x2 = 0.0;
			double y2 = 0.0;
			mapView.WorldToClient(x, y, ref x2, ref y2);

			// IsIdentifying stays set for the whole locate-and-edit step. The empty catch keeps an
			// exception from skipping the reset below.
			mapView.IsIdentifying = true;
			try {
				ServiceContracts.DGFlag[] dgFlags = await NetworkDiagramsModule.LocateDiagramFlag(diagramLayer, mapView.ViewerID, x2, y2, (int)_flagType);
				// A null locate result removes every flag of this tool's type from the diagram.
				if (dgFlags == null) {
					await RemoveDiagramFlags(mapView, diagramLayer, _flagType);
				}
				else {
					SpatialReference spatialRef = mapView.Map?.SpatialReference;
					if (spatialRef != null) {
						await AddOrRemoveDiagramFlag(mapView, diagramLayer, spatialRef, dgFlags);
					}
				}
			}
			catch {
			}
			mapView.IsIdentifying = false;
		}
		#endregion
		#endregion

		#region Private Methods
		/// <summary>
		/// Switches the current tool to the explore tool by its ID.
		/// </summary>
		private Task DeactivateTool() {
			return NetworkDiagramsModule.SetCurrentTool("esri_mapping_exploreTool");
		}
		#region Overridden Protected Methods
		protected override void OnUpdate() {
			base.OnUpdate();
		}
		#endregion
		#region Event Handlers
		/// <summary>
		/// Deactivates the tool only when the removed layers include the diagram layer the tool is
		/// bound to. Empty or null event data is ignored.
		/// </summary>
		private async void OnLayerRemoved(LayerEventsArgs e) {
			if (e == null || e.Layers == null) {
				return;
			}
			if (_diagramLayer == null) {
				return;
			}
			if (NetworkDiagramsUtil.IsEmpty(e.Layers)) {
				return;
			}
			if (e.Layers.Contains(_diagramLayer)) {
				await DeactivateTool();
			}
		}

		private async void OnDiagramChanged(NetworkDiagramChangedEvent.Args obj) {
			if (obj == null) {
				return;
			}
			if (_diagramFlags == null) {
				return;
			}
			// Only a completed layout on an identified diagram triggers a reload. Other diagram
			// events are ignored.
			if ((obj.DiagramEvent != DiagramEvent.LayoutCompleted) || String.IsNullOrWhiteSpace(obj.DiagramIdentifier)) {
				return;
			}

			await OnActivateAsync(false);  //Deactivate tool first to kill the current tool on the 'panel window'
			await OnActivateAsync(true);   //Reactivate the tool to restart the tool in the new 'panel window'.
		}
		#endregion
		#endregion

		#region Internal Methods
		/// <summary>
		/// The list is hidden and cleared first, so it ends up empty whenever the layer or spatial
		/// reference is null or the query returns null. The DiagramFlag objects are built on the
		/// QueuedTask thread.
		/// </summary>
		internal async Task LoadDiagramFlags(MapViewInternal mapView, DiagramLayer diagramLayer, SpatialReference spatialRef, int flagType) {
			if (mapView != null) {
				ShowDiagramFlags(mapView,false);
			}
			_diagramFlags.Clear();
			if (diagramLayer == null || spatialRef == null) {
				return;
			}
			ServiceContracts.DGFlag[] dgFlags = await NetworkDiagramsModule.QueryDiagramFlags(diagramLayer, flagType);
			if (dgFlags == null) {
				return;
			}
			await QueuedTask.Run(() => {
				foreach (ServiceContracts.DGFlag dgFlag in dgFlags) {
					DiagramFlag diagramFlag = new DiagramFlag(dgFlag, spatialRef);

					_diagramFlags.Add(diagramFlag);
				}
			});
		}

		internal void ShowDiagramFlags(MapViewInternal mapView,bool show, NetworkDiagramFlagType flagType) {
			if (mapView == null || _diagramFlags==null) {
				return;
			}
			// The filtered flags are copied with ToList before they are iterated, so Show/Hide
			// work on a snapshot.
			foreach (DiagramFlag diagramFlag in _diagramFlags.Where(f => f.FlagType == flagType).Safe().ToList()) {
				if (show) {
					diagramFlag.Show(mapView);
				}
				else {
					diagramFlag.Hide(mapView);
				}
			}
		}

		internal void ShowDiagramFlags(MapViewInternal mapView, bool show) {
			if (mapView == null || _diagramFlags == null) {
				return;
			}
			foreach (DiagramFlag diagramFlag in _diagramFlags) {
				if (show) {
					diagramFlag.Show(mapView);
				}
				else {
					diagramFlag.Hide(mapView);
				}
			}
		}

		/// <summary>
		/// The flags are removed on the server first, and then the local list is rebuilt without
		/// them. Barrier and CircuitBreaker count as one group: removing either one hides and drops
		/// both. For example, with 2 barriers, 1 circuit breaker and 3 other flags, removing
		/// Barrier leaves the 3 other flags. The method does nothing when the local list is already
		/// empty. Failures are traced and shown in an error dialog.
		/// </summary>
		internal async Task RemoveDiagramFlags(MapViewInternal mapView,DiagramLayer diagramLayer, NetworkDiagramFlagType flagType) {
			if (mapView == null || diagramLayer == null || _diagramFlags == null || NetworkDiagramsUtil.IsEmpty(_diagramFlags)) {
				return;
			}
			try {
				await QueuedTask.Run(() => {
				NetworkDiagramsModule.RemoveDiagramFlags(diagramLayer, (int)flagType);
				List<DiagramFlag> list = new List<DiagramFlag>();
				switch (flagType) {
					case NetworkDiagramFlagType.Barrier:
					case NetworkDiagramFlagType.CircuitBreaker: {
						ShowDiagramFlags(mapView,false, NetworkDiagramFlagType.Barrier);
						ShowDiagramFlags(mapView,false, NetworkDiagramFlagType.CircuitBreaker);
						List<DiagramFlag> collection = _diagramFlags.Where(f => (f.FlagType != NetworkDiagramFlagType.CircuitBreaker) && (f.FlagType != NetworkDiagramFlagType.Barrier)).Safe().ToList();
						list.AddRange(collection);
						break;
					}
					default: {
						ShowDiagramFlags(mapView,false, flagType);
						List<DiagramFlag> collection = _diagramFlags.Where(f => f.FlagType != flagType).Safe().ToList();
						list.AddRange(collection);
						break;
					}
				}
				_diagramFlags.Clear();
					_diagramFlags.AddRange(list);
				});

			}
			catch (Exception ex) {
				Trace.WriteLine("--- removing diagram flag failed ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- removing diagram flag failed ---");
				NetworkDiagramsUtil.DisplayError(ex.Message, Resources.ErrorTitle_RemoveDiagramFlag, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.OK );
			}
			return;
		}

		/// <summary>
		/// Does the same as RemoveDiagramFlags, but the server removal runs as an EditOperation
		/// callback on the diagram layer. The local list is rebuilt only if op.IsSucceeded.
		/// </summary>
		internal async Task RemoveDiagramFlagsOp(MapViewInternal mapView,DiagramLayer diagramLayer, NetworkDiagramFlagType flagType) {
			if (mapView == null || diagramLayer == null || _diagramFlags == null || NetworkDiagramsUtil.IsEmpty(_diagramFlags)) {
				return;
			}
			Collection<Layer> editMembers = new Collection<Layer>{ diagramLayer };

			EditOperation op = new EditOperation {
				Name = _toolTitle,
				ProgressMessage = _progressMessageOp,
				CancelMessage = _cancelMessageOp,
				ErrorMessage = _errorMessageOp,
				SelectModifiedFeatures = false,
				SelectNewFeatures = false,
			};
			try {
				AddCallback(op, () => NetworkDiagramsModule.RemoveDiagramFlags(diagramLayer, (int)flagType), editMembers );
				await op;

					if (op.IsSucceeded) {
						List<DiagramFlag> list = new List<DiagramFlag>();
						switch (flagType) {
							case NetworkDiagramFlagType.Barrier:
							case NetworkDiagramFlagType.CircuitBreaker: {
								ShowDiagramFlags(mapView,false, NetworkDiagramFlagType.Barrier);
								ShowDiagramFlags(mapView,false, NetworkDiagramFlagType.CircuitBreaker);
								List<DiagramFlag> collection = _diagramFlags.Where(f => (f.FlagType != NetworkDiagramFlagType.CircuitBreaker) && (f.FlagType != NetworkDiagramFlagType.Barrier)).Safe().ToList();
								list.AddRange(collection);
								break;
							}
							default: {
								ShowDiagramFlags(mapView, false, flagType);
								List<DiagramFlag> collection = _diagramFlags.Where(f => f.FlagType != flagType).Safe().ToList();
								list.AddRange(collection);
								break;
							}
						}
						_diagramFlags.Clear();
						_diagramFlags.AddRange(list);
					}
			}
			catch (Exception ex) {
				Trace.WriteLine("--- removing diagram flag failed ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- removing diagram flag failed ---");
				NetworkDiagramsUtil.DisplayError(ex.Message, Resources.ErrorTitle_RemoveDiagramFlag, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.OK);
			}
		}

		/// <summary>
		/// Only the first located flag is used. Its EID decides the action: if no local flag has
		/// that EID, the flag is added and drawn; otherwise it is hidden and removed. The flag type
		/// comes from the located flag, not from _flagType. For example, clicking an element with
		/// EID 42 adds a flag, and clicking it again removes that flag.
		/// </summary>
		internal async Task AddOrRemoveDiagramFlag(MapViewInternal mapView,DiagramLayer diagramLayer, SpatialReference spatialRef, ServiceContracts.DGFlag[] dgFlags) {
			if (mapView == null || diagramLayer == null || spatialRef == null || _diagramFlags == null || NetworkDiagramsUtil.IsEmpty(dgFlags)) {
				return;
			}
			bool addFlag = false;
			int EID = dgFlags[0].EID;
			DiagramFlag diagramFlag = _diagramFlags.Select(f => f).Where(f => f.EID == EID).Safe().FirstOrDefault();
			addFlag = diagramFlag == null;
			NetworkDiagramFlagType flagType = (NetworkDiagramFlagType)dgFlags[0].flagType;

			try {
				await QueuedTask.Run(() => {
					NetworkDiagramsModule.EditDiagramFlag(diagramLayer, EID, (int)flagType, addFlag);
					if (addFlag) {
						diagramFlag = new DiagramFlag(dgFlags[0], spatialRef);
						_diagramFlags.Add(diagramFlag);
						diagramFlag.Show(mapView);
					}
					else {
						diagramFlag.Hide(mapView);
						_diagramFlags.Remove(diagramFlag);
					}
				});
			}
			catch (Exception e) {
				Trace.WriteLine("--- editing diagram flag failed ---");
				Trace.WriteLine(e.Message);
				Trace.WriteLine("--- editing diagram flag failed ---");
				NetworkDiagramsUtil.DisplayError(e.Message, Resources.ErrorTitle_EditDiagramFlag, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.OK);
			}
			return;
		}

		/// <summary>
		/// Works like AddOrRemoveDiagramFlag, but the whole lookup, EditOperation and list update
		/// run inside one QueuedTask. The edit goes through an EditOperation callback, and the
		/// local list changes only when the operation succeeds. Missing inputs return a completed
		/// task.
		/// </summary>
		internal Task AddOrRemoveDiagramFlagOp(MapViewInternal mapView,DiagramLayer diagramLayer, SpatialReference spatialRef, ServiceContracts.DGFlag[] dgFlags) {
			if (mapView == null || diagramLayer == null || spatialRef == null || _diagramFlags == null || NetworkDiagramsUtil.IsEmpty(dgFlags)) {
				return Task.CompletedTask;
			}
				return QueuedTask.Run(async () => {
				bool addFlag = false;
				int EID = dgFlags[0].EID;
				DiagramFlag diagramFlag = _diagramFlags.Select(f => f).Where(f => f.EID == EID).Safe().FirstOrDefault();
				addFlag = diagramFlag == null;

				Collection<Layer> editMembers = new Collection<Layer>{ diagramLayer };

				EditOperation op = new EditOperation {
					Name = _toolTitle,
					ProgressMessage = _progressMessageOp,
					CancelMessage = _cancelMessageOp,
						ErrorMessage = _errorMessageOp,
					SelectModifiedFeatures = false,
					SelectNewFeatures = false,
				};

				NetworkDiagramFlagType flagType = (NetworkDiagramFlagType)dgFlags[0].flagType;
					try {
					AddCallback(op, () => NetworkDiagramsModule.EditDiagramFlag(diagramLayer, EID, (int)flagType, addFlag), editMembers);
					await op;

					if (op.IsSucceeded) {
						if (addFlag) {
							diagramFlag = new DiagramFlag(dgFlags[0], spatialRef);
							_diagramFlags.Add(diagramFlag);
								diagramFlag.Show(mapView);
							}
						else {
							diagramFlag.Hide(mapView);
							_diagramFlags.Remove(diagramFlag);
						}
					}
				}
				catch (Exception e) {
					Trace.WriteLine("--- editing diagram flag failed ---");
					Trace.WriteLine(e.Message);
					Trace.WriteLine("--- editing diagram flag failed ---");
					NetworkDiagramsUtil.DisplayError(e.Message, Resources.ErrorTitle_EditDiagramFlag, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.OK);
				}
			});
		}

		#region Edit Operation Methods
		/// <summary>
		/// Registers func as the operation's callback on the given map members. The callback
		/// returns a Tuple&lt;bool, string&gt;, and invalidateFeatures is optional.
		/// </summary>
		internal void AddCallback(EditOperation op, Func<Tuple<bool, string>> func, IEnumerable<MapMember> editMembers, IEnumerable<Tuple<MapMember, long>> invalidateFeatures = null) {
			EditingModuleInternal.AddCallback(op, func, editMembers, invalidateFeatures);
		}
		#endregion
		#endregion
	}
}
