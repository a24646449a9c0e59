/*
 * Drives ortho and reality mapping workspaces by sending each request to a native mapping service
 * and turning the results into sessions and project items. Most operations run the service call
 * inside QueuedTask.Run, pass any exception to ProcessException and then return null, false or an
 * empty string instead of throwing. Open workspaces are kept in _sessions. The create and open
 * flows follow the same order: call the service, wrap the returned workspace info in an
 * OrthoMapperSession, register it, open its map view, then rename the reference imagery layer.
 * Product item edits first change the data through a geoprocessing tool or the portal, and only
 * then update the workspace's own record.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using MB = ArcGIS.Desktop.DataSourcesRaster.LocalResources.OrthoMappingResources;
using System.Collections;
using System.IO;
using Microsoft.Win32;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal partial class OrthoMapper : _IOrthoMappingServiceCallback
	{
		#region Constants

		/// <summary>
		/// These come in Ortho/Reality pairs, and callers pick one side of a pair by the
		/// workspace's reality-mapping flag.
		/// </summary>
		public const string c_Ortho = "Ortho";
		public const string c_Reality = "Reality";
		public const string c_OrthoWksExtn = ".eomw";
		public const string c_RealityWksExtn = ".ermw";
		public const string c_OrthoWksItemGUIDTag = ".isompi";
		public const string c_RealityWksItemGUIDTag = ".isrmpi";
		public const string c_OrthoFolderName = "OrthoMapping";
		public const string c_RealityFolderName = "RealityMapping";

		/// <summary>
		/// The container type IDs are passed to GetProjectItemContainer and
		/// ProjectOperationHelpers.AddToProject, so they must match the registered project item
		/// containers.
		/// </summary>
		public const string c_OrthoWksItemTypeID = "orthomapping_workspace";
		public const string c_RealityWksItemTypeID = "realitymapping_workspace";
		public const string c_OrthoWksContainerTypeID = "OrthoMappingWorkspace";
		public const string c_RealityWksContainerTypeID = "RealityMappingWorkspace";

		public const string c_MapIsOrthoMapperMapStateID = "esri_map_orthoMapping";
		public const string c_MapIsRealityMapperMapStateID = "esri_map_realityMapping";
		public const string c_MapIsSatRealityMapperMapStateID = "esri_map_sat_realityMapping";
		public const string c_SessionIsDroneStateID = "esri_datasourcesraster_drone_sessionState";
		public const string c_OrthoMapperTabID = "esri_datasourcesraster_orthoMappingTab";
		public const string c_RealityMapperTabID = "esri_datasourcesraster_realityMappingTab";

		public const string c_OrthoWksSubFolderItemTypeID = "orthomapping_workspace_subfolder";
		public const string c_RealityWksSubFolderItemTypeID = "realitymapping_workspace_subfolder";

		public const string c_GCPManagerDockPaneID = "esri_datasourcesraster_orthoMappingGCPManager";
		public const string c_FiducialEditorDockPaneID = "esri_datasourcesraster_orthoMappingFiducialEditor";
		public const string c_ImageInspectorDockPaneID = "esri_datasourcesraster_orthoMappingImageInspector";
		public const string c_TiePointEditorDockPaneID = "esri_datasourcesraster_orthoMappingTiePointManager";

		#endregion Constants

		#region Variables

		private bool _hooked2Events = false;
		private bool _checkedBestAvailableCudaComputeCapableCard = false;

		#endregion Variables

		#region Sessions

		/// <summary>
		/// Keys are compared with OrdinalIgnoreCase, so paths that differ only in letter case
		/// resolve to the same session; GetWorkspaceInfoAsync looks keys up by workspace path.
		/// </summary>
		private Dictionary<string, OrthoMapperSession> _sessions = new Dictionary<string, OrthoMapperSession>(StringComparer.OrdinalIgnoreCase);

		#endregion Sessions

		#region Constructor

		/// <summary>
		/// The constructor is private, so instances come only from inside this class. It subscribes
		/// to events as soon as the object is built.
		/// </summary>
		private OrthoMapper()
		{
			ConnectToEvents(true);
		}

		/// <summary>
		/// The finalizer undoes the subscription made in the constructor by calling ConnectToEvents
		/// with false.
		/// </summary>
		~OrthoMapper()
		{
			ConnectToEvents(false);
		}

		#endregion Constructor

		#region Properties

		internal static OrthoMapper Instance { get { return _instance.Value; } }

		private static IOrthoMappingService Service { get { return _service.Value; } }

		internal static IProjectItemContainer OMWorkspacesContainer => ((IInternalProject)Project.Current).GetProjectItemContainer(c_OrthoWksContainerTypeID);

		internal static IProjectItemContainer RMWorkspacesContainer => ((IInternalProject)Project.Current).GetProjectItemContainer(c_RealityWksContainerTypeID);

		/// <summary>
		/// Reports false when Service is null instead of throwing.
		/// </summary>
		internal bool IsDrone2MapAdvanced => Service?.IsDrone2MapAdvanced() ?? false;

		/// <summary>
		/// Only code inside this class can set the active session; HasActiveSession just tests it
		/// for null.
		/// </summary>
		internal IOrthoMapperSession ActiveSession { get; private set; }

		internal bool HasActiveSession => ActiveSession != null;

		#endregion Properties

		#region Workspace Management

		/// <summary>
		/// Returns null if the service fails, after ProcessException has reported the error.
		/// Otherwise the new session is registered before its map view opens, and it is returned
		/// even when the map pane could not be opened.
		/// </summary>
		internal async Task<IOrthoMapperSession> CreateWorkspaceAsync(CreateOrthoWksParams wksParams)
		{
			EnsureAPrimaryViewerPaneIsTheActiveViewPane();

			OrthoMapperSession session;
			// The progress dialog title depends on IsRealityMapping, and the progressor is handed
			// to QueuedTask.Run so the dialog covers only the service call.
			using (CancelableProgressorSource progSource = new CancelableProgressorSource(new ProgressDialog(wksParams.IsRealityMapping ? MB.CreatingRealityWorkspace : MB.CreatingOrthoWorkspace, MB.Cancel, false)))
			{
				session = await QueuedTask.Run(() =>
				{
					try
					{
						// Runs on the queued worker thread; any exception here, including one
						// caused by bad parameters, becomes a null session instead of a faulted
						// task.
						var wksInfo = Service.CreateWorkspace(wksParams);
						return new OrthoMapperSession(wksInfo);
					}
					catch (Exception ex)
					{
						ProcessException(nameof(CreateWorkspaceAsync), ex);
					}
					return null;
				}, progSource.Progressor);

			}

			if (session == null)
				return null;

			await RegisterSessionAsync(session);

			var mapPane = await session.OpenMapViewAsync();
			// When the map view failed to open, the null-conditional chain passes a null map to
			// the rename step.
			await RenameReferenceImageryLayerAsync(mapPane?.MapView?.Map);

			return session;
		}

		/// <summary>
		/// Sessions that are not registered in _sessions are ignored. A failure in the service
		/// close is reported, but the session is still unregistered afterwards.
		/// </summary>
		internal async Task CloseSessionAsync(IOrthoMapperSession session)
		{
			var ortho = AsOrthoMapperSession(session);
			if (!_sessions.ContainsValue(ortho))
				return;

			await QueuedTask.Run(() =>
			{
				try
				{
					Service.CloseWorkspace(ortho.WorkspaceInfo);
				}
				catch (Exception ex)
				{
					ProcessException(nameof(CloseSessionAsync), ex);
				}
			});

			await UnregisterSessionAsync(ortho);
		}

		/// <summary>
		/// Non-workspace items return null. The item's Data holds the workflow map path: an already
		/// loaded map is reused, a known path is loaded, and only when no map results is the
		/// workspace opened in a new workflow map.
		/// </summary>
		internal async Task<IMapPane> OpenWorkspaceInMapAsync(Item projectItem)
		{
			if (projectItem is not OrthoMappingProjectItem wksItem)
				return null;

			Map map = null;
			IMapPane mapPane = null;

			EnsureAPrimaryViewerPaneIsTheActiveViewPane();

			string mapPath = (projectItem as OrthoMappingProjectItem).Data;
			if (!string.IsNullOrWhiteSpace(mapPath))
			{
				map = DataSourcesRasterModule.MappingInternal.FindMap(mapPath);
				if (map == null)
					map = await DataSourcesRasterModule.MappingInternal.GetMapAsync(mapPath);
			}
			if (map != null)
				mapPane = await OrthoUtils.OpenMapViewAsync(mapPath, projectItem is RealityMappingProjectItem);
			else
			{
				// Item1 is the map pane from the tuple. The new map's URI is written back into the
				// item's Data so later calls find the map, and Data becomes null if no pane
				// opened.
				mapPane = (await OpenWorkspaceInNewWorkflowMapAsync(projectItem.Path))?.Item1;
				(projectItem as OrthoMappingProjectItem).SetData(mapPane?.MapView?.Map?.URI);
			}
			return mapPane;
		}

		// Also used by OpenWorkspaceInMapAsync() above
		internal async Task<Tuple<IMapPane, IOrthoMapperSession>> OpenWorkspaceInNewWorkflowMapAsync(string workspacePath)
		{
			EnsureAPrimaryViewerPaneIsTheActiveViewPane();

			// The progress text is chosen only by whether the path looks like a reality-mapping
			// workspace path.
			var txt = OrthoUtils.IsRMWksPath(workspacePath) ? MB.OpeningRealityWorkspace : MB.OpeningOrthoWorkspace;

			OrthoMapperSession session;
			using (ProgressorSource progSource = new ProgressorSource(txt, false))
			{
				session = await QueuedTask.Run(() =>
				{
					try
					{
						var wksInfo = Service.OpenWorkspaceInNewWorkflowMap(Project.Current.GetID(), workspacePath);
						return new OrthoMapperSession(wksInfo);
					}
					catch (Exception ex)
					{
						ProcessException(nameof(OpenWorkspaceInNewWorkflowMapAsync), ex);
					}
					return null;
				}, progSource.Progressor);
			}

			if (session == null)
				return null;

			await RegisterSessionAsync(session);

			var mapPane = await session.OpenMapViewAsync();
			await RenameReferenceImageryLayerAsync(mapPane?.MapView?.Map);

			return new Tuple<IMapPane, IOrthoMapperSession>(mapPane, session);
		}

		#endregion Workspace Management

		#region Items

		/// <summary>
		/// itemTypes, itemPaths, addToMapFlags and itemIDs are parallel arrays with one entry per
		/// item. A null state leaves StateChanged false and resends the workspace's current state.
		/// </summary>
		internal Task AddWorkspaceItemsAsync(IOrthoMapperSession session,
			esriOrthoWksState? state,
			esriOrthoWksItemType[] itemTypes,
			string[] itemPaths,
			bool[] addToMapFlags,
			string[] itemIDs = null,
            int bakup = 0)
        {
			return QueuedTask.Run(() =>
			{
				try
				{
					var wksInfo = session.WorkspaceInfo;
					// When no IDs are given, each path gets an empty-string ID, so three paths
					// give three empty IDs.
					itemIDs = itemIDs ?? Enumerable.Repeat("", itemPaths.Length).ToArray();
					AddOrthoWksItemsParams addOrthoWksItemsParams = new AddOrthoWksItemsParams()
					{
						WksInfo = wksInfo,
						ItemIDs = itemIDs,
						ItemTypes = itemTypes,
						ItemPaths = itemPaths,
						StateChanged = state.HasValue,
						CreateAdjustedFinalBackups = bakup,
						AddItemToMapFlags = addToMapFlags.Select(i => Convert.ToInt32(i)).ToArray(),
						WksState = state.HasValue ? state.Value : wksInfo.GetState()
					};

					Service.AddWorkspaceItems(addOrthoWksItemsParams);
				}
				catch (Exception ex)
				{
					ProcessException(nameof(AddWorkspaceItemsAsync), ex);
				}
			});
		}


		#region workspace product item editing

		/// <summary>
		/// Only product raster items are renamed; anything else returns an empty string.
		/// Rename_management runs with the item path, the new name and the RasterDataset type, and
		/// then the workspace record is pointed at the tool's return value.
		/// </summary>
		internal async Task<string> RenameWorkspaceItemAsync(Item projectItem,
			string newName)
		{
			if (projectItem is not OrthoMappingProductRasterItem prodRstrItem)
				return string.Empty;

			var p = new List<string>() { projectItem.Path, newName, "RasterDataset" };
			var result = await Geoprocessing.ExecuteToolAsync("Rename_management", p.ToArray(), flags: GPExecuteToolFlags.RefreshProjectItems);
			// A nonzero positive error code counts as failure even when IsFailed is false; the GP
			// messages are shown and nothing in the workspace changes.
			if (result.IsFailed || result.ErrorCode > 0)
			{
				Geoprocessing.ShowMessageBox(result.Messages, MB.FailedToRename, GPMessageBoxStyle.Error);
				return string.Empty;
			}

			await UpdateWorkspaceItemPathAsync(prodRstrItem.WorkspacePath, prodRstrItem.WksItemType, prodRstrItem.WksItemInfo, result.ReturnValue);

			return result.ReturnValue;
		}

		// Used by RenameWorkspaceItemAsync(...) above
		internal Task UpdateWorkspaceItemPathAsync(string workspacePath,
			esriOrthoWksItemType type,
			IOrthoWksItemInfoInterop itemInfo,
			string newPath)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					Service.UpdateWorkspaceItemPath(Project.Current.GetID(), 
						workspacePath, type, itemInfo, newPath);

				}
				catch (Exception ex)
				{
					ProcessException(nameof(UpdateWorkspaceItemPathAsync), ex);
				}
			});
		}

		/// <summary>
		/// Only product items are handled. The external data is removed first, through the portal
		/// for hosted service items or through Delete_management for raster items. The workspace
		/// entry is removed and the delete events are published only when that step succeeded;
		/// other product item kinds return without any change.
		/// </summary>
		internal async Task DeleteWorkspaceItemAsync(Item projectItem)
		{
			if (projectItem is not IProductItem prodItem)
				return;

			// if it's a portal (cloud) hosted item, delete it from the portal
			if (projectItem is IProductServiceItem prodSvcItem && prodSvcItem.IsHostedItem)
			{
				var portalUserItemInfo = await PortalUtils.GetPortalUserItemInfoAsync(projectItem.Guid, prodSvcItem.PortalFolderID, prodSvcItem.HostPortal);
				// Stops silently when the portal info can't be read or has no "item" object.
				if (portalUserItemInfo == null ||
					!PortalUtils.TryGetMemberObject(portalUserItemInfo, "item", out IDictionary<string, object> portalUserItem))
					return;

				if (!PortalUtils.TryGetMemberValue(portalUserItem, "title", out string title))
					title = null;

				// The title falls back from the portal title to the item Title and then to Name;
				// with no portal title and a null Title, Name is used.
				title = title ?? projectItem.Title ?? projectItem.Name;

				// Protected portal items are refused with a message and left in place.
				if (PortalUtils.TryGetMemberValue(portalUserItem, "protected", out bool isProtected) && isProtected)
				{
					DialogManager.ShowMessageBox(string.Format(MB.ItemIsAProtectedItem, title),
												MB.FailedToDelete, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					return;
				}

				if (!await PortalUtils.DeletePortalUserItemAsync(projectItem.Guid, prodSvcItem.PortalFolderID, prodSvcItem.HostPortal))
				{
					DialogManager.ShowMessageBox(string.Format(MB.FailedToDeleteItem, title),
												MB.FailedToDelete, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
			}
			// if it's a raster item, delete the raster
			else if (projectItem is OrthoMappingProductRasterItem rasterItem)
			{
				var p = new List<string>() { projectItem.Path, "RasterDataset" };
				var result = await Geoprocessing.ExecuteToolAsync("Delete_management", p.ToArray(), flags: GPExecuteToolFlags.RefreshProjectItems);
				if (result.IsFailed || result.ErrorCode > 0)
				{
					Geoprocessing.ShowMessageBox(result.Messages, MB.FailedToDelete, GPMessageBoxStyle.Error);
					return;
				}
			}
			else
				return;

			// Now remove the item from the workspace
			await RemoveWorkspaceItemAsync(prodItem.WorkspacePath, prodItem.WksItemType, prodItem.WksItemInfo);

			// Published only after the workspace entry has been removed.
			ProjectItemDeletedEvent.Publish(new ProjectItemDeletedEventArgs() { Item = projectItem });
			RefreshSearchResultsEvent.Publish(new RefreshSearchResultsEventArgs());
		}

		// Used by DeleteWorkspaceItemAsync(...) above
		internal Task RemoveWorkspaceItemAsync(string workspacePath,
			esriOrthoWksItemType type,
			IOrthoWksItemInfoInterop itemInfo)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					Service.RemoveWorkspaceItem(Project.Current.GetID(), 
						workspacePath, type, itemInfo);
				}
				catch (Exception ex)
				{
					ProcessException(nameof(RemoveWorkspaceItemAsync), ex);
				}
			});
		}

		#endregion workspace product item editing

		#endregion Items

		#region Update Map Workspace

		internal Task UpdateWorkspaceStateAsync(IOrthoMapperSession session, esriOrthoWksState state)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					Service.UpdateWorkspaceState(session.WorkspaceInfo, state);
				}
				catch (Exception ex)
				{
					ProcessException(nameof(UpdateWorkspaceStateAsync), ex);
				}
			});
		}

		internal Task UpdateWorkspacePropertiesAsync(IOrthoWorkspaceInfoInterop wksInfo, UpdateOrthoWksPropsParams wksProps)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					Service.UpdateWorkspaceProperties(wksInfo, wksProps);
				}
				catch (Exception ex)
				{
					ProcessException(nameof(UpdateWorkspacePropertiesAsync), ex);
				}
			});
		}

		/// <summary>
		/// The progress dialog stays open until the report call on the queued thread finishes;
		/// failures are reported through ProcessException.
		/// </summary>
		internal async Task GenerateAdjustmentReportAsync(IOrthoMapperSession session)
		{
			using (ProgressorSource progSource = new ProgressorSource(MB.GeneratingAdjReport, false))
			{
				await QueuedTask.Run(() =>
				{
					try
					{
						Service.GenerateAdjustmentReport(session.WorkspaceInfo);
					}
					catch (Exception ex)
					{
						ProcessException(nameof(GenerateAdjustmentReportAsync), ex);
					}
				}, progSource.Progressor);
			}
		}

		#endregion Update Map Workspace

		#region Update Processing Parameters

		internal Task UpdateProcessingParametersAsync(IOrthoMapperSession session, esriOrthoWksProcessingParamsType type, INativePropertySet @params)
		{
			// A null session becomes a null workspace info, which goes to the service and is
			// handled by the other overload's catch.
			return UpdateProcessingParametersAsync(session?.WorkspaceInfo, type, @params);
		}

		internal Task UpdateProcessingParametersAsync(IOrthoWorkspaceInfoInterop wksInfo, esriOrthoWksProcessingParamsType type, INativePropertySet @params)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					Service.UpdateProcessingParameters(wksInfo, type, @params);
				}
				catch (Exception ex)
				{
					ProcessException(nameof(UpdateProcessingParametersAsync), ex);
				}
			});
		}

		#endregion Update Processing Parameters

		#region Open Project Workspace

		/// <summary>
		/// Returns true at once when a session already exists for this map path. Returns false when
		/// no workspace path can be derived from the map path or when opening fails. Otherwise it
		/// opens the workspace for a session and registers it.
		/// </summary>
		internal async Task<bool> OnOrthoMappingWorkflowMapLoadedAsync(int projectId, string mapPath)
		{
			// Have we already loaded the workspace through another project item ?
			var session = FindSessionByMapPath(mapPath);
			if (session != null)
				return true;

			var wksPath = OrthoUtils.GetWksPath(mapPath);
			if (string.IsNullOrEmpty(wksPath))
				return false;

			session = await QueuedTask.Run(() =>
			{
				try
				{
					OpenOrthoWksParams openWksParams = new OpenOrthoWksParams()
					{
						IsOpenForSession = true,
						WorkspacePath = wksPath,
						WorkflowMapPath = mapPath,
						ProjectID = Project.Current.GetID()
					};
					var wksInfo = Service.OpenWorkspace(openWksParams);
					return new OrthoMapperSession(wksInfo);
				}
				catch (Exception ex)
				{
					ProcessException(nameof(OnOrthoMappingWorkflowMapLoadedAsync), ex);
				}
				return null;
			});

			if (session == null)
				return false;

			await RegisterSessionAsync(session);

			return true;
		}

		#endregion Open Project Workspace

		#region Find Workspace

		/// <summary>
		/// A registered session's cached info is returned without calling the service. Otherwise
		/// the workspace is opened with IsOpenForSession false, so the result is not registered; it
		/// is null on failure.
		/// </summary>
		internal Task<IOrthoWorkspaceInfoInterop> GetWorkspaceInfoAsync(string workspacePath, string workflowMapPath = "")
		{
			if (_sessions.ContainsKey(workspacePath))
				return Task.FromResult(_sessions[workspacePath].WorkspaceInfo);
			return QueuedTask.Run(() =>
			{
				try
				{

					OpenOrthoWksParams openWksParams = new OpenOrthoWksParams()
					{
						IsOpenForSession = false,
						WorkspacePath = workspacePath,
						WorkflowMapPath = workflowMapPath,
						ProjectID = Project.Current is null ? 999999 : Project.Current.GetID()
					};
					return Service.OpenWorkspace(openWksParams);
				}
				catch (Exception ex)
				{
					ProcessException(nameof(GetWorkspaceInfoAsync), ex);
				}
				return null;
			});
		}

		/// <summary>
		/// Runs the synchronous RenameWorkspace on the queued thread.
		/// </summary>
		internal Task<string> RenameWorkspaceAsync(string workspacePath, string newName)
		{
			return QueuedTask.Run(() =>
			{
				return RenameWorkspace(workspacePath, newName);
			});
		}

		/// <summary>
		/// Calls the service directly, so callers that are not already on the queued thread should
		/// use RenameWorkspaceAsync. Returns the service's result, or an empty string on failure.
		/// </summary>
		internal string RenameWorkspace(string workspacePath, string newName)
		{
			try
			{
				return Service.RenameWorkspace(Project.Current.GetID(), 
					workspacePath, newName);
			}
			catch (Exception ex)
			{
				ProcessException(nameof(RenameWorkspace), ex);
			}

			return string.Empty;
		}

		#endregion

		#region Copy Workspace

		/// <summary>
		/// Returns null when there is no source or the copy fails. The copy includes products, and
		/// child's name and title are set to the copied workspace's name before it is added to the
		/// ortho or reality container chosen by the copy's flag.
		/// </summary>
		internal async Task<Item> CopyWorkspaceToProjectAsync(ItemInfoValue child, ItemInfoValue? basedOn)
		{
			if (basedOn == null)
				return null;
			var inf = await CopyWorkspaceAsync(basedOn.Value, child, true);
			if (inf == null)
				return null;
			child.name = child.title = inf.GetName();

			return await ProjectOperationHelpers.AddToProject(inf.GetIsRealityMapping() ? c_RealityWksContainerTypeID : c_OrthoWksContainerTypeID, child);
		}

		/// <summary>
		/// Forwards the catalog paths of both item infos to the path-based overload.
		/// </summary>
		internal Task<IOrthoWorkspaceInfoInterop> CopyWorkspaceAsync(ItemInfoValue source, ItemInfoValue destination, bool inclProds = true, string auxInfo = "")
		{
			return CopyWorkspaceAsync(source.catalogPath, destination.catalogPath, inclProds, auxInfo);
		}

		internal async Task<IOrthoWorkspaceInfoInterop> CopyWorkspaceAsync(string source, string destination, bool inclProds = true, string auxInfo = "")
		{
			// An existing destination folder aborts the copy with a message and a null result, so
			// nothing gets overwritten.
			if (Directory.Exists(destination))
			{
				DialogManager.ShowMessageBox(string.Format(MB.WorkspaceExists, destination), MB.FailedToPaste, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return null;
			}

			var txt = OrthoUtils.IsRMWksPath(source) ? MB.CopyingRMWks : MB.CopyingOMWks;
			using (ProgressorSource progSource = new ProgressorSource(new ProgressDialog(txt, false)))
			{
				return await QueuedTask.Run(() =>
				{
					try
					{
						return Service.CopyWorkspace(Project.Current.GetID(), source, destination, inclProds, auxInfo);
					}
					catch (Exception ex)
					{
						ProcessException(nameof(CopyWorkspaceAsync), ex);
					}
					return null;
				}, progSource.Progressor);
			}
		}

		#endregion Copy Workspace

		#region Delete Workspace

		/// <summary>
		/// Returns true only when the service call completes without throwing.
		/// </summary>
		internal Task<bool> RemoveWorkspaceAsync(string workspacePath)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					Service.RemoveWorkspace(Project.Current.GetID(), workspacePath);
					return true;
				}
				catch (Exception ex)
				{
					ProcessException(nameof(RemoveWorkspaceAsync), ex);
				}
				return false;
			});
		}

		/// <summary>
		/// Deletes by the item's path; the item must be non-null.
		/// </summary>
		internal async Task<bool> DeleteWorkspaceFromProjectAsync(Item projectItem)
		{
			return await DeleteWorkspaceAsync(projectItem.Path);
		}

		/// <summary>
		/// Returns true only when the service call completes without throwing.
		/// </summary>
		internal Task<bool> DeleteWorkspaceAsync(string workspacePath)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					Service.DeleteWorkspace(Project.Current.GetID(), workspacePath);
					return true;
				}
				catch (Exception ex)
				{
					ProcessException(nameof(DeleteWorkspaceAsync), ex);
				}
				return false;
			});
		}

		#endregion Delete Workspace

		#region Execute 

		/// <summary>
		/// Unlike the other methods, this one has no try/catch: a service exception faults the
		/// returned task, and the result object is whatever the service returns for that command.
		/// </summary>
		internal Task<object> ExecuteAsync(esriOrthoWksCommand command, object input)
		{
			return QueuedTask.Run(() => Service.Execute(Project.Current.GetID(), command, input));
		}

		#endregion Execute
	}
}
