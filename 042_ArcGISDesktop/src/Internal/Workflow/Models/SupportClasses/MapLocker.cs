
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
	/// <summary>
	/// Class that controls locking maps from closing
	/// </summary>
	internal class MapLocker : IDisposable
	{
		/// <summary>
		/// Keyed by map or layout URI. A layout entry also covers every map URI in its Maps list,
		/// so lookups fall back to scanning layout descriptors.
		/// </summary>
		private ConcurrentDictionary<string, MapLockDescriptor> lockedMaps = new ConcurrentDictionary<string, MapLockDescriptor>();

		private SubscriptionToken mapClosingToken;
		private SubscriptionToken layoutClosingToken;
		private SubscriptionToken removingMapToken;
		private SubscriptionToken removingLayoutToken;
		private SubscriptionToken projectClosingToken;
		private SubscriptionToken appClosingToken;
		private SubscriptionToken paneChangedToken;

		public MapLocker(Action<string> errorAction)
		{
			// subscribe to map and layout view closing events and block them if they are locked
			mapClosingToken = ArcGISMapClosingEvents.Subscribe(e =>
			{
				// Only views whose map URI is a direct key are checked here. A map locked only
				// through a layout is not blocked from closing.
				if (lockedMaps.ContainsKey(e.MapView.Map.URI))
				{
					string uri = e.MapView.Map.URI;

					MapLockDescriptor mapDescriptor = GetMapLockDescriptor(uri);
					// If no descriptor is found, the close is cancelled anyway. InvokeAction
					// returns false while a dialog for this descriptor is already open, so a
					// repeated close request is let through rather than reopening the dialog.
					e.Cancel = mapDescriptor?.InvokeAction(uri, Properties.Resources.JobExecutingNoCloseMap) ?? true;
				}
			}, false);

			layoutClosingToken = LayoutViewEvent.Subscribe(e =>
			{
				// Only the BeforeTabDestroy hint can still cancel the close; other layout view
				// hints are ignored.
				if ((e != null) && (e.Hint == LayoutViewEventHint.BeforeTabDestroy))
				{
					string uri = e?.LayoutView?.Layout?.URI;

					if ((!String.IsNullOrEmpty(uri)) && lockedMaps.ContainsKey(uri))
					{
						// If the entry is a plain MapLockDescriptor and not a layout one, the cast
						// yields null and the close is cancelled without asking the user.
						LayoutLockDescriptor layoutDescriptor = GetMapLockDescriptor(uri) as LayoutLockDescriptor;

						e.Cancel = layoutDescriptor?.InvokeAction(uri, Properties.Resources.JobExecutingNoCloseMap) ?? true;
					}
				}
			}, false);

			// subscribe to project item removing events and block them if they are locked
			removingMapToken = MapRemovingEvent.Subscribe(e =>
			{
				if (lockedMaps.ContainsKey(e.MapPath))
				{
					errorAction(Properties.Resources.JobExecutingNoRemoveMap);
					e.Cancel = true;
				}

				return Task.FromResult(0);
			}, false);

			removingLayoutToken = ProjectItemRemovingEvent.Subscribe(e =>
		   {
			   // Items with no info produce a null path. Those are skipped, since ContainsKey on a
			   // ConcurrentDictionary throws for a null key.
			   var removingItems = e?.ProjectItems?.OfType<IProjectItem>()?.Select(i => i.GetInfo()?.Path).Where(p => p != null);

			   if ((removingItems != null) && removingItems.Any())
			   {
				   foreach (var itemPath in removingItems)
				   {
					   // The loop does not stop at the first match, so the error action runs once
					   // for each locked item being removed.
					   if (lockedMaps.ContainsKey(itemPath))
					   {
						   errorAction(Properties.Resources.JobExecutingNoRemoveMap);
						   e.Cancel = true;
					   }
				   }
			   }

			   return Task.FromResult(0);
		   }, false);

			// subscribe to project closing events and block them if any maps are locked
			projectClosingToken = ProjectClosingEvent.Subscribe(e =>
			{
				// Any lock at all blocks the project from closing, whichever job owns it.
				if (lockedMaps.Count > 0)
				{
					errorAction(Properties.Resources.JobExecutingNoCloseProject);
					e.Cancel = true;
				}
				return Task.FromResult(0);
			}, false);

			appClosingToken = ApplicationClosingEvent.Subscribe(e =>
			{
				if (lockedMaps.Count > 0)
				{
					errorAction(Properties.Resources.JobExecutingNoCloseProject);
					e.Cancel = true;
				}
				return Task.FromResult(0);
			}, false);

			// watch for active Pane changes and manage the wmxStepState
			paneChangedToken = ActivePaneChangedEvent.Subscribe(e =>
			{
				// Turns the step state on only while the incoming pane shows a locked map or
				// layout. Any other pane, including a null one, turns it off.
				var mapPane = e.IncomingPane as IMapPane;
				var layoutPane = e.IncomingPane as ILayoutPane;

				if ((mapPane != null) && 
					(mapPane.MapView != null) && 
					(mapPane.MapView.Map != null) && 
					(GetMapLockDescriptor(mapPane.MapView.Map.URI) != null))
				{
					FrameworkApplication.State.Activate("esri_workflow_wmxStepState");
				}
				else if ((layoutPane != null) && 
						(layoutPane.LayoutView != null) && 
						(layoutPane.LayoutView.Layout != null) && 
						(GetMapLockDescriptor(layoutPane.LayoutView.Layout.URI) as LayoutLockDescriptor != null))
				{
					FrameworkApplication.State.Activate("esri_workflow_wmxStepState");
				}
				else
				{
					FrameworkApplication.State.Deactivate("esri_workflow_wmxStepState");
				}
			}, false);
		}

		public void Dispose()
		{
			LayoutViewEvent.Unsubscribe(layoutClosingToken);
			ArcGISMapClosingEvents.Unsubscribe(mapClosingToken);
			ProjectItemRemovingEvent.Unsubscribe(removingLayoutToken);
			MapRemovingEvent.Unsubscribe(removingMapToken);
			ProjectClosingEvent.Unsubscribe(projectClosingToken);
			ApplicationClosingEvent.Unsubscribe(appClosingToken);
			ActivePaneChangedEvent.Unsubscribe(paneChangedToken);
		}

		public bool LockMap(string mapURI, MapLockDescriptor mapDescriptor)
		{
			// Overwrites any descriptor already held for this URI, so the last caller to lock it
			// wins.
			lockedMaps[mapURI] = mapDescriptor;

			// The state is activated even if the locked map is not in the active pane. It stays on
			// until the next pane change re-evaluates it.
			FrameworkApplication.State.Activate("esri_workflow_wmxStepState");

			return true;
		}

		/// <summary>
		/// Returns true only if an entry was removed. When the URI is a map inside a locked layout,
		/// the whole layout lock is removed.
		/// </summary>
		public bool UnlockMap(string mapURI)
		{
			MapLockDescriptor mld;
			if (lockedMaps.TryRemove(mapURI, out mld))
			{
				return true;
			}

			//if we didn't remove it directly let's see if it's a map in a layout
			foreach (var kvp in lockedMaps)
			{
				if (kvp.Value is LayoutLockDescriptor)
				{
					bool? inLayout = (kvp.Value as LayoutLockDescriptor)?.Maps?.Contains(mapURI);

					if (inLayout ?? false)
					{
						// Only the first layout found that contains the map is unlocked.
						return lockedMaps.TryRemove(kvp.Key, out mld);
					}
				}
			}

			return false;
		}

		/// <summary>
		/// A direct key match wins over membership in a layout. Returns null when neither matches.
		/// </summary>
		public MapLockDescriptor GetMapLockDescriptor(string mapURI)
		{
			MapLockDescriptor mld;
			if (lockedMaps.TryGetValue(mapURI, out mld))
			{
				return mld;
			}

			//if we didn't find it directly let's see if it's a map in a layout
			foreach (var kvp in lockedMaps)
			{
				if (kvp.Value is LayoutLockDescriptor)
				{
					bool? inLayout = (kvp.Value as LayoutLockDescriptor)?.Maps?.Contains(mapURI);

					if (inLayout ?? false)
					{
						return kvp.Value;
					}
				}
			}


			return null;
		}

		public string GetLockingJobId(string uri)
		{
			MapLockDescriptor mapDescriptor = GetMapLockDescriptor(uri);
			if (mapDescriptor != null)
			{
				return mapDescriptor.JobID;
			}
			return null;
		}

		public IEnumerable<KeyValuePair<string, MapLockDescriptor>> GetLockedMaps(Func<KeyValuePair<string, MapLockDescriptor>, bool> predicate)
		{
			return lockedMaps.Where(kvp => predicate(kvp));
		}

		public IEnumerable<string> GetMapsLockedByJobID(string jobID)
		{
			// The query runs lazily, so each enumeration reflects the dictionary at that moment.
			return lockedMaps.Where(kvp => kvp.Value.JobID == jobID).Select(kvp => kvp.Key);
		}

		public bool UnlockAllMaps()
		{
			// remove all locked maps for debug/tool purposes
			try
			{
				lockedMaps.Clear();
			}
			catch
			{
				return false;
			}

			return true;
		}
	}

	internal class LayoutLockDescriptor : MapLockDescriptor
	{
		/// <summary>
		/// This field shadows the base class flag and is never read. The re-entry guard used is the
		/// one in MapLockDescriptor.
		/// </summary>
		private bool inProgress = false;

		public Dictionary<string, int> MapLOIs { get; internal set; }
		public List<string> Maps { get; internal set; }

		public LayoutLockDescriptor(string path) : base(path)
		{
		}

		internal LayoutLockDescriptor(Func<string, string, string, bool> altAction) : base(altAction)
		{
		}
	}

	internal class MapLockDescriptor
	{
		private bool inProgress = false;
		internal bool isAOI = false;

		protected Func<string, string, string, bool> Action; // jobID, mapID, msg

		public string JobID
		{
			get;
			set;
		}

		public string DataWorkspaceConnectionPath
		{
			get;
			set;
		}

		public string TaskID
		{
			get;
			set;
		}

		public int LOILayerID
		{
			get;
			set;
		}

		internal string Path
		{
			get;
			set;
		}

		private object lockObj = new object();

		public MapLockDescriptor(string path)
		{
			Path = path;
			// Returns true when the user picked no continuation action. The caller uses that
			// result as Cancel, so the close stays blocked.
			Action = (jobID, mapURI, msg) =>
			{
				using (var saveDlgVM = new Dialogs.MapClosingDialogViewModel())
				{
					// Blocks the calling thread until the dialog view model is initialized.
					saveDlgVM.InitializeAsync(Path, jobID, Properties.Resources.StepExecutionInProgress, isAOI).Wait();
					Internal.Framework.DialogManager.ShowDialog(saveDlgVM);
					var result = saveDlgVM.StepContinuationAction == StepContinuationAction.None;

					if (!result) // if we are going to do something (not just check for cancel), set to the default extent
					{
						// The current view extent is saved as the map's default before the chosen
						// action runs.
						WorkflowModule.MappingInternal.SaveActiveViewExtentAsMapDefault().Wait();

						// Pick apart the user's choice (save, discard, etc) and perform the appropriate task. Note that (AOI) map might be the active one.
						var mapTAsk = MapClosingHelper.HandleMapCloseAsync(mapURI, saveDlgVM.StepContinuationAction);
						// Either continuation clears the in-progress flag, so the dialog can show
						// again once the close handling finishes.
						mapTAsk.ContinueWith((t) =>
						{
							ActionComplete();
							Dialogs.DialogHelper.ShowDialog(Properties.Resources.Error, t.Exception.GetFirstExecption().Message);
						}, TaskContinuationOptions.OnlyOnFaulted);
						mapTAsk.ContinueWith((t) =>
						{
							ActionComplete();
						}, TaskContinuationOptions.NotOnFaulted);
					}
					else
					{
						ActionComplete();
					}

					return result;
				}
			};
		}

		// used for testing tools custom action
		internal MapLockDescriptor(Func<string, string, string, bool> altAction)
		{
			Action = altAction;
		}

		public bool InvokeAction(string mapURI, string msg)
		{
			// Prevents a second dialog from opening while one is pending. Nothing is synchronized
			// here, so this assumes calls arrive on a single thread.
			if (!inProgress)
			{
				inProgress = true;
				// For the first call, the user's choice is returned. A busy descriptor returns
				// false.
				return Action(JobID, mapURI, msg);
			}
			return false;
		}

		protected void ActionComplete()
		{
			inProgress = false;
		}

		protected static void ActionComplete(string jobID)
		{
			// Note the descriptor will definitely be unlocked, but the descriptor might be locked by something other than this. 
			// For example, the Analyze tool will unlock all maps locked by a job when it is done. However, if the maps being 
			// analyzed are currently open and in progress, the maps will be locked again after they have been unlocked.
			// This might happen if the analysis completes before the user chooses an outcome in a save dialog, for example.
			var lockedMaps = WorkflowModule.Current.MapLocker.GetMapsLockedByJobID(jobID);
			// Clears in-progress on the first descriptor still locked by the job. If the job no
			// longer holds any lock, nothing is reset.
			if ((lockedMaps != null) && (lockedMaps.Count() > 0))
			{
				var mld = WorkflowModule.Current.MapLocker.GetMapLockDescriptor(lockedMaps.FirstOrDefault());
				mld?.ActionComplete();
			}
		}
	}
}
