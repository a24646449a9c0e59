/*
 * Represents a knowledge graph's collections node, which always acts as a container and holds a
 * single Queries child. The constructor sets isContainer to true before the base class receives
 * the item info, then records the catalog path and the graph name property. Fetch must run on a
 * worker thread. It clears the children and re-adds the cached Queries item, building that item on
 * the first fetch with the graph name and investigation path passed as item properties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using ESRI.ArcGIS.ItemIndex;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public sealed class KnowledgeGraphCollectionsProjectItem : KnowledgeGraphBaseProjectItem
	{
		public KnowledgeGraphCollectionsProjectItem(ItemInfoValue iiv) : base(CleanItemInfo(iiv))
		{
			InvestigationCimPath = iiv.catalogPath;
			KnowledgeGraphName = ItemInfoHelper.GetPropertyValue(ref iiv, KnowledgeGraphConstants.IIV_graphName);
		}

		#region Private Members

		/// <summary>
		/// Built on the first Fetch and reused after that, so its generated GUID and settings stay
		/// the same for the lifetime of this item.
		/// </summary>
		private KnowledgeGraphQueriesProjectItem QueriesChild;

		#endregion

		#region Internal Overrides

		protected internal override void Fetch(BrowseConcerns concerns)
		{
			ThreadHelper.EnsureWorkerThread();

			base.Fetch(concerns);

			// Clearing first means the cached Queries item is added back once per fetch, not added
			// again alongside the previous copy.
			ClearChildren();

			var childList = new List<Item>();
			try
			{
				if (QueriesChild == null)
				{
					// Property names and values are matched by position in the two comma-separated
					// lists, with the graph name first and the investigation path second.
					ItemInfoValue queriesItemInfo = new ItemInfoValue
					{
						type = KnowledgeGraphConstants.IIV_KnowledgeGraph,
						typeID = KnowledgeGraphConstants.KnowledgeGraphQueriesFolderTypeID,
						name = Resources.Queries,
						title = Resources.Queries,
						guid = System.Guid.NewGuid().ToString().ToUpper(),
						catalogPath = "",
						isContainer = KnowledgeGraphConstants.IIV_false,
						propertyNames = KnowledgeGraphConstants.IIV_graphName + "," + KnowledgeGraphConstants.IIV_investigationURI,
						propertyValues = KnowledgeGraphName + "," + InvestigationCimPath,	// graph name and investigation path
					};
					QueriesChild = new KnowledgeGraphQueriesProjectItem(queriesItemInfo)
					{
						InvestigationCimPath = InvestigationCimPath,
						InvestigationName = Name,
						ContextMenuID = KnowledgeGraphConstants.KnowledgeGraphQueryDefinitionFolderMenuID,
						Name = Resources.Queries,
						KnowledgeGraphName = KnowledgeGraphName,
						DataConnection = DataConnection,
						Dataset = KnowledgeGraphItemType.EntityFolder,
						DisplayType = Resources.QueriesFolder
					};
				}
				childList.Add(QueriesChild);
			}
			catch (Exception ex)
			{
				// A failure while building the child is only traced, and the list stays empty, so
				// the node ends up with no children.
				Trace.WriteLine(ex.Message);
			}
			finally
			{
				// This runs in finally so IsLoading is cleared even when building the child
				// throws.
				IsLoading = false;
			}
			if (childList.Count > 0)
			{
				AddRangeToChildren(childList, false);
			}
		}

		#endregion

		#region Private Methods

		private static ItemInfoValue CleanItemInfo(ItemInfoValue iiv)
		{
			// The flag is stored as the string form of true, replacing whatever value the incoming
			// item info carried.
			iiv.isContainer = true.ToString();
			return iiv;
		}

		#endregion
	}
}
