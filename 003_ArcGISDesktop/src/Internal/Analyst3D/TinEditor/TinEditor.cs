/*
 * Tracks TIN editing sessions per map view, keyed by view ID, and which one is active, through a
 * single lazily created instance. StartEditing runs on the worker thread: it asks the dataset
 * service whether the layer is editable, starts an edit, records a TinEditingSession for the view
 * and makes it active. When the active map view changes, the session stored for the incoming view
 * is selected, or the active one is cleared. Setting the active session toggles an application
 * state on the UI thread and, when the session is cleared, removes the current overlay.
 * StopEditing asks whether to save dirty edits, returns to the explore tool, stops the session and
 * drops it from the dictionary; removing a layer drops its sessions without saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
	internal class TinEditor
	{
		/// <summary>
		/// Shared instance, created the first time Instance is read.
		/// </summary>
		private static TinEditor _tinEditor;
		private TinEditingSession _activeSession;
		private TinMapViewOverlayControl _currentOverlay;
		/// <summary>
		/// Keyed by the ViewerID of the view a session was started in; StartEditing overwrites by
		/// key, so each view holds at most one session.
		/// </summary>
		private Dictionary<int, TinEditingSession> _editingSessions = new Dictionary<int, TinEditingSession>();

		private TinEditor() { }

		internal static TinEditor Instance
		{
			get
			{
				if (_tinEditor == null)
				{
					_tinEditor = new TinEditor();
				}
				return _tinEditor;
			}
		}
		/// <summary>
		/// Only TIN layers in the removed set matter; a layer matching the active session ends that
		/// session without saving, and stored sessions on any removed layer are dropped.
		/// </summary>
		internal void OnLayerRemoved(ArcGIS.Desktop.Mapping.Events.LayerEventsArgs args)
		{
			if (args.Layers == null) return;
			var layers = args.Layers.OfType<ArcGIS.Desktop.Mapping.TinLayer>()?.ToList();
			if (layers == null || layers.Count() == 0) return;
			//  if active session is on this layer - stop it but do not save
			if (_activeSession != null)
			{
				bool sessionLayerRemoved = false;
				foreach (var layer in layers)
				{
					if (_activeSession.TinLayer == layer)
					{
						sessionLayerRemoved = true;
						break;
					}
				}
				if (sessionLayerRemoved)
				{
					// The session's target-layer overlay is removed here; clearing
					// ActiveEditionSession then deactivates the editing state and removes the tool
					// overlay.
					_activeSession.RemoveTargetLayerOverlay();
					ActiveEditionSession = null;
				}
			}

			// if the layers are in the editing sessions - remove them
			foreach (var l in layers)
			{
				RemoveLayerFromEditingSessions(l);
			}
		}

		private void RemoveLayerFromEditingSessions(TinLayer layer)
		{
			if (layer == null) return;

			// Matches are copied into a list first so entries can be removed without changing the
			// dictionary while it is being enumerated.
			var removeSessions = _editingSessions.Where(x => layer == x.Value.TinLayer)?.ToList();
			if (removeSessions == null) return;
			foreach (var item in removeSessions)
			{
				if (_editingSessions.ContainsKey(item.Key))
				{
					_editingSessions.Remove(item.Key);
				}
			}
		}
		internal void OnActiveViewChanged(ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEventArgs args)
		{
			// -1 stands for no usable incoming view; any negative ID leaves no active session.
			int viewID = -1;
			if (args.IncomingView != null)
			{
				var view = MapViewInternal.FromMapView(args.IncomingView);
				if (view != null)
				{
					viewID = view.ViewerID;
				}
			}
			ActiveEditionSession = viewID >= 0 && _editingSessions.ContainsKey(viewID) ? _editingSessions[viewID] : null;
		}

		internal Dictionary<int, TinEditingSession> EditingSessions { get { return _editingSessions; } }

		internal TinEditingSession ActiveEditionSession
		{
			get { return _activeSession; }
			// The field is assigned at once but the state update runs on the UI thread, so the
			// lambda reads _activeSession when it runs, not necessarily the value passed here.
			private set
			{
				_activeSession = value;
				Utilities.RunOnUIThread(() =>
				{
					//  set the state to match edit activation
					if (_activeSession != null)
					{
						FrameworkApplication.State.Activate("esri_analyst3D_EditingTINLayerState");
					}
					else
					{
						FrameworkApplication.State.Deactivate("esri_analyst3D_EditingTINLayerState");

					}
					if (_activeSession == null)
					{
						SetActiveTinEditorOverlay(null);
					}
				});
			}
		}

		internal void SetActiveTinEditorOverlay(TinMapViewOverlayControl overlay)
		{

			// The old overlay is taken off its view before the new one is shown; passing null only
			// removes it.
			_currentOverlay?.RemoveFromView(true);
			_currentOverlay = overlay;
			_currentOverlay?.AddToView();
		}

		/// <summary>
		/// The tool is switched only when the current tool is a TIN editor tool, so other tools
		/// stay active.
		/// </summary>
		internal Task ResetToMappingExploreTool()
		{
			if (FrameworkApplication.ActiveTool is ITinEditorTool)
			{
				return FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
			}
			return Task.CompletedTask;
		}

		public Task<bool> StartEditing(TinLayer layer, MapViewInternal view)
		{
			// A missing layer or view, or a hidden layer, completes with false without calling the
			// service.
			if (layer == null || !layer.IsVisible || view == null) return Task.FromResult(false);

			return QueuedTask.Run(() =>
			{
				bool editStarted = false;
				try
				{
					int projectID = Project.Current.GetID();
					var editable = Analyst3DModule.Analyst3DDatasetService.GetTinIsEditable(projectID, layer.URI);
					if (editable)
					{
						editStarted = Analyst3DModule.Analyst3DDatasetService.TinDatasetStartEditing(projectID, layer.URI);
						if (editStarted)
						{
							TinEditingSession es = new TinEditingSession();
							es.Initialize(layer, view.ViewerID);
							// The session is built on the worker thread, but the dictionary write
							// is sent to the UI thread.
							Utilities.RunOnUIThread(() =>
							{ _editingSessions[view.ViewerID] = es; return es; });
							ActiveEditionSession = es;
						}
					}
				}
				catch { }
				// Exceptions are swallowed, so the result is whatever editStarted held when the
				// exception was thrown.
				return editStarted;
			});
		}

		public async Task StopEditing()
		{
			TinEditingSession es = this.ActiveEditionSession;
			if (es == null)
				return;

			bool save = false;
			// The prompt appears only for dirty sessions; answering No, or stopping a clean
			// session, discards the pending edits.
			if (es.IsDirty)
			{
				MessageBoxResult result = DialogManager.ShowMessageBox(
					TinDatasetRes.SavePendingEditsMessage,
					TinDatasetRes.SavePendingEditsTitle,
					MessageBoxButton.YesNo,
					MessageBoxImage.Question);
				if (result == MessageBoxResult.Yes)
					save = true;
			}
			// The TIN tool is deactivated before the session stops.
			await ResetToMappingExploreTool();

			await es.StopEditing(save);

			ActiveEditionSession = null;
			if (_editingSessions.ContainsKey(es.ViewerID))
			{
				_editingSessions.Remove(es.ViewerID);
			}
		}
		/// <summary>
		/// Discards through the active map view; without an active session this returns a completed
		/// task.
		/// </summary>
		public Task DiscardTinEdits()
		{
			if (_activeSession != null)
				return _activeSession.DiscardTinEdits(Analyst3DModule.MappingInternal.ActiveMapView);
			return Task.CompletedTask;
		}
	}
}
