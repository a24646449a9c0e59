/*
 * Connects the knowledge graph module to the native services it finds through ServiceManager.
 * Static wrappers call the link chart and editing services and turn their COM errors into managed
 * exceptions through TranslateCOMException. The explicit IKnowledgeGraphSync members are callbacks
 * from the service side: they parse the XML they receive into CIM objects, update module state
 * such as the investigation-to-model map and the data-update suppression counter, and pass the
 * news on through module events, load-table panes or DataUpdated. A set of Update... methods reads
 * the selection in a knowledge graph view's contents tree and turns framework states on or off, so
 * commands are enabled only for fitting selections. ConnectEvents subscribes and unsubscribes the
 * module's handlers as a pair.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Search.Internal.ServiceContracts;
using MimeTypes;
using yWorks.Layout;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public sealed partial class KnowledgeGraphModule : Module
      , IInternalKnowledgeGraphModule
      , IKnowledgeGraphSync
      , IKnowledgeLinkChartServiceSync
	{
		/// <summary>
		/// Each of these four service properties finds its service through ServiceManager on first
		/// read and caches it in a static field. While Find returns null, every read asks again.
		/// </summary>
		internal static IKnowledgeGraphQueryService KnowledgeGraphQueryService
		{
			get
			{
				if (_knowledgeGraphQueryService == null)
				{
					_knowledgeGraphQueryService = ServiceManager.Find<IKnowledgeGraphQueryService>();
				}
				return _knowledgeGraphQueryService;
			}
		}

		internal static IKnowledgeLinkChartService KnowledgeLinkChartService
		{
			get
			{
				if (_KnowledgeLinkChartService == null)
				{
					_KnowledgeLinkChartService = ServiceManager.Find<IKnowledgeLinkChartService>();
				}
				return _KnowledgeLinkChartService;
			}
		}

		internal static ILocateXTService LocateXTService
		{
			get
			{
				if (_locateXTService == null)
				{
					_locateXTService = ServiceManager.Find<ILocateXTService>();
				}

				return _locateXTService;
			}
		}

		internal static IKnowledgeGraphEditingService KnowledgGrapheEditingService
		{
			get
			{
				if (_knowledgeGraphEditingService == null)
				{
					_knowledgeGraphEditingService = ServiceManager.Find<IKnowledgeGraphEditingService>();
				}
				return _knowledgeGraphEditingService;
			}
		}

		/// <summary>
		/// Builds a map from link chart layer type name to layer URI out of two parallel arrays the
		/// service fills. For example, names ["A","B"] and URIs ["u1","u2"] give {A: u1, B: u2}. A
		/// repeated name makes Dictionary.Add throw ArgumentException, which the COM catch below
		/// does not translate.
		/// </summary>
		internal static Dictionary<string, string> KGService_GetLCLayerURIsAndTypeNames(int repoID, string kgLayerURI)
		{
			// The call must run on the thread Interop expects; otherwise this throws before the
			// service is reached.
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			try
			{
				string[] names_ret, URIs_ret;
				KnowledgeGraphService.GetLCLayerURIsAndTypeNames(repoID, kgLayerURI, out names_ret, out URIs_ret);
				var dict = new Dictionary<string, string>();
				// The loop count comes from the names array, so the URIs array must be at least as
				// long.
				int cnt = names_ret.Length;
				for (int i = 0; i < cnt; i++)
				{
					dict.Add(names_ret[i], URIs_ret[i]);
				}
				return dict;
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				throw KnowledgeGraphModule.TranslateCOMException(e);
			}
		}

		/// <summary>
		/// The investigation URI and ID passed here are the same pair that OnLoadTableUpdate and
		/// OnLoadTableConfirmNamesAndContinue use to find the load-table pane that reports on this
		/// load.
		/// </summary>
		internal static int KGEditService_LoadTable(int repoID, string investigationURI, uint ID, string editOpName, string catalogPath, string loadTableConfigXML, out string[] typeNamesProcessed, out long[] encodedOIDsProcessed)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			try
			{
				return KnowledgGrapheEditingService.LoadTable(repoID, investigationURI, ID, editOpName, catalogPath, loadTableConfigXML, out typeNamesProcessed, out encodedOIDsProcessed);
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				throw KnowledgeGraphModule.TranslateCOMException(e);
			}
		}

		/// <summary>
		/// The service takes each array together with its length. addProps, newRelationships,
		/// updateProperties and typedOIDs_delete must therefore be non-null: reading Length on a
		/// null array throws NullReferenceException here, outside the COM translation.
		/// newRelationships is passed by ref, so the caller sees whatever array the service leaves
		/// in it.
		/// </summary>
		internal static bool KGEditService_PerformMergeOperation(int repoID, string dataConnXML, string editOpName, AddProperties[] addProps, NewProp[] newProps, ref NewRelationship[] newRelationships, UpdateProperties[] updateProperties, PropValue[] propValues, TypedOIDs[] typedOIDs_delete)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			try
			{
				return KnowledgGrapheEditingService.PerformMergeOperation(repoID, dataConnXML, editOpName, addProps, addProps.Length, newProps, ref newRelationships, newRelationships.Length, updateProperties, updateProperties.Length, propValues, typedOIDs_delete, typedOIDs_delete.Length);
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				throw KnowledgeGraphModule.TranslateCOMException(e);
			}
		}

		/// <summary>
		/// The state is activated only when exactly one node is selected and that node is an
		/// investigation node. A null view, an empty selection or a multiple selection deactivates
		/// it.
		/// </summary>
		internal static void UpdateCanRenameInvestigationTOC(IKnowledgeGraphViewVM view)
		{
			if (view != null && view.SelectedItemInTOC?.Count == 1 && view?.SelectedItemInTOC.FirstOrDefault() is KnowledgeGraphTreeInvestigationViewModel)
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanRenameInvestigationTocState);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanRenameInvestigationTocState);
			}
		}

		/// <summary>
		/// Uses the same single-selection rule as investigation rename, applied to query definition
		/// nodes.
		/// </summary>
		internal static void UpdateCanRenameQueryTOC(IKnowledgeGraphViewVM view)
		{
			if (view != null && view.SelectedItemInTOC?.Count == 1 && view?.SelectedItemInTOC.FirstOrDefault() is KnowledgeGraphTreeQueryDefinitionViewModel)
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanRenameQueryTocState);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanRenameQueryTocState);
			}
		}

		/// <summary>
		/// Unlike the rename checks, any number of nodes from one up qualifies, as long as every
		/// node is a query definition. An empty selection fails the Count &gt;= 1 test.
		/// </summary>
		internal static void UpdateCanCopyQueryToc(IKnowledgeGraphViewVM view)
		{
			if (view != null && view.SelectedItemInTOC?.Count >= 1 && view != null &&
				view.SelectedItemInTOC.All(p => p is KnowledgeGraphTreeQueryDefinitionViewModel))
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanCopyQueryTocState);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanCopyQueryTocState);
			}
		}

		/// <summary>
		/// Copying to the clipboard needs exactly one query definition, while the copy state above
		/// accepts several.
		/// </summary>
		internal static void UpdateCanCopyQueryToClipboardToc(IKnowledgeGraphViewVM view)
		{
			if (view != null && view.SelectedItemInTOC?.Count == 1 && view?.SelectedItemInTOC.FirstOrDefault() is KnowledgeGraphTreeQueryDefinitionViewModel)
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanCopyQueryToClipboardTocState);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanCopyQueryToClipboardTocState);
			}
		}


		/// <summary>
		/// Takes the concrete view model and indexes the first item directly. Any single type node
		/// qualifies, whatever its Dataset is.
		/// </summary>
		internal static void UpdateCanConfigureOverviewToc(KnowledgeGraphViewVM view)
		{
			if (view?.SelectedItemInTOC?.Count == 1 && view?.SelectedItemInTOC[0] is KnowledgeGraphTreeTypeViewModel)
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanOpenConfigureOverviewState);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanOpenConfigureOverviewState);
			}
		}

		/// <summary>
		/// Pasting needs one selected Queries folder node and a non-null clipboard in which every
		/// item has the query definition type ID. The clipboard is read on every call, before the
		/// selection is tested. An empty clipboard list passes All, so the state still activates
		/// when the other tests hold.
		/// </summary>
		internal static void UpdateCanPasteQueryToc(IKnowledgeGraphViewVM view)
		{
			var dataItemsInClipboard = ProxyClipboard.Get();
			if (view != null && view.SelectedItemInTOC?.Count == 1 && view?.SelectedItemInTOC.FirstOrDefault() is KnowledgeGraphTreeNodeQueryViewModel_Queries && dataItemsInClipboard != null)
			{
				if (dataItemsInClipboard.All(ci => ci.ItemInfoValue.typeID.Equals(KnowledgeGraphConstants.KnowledgeGraphQueryDefinitionTypeID)))
				{
					FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanPasteQueryTocState);
					return;
				}
			}
			// Reached whenever any test fails, including a clipboard that holds other item types.
			FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanPasteQueryTocState);
		}

		/// <summary>
		/// Deletion follows the same rule as copying: one or more nodes, all of them query
		/// definitions.
		/// </summary>
		internal static void UpdateCanDeleteQueryToc(IKnowledgeGraphViewVM view)
		{
			if (view != null && view.SelectedItemInTOC?.Count >= 1 && view != null &&
				view.SelectedItemInTOC.All(p => p is KnowledgeGraphTreeQueryDefinitionViewModel))
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanDeleteQueryTocState);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanDeleteQueryTocState);
			}
		}

		/// <summary>
		/// Enabled only for one selected type node whose Dataset is Entity or Relationship and
		/// whose CanSetSymbology is true. For example, a single relationship type node with
		/// CanSetSymbology false leaves the state off.
		/// </summary>
		internal static void UpdateCanSetSymbology(IKnowledgeGraphViewVM view)
		{
			bool canSetSymbology = false;
			if ((view?.SelectedItemInTOC?.Count > 1) || (view?.SelectedItemInTOC?.Count == 0))
			{
				canSetSymbology = false;
			}
			else if (view?.SelectedItemInTOC.FirstOrDefault() is KnowledgeGraphTreeTypeViewModel typeVM)
			{
				if (typeVM.Dataset == KnowledgeGraphItemType.Entity || typeVM.Dataset == KnowledgeGraphItemType.Relationship)
				{
					if (typeVM.CanSetSymbology)
					{
						canSetSymbology = true;
					}
				}
			}

			if (canSetSymbology)
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanSetSymbologyState);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanSetSymbologyState);
			}
		}

		/// <summary>
		/// The investigation property page uses the same single-investigation rule as rename.
		/// </summary>
		internal static void UpdateCanOpenInvestigationProperty(IKnowledgeGraphViewVM view)
		{
			if (view != null && view.SelectedItemInTOC?.Count == 1 && view?.SelectedItemInTOC.FirstOrDefault() is KnowledgeGraphTreeInvestigationViewModel)
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanOpenInvestigationProperty);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanOpenInvestigationProperty);
			}
		}

		/// <summary>
		/// Needs one graph node whose Dataset is Graph or FileKnowledgeGraph. A node of the same
		/// view model type with any other Dataset does not qualify.
		/// </summary>
		internal static void UpdateCanOpenGraphProperty(IKnowledgeGraphViewVM view)
		{
			if (view != null && view.SelectedItemInTOC?.Count == 1 && view?.SelectedItemInTOC.FirstOrDefault() is KnowledgeGraphTreeGraphViewModel gvm &&
				(gvm.Dataset == KnowledgeGraphItemType.Graph || gvm.Dataset == KnowledgeGraphItemType.FileKnowledgeGraph))
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanOpenGraphProperty);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanOpenGraphProperty);
			}
		}

		/// <summary>
		/// Needs one entity or relationship type node. Unlike symbology, CanSetSymbology is not
		/// considered here.
		/// </summary>
		internal static void UpdateCanOpenTypeProperty(IKnowledgeGraphViewVM view)
		{
			if (view != null && view.SelectedItemInTOC?.Count == 1 && view?.SelectedItemInTOC.FirstOrDefault() is KnowledgeGraphTreeTypeViewModel tvm &&
				(tvm.Dataset == KnowledgeGraphItemType.Entity || tvm.Dataset == KnowledgeGraphItemType.Relationship))
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanOpenTypeProperty);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanOpenTypeProperty);
			}
		}

        /// <summary>
        /// Accepts a selection of any size above zero when every node's Dataset is one of the nine
        /// listed kinds. A single node of any other kind turns the state off for the whole
        /// selection.
        /// </summary>
        internal static void UpdateCanSaveDefaultPropertiesInvestigation(IKnowledgeGraphViewVM view)
		{
			if (view != null && view.SelectedItemInTOC.Any() && view != null &&
				view.SelectedItemInTOC.All(p =>
				p.Dataset == KnowledgeGraphItemType.Entity ||
				p.Dataset == KnowledgeGraphItemType.Relationship ||
				p.Dataset == KnowledgeGraphItemType.Graph ||
				p.Dataset == KnowledgeGraphItemType.FileKnowledgeGraph ||
				p.Dataset == KnowledgeGraphItemType.Investigation ||
				p.Dataset == KnowledgeGraphItemType.EntityFolder ||
				p.Dataset == KnowledgeGraphItemType.RelationshipFolder ||
				p.Dataset == KnowledgeGraphItemType.MetaFolder ||
				p.Dataset == KnowledgeGraphItemType.ProvenanceGroup))
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanSaveDefaultPropertiesInvestigation);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanSaveDefaultPropertiesInvestigation);
			}
		}

		/// <summary>
		/// Runs service and investigation creation on the QueuedTask with the given progressor,
		/// passing the open project's ID. The returned task completes or faults when the creation
		/// does.
		/// </summary>
		internal static async Task OnKnowledgeGraphServiceCreate(CreateServiceInvestigationParams wizardData, Progressor progressor)
		{
			await QueuedTask.Run(() =>
			{
				KnowledgeGraphService.CreateServiceAndInvestigation(Project.Current.ID, ref wizardData);
			}, progressor);
		}

		/// <summary>
		/// Raised by OnDataModelUpdating after the data model has been refreshed. It runs on the
		/// QueuedTask, with the module instance as sender and the parsed connection as argument.
		/// </summary>
		internal static event System.EventHandler<CIMWorkspaceConnection> DataModelUpdateEvent;

		/// <summary>
		/// Because this method is async void, nothing can reach the caller, so the whole body is
		/// wrapped and logged. The model is refreshed before the event is raised, so subscribers
		/// see the updated model. XML that parses to null returns without raising the event.
		/// </summary>
		async void IKnowledgeGraphSync.OnDataModelUpdating(string workspaceConnectionString)
		{
			try
			{
				var cimwrkspConnection = XmlUtil.FromXml<CIMWorkspaceConnection>(workspaceConnectionString);
				if (cimwrkspConnection == null)
					return;

				await DataModelHelper.DataModelUpdateAsync(cimwrkspConnection);

				await QueuedTask.Run(() =>
				{
					// Takes a snapshot of the subscribers on the worker thread; it is null when
					// there are none.
					var handlers = DataModelUpdateEvent?.GetInvocationList();
					if (handlers == null)
						return;
					// Each subscriber is invoked on its own, so one that throws is logged and the
					// handlers after it still run.
					foreach (var handler in handlers)
					{
						try
						{
							((System.EventHandler<CIMWorkspaceConnection>)handler)(_this, cimwrkspConnection);
						}
						catch (System.Exception ex)
						{
							EventLog.Write(EventLog.EventType.Error, $"OnDataModelUpdating, subscriber error. {ex.Message}");
						}
					}
				});
			}
			catch (System.Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, $"OnDataModelUpdating, unexpected error. {ex.Message}");
			}
		}

		/// <summary>
		/// The thread check sits outside the try, so a wrong-thread call throws to the caller
		/// instead of being logged. The method publishes a Rename action carrying the raw
		/// investigation XML and the new name.
		/// </summary>
		async void IKnowledgeGraphSync.OnInvestigationRenamed(int projectID, string investigationXml, string newName)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				await InvestigationEvent.PublishAsync(new InvestigationEventArgs(investigationXml, newName, InvestigationEventAction.Rename));
			}
			catch (System.Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, $"OnInvestigationRenamed, unexpected error. {ex.Message}");
			}
		}

		/// <summary>
		/// -1 means no usable project. It is returned both when the call comes from the wrong
		/// thread and when no project is open.
		/// </summary>
		int IKnowledgeGraphSync.GetCurrentOpenProjectID()
		{
			try
			{
				Interop.ThrowOnWrongThread();
			}
			catch
			{
				// Caller is not expecting an exception.  Return an invalid ID.
				return -1;
			}
			var proj = CoreModule.CurrentProject;
			return proj == null ? -1 : proj.ID;
		}

		/// <summary>
		/// Registers a model for the investigation keyed by its URI, replacing any entry for the
		/// same URI, and does so under the lock that guards _knowledgeGraphs.
		/// </summary>
		async void IKnowledgeGraphSync.OnInvestigationOpening(int projectID, string investigationXml, bool isNew)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				var investigation = XmlUtil.FromXml<CIMKnowledgeGraphInvestigation>(investigationXml);
				if (investigation == null)
					return;

				// DataConnection is null when the investigation's connection is not a
				// CIMWorkspaceConnection.
				var kgm = new KnowledgeGraphModel() { DataConnection = investigation.DataConnection as CIMWorkspaceConnection};

				lock (_knowledgeGraphsDictionary_LOCK)
				{
					_knowledgeGraphs[investigation.URI] = kgm;
				}
				// Only a newly created investigation opens a view. Its project item is matched by
				// InvestigationCimPath equal to the URI.
				if (isNew)
				{
					DataModelHelper.GetIsArcGisManaged(kgm.DataConnection);
					var item = Project.Current.GetItems<KnowledgeGraphInvestigationProjectItem>().FirstOrDefault(i => i.InvestigationCimPath == investigation.URI);
					if (item != null)
					{
						var kgip = item as KnowledgeGraphInvestigationProjectItem;
						if (kgip != null)
						{
							// No view is opened in test mode. Otherwise the view is opened through
							// the WPF dispatcher, and awaiting the BeginInvoke operation waits
							// until it has run.
							if (!FrameworkApplication.TestMode)
							{
								await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
								{
									OnKnowledgeGraphViewOpenInternal(kgip.Name, kgip.KnowledgeGraphName, kgip);
								}));
							}
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, $"OnInvestigationOpening, unexpected error. {ex.Message}");
			}
		}

		/// <summary>
		/// Forwards progress to the load-table pane that matches the investigation URI and instance
		/// ID. When no pane matches, the update is dropped.
		/// </summary>
		void IKnowledgeGraphSync.OnLoadTableUpdate(string investigationURI, uint ID, long rowsProcessed, long totalRows, string errorsSinceLastCall)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				var ltp = GetLoadTableViewModel(investigationURI, ID); if (ltp != null)
				{
					ltp.NotifyImportProgress(rowsProcessed, totalRows, errorsSinceLastCall);
				}
			}
			catch (System.Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, $"OnLoadTableUpdate, unexpected error. {ex.Message}");
			}
		}

		/// <summary>
		/// Returning true lets the load continue. That is also the answer when no pane matches or
		/// an error is caught, so a missing pane or a failure here does not stop the load.
		/// </summary>
		bool IKnowledgeGraphSync.OnLoadTableConfirmNamesAndContinue(string investigationURI, uint ID, object[] columns, string[] values, string[] names)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				var ltp = GetLoadTableViewModel(investigationURI, ID);
				return ltp == null ? true : ltp.NotifyConfirmTypeNamesAndContinue(columns, values, names);
			}
			catch (System.Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, $"OnLoadTableConfirmNamesAndContinue, unexpected error. {ex.Message}");
				return true;
			}
		}

		/// <summary>
		/// Searches the open panes that have the load-table view ID. Any exception during the
		/// search, including one raised by a pane that is not a LoadTableViewModel, is logged and
		/// gives null.
		/// </summary>
		private LoadTableViewModel GetLoadTableViewModel(string investigationURI, uint ID)
		{
			try
			{
				return FrameworkApplication.Panes.Find(KnowledgeGraphConstants.LoadTableViewID).Select(ltp => (ltp as LoadTableViewModel)).FirstOrDefault(ltp => ltp.AssociatedKnowledgeGraph.InvestigationCimPath == investigationURI && ltp.InstanceID == ID);
			}
			catch (System.Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, $"GetLoadTableViewModel, unexpected error. {ex.Message}");
				return null;
			}
		}

		/// <summary>
		/// Sets the map's BlockNewMemberOperation flag. When no map is found for the URI, it logs
		/// the problem and returns false.
		/// </summary>
		bool IKnowledgeGraphSync.SetAddingMapMemberViaOperationOnMap(string mapURI, bool addingMapMemberViaOperation)
		{
			var map = MappingInternal.FindMap(mapURI);
			if (map == null)
			{
				EventLog.Write(EventLog.EventType.Error, $"SetAddingMapMemberViaOperationOnMap, map {mapURI} not found!");
				return false;
			}
			map.BlockNewMemberOperation = addingMapMemberViaOperation;
			return true;
		}

		/// <summary>
		/// Begin and End nest through a counter, and DataUpdatedCalled is cleared only at the
		/// outermost Begin. For example, Begin, Begin (2), End (1), End (0) leads to at most one
		/// DataUpdated run, after the last End.
		/// </summary>
		void IKnowledgeGraphSync.OnBeginConsolidateDataEditingEvents()
		{
			if (0 == IgnoreDataUpdated)
				DataUpdatedCalled = false;
			++IgnoreDataUpdated;
		}

		void IKnowledgeGraphSync.OnEndConsolidateDataEditingEvents()
		{
			// An End without a matching Begin leaves the counter at zero instead of letting it go
			// negative.
			if (0 < IgnoreDataUpdated)
				--IgnoreDataUpdated;
			// The deferred refresh passes all nulls and is started without being awaited.
			if (0 == IgnoreDataUpdated && DataUpdatedCalled)
				QueuedTask.Run(async () => await DataUpdated(null, null, null, null, null, null));
		}

		/// <summary>
		/// Converts the native edit report into per-kind typed ID sets and hands adds, updates and
		/// deletes to DataUpdated in one call. Empty XML or null edits return before any work is
		/// done.
		/// </summary>
		async void IKnowledgeGraphSync.OnDataEditsCompleted(string workspaceConnectionXML, esriDataSourcesGDB.IKnowledgeGraphEdits KGEdits)
		{
			if (string.IsNullOrEmpty(workspaceConnectionXML) || KGEdits == null)
				return;
			try
			{
				var wc = XmlUtil.FromXml<CIMWorkspaceConnection>(workspaceConnectionXML);
				if (wc == null)
					return;

				// The model's type name lists are read once and then used by the local GetTypedIDs
				// to classify every type in all three reports.
				var entityTypeNames = DataModelHelper.GetDataModelEntityTypeNames(wc);
				var relationshipTypeNames = DataModelHelper.GetDataModelRelationshipTypeNames(wc);
				var provenanceTypeName = DataModelHelper.GetProvenanceTypeName(wc);

				string[] typeNames;
				array_uint typeNameIDCounts;
				array_uint IDs;
				// The same three out variables are reused for adds, updates and deletes. Each
				// result is converted before the next call overwrites them.
				KGEdits.GetAdds(out typeNames, out typeNameIDCounts, out IDs);
				var addedTypedIDs = GetTypedIDs(typeNames, typeNameIDCounts, IDs);

				KGEdits.GetUpdates(out typeNames, out typeNameIDCounts, out IDs);
				var updatedTypedIDs = GetTypedIDs(typeNames, typeNameIDCounts, IDs);

				KGEdits.GetDeletes(out typeNames, out typeNameIDCounts, out IDs);
				var deletedTypedIDs = GetTypedIDs(typeNames, typeNameIDCounts, IDs);

				await DataUpdated(wc, addedTypedIDs, updatedTypedIDs, deletedTypedIDs, null, null);

				// The edit report gives the type names, how many IDs each has and the IDs in that order;
				// they are grouped by type into the entity, relationship and provenance (meta) sets. Types
				// that the data model no longer names are left out.
				ERMTypedIDs GetTypedIDs(string[] names, array_uint idCounts, array_uint ids)
				{
					var entityIDs = new Dictionary<string, List<object>>();
					var relationshipIDs = new Dictionary<string, List<object>>();
					var metaIDs = new Dictionary<string, List<object>>();
					// next walks through ids across all types and advances even for a type that is
					// then skipped, so later types still receive their own IDs. For example, names
					// [A, B], counts [2, 1] and ids [10, 11, 12] give A the IDs 10 and 11 and give
					// B the ID 12.
					int next = 0;
					for (int t = 0; t < (names?.Length ?? 0); ++t)
					{
						// A missing count is treated as zero, and the inner loop stops early if
						// ids runs out. Short arrays therefore give fewer IDs instead of an
						// exception.
						int count = idCounts != null && t < idCounts.Count ? (int)idCounts[t] : 0;
						var typeIDs = new List<object>(count);
						for (int k = 0; k < count && ids != null && next < ids.Count; ++k)
							typeIDs.Add((long)ids[next++]);
						var name = names[t];
						Dictionary<string, List<object>> target = null;
						// Entity names are checked first, then relationship names, then the
						// provenance name, so a name found in more than one list goes to the first
						// that matches.
						if (entityTypeNames?.Contains(name) ?? false)
							target = entityIDs;
						else if (relationshipTypeNames?.Contains(name) ?? false)
							target = relationshipIDs;
						else if (name == provenanceTypeName)
							target = metaIDs;
						// A type with no IDs produces no key.
						if (target == null || typeIDs.Count == 0)
							continue;
						// A type named twice in one report has its IDs merged under a single key.
						if (target.TryGetValue(name, out var existing))
							existing.AddRange(typeIDs);
						else
							target[name] = typeIDs;
					}
					return new ERMTypedIDs(entityIDs, relationshipIDs, metaIDs);
				}
			}
			catch (System.Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, $"OnDataEditsCompleted, unexpected error. {ex.Message}");
			}
		}

		/// <summary>
		/// _hookedEvents makes both directions idempotent: a second connect does not subscribe
		/// twice, and a disconnect without a connect does nothing. The subscribe list and the
		/// unsubscribe list must stay matched.
		/// </summary>
		private void ConnectEvents(bool connect)
		{
			if (connect)
			{
				if (_hookedEvents)
					return;

				ActiveWindowChangedEvent.Subscribe(OnActiveWindowChanged);
				InvestigationReadyEvent.Subscribe(OnInvestigationReadyEvent);
				ArcGIS.Desktop.Core.Events.PortalSignOnChangedEvent.Subscribe(OnPortalSignOnChanged);
				InvestigationEvent.Subscribe(OnInvestigationEvent);
				ApplicationClosingEvent.Subscribe(ApplicationClosing);

				_hookedEvents = true;
			}
			else
			{
				if (!_hookedEvents)
					return;

				ActiveWindowChangedEvent.Unsubscribe(OnActiveWindowChanged);
				InvestigationReadyEvent.Unsubscribe(OnInvestigationReadyEvent);
				ArcGIS.Desktop.Core.Events.PortalSignOnChangedEvent.Unsubscribe(OnPortalSignOnChanged);
				InvestigationEvent.Unsubscribe(OnInvestigationEvent);
				ApplicationClosingEvent.Unsubscribe(ApplicationClosing);

				_hookedEvents = false;
			}
		}

		/// <summary>
		/// Runs KnowledgeGraphService.CloseAllFKGConnections on the QueuedTask when the application
		/// closes and returns that task to the closing event.
		/// </summary>
		private Task ApplicationClosing(CancelEventArgs args)
		{
			return QueuedTask.Run(KnowledgeGraphService.CloseAllFKGConnections);
		}

		/// <summary>
		/// Maps an HRESULT to a managed exception; codes not listed return null from the lambda.
		/// The KnowledgeGraphServiceException cases fall back to a resource message when the COM
		/// message is blank and keep the COM exception as the inner exception.
		/// </summary>
		internal static Exception TranslateCOMException(Exception e)
		{
			return
			  ExceptionTranslator.Translate(e, (hr =>
			  {
				  switch (hr)
				  {
					  // Mapping to OperationCanceledException lets callers handle this the same
					  // way as task cancellation.
					  case -2147467260: //E_ABORT
						return new OperationCanceledException(e.Message);
					  case -2147220992:
						return new KnowledgeGraphServiceException(
                                          string.IsNullOrWhiteSpace(e.Message) ? 
                                            Resources.Error_Unexpected :
                                            e.Message, e);
                      case -2147164157://KG_EXISTING_EDITS_LOST
						return new KnowledgeGraphServiceException(
                                         string.IsNullOrWhiteSpace(e.Message) ? 
                                            Resources.Error_ExistingEdits :
                                            e.Message, e);
                      // These two codes map to dedicated exception types that receive neither the
                      // COM message nor the inner exception.
                      case -2147220655://DTYPE_E_TYPEMISMATCH
						return new KnowledgeGraphTypeNotInDataModelException();
				      case -2147164156://GDB_E_SQLALOPENCYPHER_BAD_INPUT
					    return new KnowledgeGraphOpenCypherQueryException();
					  case -2147164158://GDB_E_INVALID_NAME
						  return new KnowledgeGraphServiceException(
                                              string.IsNullOrWhiteSpace(e.Message) ? 
                                            Resources.Error_BadName :
                                            e.Message, e);
                      case -2147164159:
                          return new KnowledgeGraphServiceException(
                                              string.IsNullOrWhiteSpace(e.Message) ? 
                                            Resources.Error_DataModel :
                                            e.Message, e);
				  }
				  return null;
			  }));
		}
	}
}
