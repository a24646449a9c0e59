/*
 * Wraps one undoable change to a link chart's content (append, remove or replace), given as type
 * names plus object IDs. The constructor picks captions for the edit kind, snapshots the layer's
 * ID set and the map selection, and translates the requested records into map-member IDs, all
 * before any edit runs. DoEdit stores the link chart and calls the knowledge link chart service.
 * UndoEdit reuses that stored chart to run the inverse edit, or for Set re-applies the snapshot.
 * UpdateSelection or UpdateSelectionForUndo then adjusts the map selection, and Refresh redraws
 * map views after a Set.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Geometry;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class SetLinkChartContentOperation
	{
		// Content by Type and by OIDs
		private SetLinkChartContentEditType _editType;
		/// <summary>
		/// Supplies the pre-edit ID set, the map used for selection and redraw, and the layer
		/// passed to OID translation.
		/// </summary>
		private KnowledgeGraphLayer _linkChartKGLayer;
		private bool _updateByType;
		private List<string> _typeNames;
		/// <summary>
		/// Used with _typeNames only when _updateByType is false; the by-type service calls do not
		/// read it.
		/// </summary>
		private List<long> _lOIDs;
		private string _operationName;
		private string _operationCancelMessage;
		private string _operationProgressMessage;
		private string _operationErrorMessage;
		/// <summary>
		/// Assigned only in DoEdit, so DoEdit must run before UndoEdit or UpdateSelection, both of
		/// which read it.
		/// </summary>
		private LinkChart _linkChart;

		internal SetLinkChartContentOperation(KnowledgeGraphLayer linkChartKGLayer,
			SetLinkChartContentEditType editType, bool updateByType,
			List<string> typeNames, List<long> lOIDs)
		{
			_linkChartKGLayer = linkChartKGLayer;
			_editType = editType;
			_updateByType = updateByType;
			_typeNames = typeNames;
			_lOIDs = lOIDs;

			// Both snapshots are taken here, before DoEdit, so undo and the selection update see
			// the chart and selection as they were before the edit.
			SetStrings();
			GetExistingContentAndSelection();
			GetRecordsAsMapData();
		}

		internal string OperationName => _operationName;
		internal string OperationCancelMessage => _operationCancelMessage;
		internal string OperationProgressMessage => _operationProgressMessage;
		internal string OperationErrorMessage => _operationErrorMessage;

		private void SetStrings()
		{
			switch(_editType)
			{
				case SetLinkChartContentEditType.Append:
					_operationName = LinkChartRes.AppendToLinkChartTitle;
					_operationProgressMessage = LinkChartRes.ProgressAppendingToLinkChart;
					_operationCancelMessage = LinkChartRes.CancelAppendToLinkChart;
					_operationErrorMessage = LinkChartRes.ErrorAppendToLinkChart;
					break;
				case SetLinkChartContentEditType.Remove:
					_operationName = LinkChartRes.RemoveFeatureTitle;
					_operationProgressMessage = LinkChartRes.ProgressRemovingFeature;
					_operationCancelMessage = LinkChartRes.CancelRemoveFeature;
					_operationErrorMessage = LinkChartRes.ErrorRemoveFeature;
					break;
				case SetLinkChartContentEditType.Set:
					// For Set, an empty type list means the chart is being emptied, so the clear
					// captions are chosen instead; a Set with no types is titled
					// ClearContentLinkChartTitle.
					var hasTypes = _typeNames.Count > 0;
					_operationName = hasTypes ?
						LinkChartRes.SetContentLinkChartTitle : LinkChartRes.ClearContentLinkChartTitle;
					_operationProgressMessage = hasTypes ?
						LinkChartRes.ProgressSetContentLinkChart : LinkChartRes.ProgressClearContentLinkChart;
					_operationCancelMessage = hasTypes ?
						LinkChartRes.CancelSetContentLinkChart : LinkChartRes.CancelClearContentLinkChart;
					_operationErrorMessage = hasTypes ?
						LinkChartRes.ErrorSetContentLinkChart : LinkChartRes.ErrorClearContentLinkChart;
					break;
			}

		}

		/// <summary>
		/// Pre-edit content; only Set's undo reads it, to restore what the chart held before.
		/// </summary>
		private KnowledgeGraphLayerIDSet? ExistingContent { get; set; }
		private SelectionSet ExistingSelection { get; set; }
		/// <summary>
		/// The pre-edit selection in knowledge graph form; UpdateSelectionImpl turns it back into a
		/// SelectionSet for the map on each call.
		/// </summary>
		private KnowledgeGraphLayerIDSet? ExistingSelectionAsLayerIDSet { get; set; }

		private void GetExistingContentAndSelection()
		{
			ExistingContent = _linkChartKGLayer.GetIDSet();

			// This preserves and converts selection between feature layers and knowledge graph layers
			// but it does not add/remove selections that involve non-feature layer or non-KG-layer — they
			// are preserved and copied to the selection that replaces the old one.

			ExistingSelection = _linkChartKGLayer.Map.GetSelection();
			ExistingSelectionAsLayerIDSet = KnowledgeGraphLayerIDSet.FromSelectionSet(ExistingSelection);
		}

		internal MapMemberIDSet ContentAsMapMemberIDSet => ContentAsMapMemberIDSetInternal.ToPublicMapMemberIDSet();
		internal MapMemberIDSetInternal ContentAsMapMemberIDSetInternal { get; private set; }

		// Update content information for the quad-level commands or context commands (which are updates the quad-level Link Chart content)
		private void GetRecordsAsMapData()
		{
			// With no types, the content is an empty set for the layer's map, so a Remove
			// deselects nothing.
			if (_typeNames.Count > 0)
			{
				// Type names and OIDs are grouped per type, then link chart OIDs are translated to
				// map-member OIDs so they can be combined with map selections.
				var encodedListsToDictionaryOfList = KGMappingUtils.EncodedListsToDictionaryOfList(_typeNames, _lOIDs);
				var mapMemberRows = ((KGUtilsInternal)KGUtilsInternal.Instance).TranslateFromLinkChartKGOIDsToMapOIDs(
					_linkChartKGLayer, encodedListsToDictionaryOfList);
				ContentAsMapMemberIDSetInternal = MapMemberIDSetInternal.FromDictionary(mapMemberRows);
			}
			else
			{
				ContentAsMapMemberIDSetInternal = new MapMemberIDSetInternal(_linkChartKGLayer.Map);
			}
		}

		/// <summary>
		/// Dispatches on the edit kind. An unrecognised kind reports empty extents and no topology
		/// change.
		/// </summary>
		internal void DoEdit(LinkChart linkChart, out LayoutExtents layoutExtents,
			out bool topologyChanged)
		{
			_linkChart = linkChart;
			switch (_editType)
			{
				case SetLinkChartContentEditType.Append:
					AppendLinkChartContent(_linkChart, _updateByType, _typeNames, _lOIDs, out layoutExtents, out topologyChanged);
					break;

				case SetLinkChartContentEditType.Remove:
					RemoveLinkChartContent(_linkChart, _updateByType, _typeNames, _lOIDs, out layoutExtents, out topologyChanged);
					break;
				case SetLinkChartContentEditType.Set:
					SetLinkChartContent(_linkChart, _updateByType, _typeNames, _lOIDs, out layoutExtents, out topologyChanged);
					break;
				default:
					layoutExtents = LayoutExtents.MkEmpty();
					topologyChanged = false;
					break;
			}
		}

		/// <summary>
		/// Append and Remove undo each other with the same arguments. Set decodes the saved ID set
		/// back into a by-type flag, type names and OIDs and sets the chart to those; if nothing
		/// was saved, it reports empty extents and makes no change.
		/// </summary>
		internal void UndoEdit(out LayoutExtents layoutExtents, out bool topologyChanged)
		{


			switch (_editType)
			{
				case SetLinkChartContentEditType.Append:
					RemoveLinkChartContent(_linkChart, _updateByType, _typeNames, _lOIDs, out layoutExtents, out topologyChanged);
					break;
				case SetLinkChartContentEditType.Remove:
					AppendLinkChartContent(_linkChart, _updateByType, _typeNames, _lOIDs, out layoutExtents, out topologyChanged);
					break;
				case SetLinkChartContentEditType.Set:
					layoutExtents = LayoutExtents.MkEmpty();
					topologyChanged = false;
					if (ExistingContent is not null)
					{
						(bool updateByType, List<string> typeNames, List<long> lOIDs, List<string> errorMessages) =
									KGHelper.DecodeKGNamedTypeSet(_linkChartKGLayer, ExistingContent);
						SetLinkChartContent(_linkChart, updateByType, typeNames, lOIDs, out layoutExtents, out topologyChanged);
					}
					break;
				default:
					layoutExtents = LayoutExtents.MkEmpty();
					topologyChanged = false;
					break;
			}
		}

		internal void UpdateSelection() => UpdateSelectionImpl(false);
		internal void UpdateSelectionForUndo() => UpdateSelectionImpl(true);

		/// <summary>
		/// Rebuilds the pre-edit selection against the map. This keeps selections on layers outside
		/// the knowledge graph, which a plain knowledge graph ID set would drop.
		/// </summary>
		private void UpdateSelectionImpl(bool undo)
		{
			var map = _linkChartKGLayer.Map;
			if (map == null) return;

			// This: 
			// converts KG-only selections (KnowledgeGraphLayerIDSet) to Map selections (SelectionSet)
			// and
			// preserves Map selections involving non-KG layers (which are actually FeatureLayers).
			var tempExistingSelection = SelectionSet.FromKnowledgeGraphLayerIDSet(map, ExistingSelectionAsLayerIDSet);

			if(undo)
			{
				if (ExistingSelection == null)// It was already null.
					return;

				// Undo restores the whole pre-edit selection, whatever the edit kind.
				map.SetSelection(tempExistingSelection);
				return;
			}

			// Append leaves the selection alone. Remove sets the selection to the old selection
			// minus the removed members. Set keeps only the selected members still in the new
			// content: with {1,2,3} selected and new content {2,3,4}, {2,3} stays selected.
			if (_editType != SetLinkChartContentEditType.Append)
			{
				var tempExistingSelectionInternal = tempExistingSelection.ToSelectionSetInternal();

				var setMapSelection = SelectionSetInternal.FromMapMemberIDSetInternal(ContentAsMapMemberIDSetInternal);
				if (_editType == SetLinkChartContentEditType.Remove)
				{
					SelectionSetInternal.Difference(tempExistingSelectionInternal, setMapSelection).Set();
				}
				else if (_editType == SetLinkChartContentEditType.Set)
				{
					// When Set emptied the chart, the selection is not intersected; the link chart
					// service is called with a null OID array instead.
					if (_typeNames.Count == 0)
					{
						var kgLinkChartService = KnowledgeGraphModule.KnowledgeLinkChartService;
						var linkChartRefStruct = _linkChart.ToLinkChartStruct();
						kgLinkChartService.SelectFromOIDs(ref linkChartRefStruct, (long[])null);
					}
					else
						SelectionSetInternal.Intersect(tempExistingSelectionInternal, setMapSelection).Set();
				}
			}
		}

		internal void Refresh()
		{
			// Only Set needs the redraw; Append and Remove return at once.
			if (_editType != SetLinkChartContentEditType.Set)
				return;

			// Deal with all of the 'unused' records behind the scenes. The KLCS will not run the algorithm, but we need to clear
			// our tables so that when appending and removing records, they delete properly, and when viewing records on individual
			// nodes, there are no problems.

			var map = _linkChartKGLayer.Map;
			if (map == null) return;

			// redraw map to deal with pending deletes that occur when clear layer idsets is called but the deletion hasn't
			// yet performed.

			foreach (var mapView in (KnowledgeGraphModule.MappingInternal.GetMapViews(map) ?? []).Safe())
			{
				mapView.Redraw(true); // force immediate update
			}
		}

		private void AppendLinkChartContent(LinkChart linkChart, bool updateByType, List<string> typeNames, List<long> lOIDs, out LayoutExtents layoutExtents, out bool topologyChanged)
		{
			var linkChartRef = linkChart.ToLinkChartStruct();

			// By type, whole named types are appended. Otherwise only the given OIDs are added,
			// with empty extra arrays and positions not chosen by the user.
			if (updateByType)
			{
				KnowledgeGraphModule.KnowledgeLinkChartService.AppendByType(ref linkChartRef, typeNames.ToArray(),
					out layoutExtents, out topologyChanged);
			}
			else
			{
				KnowledgeGraphModule.KnowledgeLinkChartService.AppendFromOIDs(ref linkChartRef, typeNames.ToArray(),
					lOIDs.ToArray(), [], [], NewNodesPositionsChosenByUser.No, out layoutExtents, out topologyChanged);
			}
		}

		private void RemoveLinkChartContent(LinkChart linkChart, bool updateByType, List<string> typeNames, List<long> lOIDs, out LayoutExtents layoutExtents, out bool topologyChanged)
		{
			var linkChartRef = linkChart.ToLinkChartStruct();
			// Mirrors AppendLinkChartContent so that the two can undo each other with identical
			// arguments.
			if (updateByType)
			{
				KnowledgeGraphModule.KnowledgeLinkChartService.RemoveByType(ref linkChartRef, typeNames.ToArray(),
					out layoutExtents, out topologyChanged);
			}
			else
			{
				KnowledgeGraphModule.KnowledgeLinkChartService.RemoveOIDs(ref linkChartRef, typeNames.ToArray(),
					lOIDs.ToArray(), [], [], NewNodesPositionsChosenByUser.No, out layoutExtents, out topologyChanged);
			}
		}

		private void ClearLinkChartContent(LinkChart linkChart, out LayoutExtents layoutExtents, out bool topologyChanged)
		{
			var linkChartRef = linkChart.ToLinkChartStruct();
			KnowledgeGraphModule.KnowledgeLinkChartService.ClearLayerIDSets(
				ref linkChartRef, out layoutExtents, out topologyChanged);
		}

		/// <summary>
		/// Always clears first, then appends any requested types. The extents and topology flag
		/// returned are from the last service call, so with no types they are the results of the
		/// clear.
		/// </summary>
		private void SetLinkChartContent(LinkChart linkChart, bool updateByType, List<string> typeNames, List<long> lOIDs, out LayoutExtents layoutExtents, out bool topologyChanged)
		{
			var linkChartRef = linkChart.ToLinkChartStruct();
			KnowledgeGraphModule.KnowledgeLinkChartService.ClearLayerIDSets(
										ref linkChartRef, out layoutExtents, out topologyChanged);
			// if nothing to add, we are good.
			if (typeNames.Count > 0)
			{
				if (updateByType)
				{
					// The struct is rebuilt after the clear, so the append works on the chart's
					// state after clearing.
					linkChartRef = linkChart.ToLinkChartStruct();
					KnowledgeGraphModule.KnowledgeLinkChartService.AppendByType(
													ref linkChartRef, typeNames.ToArray(), out layoutExtents, out topologyChanged);
				}
				else
				{
					linkChartRef = linkChart.ToLinkChartStruct();
					KnowledgeGraphModule.KnowledgeLinkChartService.AppendFromOIDs(
												ref linkChartRef, typeNames.ToArray(),
												lOIDs.ToArray(), [], [], NewNodesPositionsChosenByUser.No, out layoutExtents, out topologyChanged);
				}
			}
		}
	}

}
