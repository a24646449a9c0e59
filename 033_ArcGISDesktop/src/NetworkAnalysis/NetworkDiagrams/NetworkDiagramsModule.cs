/*
 * Ties the network diagrams features into the desktop application's module lifecycle and events.
 * Initialize loads diagram layouts, subscribes to project and editing events and, if a project is
 * already open, obtains the shared NetworkDiagramContext. Uninitialize undoes these steps. Project
 * events create, reset or tear down that context and hide the find-diagrams pane, while edit
 * events mark diagram layers dirty or clean. Static helpers reach the module through a cached
 * singleton and the diagrams service, which is found and advised on first use. They open diagrams
 * in new maps, launch geoprocessing tool dialogs, check layer consistency, run reflection-based
 * post-processes and map error codes to typed exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.ServiceContracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using System.Collections;
using System.Collections.ObjectModel;
using System.Reflection;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using LocalResources = ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using ArcGIS.Desktop.Core.Geoprocessing;


namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	/// <summary>
	/// The network diagrams module
	/// </summary>
	/// <remarks>
	/// This class controls module initialize/uninitialize and
	/// the event handlers for project and editing events.
	/// </remarks>
	internal sealed partial class NetworkDiagramsModule : Module,  INetworkDiagramsServiceSync, IProgressSync, IInternalNetworkDiagramsModule, IInternalNetworkDiagramsHelper
	{
		#region Variables

		// subscription token
		private SubscriptionToken _onProjectOpenedToken;
		/// <summary>
		/// Tokens for the project-closed, project-closing and edit-completed subscriptions, which
		/// ManageSubscriptionToProjectEvents and ManageSubscriptionToEditingEvents turn on and off.
		/// </summary>
		private SubscriptionToken _onProjectClosedToken;
		private SubscriptionToken _onProjectClosingToken;
		private SubscriptionToken _onEditCompletedToken;

		/// <summary>
		/// Created in OnProjectOpened only when null. OnProjectClosed resets it but keeps the
		/// object, so the same instance serves the next project. Only Uninitialize disposes it and
		/// sets it to null.
		/// </summary>
		private NetworkDiagramContext _networkDiagramContext;

		// Singleton instance
		private static NetworkDiagramsModule _thisSingleton;
		/// <summary>
		/// Makes a second Initialize call a no-op, and lets Uninitialize return early when
		/// Initialize never completed.
		/// </summary>
		private bool _initialized;
		/// <summary>
		/// Cached view model of the find-diagrams dock pane, filled lazily by
		/// FindDiagramsDockPaneViewModel and dropped in Uninitialize.
		/// </summary>
		private FindDiagramsDockPaneViewModel _findDiagramsVM;
		/// <summary>
		/// Static, so it is shared by every static helper. It is set on the first read of
		/// NetworkDiagramsService, and the module is advised as its callback receiver at that
		/// moment.
		/// </summary>
		private static INetworkDiagramsService _networkDiagramsService;
		#endregion

		/// <summary>
		/// Records the instance as soon as the framework builds it, so Current need not look the
		/// module up by its ID.
		/// </summary>
		internal NetworkDiagramsModule()
		{
			_thisSingleton = this;
		}

		#region Overridden class methods

		/// <summary>
		/// Retrieve the singleton instance to this module here
		/// </summary>
		internal static new NetworkDiagramsModule Current
		{
			get
			{
				// Falls back to a lookup by module ID only while no instance is recorded, and
				// caches the result. The cast yields null if the found module is of another type.
				return _thisSingleton ??
					   (_thisSingleton = FrameworkApplication.FindModule("esri_networkdiagrams_module") as NetworkDiagramsModule);
			}
		}

		static internal IInternalNetworkDiagramsHelper InternalNetworkDiagramsHelper
		{
			// Null when Current is null, so callers must check before use.
			get { return Current as IInternalNetworkDiagramsHelper; }
		}

		static internal IInternalNetworkDiagramsModule InternalNetworkDiagramsModule
		{
			get { return Current as IInternalNetworkDiagramsModule; }
		}

		static internal IInternalCoreModule InternalCoreModule
		{
			get
			{
				// Returns null instead of looking the module up while its state is not set in the
				// application, so every caller has to handle a null result.
				if (FrameworkApplication.State.Contains("esri_core_module") == false)
					return null;
				return FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
			}
		}

		static internal IInternalMappingModule MappingInternal
		{
			get
			{
				if (FrameworkApplication.State.Contains("esri_mapping") == false)
					return null;
				return FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
			}
		}
		
		#region Private properties and functions

		/// <summary>
		/// Called by Framework when the module is initialized
		/// </summary>
		/// <returns>False if initialization failed, otherwise True</returns>
		protected override bool Initialize()
		{
			// Guards against repeated initialization, so subscriptions are not made twice.
			if (_initialized)
				return true;

			// If the base class fails, the method returns before any subscription is made, leaving
			// _initialized false.
			if (!base.Initialize())
				return false;

			// load diagram layouts
			LoadDiagramLayouts();

			// subscribe to project events
			ManageSubscriptionToProjectEvents(true);

			// subscribe to editing events
			ManageSubscriptionToEditingEvents(true);

			// With no project open, the context is left for OnProjectOpened to create.
			if (Project.Current != null)
				GetNetworkDiagramContext();

			_initialized = true;

			return true;
		}

		/// <summary>
		/// Called by Framework when ArcGIS Pro is uninitialized
		/// </summary>
		protected override void Uninitialize()
		{
			// The base class is uninitialized even when this module never finished initializing.
			base.Uninitialize();

			if (!_initialized)
				return;

			_findDiagramsVM = null;

			// Disposes the context before its subscriptions go away and then clears the reference,
			// so a later access cannot reach the disposed object.
			if (_networkDiagramContext != null)
			{
				_networkDiagramContext.Dispose();
				_networkDiagramContext = null;
			}

			DiagramLayouts?.Clear();

			// The pattern match is false while the service was never fetched (null), so Unadvise
			// is only called on a service that may have been advised.
			if (_networkDiagramsService is IDesktopServiceRegisterSync networkDiagramsService)
				networkDiagramsService.Unadvise();

			// remove event subscriptions
			ManageSubscriptionToProjectEvents(false);
			ManageSubscriptionToEditingEvents(false);

			_initialized = false;
		}

		/// <summary>
		/// Called by Framework when ArcGIS Pro is closing
		/// </summary>
		/// <returns>False to prevent Pro from closing, otherwise True</returns>
		protected override bool CanUnload()
		{
			// Never blocks the application from closing.
			return true;
		}

		#endregion

		#region Service Agent
		static internal INetworkDiagramsService NetworkDiagramsService
		{
			get
			{
				if (_networkDiagramsService == null)
				{
					// The lookup runs once; later reads return the cached service. Advise
					// registers Current so that the service's callbacks reach the
					// INetworkDiagramsServiceSync members below.
					_networkDiagramsService = ServiceManager.Find<INetworkDiagramsService>();
					(_networkDiagramsService as IDesktopServiceRegisterSync).Advise(Current);

				}
				return _networkDiagramsService;
			}
		}

		#endregion

		#region INetworkDiagramsgServiceSync members
		void INetworkDiagramsServiceSync.OnDiagramOperationCompleted(string connectionString, string identifier, esriDiagramOperation diagramOperation)
		{
			DiagramEvent diagEvent = DiagramEvent.LayoutCompleted;
			NetworkDiagramChangedEvent.Publish(connectionString + "\u0010" + identifier, diagEvent);
		}

		void INetworkDiagramsServiceSync.OnSearchDiagrams(string[] diagrams)
		{
			if (diagrams == null)
				return;

			// Sorts the caller's array in place, ignoring case with invariant culture. For
			// example, ["b","A","c"] becomes ["A","b","c"].
			Array.Sort( diagrams, StringComparer.InvariantCultureIgnoreCase );

			// Results are dropped when the find-diagrams pane has not been created yet.
			FindDiagramsDockPaneViewModel vm = Current.FindDiagramsDockPaneViewModel;
			if (vm != null)
				vm.OnSearchDiagrams(diagrams);
		}

		#endregion

		#region IProgressSync Members
		void IProgressSync.OnProgressMessage(string txt)
		{

		}

		void IProgressSync.OnProgressPos(int pos)
		{

		}

		#endregion

		#region Project events

		/// <summary>
		/// ArcGIS Pro event handler - create and initialize the diagram context
		/// </summary>
		/// <param name="eventArgs">Event arguments describing this event</param>
		private void OnProjectOpened(ProjectEventArgs eventArgs)
		{
			// A context is built only when the mapping module is loaded. An existing context is
			// reused and initialized again.
			if (MappingInternal != null)
			{
				if (_networkDiagramContext == null)
					_networkDiagramContext = new NetworkDiagramContext();
				InitializeContext();
			}
		}

		/// <summary>
		/// ArcGIS Pro event handler - hide the find diagrams pane
		/// </summary>
		/// <param name="obj">Event arguments describing this event</param>
		private Task OnProjectClosing(ProjectClosingEventArgs obj)
		{
			// A null argument is ignored and reported as completed.
			if (obj == null)
				return Task.CompletedTask;

			// Checking IsDockPaneCreated first means a pane that was never opened is left
			// untouched.
			if (FrameworkApplication.DockPaneManager.IsDockPaneCreated("esri_networkdiagrams_findDiagramsPane"))
			{
				DockPane findDiagramsPane = FrameworkApplication.DockPaneManager.Find("esri_networkdiagrams_findDiagramsPane");
				if (findDiagramsPane != null && findDiagramsPane.IsVisible)
					findDiagramsPane.IsVisible = false;
			}

			return Task.CompletedTask;
		}

		private void OnProjectClosed(ProjectEventArgs eventArgs)
		{
			// Uninitialize rather than Dispose, so the field still holds the context for the next
			// OnProjectOpened.
			_networkDiagramContext?.Uninitialize();
		}

		private Task OnEditCompleted(EditCompletedEventArgs eventArgs)
		{
			//We check and reload content on create, edit and table update.
			if( eventArgs.CompletedType == EditCompletedType.Discard )
			{
				// Discarded edits run on a thread-pool task and clear the dirty flag of the
				// diagram layers returned by GetDiagramLayerPaths(true).
				return Task.Run( () =>
				{
					string[] diagramLayers = NetworkDiagramContext?.GetDiagramLayerPaths(true);
					if( diagramLayers == null ) return;

					foreach (string diagramLayerPath in diagramLayers)
						NetworkDiagramContext?.SetDirty( diagramLayerPath, false );
				} );
			}
			else if( eventArgs.CompletedType == EditCompletedType.Save )
			{
				// Saved edits run on the queued task. For each diagram layer still found in the
				// map model, every map view of its map is redrawn, and then the layer's dirty flag
				// is cleared.
				return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run( () =>
				{
					string[] diagramLayers = NetworkDiagramContext?.GetDiagramLayerPaths(true);
					if( diagramLayers == null ) return;

					foreach( string diagramLayerPath in diagramLayers )
					{
						var diagramLayer = MappingInternal.GetLayer(diagramLayerPath);
						if (diagramLayer != null)
						{
							foreach (MapViewInternal mapView in MappingInternal.GetMapViews(diagramLayer.Map).Safe())
							{
								mapView.RedrawAsync(true);
							}

							NetworkDiagramContext?.SetDirty(diagramLayerPath, false );
						}
					}

				} );
			}
			else if( eventArgs.CompletedType == EditCompletedType.Operation )
			{
				// An edit operation marks as dirty each diagram layer that
				// FindRelatedDiagramLayers relates to a deleted or modified feature layer. Other
				// completion types fall through to the completed task at the end.
				return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run( async () =>
				{
					string[] diagramLayers = NetworkDiagramContext?.GetDiagramLayerPaths(false);
					if( diagramLayers == null || NetworkDiagramsUtil.IsEmpty(diagramLayers) ) return;

					// A set, so a layer that appears in both Deletes and Modifies is passed only
					// once.
					HashSet<string> relatedTables = new HashSet<string>();
					foreach (FeatureLayer editedLayer in eventArgs.Deletes.ToDictionary().Keys.OfType<FeatureLayer>())
					{
						relatedTables.Add(editedLayer.URI);
					}

					FeatureLayer[] changedfeatureLayers = eventArgs.Modifies.ToDictionary().Keys.OfType<FeatureLayer>().ToArray();
					foreach (FeatureLayer changedfeatureLayer in changedfeatureLayers)
					{
						relatedTables.Add(changedfeatureLayer.URI);
					}

					// Edits that touched no feature layer stop here, without calling
					// FindRelatedDiagramLayers.
					if (NetworkDiagramsUtil.IsEmpty(relatedTables))
						return;

					// The lambda is async, so the QueuedTask completes only after this lookup and
					// the dirty marking finish.
					IEnumerable<DGDiagramLayerInfo> findRelatedDiagramLayersResult = await FindRelatedDiagramLayers(relatedTables.ToArray(), diagramLayers);
					if (findRelatedDiagramLayersResult == null)
						return;

					foreach (DGDiagramLayerInfo diagramLayerInfo in findRelatedDiagramLayersResult)
						NetworkDiagramContext?.SetDirty(diagramLayerInfo.layerPath, true);

				}, TaskCreationOptions.None );
			}

			return Task.CompletedTask;
		}

		public string GetAssociatedDiagramTemplateName(string unLayerPath, string domainName)
		{
            // Blocks the caller until GetDiagramTemplateName's task completes, and then returns
            // its result.
            return GetDiagramTemplateName(unLayerPath, domainName).Result;
		}

        Task IInternalNetworkDiagramsHelper.NewDiagramFromCircuitName(string templateName, string circuitName)
        {
            // Forwards to NewDiagram, passing the circuit name along with the template.
            return NewDiagram(templateName, false, circuitName);
        }

		#endregion

		#region IInternalNetworkDiagramsHelper Members

		/// <summary>
		/// Returns "" without a context, the URI of the active network layer when there is one, and
		/// otherwise the network path derived from the active diagram layer.
		/// </summary>
		public string GetUNLayerURIFromActiveDiagramMap()
		{
			string unLayerPath = "";

			var diagramContext = NetworkDiagramContext;
            if (diagramContext == null)
                return unLayerPath;

            if (diagramContext.ActiveNetworkLayer != null)
                return diagramContext.ActiveNetworkLayer.URI;

            return diagramContext.GetNetworkPathFromActiveLayer(diagramContext.ActiveDiagramLayer);
        }

		/// <summary>
		/// Returns an empty list when no network layer URI is found or when any step throws. A
		/// failure is written to the trace with its message.
		/// </summary>
		public List<string> GetCircuitNamesFromObject(string telecomDomainNetworkName, string mapMemberPath, long objectID, int circuitOption)
		{
			try
			{
				string unLayerPath = GetUNLayerURIFromActiveDiagramMap();
				if (NetworkDiagramsUtil.IsEmpty(unLayerPath))
				{
					return new List<string>(0);
				}

				string[] circuits;
				// Asks the service for the circuits through an out array, scoped to the current
				// project's ID.
				NetworkDiagramsService.GetCircuitNamesFromCircuitOption(Project.Current.GetID(), unLayerPath, telecomDomainNetworkName, mapMemberPath, objectID, circuitOption, out circuits);

				return 	circuits.ToList();
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("NetworkDiagramsModule.GetCircuitNamesFromObject failed: " + ex.Message);
				return new List<string>(0);
			}
		}

		#endregion

		/// <summary>
		/// Opens the utility network options sheet when the utility network tab is active or the
		/// utility network diagram state is set, and the trace network options sheet otherwise.
		/// </summary>
		void IInternalNetworkDiagramsModule.ShowOptionsSheet(string defaultPageID)
		{
			Dictionary<string, object> options = new Dictionary<string, object>();

			// The options dictionary is handed to the sheet as its only parameter.
			object[] parameters = { options };

			if (FrameworkApplication.ActiveTab == "esri_networkanalysis_utility_network_Tab" || FrameworkApplication.State.Contains("esri_networkdiagrams_utilityNetworkDiagramState"))
				PropertySheet.ShowDialog("esri_utilityNetwork_optionsPropertySheet", defaultPageID, parameters);
			else
				PropertySheet.ShowDialog("esri_traceNetwork_optionsPropertySheet", defaultPageID, parameters);
		}

		/// <summary>
		/// Does nothing when the pane's view model cannot be found. Otherwise it activates the pane
		/// on the UI thread, and after that completes it resets the search.
		/// </summary>
		internal static async void ShowFindDiagramsDockPane()
		{
			var vm = Current.FindDiagramsDockPaneViewModel;
			if (vm == null)
				return;

			await NetworkDiagramsUtil.RunOnUIThread(() => { vm.Activate(); });
			vm.ResetSearch();
		}

		/// <summary>
		/// Null when there is no diagram context.
		/// </summary>
		internal static IEnumerable<string> GetDiagramLayerPath(string diagramIdentifier)
		{
			return NetworkDiagramContext?.GetDiagramLayerPath(diagramIdentifier);
		}

		#region Internal properties
		/// <summary>
		/// Looks the dock pane up only until it is found and cached. It stays null while the pane
		/// is absent or is not a FindDiagramsDockPaneViewModel.
		/// </summary>
		internal FindDiagramsDockPaneViewModel FindDiagramsDockPaneViewModel
		{
			get
			{
				if (_findDiagramsVM == null)
				{
					DockPane findDiagramsDockPane = FrameworkApplication.DockPaneManager.Find("esri_networkdiagrams_findDiagramsPane");
					if (findDiagramsDockPane != null)
						_findDiagramsVM = findDiagramsDockPane as FindDiagramsDockPaneViewModel;
				}

				return _findDiagramsVM;
			}
		}

		/// <summary>
		/// Each read goes through Current.GetNetworkDiagramContext, so callers should keep the
		/// result in a local variable, as the methods below do.
		/// </summary>
		internal static NetworkDiagramContext NetworkDiagramContext
		{
			get
			{
				return Current.GetNetworkDiagramContext();
			}
		}

		/// <summary>
		/// Returns -1 when no project is open.
		/// </summary>
		internal static int CurrentProjectID
		{
			get
			{
				var proj = Project.Current;
				if (proj == null) return -1;
				return proj.GetID();
			}
		}

		#endregion

		#region Exceptions Handler
		/// <summary>
		/// Passes the exception to ExceptionTranslator.Translate with a delegate that builds the
		/// replacement from the exception's integer code.
		/// </summary>
		internal static Exception TranslateException(Exception ex)
		{
			// Each known code is wrapped in a localized or typed exception that keeps the original
			// as its inner exception. Any other code becomes a plain Exception with the original
			// message, and it also keeps the original as its inner exception.
			return ArcGIS.Core.ExceptionTranslator.Translate(ex, delegate (Int32 hr)
			{
				if (hr == unchecked((Int32)0x80004004))
				{
					// The message is kept, and the result can be caught as
					// OperationCanceledException, separately from other failures.
					return new System.OperationCanceledException(ex.Message, ex);
				}
				else if (hr == unchecked((Int32)0x80004005))
				{
					return new Exception(LocalResources.ExceptionAndWarningRes.E_FAIL, ex);
				}
				else if (hr == unchecked((Int32)0x80040203))
				{
					return new Exception(LocalResources.ExceptionAndWarningRes.AccountNotLicensedWithUNExtension, ex);
				}
				else if ((hr == unchecked((Int32)0x80040505)) || (hr == unchecked((Int32)0x80131500)))
				{
					// Two different codes produce the same missing-privileges message.
					return new Exception(LocalResources.ExceptionAndWarningRes.UserDoesNotHavePrivilegesToPerformThisOperation, ex);
				}
				else if (hr == unchecked((Int32)0x8004A601))
				{
					return new UnrelatedSelectionException(LocalResources.ExceptionAndWarningRes.UnrelatedSelection, ex);
				}
				else if (hr == unchecked((Int32)0x8004A602))
				{
					return new DiagramNotConsistentException(LocalResources.ExceptionAndWarningRes.DiagramNotConsistent, ex);
				}
				else if (hr == unchecked((Int32)0x8004A603))
				{
					return new NetworkNotValidException(LocalResources.ExceptionAndWarningRes.NetworkNotValid, ex);
				}
				else if (hr == unchecked((Int32)0x8004A604))
				{
					return new NoSpatialReferenceException(LocalResources.ExceptionAndWarningRes.NoSpatialReference, ex);
				}
				else if (hr == unchecked((Int32)0x80043951))
				{
					return new EmptyPortalUserNameException(LocalResources.ExceptionAndWarningRes.EmptyPortalUserNameException, ex);
				}
				else
				{
					return new System.Exception(ex.Message, ex);
				}
			});
		}
		#endregion

		/// <summary>
		/// Checks the layers one after another and skips any path that does not resolve to a
		/// diagram layer. The result is written only on failure: a consistent layer keeps its
		/// current state.
		/// </summary>
		internal static async void CheckLayersConsistencyAsync(List<string> diagramLayersToCheck)
		{
			if (diagramLayersToCheck == null)
				return;

			if (NetworkDiagramContext == null)
				return;

			foreach (string diagramLayerPath in diagramLayersToCheck)
			{
				IInternalDiagramLayer mapModelDiagramLayer = MappingInternal.GetLayer(diagramLayerPath) as IInternalDiagramLayer;
				if (mapModelDiagramLayer == null)
					continue;

				// Only layers not yet marked as checked are tested, so OpenDiagram's marking lets
				// newly opened layers skip this await.
				if (!mapModelDiagramLayer.IsLayersConsistencyChecked())
				{
					bool isConsistent = await Current.IsDiagramLayerConsistentAsync(mapModelDiagramLayer as DiagramLayer);
					if (!isConsistent)
					{
					    mapModelDiagramLayer.SetConsistencyState(DiagramLayerConsistencyState.Failed);
					}
				}
			}
		}

		/// <summary>
		/// Shows an error when there is no context, but returns silently when no layout is active.
		/// </summary>
		internal static void ApplyActiveLayout()
		{
			var diagramContext = NetworkDiagramContext;
			if (diagramContext == null)
			{
				NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.ApplyDiagramLayoutTitle, MessageType.Error);
				return;
			}

			DiagramLayout currentLayout = diagramContext.ActiveDiagramLayout;
			if (currentLayout == null)
				return;

			currentLayout.Apply();
		}

		/// <summary>
		/// Validates the layer and the list, and then opens the ChangeDiagramsOwner_nd tool dialog
		/// prefilled with the choices. The tool is not run directly.
		/// </summary>
		internal static void ChangeDiagramOwners(Layer layer, List<string> diagrams)
		{
			//First, check if the layer is a UN layer
			if (!NetworkDiagramsUtil.IsDiagramContextLayer(layer))
			{
				NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveNetwork, Resources.ErrorTitle_ChangeDiagramsOwner, MessageType.Error);
				return;
			}
			
			//Check that there are diagrams to process
			if (NetworkDiagramsUtil.IsEmpty(diagrams))
			{
				NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoDiagramToProcess, Resources.ErrorTitle_ChangeDiagramsOwner, MessageType.Warning);
				return;
			}

			try
			{
				// The tool's positional arguments are the layer URI, two empty strings and, added
				// below, the diagram list.
				List<string> argumentList = new List<string>() { layer.URI, "", "" };


				//UN diagrams
				string diagramList = null;
				// Joins the names with semicolons. For example, ["A","B"] gives "A" on the first
				// pass, because diagramList is still null, and "A;B" on the second.
				foreach (string diagramShortCut in diagrams)
				{
					if (string.IsNullOrWhiteSpace(diagramList))
						diagramList += diagramShortCut;
					else
						diagramList = diagramList + ";" + diagramShortCut;
				}

				argumentList.Add(diagramList);

				Geoprocessing.OpenToolDialog("ChangeDiagramsOwner" + "_nd", argumentList.ToArray(), null);
			}
			catch (Exception ex)
			{
				// Any failure while building the arguments or opening the dialog is shown as an
				// error, not thrown.
				NetworkDiagramsUtil.DisplayError(ex.Message, Resources.ErrorTitle_ChangeDiagramsOwner, MessageType.Error);
			}
		}

		/// <summary>
		/// Checks the diagram name, then the context, then the layer, and opens the
		/// ExportDiagramContent_nd dialog with the layer's name, not its URI, and the diagram name.
		/// </summary>
		internal static void ExportDiagramContent(Layer layer, string diagramName)
		{
			if (String.IsNullOrWhiteSpace(diagramName))
			{
				NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.EmptyDiagramName, Resources.ErrorTitle_ExportDiagramContent, MessageType.Warning);
				return;
			}

			NetworkDiagramContext diagramContext = NetworkDiagramContext;
			if (diagramContext == null)
			{
				NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.ErrorTitle_ExportDiagramContent, MessageType.Error);
				return;
			}

			//First, check if the layer is a UN layer
			if (!NetworkDiagramsUtil.IsDiagramContextLayer(layer))
			{
				NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveNetwork, Resources.ErrorTitle_ExportDiagramContent, MessageType.Error);
				return;
			}

			try
			{
				List<string> argumentList = new List<string>() { layer.Name, diagramName };
				Geoprocessing.OpenToolDialog("ExportDiagramContent" + "_nd", argumentList.ToArray(), null);
			}
			catch (Exception ex)
			{
				NetworkDiagramsUtil.DisplayError(ex.Message, Resources.ErrorTitle_ExportDiagramContent, MessageType.Error);
			}
		}

		/// <summary>
		/// The checks run in this order: diagram name, context, then layer. If a diagram map
		/// already holds this diagram, its first pane is activated. Otherwise a new diagram map is
		/// built on the queued task and its view is opened.
		/// </summary>
		internal static async Task OpenDiagram(Layer activeLayer, string diagramName)
		{
			if (String.IsNullOrWhiteSpace(diagramName))
			{
				NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.EmptyDiagramName, Resources.ErrorTitle_OpenDiagram, MessageType.Warning);
				return;
			}

			NetworkDiagramContext diagramContext = NetworkDiagramContext;
			if (diagramContext == null)
			{
				NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.ErrorTitle_OpenDiagram, MessageType.Error);
				return;
			}

			//First, check if the layer is a UN layer
			if (!NetworkDiagramsUtil.IsDiagramContextLayer(activeLayer))
			{
				NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NoActiveNetwork, Resources.ErrorTitle_OpenDiagram, MessageType.Error);
				return;
			}

			//active map has a diagram with container, open the diagram map
			var existingMap = diagramContext.GetContainerDiagramMap(activeLayer, diagramName);
			// When the map exists but has no open pane, the code goes on to create a new map.
			if (existingMap != null)
			{
				IMapPane docPane = MappingInternal.GetMapPanes(existingMap).FirstOrDefault();
				if (docPane != null)
				{
					(docPane as Pane).Activate();
					return;
				}
			}

			//if the active map doesn't have the neighbors for this diagram, create a new map
			using (ProgressDialog progressDlg = new ProgressDialog(Resources.Progressor_OpenDiagram, true))
			using (ProgressorSource progSource = new ProgressorSource(progressDlg))
			{
				try
				{
					// Assigned inside the queued lambda and read only after the await, once the
					// lambda has finished.
					Map map = null;

					//we need to delay diagram map opening for diagram map creation
					await QueuedTask.Run(() =>
					{
						//Get a good map name
						string mapName = Current.CreateUniqueDiagramMapName(diagramName);

						//create a Diagram map
						map = MappingInternal.CreateNewMap(MapViewingMode.Map, MapType.NetworkDiagram, false, mapName);
						if (map != null)
						{
							//add the demand diagram
							Current.AddDiagramToMap(map, activeLayer, diagramName);

							CIMMap mapDef = map.GetDefinition();
							mapDef.BackgroundColor = CIMColor.GetColorObject(Settings.Default.DefaultBackgroundColor);
							map.SetDefinition(mapDef);
						}
					}, progSource.Progressor );

					// A null map means creation failed, and this is reported as an error.
					if (map == null)
					{
						NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.FailedToCreateDiagramMap, Resources.ErrorTitle_OpenDiagram, MessageType.Error);
						return;
					}

					//check diagram layer consistency
					IInternalDiagramLayer diagramLayer = map.Layers?.FirstOrDefault(layer => NetworkDiagramsUtil.IsDiagramLayer(layer)) as IInternalDiagramLayer;
					// Marks the new layer as checked, so CheckLayersConsistencyAsync does not test
					// it again.
					if (diagramLayer != null)
						diagramLayer.SetLayersConsistencyChecked(true);

					MappingInternal.OpenMapView(map.URI, MapViewingMode.Map);
				}
				catch (OperationCanceledException) { }
				catch (Exception ex)
				{
					NetworkDiagramsUtil.DisplayError(ex.Message, Resources.ErrorTitle_OpenDiagram, MessageType.Error);
				}
				finally
				{
					// The dialog is hidden on success, cancellation and error alike. A
					// cancellation is swallowed without any message.
					progressDlg.Hide();
				}
			}
		}

		/// <summary>
		/// Builds one component per element of the category, skipping elements whose
		/// diagramTemplate attribute is set and differs from the template name. An empty attribute
		/// matches every template. Values are compared with case, so "T1" matches "T1" but not
		/// "t1". Returns null rather than an empty list when nothing is built.
		/// </summary>
		internal static ArrayList SearchPostProcesses(string postProcessingCategory, string diagramTemplateName)
		{
			Collection<ComponentElement> ces = Categories.GetComponentElements(postProcessingCategory);
			if (ces.IsNullOrEmpty())
				return null;

			ArrayList successfulPostProcesses = null;
			foreach (ComponentElement ce in ces)
			{
				string diagramTemplateLimitation = ce.ReadAttribute("diagramTemplate");
				if (!String.IsNullOrEmpty(diagramTemplateLimitation) && diagramTemplateLimitation != diagramTemplateName)
					continue;

				object newPostProcessObject = ce.CreateComponent();
				if (newPostProcessObject != null)
				{
					if (successfulPostProcesses == null)
						successfulPostProcesses = new ArrayList();

					successfulPostProcesses.Add(newPostProcessObject);
				}
			}

			return successfulPostProcesses;
		}

		/// <summary>
		/// Calls each object's public ProcessDiagram method on the queued task, in list order, with
		/// the template name and the layer. Objects without such a method are skipped. An exception
		/// thrown by Invoke propagates and stops the remaining post-processes.
		/// </summary>
		internal static async Task PostProcess(DiagramLayer diagramLayer, string diagramTemplateName, ArrayList postProcesses)
		{
			if (diagramLayer == null || postProcesses.IsNullOrEmpty())
				return;

			using (ProgressDialog progressDlg = new ProgressDialog(Resources.Progressor_PostProcessDiagram, true))
			using (ProgressorSource progSource = new ProgressorSource(progressDlg))
			{
				await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
				{
					foreach (object postProcessObject in postProcesses)
					{
						MethodInfo postProcess = postProcessObject?.GetType()?.GetMethod("ProcessDiagram");
						if (postProcess != null)
						{
							try
							{
								postProcess.Invoke(postProcessObject, new object[] { diagramTemplateName, diagramLayer });
							}
							catch { throw; }
						}
					}
				}, progSource.Progressor );
			}
		}
		#endregion
	}
}
