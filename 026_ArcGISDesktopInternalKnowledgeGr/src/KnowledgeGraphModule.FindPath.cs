/*
 * Finds shortest paths between the entities selected on a link chart and adds them to the chart in
 * one undoable edit operation. The wrapper turns a callback into an out parameter. The worker
 * registers a progress key, checks the chart and the selection, and then runs the service search
 * and the chart update inside the edit's callback. Locals captured by that callback carry the
 * statistics, new selection, layout extents and topology flag back out, where they drive
 * selection, zoom and the returned result.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal.Data.Knowledge.Analytics;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public sealed partial class KnowledgeGraphModule
	{
		/// <summary>
		/// Finds all shortest paths between the entities selected on the layer's link chart and adds
		/// them to the chart, with the progressor of the command's dialog (as FindShortestPathsBetween
		/// does for the active layer); the statistics of the search come back through stats.
		/// </summary>
		private FindPathsResult DoFindPathAsyncUsingProgressor(CancelableProgressor progressor, KnowledgeGraphLayer knowledgeGraphLayer, out FindPathsStats stats)
		{
			FindPathsStats found = null;
			try
			{
				// An out parameter cannot be used inside a lambda, so the callback writes a local
				// and the finally copies it to stats. The copy also happens when the search
				// throws.
				return FindPathsUsingProgressor(progressor, knowledgeGraphLayer, s => found = s);
			}
			finally
			{
				stats = found;
			}
		}

		private FindPathsResult FindPathsUsingProgressor(CancelableProgressor progressor, KnowledgeGraphLayer knowledgeGraphLayer, Action<FindPathsStats> setStats)
		{
			// Starts at -1 so the finally has a value to delete even if CreateProgressKey throws.
			long progressKey = -1;
			try
			{
				progressKey = CreateProgressKey(progressor);
				LinkChart linkChart = GetLinkChart(knowledgeGraphLayer);
				if (!(linkChart?.IsValid() ?? false))
					throw new Exception("Link Chart is invalid");
				UpdateLinkChartKGLSublayers(knowledgeGraphLayer);

				long[] linkChartSelection = GetLinkChartSelectionAsEncodedArray(knowledgeGraphLayer, (long)(LinkChartIndividualsMask.AGGRNODES | LinkChartIndividualsMask.NODES));
				var selectionStats = LinkChartSelectionStats(linkChartSelection);
				// Example: one aggregated node with no plain nodes passes, while zero aggregated
				// nodes with one plain node returns the warning.
				if (selectionStats[LinkChartTableID.AGGRNODES] == 0 && selectionStats[LinkChartTableID.NODES] < 2)
					return FindPathsResult.WarningSelectionTooSmall;

				List<MapMember> editableMembers = new List<MapMember>();
				foreach (MapMember mapMember in EnumerateEditableMapMembers(knowledgeGraphLayer))
					editableMembers.Add((Layer)mapMember as FeatureLayer);

				progressor?.ThrowOperationCanceledExceptionIfCanceled();

				EditOperation editOperation = new EditOperation()
				{
					Name = LocalResources.LinkChartRes.FindPathTitle,
					ProgressMessage = LocalResources.LinkChartRes.ProgressFindingPath,
					CancelMessage = LocalResources.LinkChartRes.CancelFindPath,
					ErrorMessage = LocalResources.LinkChartRes.ErrorFindPath,
					SelectModifiedFeatures = false,
					SelectNewFeatures = false
				};

				FindPathsStats stats = null;
				long[] newLinkChartSelection = null;
				bool inputTooBig = false;
				bool topologyChanged = false;
				// These locals are written only inside fInside and read after Execute returns, so
				// they hold real values only once the edit has run its callback.
				LayoutExtents layoutExtents = LayoutExtents.MkEmpty();

				Tuple<bool, string> fInside()
				{
					LinkChartRef linkChartRef = linkChart.ToLinkChartStruct();
					KnowledgeLinkChartService.GetLinkChartIndividualEntitiesSelection(ref linkChartRef, out object[] ids, out string[] entityTypes);
					KnowledgeLinkChartService.FindAllShortestPaths(linkChart.ServiceURI, progressKey, ids, entityTypes,
						out FindPathsStatistics findPathsStatistics, out inputTooBig, out AllPaths ap);
					if (!inputTooBig)
					{
						stats = new FindPathsStats(findPathsStatistics);
						// Statistics reach the caller as soon as the search returns, before the
						// paths are added to the chart.
						setStats(stats);
						PathsEntitiesAndRelationshipsInternal entitiesAndRelationship = ap.ToPathsEntitiesAndRelationships(null);
						linkChartRef = linkChart.ToLinkChartStruct();
						KnowledgeLinkChartService.AddPathsToLinkChart(progressKey, ref linkChartRef, entitiesAndRelationship, false, out newLinkChartSelection, out layoutExtents, out topologyChanged);
					}
					return new Tuple<bool, string>(!inputTooBig, string.Empty);
				}

				// Undo and redo pass true here, while the first run below passes false.
				void onDone() => MayNotifyTopologyChanged(topologyChanged, true, linkChart);

				EditingModuleInternal.AddCallback(editOperation, fInside, editableMembers);
				editOperation.SetOnRedone(onDone);
				editOperation.SetOnUndone(onDone);

				var editExecuted = editOperation.Execute();
				if (editExecuted)
				{
					if (stats == null)
						throw new Exception("Unexpected null statistics");
					MayNotifyTopologyChanged(topologyChanged, false, linkChart);
					if (stats.HasPaths())
					{
						LinkChartRef selectionRef = linkChart.ToLinkChartStruct();
						KnowledgeLinkChartService.SelectFromOIDs(ref selectionRef, newLinkChartSelection);
					}
					HandleZoom(knowledgeGraphLayer?.Map, layoutExtents, false);
				}

				// Checked before ThrowIfErrored, so a too-big input returns a warning instead of
				// an exception raised from the edit's final state.
				if (inputTooBig)
					return FindPathsResult.WarningInputTooBig;

				ThrowIfErrored(editOperation);

				if (!editExecuted)
					throw new Exception("Unexpected Error of Edit Operation");

				// The result is a no-op only when the topology did not change and no paths were
				// found.
				if (!topologyChanged && !stats.HasPaths())
					return FindPathsResult.WarningNoOp;

				return FindPathsResult.Success;
			}
			finally
			{
				// Runs on every exit, including early warning returns and exceptions.
				DeleteProgressKey(progressKey);
			}
		}
	}
}
