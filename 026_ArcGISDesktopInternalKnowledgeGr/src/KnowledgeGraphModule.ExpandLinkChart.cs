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
		// Batched expansion
		private ExpansionResult ExpandLinkChart(ExpansionKind kind, List<string> relationshipTypeNames, string cmdName, string cmdProgressMsg, string cmdCancelMsg, string cmdErrorMsg)
		{
			return Current.InvokeCore(progressor =>
			{
				KnowledgeGraphLayer knowledgeGraphLayer = GetActiveKnowledgeGraphLayer();

				LinkChart linkChart = GetLinkChart(knowledgeGraphLayer);
				if (!(linkChart?.IsValid() ?? false))
					throw new Exception("Link Chart is invalid");
				UpdateLinkChartKGLSublayers(knowledgeGraphLayer);

				List<string> selectionTypeNames = new List<string>();
				long[] inputSelection = GetLinkChartSelectionAsEncodedArray(knowledgeGraphLayer, (long)(LinkChartIndividualsMask.AGGRNODES | LinkChartIndividualsMask.NODES), selectionTypeNames);

				HashSet<string> selectionTypes = new HashSet<string>(selectionTypeNames);

				if (inputSelection.Count() == 0)
				{ //empty selection
					// Only Connect proceeds with an empty selection. It takes its entity types
					// from point layers that have rows, and inputSelection stays empty.
					if (kind != ExpansionKind.Connect)
						return ExpansionResult.WarningNoOp;
					//connect with an empty selection connects all the nodes in the feature classes
					foreach (MapMember mapMember in EnumerateEditableMapMembers(knowledgeGraphLayer))
					{
						var f = (Layer)mapMember as FeatureLayer;
						if (f.ShapeType == mitaDorType.mitaDorPoint &&
							f.GetFeatureClass()?.GetCount() > 0)
						{
							var dataConnection = f.GetDataConnection() as CIMKnowledgeGraphTableDataConnection;
							if (dataConnection != null)
							{
								string typename;
								LinkChartTableID id;
								KnowledgeLinkChartService.ExtractTypeNameFromLinkChartViewName(dataConnection.Dataset, linkChart.MapPath, out typename, out id);
								if (typename != null)
									selectionTypes.Add(typename);
							}
						}
					}
				}

				List<MapMember> editableMembers = new List<MapMember>();
				HashSet<string> relationshipTypeSet = null;
				if (relationshipTypeNames != null)
					relationshipTypeSet = relationshipTypeNames.ToHashSet();

				IDEGraphDataModel dataModel = DataModelHelper.GetDataModel(knowledgeGraphLayer.GetDataConnection() as CIMKnowledgeGraphDataConnection);
				// With no relationship types given, every type in the data model is added, but
				// only once per selection type. If selectionTypes is empty, the set stays empty.
				if (relationshipTypeSet == null)
				{ //not specified relationship types
					relationshipTypeSet = new HashSet<string>();
					IDEGraphRelationshipTypes graphRelationshipTypes = dataModel?.GraphRelationshipTypes;
					if (graphRelationshipTypes == null)
						throw new Exception("null graphRelationshipTypes");
					foreach (string relationshipTypeName in graphRelationshipTypes.Names)
					{
						IDEGraphEndPoints endPoints = graphRelationshipTypes[relationshipTypeName].EndPoints;
						List<string> originEntityTypes = new List<string>();
						List<string> destinationEntityTypes = new List<string>();
						for (int i = 0; i < endPoints.Count; i++)
						{
							IDEGraphEndPoint endPoint = endPoints[i];
							originEntityTypes.Add(endPoint.OriginEntityType);
							destinationEntityTypes.Add(endPoint.DestinationEntityType);
						}
						foreach (string selectionTypeName in selectionTypes)
						{
							relationshipTypeSet.Add(relationshipTypeName);
						}
					}
				}

				foreach (MapMember mapMember in EnumerateEditableMapMembers(knowledgeGraphLayer))
				{
					var f = (Layer)mapMember as FeatureLayer;
					// Layers that already hold rows are always touched. Only empty layers are
					// filtered by geometry, table id and relationship type.
					if (f.GetFeatureClass()?.GetCount() > 0)
					{
						editableMembers.Add(f);
					}
					else
					{
						var dataConnection = f.GetDataConnection() as CIMKnowledgeGraphTableDataConnection;
						if (dataConnection != null)
						{
							string typename;
							LinkChartTableID id;
							KnowledgeLinkChartService.ExtractTypeNameFromLinkChartViewName(dataConnection.Dataset, linkChart.MapPath, out typename, out id);
							if (typename != null)
							{
								if (f.ShapeType == mitaDorType.mitaDorPoint)
								{
									// edit nodes, not aggrnodes
									if (id != LinkChartTableID.AGGRNODES)
										editableMembers.Add(f);
								}
								else
								{
									// edit relationships, not aggrrelationships
									if (!linkChart.CollapseRelationships && id == LinkChartTableID.AGGRLINKS)
										continue;

									if (relationshipTypeSet.Contains(typename))
										editableMembers.Add(f);
								}
							}
						}
					}
				}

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

				long[] linkChartSelection = null;
				// These locals are written inside fInside during Execute and read after it
				// returns.
				bool topologyChanged = false;
				bool wasNoop = true;
				LayoutExtents layoutExtents = LayoutExtents.MkEmpty();

				Tuple<bool, string> fInside()
				{
					long progressKey = -1;
					string[] displayNames = Array.Empty<string>();
					try
					{
						LinkChartRef linkChartRef;
						if (kind is ExpansionKind.Expand or ExpansionKind.Connect)
						{
							// Only Expand and Connect get a progress key. FindBetween and
							// SelectBetween run with -1.
							progressKey = Current.CreateProgressKey(progressor);
							try
							{
								string[] selectionTypeNamesArray = selectionTypeNames.ToArray();

								// displayNames_oids holds flattened (selectedId, entityId) pairs,
								// so it is always twice as long as displayNames_typeIndexes.
								List<long> displayNames_oids = new List<long>();
								List<int> displayNames_typeIndexes = new List<int>();
								Dictionary<string, int> entityTypeDictionary = new Dictionary<string, int>();
								List<string> entityTypes = new List<string>();

								long idx = 0;
								// The encoded selection is a run of groups: selected identifier,
								// count n, then n entity ids. Each group uses the next name in
								// selectionTypeNames. For example, [7, 2, 100, 101, 9, 1, 200]
								// gives the pairs (7,100) and (7,101) with type index 0, and
								// (9,200) with type index 1.
								for (long i = 0, n = inputSelection.Length; i < n;)
								{ // selection: selectedIdentifier, n, ...
									string typeName = selectionTypeNamesArray[idx];
									if (!entityTypeDictionary.TryGetValue(typeName, out int typeIx))
									{
										// The index is taken from the count before the add, so
										// indexes stay dense from 0 and match positions in
										// entityTypes.
										typeIx = entityTypeDictionary.Count;
										entityTypeDictionary.Add(typeName, typeIx);
										entityTypes.Add(typeName);
									}
									long selectedId = inputSelection[i++];
									long ns = inputSelection[i++];
									for (long j = 0; j < ns; j++)
									{
										long entityId = inputSelection[i + j];
										displayNames_oids.Add(selectedId);
										displayNames_oids.Add(entityId);
										displayNames_typeIndexes.Add(typeIx);
									}
									// Skips past the n entity ids, so i lands on the next group's
									// selected identifier.
									i += ns;
									++idx;
								}

								List<string> displayPropertyNames = DataModelHelper.GetEntitiesDisplayProperties(dataModel, entityTypes);
								linkChartRef = linkChart.ToLinkChartStruct();
								KnowledgeLinkChartService.GetDisplayNames(ref linkChartRef, displayNames_oids.ToArray(), displayNames_typeIndexes.ToArray(), entityTypes.ToArray(), displayPropertyNames.ToArray(), out displayNames);
							}
							catch (Exception ex)
							{
								// A failed display-name lookup is only traced, so the expansion
								// still runs.
								Trace.TraceError(ex.Message);
							}
						}

						switch (kind)
						{
							case ExpansionKind.Expand:
								linkChartRef = linkChart.ToLinkChartStruct();
								KnowledgeLinkChartService.Expand(progressKey, ref linkChartRef, inputSelection, displayNames, Utilities.Safe(relationshipTypeNames).ToArray(),
									out linkChartSelection, out layoutExtents, out topologyChanged);
								// Expand and Connect count as a no-op when topology is unchanged.
								// The between kinds count as a no-op only when nothing ends up
								// selected.
								wasNoop = !topologyChanged;
								break;

							case ExpansionKind.Connect:
								linkChartRef = linkChart.ToLinkChartStruct();
								KnowledgeLinkChartService.Connect(progressKey, ref linkChartRef, inputSelection, displayNames, Utilities.Safe(relationshipTypeNames).ToArray(),
									out linkChartSelection, out layoutExtents, out topologyChanged);
								wasNoop = !topologyChanged;
								break;

							case ExpansionKind.FindBetween:
								linkChartRef = linkChart.ToLinkChartStruct();
								KnowledgeLinkChartService.FindBetween(ref linkChartRef, inputSelection, Utilities.Safe(relationshipTypeNames).ToArray(), true,
									out linkChartSelection, out layoutExtents, out topologyChanged);
								wasNoop = Utilities.IsEmpty(linkChartSelection);
								break;

							case ExpansionKind.SelectBetween:
								linkChartRef = linkChart.ToLinkChartStruct();
								KnowledgeLinkChartService.FindBetween(ref linkChartRef, inputSelection, Utilities.Safe(relationshipTypeNames).ToArray(), false,
									out linkChartSelection, out layoutExtents, out topologyChanged);
								wasNoop = Utilities.IsEmpty(linkChartSelection);
								break;
						}
					}
					finally
					{
						DeleteProgressKey(progressKey);
					}

					// fInside always reports success, so failures surface only as exceptions.
					return new Tuple<bool, string>(true, string.Empty);
				}

				void onDone()
				{
					// Undo and redo pass true here, while the first run passes false after
					// Execute.
					MayNotifyTopologyChanged(topologyChanged, true, linkChart);
				}

				EditingModuleInternal.AddCallback(editOperation, fInside, editableMembers);
				editOperation.SetOnRedone(onDone);
				editOperation.SetOnUndone(onDone);

				// Selection and zoom are applied outside the edit callback, and only when Execute
				// succeeded.
				bool editExecuted = editOperation.Execute();
				if (editExecuted)
				{
					MayNotifyTopologyChanged(topologyChanged, false, linkChart);
					LinkChartRef selectionRef = linkChart.ToLinkChartStruct();
					KnowledgeLinkChartService.SelectFromOIDs(ref selectionRef, linkChartSelection);
					HandleZoom(knowledgeGraphLayer?.Map, layoutExtents, false);
				}

				// A cancel is honoured even after a successful edit, once selection and zoom are
				// already applied.
				progressor?.ThrowOperationCanceledExceptionIfCanceled();

				ThrowIfErrored(editOperation);

				if (!editExecuted)
					throw new Exception("Unexpected Error of Edit Operation");

				// The no-op warning is checked only after error checks pass, so an edit that
				// failed never reports a warning.
				if (wasNoop)
					return ExpansionResult.WarningNoOp;

				return ExpansionResult.Success;
			});
		}
	}
}
