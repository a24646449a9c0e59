/*
 * Collects the link chart selection and encodes it as a flat array of IDs, and handles the
 * community and data model designer ribbon commands. The selection comes from the knowledge graph
 * layer's editable map members and is turned into a SelectionSet.
 * MapMemberIDSetToLinkChartMemberIDArray flattens that set into groups by link chart table, and
 * LinkChartSelectionStats reads the groups back into per-table counts. Ribbon handlers find the
 * active pane and forward to its view model. Opening the designer reuses a pane with a matching
 * service URI before creating one. Export and import move data model design JSON between the
 * project and files, and test arguments can replace the browse dialogs.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using static ESRI.ArcGIS.ItemIndex.CatalogItemIndexRequestEnum;
using ArcGIS.Desktop.Editing;
using System.Windows;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
	{
		/// <summary>
		/// Encodes the IDs of the link chart members as a flat array of groups.
		/// Each group holds the link chart table code, then the number of IDs,
		/// then the IDs themselves.
		/// </summary>
		public long[] MapMemberIDSetToLinkChartMemberIDArray(MapMemberIDSet mmIDSet, long mask = 15, List<string> typeNames = null)
		{
			// The target URI comes from the selection set's map. If that is null or empty, the
			// first contributing member's map URI is used, and it is kept for all later members.
			string targetUri = mmIDSet.InternalIDSet.Map?.URI;

			List<long> LCExtractedIDList = new List<long>();
			// Only feature layers and standalone tables whose connection is a
			// CIMKnowledgeGraphTableDataConnection add a group; any other member is skipped.
			foreach (var (mm, idList) in mmIDSet.ToDictionary())
			{
				CIMDataConnection mmDtCn = null;
				if (mm is FeatureLayer fl)
					mmDtCn = fl.GetDataConnection();
				else if (mm is StandaloneTable st)
					mmDtCn = st.GetDataConnection();
				else
					continue;

				var lcDtCn = mmDtCn as CIMKnowledgeGraphTableDataConnection;
				if (lcDtCn == null)
					continue;

				if (string.IsNullOrEmpty(targetUri))
					targetUri = mm.Map?.URI;

				string typeName = null;
				LinkChartTableID lcTableID = LinkChartTableID.NODES;

				// The dataset name is parsed against the target URI into a type name and a table
				// ID. If typeName stays null, the member is not a link chart view and is left out.
				KnowledgeLinkChartService.ExtractTypeNameFromLinkChartViewName(lcDtCn.Dataset, targetUri, out typeName, out lcTableID);

				if (typeName != null)
				{
					// Mask bits gate the tables: 1 for code 0, 2 for LINKS, 4 for AGGRNODES and 8
					// for AGGRLINKS. A cleared bit drops that table, and the default 15 keeps all
					// four. For example, mask 5 keeps code 0 and AGGRNODES and drops LINKS and
					// AGGRLINKS.
					if ((mask & 1) != 0 || (int)lcTableID != 0)
					{
						if ((mask & 2) != 0 || lcTableID != LinkChartTableID.LINKS)
						{
							if ((mask & 4) != 0 || lcTableID != LinkChartTableID.AGGRNODES)
							{
								if ((mask & 8) != 0 || lcTableID != LinkChartTableID.AGGRLINKS)
								{
									// One type name is added per emitted group, in order, so
									// typeNames[i] belongs to the i-th group. Two members of the
									// same type add the name twice.
									typeNames?.Add(typeName);

									// Each group is the table code, then the ID count, then the
									// IDs. For example, a LINKS member with IDs 7 and 9 appends
									// [(long)LINKS, 2, 7, 9].
									LCExtractedIDList.Add((long)lcTableID);
									LCExtractedIDList.Add(idList.Count);
									LCExtractedIDList.AddRange(idList);
								}
							}
						}
					}
				}
			}

			return LCExtractedIDList.ToArray();
		}

		public SelectionSet GetLinkChartSelection(KnowledgeGraphLayer knowledgeGraphLayer)
		{
			// The builder is bound to the layer's map, so every added member must belong to that
			// map.
			var selSetBuilder = new SelectionSetBuilder(knowledgeGraphLayer?.Map);

			foreach (var layer in EnumerateEditableMapMembers(knowledgeGraphLayer))
			{
				var flyr = layer as FeatureLayer;

				// The selection is disposed at the end of each pass by the using declaration.
				using var sel = flyr.GetSelection();
				// Members with no selected rows are left out, so each entry in the set holds at
				// least one ID.
				if (sel != null && sel.GetCount() >= 1)
				{
					selSetBuilder.Add(flyr, sel.GetObjectIDs());
				}
			}

			return selSetBuilder.ToPublicSelectionSet();
		}

		/// <summary>
		/// Combines the two steps. The selection is read through the layer API, and the async
		/// overload below runs the whole call inside QueuedTask.Run.
		/// </summary>
		public long[] GetLinkChartSelectionAsEncodedArray(KnowledgeGraphLayer knowledgeGraphLayer, long mask = 15, List<string> typeNames = null)
		{
			var selSet = GetLinkChartSelection(knowledgeGraphLayer);
			return MapMemberIDSetToLinkChartMemberIDArray(selSet, mask, typeNames);
		}
		public async Task<long[]> GetLinkChartSelectionAsEncodedArrayAsync(KnowledgeGraphLayer knowledgeGraphLayer, int mask = 15)
		{
            long[] selection = null;
            // This overload cannot return type names, and its int mask is widened to long for the
            // encoder.
            await QueuedTask.Run(() => { selection = GetLinkChartSelectionAsEncodedArray(knowledgeGraphLayer, mask); });
			return selection;
        }

		/// <summary>
		/// Expects the layout from MapMemberIDSetToLinkChartMemberIDArray. An empty array returns
		/// four zero counts.
		/// </summary>
		public Dictionary<LinkChartTableID, long> LinkChartSelectionStats(long[] lcSelection)
		{
			var result = new Dictionary<LinkChartTableID, long>();
			// All four codes are seeded with zero, so tables with no group still report 0 and +=
			// finds its key. A code outside these four throws KeyNotFoundException.
			result[LinkChartTableID.AGGRLINKS] = 0;
			result[LinkChartTableID.AGGRNODES] = 0;
			result[LinkChartTableID.LINKS] = 0;
			result[LinkChartTableID.NODES] = 0;

			long start = 0;
			while (start < lcSelection.Length)
			{
				var code = (LinkChartTableID)lcSelection[start];
				var count = (long)lcSelection[start+1];
				result[code] += count;
				// Skips the code, the count and count IDs. For example, [LINKS,2,7,9,NODES,1,4]
				// adds 2 to LINKS, moves start from 0 to 4, adds 1 to NODES and ends at 7.
				start = start + count + 2;
			}

			return result;
		}

		#region Private methods

		/// <summary>
		/// Runs cmdFunc under a cancelable progress dialog, and both are disposed after the awaited
		/// run finishes. Any exception goes to HandleCommandError and returns default(TResult), so
		/// callers get null, false or zero instead of an exception.
		/// </summary>
		private async Task<TResult> RunCommandWithAutoRefreshDataModel<TResult>(
			string cmdName, string cmdProgressMsg, string cmdCancelMsg, string cmdNoopMsg,
			Func<CancelableProgressor, TResult> cmdFunc)
		{
			try
			{
				using (var progressDialog = new ProgressDialog(cmdProgressMsg, cmdCancelMsg, true))
				using (var cps = new CancelableProgressorSource(progressDialog))
					return await RunWithAutoRefreshDataModel(progressDialog, cps, cmdName, cmdFunc);
			}
			catch (Exception e)
			{
				HandleCommandError(e, cmdName, "RunCommandWithAutoRefreshDataModel");
				return default;
			}
		}

		#endregion Private methods

		#region "Mapping -> Knowledge Graph" Interface Implementation

		/// <summary>
		/// Explicit interface member that hands out the shared KGInternal instance.
		/// </summary>
		IKGInternal IInternalKnowledgeGraphModule.GetKGInternal()
		{
			return KGInternal.Instance;
		}

		#endregion "Mapping -> Knowledge Graph" Interface Implementation

		#region Community Ribbon

		internal static void CommunitySortEntitiesAscending()
		{
			GetActiveCommunityView()?.SortEntitiesAscendingCommand?.Execute(null);
		}

		internal static void CommunitySortEntitiesDescending()
		{
			GetActiveCommunityView()?.SortEntitiesDescendingCommand?.Execute(null);
		}

		/// <summary>
		/// Returns null when the active pane is not a community view, so the sort commands above do
		/// nothing through their null-conditional calls.
		/// </summary>
		internal static CommunityViewModel GetActiveCommunityView()
		{
			CommunityViewModel activeView = null;
			if (FrameworkApplication.Panes.ActivePane is CommunityViewModel communityViewModel)
				activeView = communityViewModel;

			return activeView;
		}
		#endregion Community Ribbon

		#region DataModelDesigner Ribbon

		[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
		internal static async void OpenDataModelDesigner()
		{
			CIMWorkspaceConnection selectedWkConn = null;
			var graphName = string.Empty;

			var selectedPane = FrameworkApplication.Panes.ActivePane;

			if (selectedPane is KnowledgeGraphViewVM kgPane)
			{
				selectedWkConn = kgPane.DataConnection;
				graphName = kgPane.GraphName;
			}
			else if (selectedPane is MapPaneViewModel mapPane)
			{
				var activeMap = mapPane.MapView?.Map;

				// For now we're limiting the map pane ribbon button to only work if the
				// active map is a KG map.
				if (activeMap != null && activeMap.MapType == MapType.LinkChart)
				{
					// Only the first knowledge graph layer in the flattened list is used, even if
					// the map holds several.
					var kgLayer = activeMap.GetLayersAsFlattenedList()?.OfType<KnowledgeGraphLayer>().FirstOrDefault();
					
					if (kgLayer != null)
					{
						// The data connection is read on the queued task, and the result is used
						// back on the calling context.
						var dataConn = await QueuedTask.Run(() => kgLayer.GetDataConnection());
						// The graph name is set only for a CIMKnowledgeGraphDataConnection.
						// Otherwise it stays empty, but the workspace connection is still derived.
						if (dataConn is CIMKnowledgeGraphDataConnection kgDataConn)
							graphName = kgDataConn.Dataset;

						selectedWkConn = DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(dataConn);
					}
				}
				else
				{
					var layer = GetActiveKnowledgeGraphLayer(null);
					if (layer != null)
					{
						var dataConnection = await QueuedTask.Run(() => layer.GetDataConnection());
						if (dataConnection is CIMKnowledgeGraphDataConnection kgDataConn)
							graphName = kgDataConn.Dataset;

						selectedWkConn = DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(dataConnection);
					}
				}
			}

			// Nothing opens when no workspace connection was found for the active pane.
			if (selectedWkConn != null)
			{
				// search for existing open pane
				var serviceURI = DataConnectionHelper.GetServiceURIFromDataConnection(selectedWkConn);
				// Every pane under the designer view ID is cast to DataModelDesignerViewModel. The
				// first one with the same service URI is reused, which keeps one designer per
				// service.
				var existedDMDPane = FrameworkApplication.Panes.Find(KnowledgeGraphConstants.DataModelDesignerViewID)
												.Select(dmdp => (DataModelDesignerViewModel)dmdp)
												.FirstOrDefault(dmdp => dmdp.ServiceURI == serviceURI);

				// CreatePane may return null, hence the null-conditional Activate.
				DataModelDesignerViewModel dmdPane = existedDMDPane ?? DataModelDesignerViewModel.CreatePane(graphName, selectedWkConn);
				dmdPane?.Activate();
			}
		}

		/// <summary>
		/// Catalog version of the open command. It works the same way but takes the connection and
		/// the pane name from the selected knowledge graph project item.
		/// </summary>
		internal static void OpenDataModelDesignerByCatalog()
		{
			var selectedItem = CoreModule.Current.GetSelectedItem(false, true);
			if (selectedItem != null)
			{
				if (selectedItem.Model is KnowledgeGraphProjectItem kgprjItem)
				{
					var dataConnection = kgprjItem.DataConnection;
					if (dataConnection != null)
					{
						// search for existing open pane
						var serviceURI = DataConnectionHelper.GetServiceURIFromDataConnection(dataConnection);
						var existedDMDPane = FrameworkApplication.Panes.Find(KnowledgeGraphConstants.DataModelDesignerViewID)
																		.Select(dmdp => (DataModelDesignerViewModel)dmdp)
																		.FirstOrDefault(dmdp => dmdp.ServiceURI == serviceURI);

						DataModelDesignerViewModel dmdPane = existedDMDPane ?? DataModelDesignerViewModel.CreatePane(kgprjItem.Name, kgprjItem.DataConnection);
						dmdPane?.Activate();
					}
				}
			}
		}

		internal static DataModelDesignerViewModel GetActiveDataModelDesigner()
		{
			DataModelDesignerViewModel activeView = null;
			if (FrameworkApplication.Panes.ActivePane is DataModelDesignerViewModel dmdView)
				activeView = dmdView;

			return activeView;
		}

		/// <summary>
		/// Passes no test arguments, so the browse dialog path runs unless the application is in
		/// test mode.
		/// </summary>
		internal static Task ExportDatamodelDesign() => InternalExportDatamodelDesign();

		// Exposed for internal testing only.
		[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
		[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
		private static async Task<bool> InternalExportDatamodelDesign(string testInvestigationCimPath = null, string testPath = null, string testDMDName = null)
		{
			// Returns true only when the JSON was fetched and written. If the selected item is not
			// a data model configuration, all three strings stay empty.
			var dmdName = string.Empty;
			var investigationCimPath = string.Empty;
			var path = string.Empty;

			// this is exposed for test
			if (!FrameworkApplication.TestMode && string.IsNullOrEmpty(testInvestigationCimPath) && string.IsNullOrEmpty(testPath) && string.IsNullOrEmpty(testDMDName))
			{
				var selectedItem = CoreModule.Current.GetSelectedItem(false, true);
				if (selectedItem?.ProjectItem?.ItemInfoValue is ItemInfoValue iiv && string.Equals(iiv.typeID, KnowledgeGraphConstants.KnowledgeGraphDataModelVisualizationConfigurationTypeID))
				{
					if (selectedItem?.ProjectItem is KnowledgeGraphDataModelVisualizationConfigurationProjectItem kgDataModelDesignItem)
					{
						var dmdBrowseEnv = new BrowseEnvironment(KnowledgeGraphConstants.KnowledgeGraphDataModelDesignFileBrowserFilter)
						{
							Title = Resources.ExportDataModelDesign,
							OverwritePrompt = true,
							IsSaveMode = true,
							IsMultipleSelect = false,
							SelectedText = selectedItem.Name,
							FileExtension = KnowledgeGraphConstants.KnowledgeGraphDataModelDesignFileExtension
						};

						// Cancelling the save dialog ends the export with false.
						if (BrowseDialog.ShowDialog(dmdBrowseEnv) != true)
							return false;

						var proposedSaveFilePath = dmdBrowseEnv.SelectedText;

						investigationCimPath = kgDataModelDesignItem.InvestigationCimPath;
						dmdName = kgDataModelDesignItem.Name;
						// A path rejected by IsValidName ends the export with false and shows no
						// message.
						if (Utilities.IsValidName(proposedSaveFilePath, false))
						{
							path = proposedSaveFilePath;
						}
						else
						{
							return false;
						}
					}
				}
			}
			else
			{
				dmdName = testDMDName;
				investigationCimPath = testInvestigationCimPath;
				path = testPath;
			}

			// Service exceptions are swallowed and turned into null, which the empty check below
			// turns into false.
			var DMDConfigJSON = await QueuedTask.Run(() =>
			{
				try
				{
					return KnowledgeGraphService.GetDMVConfigJSON(Project.Current.ID, investigationCimPath, dmdName);
				}
				catch (Exception)
				{
					// ignore			
				}

				return null;
			});

			if (string.IsNullOrEmpty(DMDConfigJSON))
				return false;

			try
			{
				// WriteAllText replaces any existing file; the dialog's overwrite prompt is the
				// only confirmation. An I/O failure is traced and returns false.
				File.WriteAllText(path, DMDConfigJSON);
				return true;
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.Message);
			}

			return false;
		}

		internal static Task ImportDatamodelDesign() => InternalImportDatamodelDesignAsync();

		/// <summary>
		/// Imports each chosen file as a new configuration in the target folder. Returns true only
		/// if at least one path was given and every parsed file was added.
		/// </summary>
		private static async Task<bool> InternalImportDatamodelDesignAsync(List<string> testFilePaths = null, string testInvestigationCimPath = null)
		{
			var filePaths = new List<string>();
			var investigationCimPath = string.Empty;

			// this is exposed for test
			if (!FrameworkApplication.TestMode && testFilePaths == null && string.IsNullOrEmpty(testInvestigationCimPath))
			{
				// The target folder comes from the selected catalog folder item or, failing that,
				// from the folder currently open in the project pane.
				var selectedItem = CoreModule.Current.GetSelectedItem(false, true);
				if (selectedItem?.ProjectItem?.ItemInfoValue is ItemInfoValue iiv && iiv.typeID == KnowledgeGraphConstants.KnowledgeGraphDataModelVisualizationConfigurationFolderTypeID
					&& selectedItem?.ProjectItem is KnowledgeGraphDataModelVisualizationConfigurationsProjectItem kgDataModelDesginsItem)
				{
					investigationCimPath = kgDataModelDesginsItem.InvestigationCimPath;
				}
				else if (FrameworkApplication.Panes.ActivePane is ProjectPaneVM paneVM && paneVM.CurrentParentItem is KnowledgeGraphDataModelVisualizationConfigurationsProjectItem prjItem)
				{
					investigationCimPath = prjItem.InvestigationCimPath;
				}
				// Without a target folder the import stops before any dialog is shown.
				if (string.IsNullOrEmpty(investigationCimPath))
					return false;

				var dmdBrowseEnv = new BrowseEnvironment(KnowledgeGraphConstants.KnowledgeGraphDataModelDesignFileBrowserFilter)
				{
					Title = Resources.ImportDataModelDesign,
					OverwritePrompt = true,
					IsMultipleSelect = true,
					SelectedText = string.Empty,
					FileExtension = KnowledgeGraphConstants.KnowledgeGraphDataModelDesignFileExtension
				};

				if (BrowseDialog.ShowDialog(dmdBrowseEnv) != true)
					return false;

				// The catalog path of each selected item becomes the file path to import.
				filePaths = dmdBrowseEnv.SelectedItems.Select(si => si?.ItemInfoValue.catalogPath).ToList();
			}
			else
			{
				filePaths = testFilePaths;
				investigationCimPath = testInvestigationCimPath;
			}

			if (filePaths == null || filePaths.Count == 0)
				return false;

			var success = true;
			// Files are handled one at a time. A file that fails to parse is skipped and does not
			// change success, and a failed add does not stop later files.
			foreach (var fp in filePaths)
			{
				var dataModelDesign = GetCIMDataModelDesignFromFilePath(fp);

				if (dataModelDesign != null)
				{
					// generate name from file name
					dataModelDesign.ConfigurationName = Path.GetFileNameWithoutExtension(fp);

					// generate unique name
					var currentNames = await QueuedTask.Run(() => KGService_GetAllDMVConfigNames(Project.Current.ID, investigationCimPath).ToList());
					// Existing names are re-read for every file, so files imported earlier in this
					// loop count. Two files both named A therefore get distinct names.
					var newName = Utilities.GenerateUniqueName(dataModelDesign.ConfigurationName, currentNames);

					dataModelDesign.ConfigurationName = newName;

					// add
					var addResult = await QueuedTask.Run(() =>
					{
						try
						{
							return KGService_AddDMVConfig(Project.Current.ID, investigationCimPath, dataModelDesign);
						}
						catch (Exception ex)
						{
							Trace.TraceError(ex.Message);
						}

						return false;
					});

					// One failed add turns the overall result to false for good.
					success &= addResult;

					// The change event is published only for configurations that were actually
					// added, carrying the final unique name.
					if (addResult)
						DataModelVisualizationConfigurationChangedEvent.Publish(new DataModelVisualizationConfigurationChangedEventArgs(investigationCimPath, CRUDOperation.Added, new string[] { newName }));
				}
			}

			// The project is marked dirty only when all adds succeeded. If any add failed, the
			// earlier successful adds remain but the project is not marked dirty.
			if (success)
				Project.Current?.SetDirty(true);

			return success;
		}

		// Currently not supported right now
		internal static void DiscardDataModelChanges()
		{
		}

		// Currently not supported right now
		internal static void SaveDataModelChanges()
		{
		}

		/// <summary>
		/// Like the handlers below, this forwards to the active designer and does nothing when none
		/// is active. The async call is not awaited, so the ribbon returns at once.
		/// </summary>
		internal static void DeleteSelectedDataModelItems()
		{
			var dmdpView = GetActiveDataModelDesigner();
			dmdpView?.DeleteSelectedDataModelItemsAsync();
		}

		internal static void UndoDeleteSelectedDataModelItems()
		{
			var dmdpView = GetActiveDataModelDesigner();
			dmdpView?.UndoDeleteSelectedDataModelItemsAsync();
		}

		internal static void AddNewEntityTypeToDataModel()
		{
			var dmdpView = GetActiveDataModelDesigner();
			dmdpView?.AddNewEntityTypeToDataModelAsync();
		}

        internal static void AddNewRelationshipTypeToDataModel()
        {
            var dmdpView = GetActiveDataModelDesigner();
            // The null argument is passed to the view model as given.
            dmdpView?.AddNewRelationshipTypeToDataModelAsync(null);
        }

		internal static void AddRelationshipToEntity()
		{
			var dmdpView = GetActiveDataModelDesigner();
			dmdpView?.StartAddingRelationshipToSelectedEntity(null);
		}

		internal static void ExpandGroupedRelationships()
		{
			var dmdpView = GetActiveDataModelDesigner();
			dmdpView?.ExpandRelationshipTypes();
		}

		internal static void CollapseGroupedRelationships()
		{
			var dmdpView = GetActiveDataModelDesigner();
			dmdpView?.CollapseRelationshipTypes();
		}

		internal static void IncreaseZoom()
		{
			var dmdpView = GetActiveDataModelDesigner();
			dmdpView?.IncreaseZoom();
		}

		internal static void DecreaseZoom()
		{
			var dmdpView = GetActiveDataModelDesigner();
			dmdpView?.DecreaseZoom();
		}

		internal static void FitToWindow()
		{
			var dmdpView = GetActiveDataModelDesigner();
			dmdpView?.FitToContent();
		}
		internal static void RefreshDataModelDesigner()
		{
			var dmdView = GetActiveDataModelDesigner();
			// Reloads the designer while keeping its current configuration.
			dmdView?.RefreshDataModelAsync(DesignerRefreshOperation.RefreshOnExistingConfig);
		}

		#endregion DataModelDesigner Ribbon
	}
}
