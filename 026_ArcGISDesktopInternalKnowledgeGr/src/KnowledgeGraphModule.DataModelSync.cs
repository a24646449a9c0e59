/*
 * Synchronizes a knowledge graph's data model with the current project, opens design views for
 * selected graph items, and reruns commands that fail because the data model is stale.
 * SyncDataModel resolves the data connection and derives a service name from it. With file-system
 * edit permission, it starts a silent background sync. Otherwise it runs the sync on the queued
 * task behind a progress dialog and reports the collected errors and warnings in a message box
 * with an expander. OpenFieldsViewAsync reads the context menu's data context to gather the
 * selected names and the connection, then opens one view per name. GetKGModelInfoAsync runs a
 * command on the queued task and, after a failure a refresh may fix, refreshes the data model and
 * tries again, up to three attempts.
 */
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
	{
		/// <summary>
		/// Being async void, it returns to its caller at the first await, and callers cannot await
		/// its completion. An empty connection XML ends it without doing anything.
		/// </summary>
		private async void SyncDataModel(string dataConnectionXML)
		{
			CIMWorkspaceConnection finalWorkspaceConnection = null;
			// In test mode the given XML is used as is; otherwise it is resolved through the
			// active pane helper.
			string dcXML = FrameworkApplication.TestMode ? dataConnectionXML : await Utilities.DataConnectionHelper.GetActivePaneDataConnectionXML(dataConnectionXML);
			if (!string.IsNullOrEmpty(dcXML))
			{
				// The parsed connection is used only by the silent background sync below.
				finalWorkspaceConnection = ArcGIS.Core.Internal.CIM.XmlUtil.FromXml<CIMWorkspaceConnection>(dcXML);
				string serviceName = null;
				bool failedServiceName = false;
				try
				{
					// A failure here is caught and reported as a failed sync, so it never reaches
					// the caller.
					serviceName = KnowledgeGraphService.GetServiceNameFromDataConnection(dcXML);
				}
				catch (Exception ex)
				{
					failedServiceName = true;
					Trace.WriteLine(ex.Message);
				}
				if (failedServiceName)
				{
					// The failure is posted twice: once through FrameworkApplication and once as a
					// NotificationManager item keyed by a fresh GUID.
					Notification failNotification = new OpenNotificationDocPaneNotification
					{
						Title = Properties.Resources.SyncDataModel,
						Message = Properties.Resources.Failed,
						ImageSource = System.Windows.Application.Current.Resources["GenericError32"] as System.Windows.Media.ImageSource
					};
					FrameworkApplication.AddNotification(failNotification);
					var notificationIdentifier = Guid.NewGuid();
					NotificationManager.AddNotification(new NotificationItem(notificationIdentifier.ToString(), true, $"{Properties.Resources.DataModelSyncProgress}{Environment.NewLine}{Properties.Resources.KnowledgeGraph}: {Properties.Resources.Failed}", null, default(NotificationType), Properties.Resources.SyncDM_Details, true, DateTime.MinValue, ""));
				}
				else if (Project.Current is Project proj)
				{
					// When the permission check passes, the sync is handed to a background task
					// with no progressor, and no confirmation or result dialog is shown.
					bool fserv = await QueuedTask.Run(() => HasFileSystemEditPermissions(proj, dcXML));
					if (fserv)
					{
						_ = BackgroundTask.Run(() => SyncDataModelSilentlyAsync(finalWorkspaceConnection), BackgroundProgressor.None);
					}
					else
					{
						// If the project has pending edits, the user must confirm in the
						// save-edits dialog. Declining returns before any sync starts.
						if (proj.HasEdits && !ConfirmWithSaveEditsViewModel.ShowDialog(Properties.Resources.SyncDataModel, Properties.Resources.ConfirmSync, Properties.Resources.Sync))
						{
							return;
						}

						// This is the line threshold: more collected lines than this sets
						// showMore.
						var lines_of_error = 2;
						var failed = false;
						var syncHasErrors = false;
						var showMore = false;
						var errorStringWithLines = string.Empty;
						var shortErrorString = new StringBuilder();
						// The dialog is created in every mode but shown and hidden only outside
						// test mode. The finally block disposes it either way.
						ProgressDialog progressDialog = new(Properties.Resources.DataModelSyncProgress, false);
						try
						{
							if (!FrameworkApplication.TestMode)
							{
								progressDialog.Show();
							}
							int stringsAddedToShortErrorString = 0;
							List<string> errorString = new List<string>();
							var synchResult = await QueuedTask.Run(
								() =>
								{
									// With a null serviceName, the sync is not called and
									// synchResult stays null, so the error collection below is
									// skipped.
									return serviceName == null ? null : KnowledgeGraphService.SyncDataModel(proj, serviceName);
								});
							if (!failed && synchResult is not null)
							{
								if (synchResult.HasError || synchResult.HasWarnings)
								{
									// The top-level error description, when it has text, becomes
									// the first line of the short text.
									synchResult.GetError(out long errorCode, out string errorDescription);
									if (!String.IsNullOrEmpty(errorDescription))
									{
										shortErrorString.Append(errorDescription);
										shortErrorString.Append(Environment.NewLine);

										stringsAddedToShortErrorString++;
										showMore = false;
									}

									var warningsToErrorStack = new List<string>();
									synchResult.GetAllWarnings(out System.Array datasetTypes, out System.Array warnings);
									ConvertWarnings(datasetTypes, warnings, warningsToErrorStack);
									var errorsToErrorStack = new List<string>();
									var warningsToErrorStackAlternate = new List<string>();
									// Each sub-result adds one formatted entry to
									// errorsToErrorStack whatever its error text, and its warnings
									// go to the alternate list.
									for (int i = 0; i < synchResult.SyncDataModelResultsCount; ++i)
									{
										var oneOfTheMultipleErrors = synchResult[i];
										oneOfTheMultipleErrors.GetError(out long errCode, out string errorStr);
										errorsToErrorStack.Add(string.Format(Properties.Resources.SyncErrorFormat, errorStr));
										oneOfTheMultipleErrors.GetAllWarnings(out System.Array datasetTypes2, out System.Array warnings2);
										ConvertWarnings(datasetTypes2, warnings2, warningsToErrorStackAlternate);
									}
									// errorString is still empty here, so only the warning and
									// per-result error lists are counted. For example, two top-level warnings and
									// one per-result warning give 3 > 2, so the expander is
									// offered.
									showMore = showMore || errorString.Count + warningsToErrorStack.Count + errorsToErrorStack.Count + warningsToErrorStackAlternate.Count > lines_of_error;
									// The lists go to FillShortErrorString in a fixed order:
									// top-level warnings, then sub-result errors, then sub-result
									// warnings. The counter and the builder are shared by ref
									// across all three calls.
									errorString.FillShortErrorString(warningsToErrorStack, ref stringsAddedToShortErrorString, ref shortErrorString);
									errorString.FillShortErrorString(errorsToErrorStack, ref stringsAddedToShortErrorString, ref shortErrorString);
									errorString.FillShortErrorString(warningsToErrorStackAlternate, ref stringsAddedToShortErrorString, ref shortErrorString);
									errorStringWithLines = string.Join(Environment.NewLine, errorString);
									// Any sub-result at all makes this true, even with no
									// top-level error. Warnings alone leave it false, so the
									// success title is shown.
									var hasError = synchResult.HasError || !Utilities.IsEmpty(errorsToErrorStack);
									syncHasErrors = hasError;
								}
							}
							if (!FrameworkApplication.TestMode)
							{
								progressDialog.Hide();
							}
						}
						finally
						{
							progressDialog?.Dispose();
						}

						var shortErrorString2 = shortErrorString.ToString();
						if (!FrameworkApplication.TestMode)
						{
							// The error title and header are chosen by syncHasErrors. The last
							// argument is true only when the short text is non-empty.
							MessageBoxWithExpanderForMultipleMessagesViewModel.ShowDialog(
							(syncHasErrors || failed) ? Properties.Resources.SyncFailed : Properties.Resources.SyncSuccess,
							(syncHasErrors || failed) ? Properties.Resources.SyncErrorHeader : Properties.Resources.SyncComplete,
							errorStringWithLines, shortErrorString2, showMore, !String.IsNullOrEmpty(shortErrorString2));
						}
					}
				}
			}
		}

		/// <summary>
		/// Any exception is written to the trace and swallowed. If no data-context shape matches,
		/// selectedNames stays empty and nothing opens.
		/// </summary>
		private async Task OpenFieldsViewAsync(KG_ViewType viewType)
		{
			try
			{
				object contextMenuDataContextViewModel = FrameworkApplication.ContextMenuDataContextViewModel;
				CIMWorkspaceConnection dataConnection = null;
				string investigationCimPath = null;
				string graphName = null;
				List<string> selectedNames = new List<string>();

				if (contextMenuDataContextViewModel is KnowledgeGraphTreeBaseViewModel nodeContextVM)
				{
					dataConnection = nodeContextVM.ParentTocVM.KnowledgeGraphViewVM.DataConnection;
					investigationCimPath = nodeContextVM.ParentTocVM.KnowledgeGraphViewVM.InvestigationCimPath;
					graphName = nodeContextVM.ParentTocVM.KnowledgeGraphViewVM.GraphName;
					// Only type nodes and provenance nodes contribute names. A provenance node
					// contributes the TOC's ProvenanceTypeName rather than its own name.
					foreach (KnowledgeGraphTreeBaseViewModel node in nodeContextVM.ParentTocVM.KnowledgeGraphViewVM.SelectedItemInTOC)
					{
						if (node is KnowledgeGraphTreeTypeViewModel)
						{
							selectedNames.Add(node.DisplayName);
						}
						else if (node is KnowledgeGraphTreeNodeQueryViewModel_Provenance prov)
						{
							selectedNames.Add(nodeContextVM.ParentTocVM.ProvenanceTypeName);
						}
					}
				}
				else if (contextMenuDataContextViewModel is PropertiesDetailsPage pdp && pdp.ContextMenuItem is InstanceProperty propInst2)
				{
					// Here and in the next branch, the names and the connection come from
					// GetSelectedItemsAndConnection for the details page.
					GetSelectedItemsAndConnection(selectedNames, pdp, out dataConnection, out graphName, out investigationCimPath);
				}
				else if (contextMenuDataContextViewModel is InstanceProperty propInst && propInst.Parent is PropertiesDetailsPage nodeContextVM2)
				{
					GetSelectedItemsAndConnection(selectedNames, nodeContextVM2, out dataConnection, out graphName, out investigationCimPath);
				}
				else if ((contextMenuDataContextViewModel is TOCControlViewModel tocContextVM) && (tocContextVM.KnowledgeGraphViewVM?.SelectedItemInTOC?.Any() == true))
				{
					dataConnection = tocContextVM.KnowledgeGraphViewVM.DataConnection;
					graphName = tocContextVM.KnowledgeGraphViewVM.GraphName;
					investigationCimPath = tocContextVM.KnowledgeGraphViewVM.InvestigationCimPath;
					// From the TOC, every selected node contributes its Name, not its DisplayName.
					foreach (KnowledgeGraphTreeBaseViewModel node in tocContextVM.KnowledgeGraphViewVM.SelectedItemInTOC)
					{
						selectedNames.Add(node.Name);
					}
				}
				// Views open one at a time, each awaited before the next name.
				foreach (var name in selectedNames)
				{
					// Each item gets a new upper-case GUID, and url and catalogPath both hold the
					// service URI.
					var invEntityItem = new ItemInfoValue { type = KnowledgeGraphConstants.IIV_KnowledgeGraphItemType, typeID = KnowledgeGraphConstants.KnowledgeGraphEntityTypeID, name = name, title = name, guid = Guid.NewGuid().ToString().ToUpper() };
					invEntityItem.url = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(dataConnection);
					invEntityItem.catalogPath = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(dataConnection);
					invEntityItem.isContainer = KnowledgeGraphConstants.IIV_false;
					// These are parallel comma-separated lists: graphName pairs with the graph
					// name, and investigationURI pairs with investigationCimPath.
					invEntityItem.propertyNames = $"{KnowledgeGraphConstants.IIV_graphName},{KnowledgeGraphConstants.IIV_investigationURI}";
					invEntityItem.propertyValues = $"{graphName},{investigationCimPath}";
					// The null-conditional leaves workspaceFactoryID null when no workspace
					// connection is found.
					invEntityItem.workspaceFactoryID = Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(dataConnection)?.WorkspaceFactory.ToString();

					switch (viewType)
					{
						case KG_ViewType.FieldsView:
							await DesignView.OpenFieldsViewFromItemAsync(invEntityItem);
							break;
						case KG_ViewType.DomainsView:
							await DesignView.OpenDomainsViewFromItemAsync(invEntityItem);
							break;
						default:
							break;
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine($"{nameof(OpenFieldsViewAsync)} - {ex.Message}");
			}
		}
		/// <summary>
		/// Exactly one of cmdFunc and cmdTask must be non-null; both or neither throws inside the
		/// try. A null cps passes a null progressor.
		/// </summary>
		private static async Task<T> GetKGModelInfoAsync<T>(Func<CancelableProgressor, T> cmdFunc,
			CancelableProgressorSource cps,
			Func<Task<T>> cmdTask,
			string cmdName,
			ProgressDialog progressDialog)
		{
			var dcXML = await Utilities.DataConnectionHelper.GetActivePaneDataConnectionXML(null);
			quaraRel.IDEGraphDataModel dataModel = null;
			try
			{
				// A failure to read the data model is ignored, which leaves the starting timestamp
				// null.
				dataModel = KnowledgeGraphService.GetDataModel(dcXML);
			}
			catch (Exception)
			{
			}
			DateTime? dataModelTimeStamp = dataModel?.TimeStamp;
			// i counts attempts from 1, and the loop ends only by a return or a throw.
			for (int i = 1; ; ++i)
			{
				try
				{
					progressDialog?.Show();
					if (cmdFunc != null && cmdTask != null)
					{
						throw new Exception("Wrong inputs");
					}
					else if (cmdFunc != null)
					{
						return await QueuedTask.Run(() => cmdFunc(cps?.Progressor), cps?.Progressor);
					}
					else if (cmdTask != null)
					{
						return await QueuedTask.Run(() => cmdTask(), cps?.Progressor);
					}
					else
					{
						throw new Exception("Wrong inputs");
					}
				}
				catch (Exception ex)
				{
					// Errors a refresh would not fix are rethrown with their original stack trace.
					if (!DataModelRefreshMayFixTheError(ex))
					{
						ExceptionDispatchInfo.Capture(ex).Throw();
					}
					// Trace: attempt 1 fails and a refresh follows, attempt 2 fails and another
					// refresh follows, attempt 3 fails and this throws. That allows at most two
					// refreshes.
					if (i == 3)
					{
						throw new Exception(Properties.Resources.CommandFailedManyTimesDueToDataModelChanges);
					}
					// The dialog is hidden during the refresh and shown again at the top of the
					// next attempt.
					progressDialog?.Hide();
					// The first callback tries to cancel the progressor and yields false when
					// there is none.
					switch (await OnRefreshAll(
						() => Task.FromResult(cps?.Progressor.TryCancel() ?? false),
						() => _ = ElraVoject.StopReferencingAsync(false),
						dcXML))
					{
						case RefreshResult.Success:
							// A retry happens only if the timestamp moved forward or none was
							// known. For example, 10:00 followed by 10:05 retries, a second 10:00
							// throws the out-of-sync error, and an older value throws with both
							// timestamps.
							var newDataModelTimeStamp = KnowledgeGraphService.GetDataModel(dcXML).TimeStamp;
							if (!dataModelTimeStamp.HasValue || newDataModelTimeStamp > dataModelTimeStamp.Value)
							{
								// A cancellation requested during the refresh stops the retry
								// here.
								cps?.Progressor?.ThrowOperationCanceledExceptionIfCanceled();
								dataModelTimeStamp = newDataModelTimeStamp;
							}
							else if (newDataModelTimeStamp == dataModelTimeStamp.Value)
							{
								throw new Exception(Properties.Resources.CommandFailedProbablyDueToOutOfSyncDataModel);
							}
							else
							{
								throw new Exception(string.Concat($"Failed to update Data Model. Previous timestamp: ", dataModelTimeStamp.ToString(), " current timestamp: ", newDataModelTimeStamp.ToString()));
							}
							break;
						case RefreshResult.UserCanceledSaveDiscardEdits:
							throw new Exception(Properties.Resources.DataModelOutOfSync_CannotRefresh_PendingEdits);
						case RefreshResult.UnexpectedError:
							throw new Exception(Properties.Resources.DataModelOutOfSync_CannotRefresh_UnexpectedError);
						default:
							// Any other refresh result returns default(T) without running the
							// command again.
							return default;
					}
				}

			}
		}



		internal enum EmptySelectionMeans
		{
			Empty,
			All
		}
		private enum AddPathsToLinkChartResult
		{
			Success
		}
		private enum AutoGroupRels
		{
			Yes,
			No
		}
	}
}
