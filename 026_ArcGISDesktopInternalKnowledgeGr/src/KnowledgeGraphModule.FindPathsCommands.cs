/*
 * Finds paths in a knowledge graph service and writes them into a link chart.
 * FindShortestPathsBetween reads the selected entities of the active link chart and asks the
 * service for every shortest path between them. It adds the results inside an undoable edit
 * operation, then selects the new items and zooms. FilteredFindPaths runs a configured filtered
 * search or takes precomputed paths, and may create a new link chart first. It then either adds
 * the paths in a transaction on the worker thread or hands them back as a preview. Both methods
 * create a progress key, pass it to each service call and delete it in finally, whatever the
 * outcome.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Data.Knowledge;
using ArcGIS.Core.Internal.Data.Knowledge.Analytics;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Diagnostics;
using quaraRel;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.CIM;
using static ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Threading.Tasks.Sources;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public sealed partial class KnowledgeGraphModule
		:

		Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
	{

		/// <summary>
		/// Returns WarningSelectionTooSmall, WarningInputTooBig, WarningNoOp or Success, and throws
		/// on an invalid link chart or a failed edit.
		/// </summary>
		public FindPathsResult FindShortestPathsBetween(string cmdName, string cmdProgressMsg, string cmdCancelMsg, string cmdErrorMsg)
		{
			KnowledgeGraphLayer knowledgeGraphLayer = GetActiveKnowledgeGraphLayer();
			// Assigned only inside fInside, and only when the service did not flag the input as
			// too big; it is read after the edit runs.
			FindPathsStats stats = null;

			return Current.InvokeCore(progressor =>
			{

				// Starts at -1 so the finally block has a value to pass to DeleteProgressKey even
				// if CreateProgressKey throws.
				long progressKey = -1;
				try
				{
					progressKey = CreateProgressKey(progressor);
					LinkChart linkChart = GetLinkChart(knowledgeGraphLayer);
					// A null link chart counts as invalid because the null-conditional result
					// falls back to false.
					if (!(linkChart?.IsValid() ?? false))
						throw new Exception("Link Chart is invalid");
					UpdateLinkChartKGLSublayers(knowledgeGraphLayer);

					// The mask asks only for aggregated nodes and plain nodes, so selected
					// relationships do not count towards the minimum.
					long[] linkChartSelection = GetLinkChartSelectionAsEncodedArray(knowledgeGraphLayer, (long)(LinkChartIndividualsMask.AGGRNODES | LinkChartIndividualsMask.NODES));
					var selectionStats = LinkChartSelectionStats(linkChartSelection);
					// The selection is enough with at least one aggregated node, or with two plain
					// nodes. For example, zero aggregated nodes and one node returns the warning,
					// and one aggregated node with zero nodes goes on.
					if (selectionStats[LinkChartTableID.AGGRNODES] == 0 && selectionStats[LinkChartTableID.NODES] < 2)
						return FindPathsResult.WarningSelectionTooSmall;

					List<MapMember> editableMembers = new List<MapMember>();

					// For now atm, just touch all the MapMembers, as we don't
					// know what entities updated or relationships added
					foreach (MapMember mapMember in EnumerateEditableMapMembers(knowledgeGraphLayer))
					{
						var f = (Layer)mapMember as FeatureLayer;
						editableMembers.Add(f);
					}

					// Cancellation is checked after enumerating members and before the edit
					// operation is built, so a cancel here starts no edit.
					progressor?.ThrowOperationCanceledExceptionIfCanceled();

					EditOperation editOperation = new EditOperation()
					{

						Name = cmdName,
						ProgressMessage = cmdProgressMsg,
						CancelMessage = cmdCancelMsg,
						ErrorMessage = cmdErrorMsg,
						SelectModifiedFeatures = false,
						SelectNewFeatures = false //otherwise all the new IDs from Document may be selected
					};

					// These locals are written by fInside during the edit and read after Execute
					// returns.
					long[] newLinkChartSelection = null;
					bool inputTooBig = false;
					bool topologyChanged = false;
					LayoutExtents layoutExtents = LayoutExtents.MkEmpty();

					// The edit callback: it reads the selected entity ids and types, runs the
					// shortest-path search, and adds the paths only when the input is not too big.
					// The tuple's flag is false exactly when the input was too big, and its string
					// is always empty.
					Tuple<bool, string> fInside()
					{
						LinkChartRef linkChartRef = linkChart.ToLinkChartStruct();
						KnowledgeLinkChartService.GetLinkChartIndividualEntitiesSelection(ref linkChartRef, out object[] ids, out string[] entityTypes);
						KnowledgeLinkChartService.FindAllShortestPaths(
							linkChart.ServiceURI,
							progressKey,
							ids,
							entityTypes,
							out FindPathsStatistics findPathsStatistics,
							out inputTooBig,
							out AllPaths ap);
						if (!inputTooBig)
						{
							stats = new FindPathsStats(findPathsStatistics);
							PathsEntitiesAndRelationshipsInternal entitiesAndRelationship = ap.ToPathsEntitiesAndRelationships(null);
							// The link chart struct is read again before adding paths, rather than
							// reusing the one passed by ref to the selection call.
							linkChartRef = linkChart.ToLinkChartStruct();
							KnowledgeLinkChartService.AddPathsToLinkChart(progressKey, ref linkChartRef, entitiesAndRelationship, false, out newLinkChartSelection, out layoutExtents, out topologyChanged);
						}
						return new Tuple<bool, string>(!inputTooBig, string.Empty);
					}

					// Runs on both redo and undo, passing true as the second argument, while the
					// first run after Execute passes false.
					void onDone()
					{
						MayNotifyTopologyChanged(topologyChanged, true, linkChart);
					}

					EditingModuleInternal.AddCallback(editOperation, fInside, editableMembers);
					editOperation.SetOnRedone(onDone);
					editOperation.SetOnUndone(onDone);

					var editExecuted = editOperation.Execute();
					if (editExecuted)
					{
						// Stats can only be null here if fInside never reached the branch that
						// sets them.
						if (stats == null)
							throw new Exception("Unexpected null statistics");
						MayNotifyTopologyChanged(topologyChanged, false, linkChart);
						// New items are selected only when paths were found; newLinkChartSelection
						// is the array AddPathsToLinkChart returned.
						if (stats.HasPaths())
						{
							LinkChartRef selectionRef = linkChart.ToLinkChartStruct();
							KnowledgeLinkChartService.SelectFromOIDs(ref selectionRef, newLinkChartSelection);
						}
						// layoutExtents stays empty unless AddPathsToLinkChart filled it.
						HandleZoom(knowledgeGraphLayer?.Map, layoutExtents, false);
					}

					// Too-big input is reported as a warning before any edit error is checked.
					if (inputTooBig)
						return FindPathsResult.WarningInputTooBig;

					ThrowIfErrored(editOperation);

					if (!editExecuted)
						throw new Exception("Unexpected Error of Edit Operation");

					// Nothing changed when the topology is unchanged and no paths exist, so the
					// caller gets WarningNoOp instead of Success.
					if (!topologyChanged && !stats.HasPaths())
						return FindPathsResult.WarningNoOp;

					return FindPathsResult.Success;

				}
				finally
				{
					DeleteProgressKey(progressKey);
				}
			});
		}

		/// <summary>
		/// Service errors are returned in ErrorMessage with Result still Success. Preview is set
		/// only when previewOnly is true and the paths were computed here.
		/// </summary>
		internal async Task<(FindPathsResult Result, string ErrorMessage, FindPathsStats Stats, AllPaths? Preview)> FilteredFindPaths(
			LinkChart linkChart,
			KnowledgeGraphLayer knowledgeGraphLayer,
			string serviceURI,
			PathsEntitiesAndRelationshipsInternal? precomputedEntitiesAndRelationships,
			string linkChartMapPathForStyle,
			CIMFilteredFindPathsConfiguration ffpConfig,
			bool previewOnly,
			bool canUseOriginsAsTreeRoots,
			CancelableProgressorSource cps,
			string cmdName,
			string cmdProgressMsg,
			string cmdCancelMsg,
			string cmdErrorMsg)
		{
			string errorMessage = null;
			FindPathsStats stats = null;
			AllPaths? preview = null;

			async Task<FindPathsResult> fAsync()
			{
				var foundPaths = default(AllPaths);
				long progressKey = -1;
				try
				{
					progressKey = CreateProgressKey(cps?.Progressor);

					// Two input shapes are accepted. Either there is no link chart, with a
					// serviceURI and no layer, or there is a link chart with a layer and no
					// serviceURI or style path.
					if (linkChart == null)
					{
						if (knowledgeGraphLayer != null || serviceURI == null)
							throw new Exception("Invalid input");
					}
					else
					{
						if (knowledgeGraphLayer == null || serviceURI != null || linkChartMapPathForStyle != null)
							throw new Exception("Invalid input");
						if (!linkChart.IsValid())
							throw new Exception("Link Chart is invalid");
					}


					// Only compute paths if not passed in precomputed
					if (precomputedEntitiesAndRelationships == null)
					{
						// The service URI comes from the link chart when one exists, otherwise
						// from serviceURI; the configuration is sent as binary.
						KnowledgeLinkChartService.FindAllPathsFiltered(
							linkChart?.ServiceURI ?? serviceURI,
							progressKey,
							ffpConfig.ToBinary(),
							out var findPathsStatistics,
							out FindPathsErrors errors,
							out foundPaths);

						errorMessage = ConstructErrorMessage(errors);
						// On service errors, stats stays null and Success is returned, so callers
						// must check ErrorMessage.
						if (!string.IsNullOrEmpty(errorMessage))
							return FindPathsResult.Success;

						stats = new FindPathsStats(findPathsStatistics);
					}
					if (!previewOnly)
					{
						var createdNewLinkChart = false;
						// Here stats is non-null whenever nothing was precomputed, because the
						// error path has already returned. A new chart is made only when there is
						// something to add.
						if (linkChart == null && (precomputedEntitiesAndRelationships != null || stats.HasPaths()))
						{
							createdNewLinkChart = true;
							linkChart = (await KnowledgeGraphModule.Current.CreateNewLinkChart(serviceURI, linkChartMapPathForStyle));
							if (linkChart == null)
								throw new Exception("Failed to create Link Chart");
							if (!linkChart.IsValid())
								throw new Exception("Created Link Chart is invalid");
							// After creation, the new chart's layer becomes active, and serviceURI
							// and the style path are cleared to match the link-chart input shape.
							knowledgeGraphLayer = GetActiveKnowledgeGraphLayer();
							serviceURI = linkChartMapPathForStyle = null;
						}
						if (linkChart == null)
							return FindPathsResult.WarningNoOp;

						// Only get the tree structure if not passed in precomputed
						PathsEntitiesAndRelationshipsInternal entitiesAndRelationships;
						if (precomputedEntitiesAndRelationships != null)
						{
							entitiesAndRelationships = precomputedEntitiesAndRelationships.Value;
						}
						else
						{
							entitiesAndRelationships = foundPaths.ToPathsEntitiesAndRelationships(null);
						}

						return await QueuedTask.Run(() =>
						{

							// Runs on the worker thread, inside a transaction unless one is
							// already open on this link chart.
							linkChart.RunInTransactionIfNotInOneAlready(progressKey: progressKey, action: (lc) =>
							{

								// If we were provided a precomputed result, set up the link chart first
								if (precomputedEntitiesAndRelationships != null)
								{

									// Set the layout algorithm
									if (ffpConfig.LayoutAlgorithm is
										FFPLayoutAlgorithm.Organic or
										FFPLayoutAlgorithm.Tabular or
										FFPLayoutAlgorithm.Radial or
										FFPLayoutAlgorithm.Circular or
										FFPLayoutAlgorithm.OrthogonalHorizontal or
										FFPLayoutAlgorithm.OrthogonalVertical or
										FFPLayoutAlgorithm.Tree)
									{
										LayoutAlgorithm layoutAlgorithm;
										switch (ffpConfig.LayoutAlgorithm)
										{
											case FFPLayoutAlgorithm.Organic:
												layoutAlgorithm = LayoutAlgorithm.organic;
												break;

											case FFPLayoutAlgorithm.Tabular:
												layoutAlgorithm = LayoutAlgorithm.tabular;
												break;

											case FFPLayoutAlgorithm.Tree:
												layoutAlgorithm = LayoutAlgorithm.tree;
												// In the Tree case the repeated pattern always
												// matches, so this condition equals
												// canUseOriginsAsTreeRoots. The flag is set on the
												// local copy, which is the one passed to
												// AddPathsToLinkChart.
												if (ffpConfig.LayoutAlgorithm is
													FFPLayoutAlgorithm.Organic or
													FFPLayoutAlgorithm.Tabular or
													FFPLayoutAlgorithm.Radial or
													FFPLayoutAlgorithm.Circular or
													FFPLayoutAlgorithm.OrthogonalHorizontal or
													FFPLayoutAlgorithm.OrthogonalVertical or
													FFPLayoutAlgorithm.Tree &&
													canUseOriginsAsTreeRoots)
												{
													entitiesAndRelationships.canUseOriginsAsTreeRoots = true;
												}
												break;

											case FFPLayoutAlgorithm.Radial:
												layoutAlgorithm = LayoutAlgorithm.radial;
												break;

											case FFPLayoutAlgorithm.Circular:
												layoutAlgorithm = LayoutAlgorithm.circular;
												break;

											case FFPLayoutAlgorithm.OrthogonalHorizontal:
												layoutAlgorithm = LayoutAlgorithm.orthogonalHorizontal;
												break;

											case FFPLayoutAlgorithm.OrthogonalVertical:
												layoutAlgorithm = LayoutAlgorithm.orthogonalVertical;
												break;

											default:
												throw new Exception("Impossible FFPLayoutAlgorithm");
										}

										var thisLinkChartLayout = lc.GetLinkChartLayout(layoutAlgorithm);
										if (thisLinkChartLayout == null)
											throw new Exception("Unexpected null link chart layout");

										lc.ActivateLayout(thisLinkChartLayout);
									}

									// Configure the style
									if (ffpConfig.DefaultStyles != null)
									{
										// The current style must validate with no soft errors, and
										// the converted default styles must validate too. Only
										// their default and per-type node and relationship styles
										// are copied onto the current style.
										var style = lc.ActiveLayout.Style;
										var (reason, message) = style.Validate();
										if (reason != StyleValidationReason.AllOK || messageContainsSoftError(message, false))
											throw new Exception("Old link chart style is invalid");
										var newV = CIMKnowledgeGraphMapStyle.FromPathsStyle(ffpConfig.DefaultStyles);
										(reason, message) = newV.Validate();
										if (reason != StyleValidationReason.AllOK)
											throw new Exception("Converted style is invalid");

										style.DefaultNodeStyle = newV.DefaultNodeStyle;
										style.DefaultRelationshipStyle = newV.DefaultRelationshipStyle;
										style.NodeViews = newV.NodeViews;
										style.RelationshipViews = newV.RelationshipViews;
										lc.ActiveLayout.SetStyle(style);
									}
								}

								var linkChartRef = lc.ToLinkChartStruct();
								// The selection, extents and topology outputs are discarded, so
								// unlike the shortest-path command nothing is selected or zoomed.
								KnowledgeLinkChartService.AddPathsToLinkChart(progressKey, ref linkChartRef, entitiesAndRelationships, entitiesAndRelationships.canUseOriginsAsTreeRoots,
									out _, out _, out _);

								MayNotifyTopologyChanged(false, false, lc);
								MayNotifyTopologyChanged(true, true, lc);
							});
							return FindPathsResult.Success;
						}, cps?.Progressor, TaskCreationOptions.None);
					}
					else
					{
						// Precomputed input yields Success with no preview, and computed input
						// with no paths yields WarningNoOp.
						if (precomputedEntitiesAndRelationships == null && !stats.HasPaths())
							return FindPathsResult.WarningNoOp;
						if (precomputedEntitiesAndRelationships == null)
							preview = foundPaths;
						return FindPathsResult.Success;
					}
				}
				catch (COMException ex)
				{
					// COM failures from the service calls are rethrown in translated form.
					throw TranslateCOMException(ex);
				}
				finally
				{
					DeleteProgressKey(progressKey);
				}
			}

			// errorMessage, stats and preview are filled by fAsync through the closure and only
			// read after it completes.
			FindPathsResult result = await fAsync();
			return (result, errorMessage, stats, preview);
		}
	}
}
