/*
 * Starts a drag from the knowledge graph table of contents and carries the selected types to the
 * drop. StartDrag reads the TOC's current selection and passes it to PrepareTypesList, which turns
 * it into a dictionary keyed by type name with empty ID lists and records the data connection. The
 * handler itself becomes the drag payload. AddToMap then adds those types to the active map's map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class KgTocDragDropHandler : IDragSource, IInternalKnowledgeGraphMapHelper
	{
		private TOCControlViewModel tOCControlViewModel;

		public KgTocDragDropHandler(TOCControlViewModel tOCControlViewModel)
		{
			this.tOCControlViewModel = tOCControlViewModel;
		}
		public async Task AddToMap()
		{
			Map map = ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal?.Map;
			// TypesList is null only when the last input was not a list of tree items. In that
			// case nothing is added.
			if (TypesList != null)
			{
				await KnowledgeGraphModule.AddToMap(map, TypesList, DataConnection);
			}
		}

		public CIMWorkspaceConnection DataConnection
		{
			get;
			set;
		}

		public Dictionary<string,List<long>> TypesList
		{
			get; private set;
		}

		public Task PrepareTypesList(object input)
		{
			// The reset keeps types from an earlier drag from surviving when the new input is not
			// a list of tree items.
			TypesList = null;
			if (input is List<KnowledgeGraphTreeBaseViewModel> treeItems)
			{
				TypesList = new Dictionary<string, List<long>>();
				DataConnection = treeItems.First()?.ParentTocVM.KnowledgeGraphViewVM.DataConnection;
				var selectedTocOption = treeItems.First()?.ParentTocVM.SelectedTocViewType;
				// The Provenance view leaves an empty dictionary, but DataConnection is already
				// set.
				if (selectedTocOption == KnowledgeGraphTOCType.Provenance)
				{
				return Task.CompletedTask;
				}

				// Only the third tuple element is walked; the two query flags are discarded.
				var (doListTypesQuery, doListOfListTypesToQuery, treeViewItems) = KnowledgeGraphListViewModel.OptimizeQuery(new(treeItems), selectedTocOption);
				foreach (var treeViewItem in treeViewItems)
				{
					if (treeViewItem.Dataset == KnowledgeGraphItemType.Graph
							|| treeViewItem.Dataset == KnowledgeGraphItemType.FileKnowledgeGraph || treeViewItem.Dataset == KnowledgeGraphItemType.Investigation)
					{
						// For graph-level items, types sit two levels down, under each child node.
						foreach (KnowledgeGraphTreeNodeViewModel item in treeViewItem.Children)
						{
							foreach (KnowledgeGraphTreeTypeViewModel type in item.Children)
							{
								// Indexer assignment means a type name reached twice keeps one
								// entry.
								TypesList[type.Name] = new List<long>();
							}
						}
						continue;
					}
					else if (treeViewItem.Dataset == KnowledgeGraphItemType.EntityFolder || treeViewItem.Dataset == KnowledgeGraphItemType.RelationshipFolder)
					{
						foreach (KnowledgeGraphTreeTypeViewModel type in treeViewItem.Children)
						{
							TypesList[type.Name] = new List<long>();
						}
						continue;
					}
					else if (treeViewItem.Dataset == KnowledgeGraphItemType.Entity || treeViewItem.Dataset == KnowledgeGraphItemType.Relationship)
					{
						// A single entity or relationship type adds its own name; other dataset
						// kinds add nothing.
						TypesList[treeViewItem.Name] = new List<long>();
					}
				}
			}
			return Task.CompletedTask;
		}

		public void StartDrag(DragInfo dragInfo)
		{
			var input = tOCControlViewModel.KnowledgeGraphViewVM.SelectedItemInTOC;
			PrepareTypesList(input);
			// Because the handler is the payload, the drop target can read TypesList and
			// DataConnection or call AddToMap.
			dragInfo.Data = this;
			dragInfo.Effects = DragDropEffects.All;

		}

	}
}
