using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// The centrality pane of a link chart (its view is CentralityView). There is one pane per link
	/// chart map, matched by the map path, as for the community pane.
	/// </summary>
	internal class CentralityViewModel : LinkChartViewsBaseViewModel
	{
		internal enum CentralityUpdate
		{
			Compute
		}

		private readonly KnowledgeGraphLayer _kgl;
		private readonly LinkChart _linkChart;
		// The options the next computation uses; they start as the chart's own.
		private readonly CIMKnowledgeGraphLinkChartCentralityConfiguration _options;
		private bool _showCentralityOptions;
		private RelationshipInterpretationType _relationshipInterpretation;

		public CentralityViewModel(KnowledgeGraphLayer kgl, LinkChart linkChart)
			: base(null)
		{
			_kgl = kgl;
			_linkChart = linkChart;
			_options = linkChart?.CentralityOptions?.Clone() ?? new CIMKnowledgeGraphLinkChartCentralityConfiguration();
		}

		/// <summary>Whether the next computation takes document entities in (the ribbon's check box).</summary>
		public bool WithDocumentsBool
		{
			get => _options.IncludeDocumentEntities;
			set
			{
				_options.IncludeDocumentEntities = value;
				NotifyPropertyChanged(nameof(WithDocumentsBool));
			}
		}

		/// <summary>Whether the pane shows its options (the ribbon's toggle button).</summary>
		public bool ShowCentralityOptions
		{
			get => _showCentralityOptions;
			set
			{
				_showCentralityOptions = value;
				NotifyPropertyChanged(nameof(ShowCentralityOptions));
			}
		}

		/// <summary>How the last computation read relationships; with None the grid's in-degree, out-degree and PageRank columns are unavailable.</summary>
		public RelationshipInterpretationType RelationshipInterpretation
		{
			get => _relationshipInterpretation;
			private set
			{
				_relationshipInterpretation = value;
				NotifyPropertyChanged(nameof(RelationshipInterpretation));
			}
		}

		/// <summary>
		/// Three-state sort of a column, as in the community pane: forward goes unsorted→Ascending→Descending→unsorted,
		/// backward the other way; a new column starts Ascending (forward) or Descending (backward). Kept in ListSortInfo.
		/// </summary>
		public Task<ListSortDirection?> PerformSortAsync(string sortPath, bool? forward)
		{
			ListSortDirection? current = ListSortInfo?.SortMember == sortPath ? ListSortInfo.SortDirection : null;
			ListSortDirection? result = null;
			if (forward == true && current != ListSortDirection.Descending)
				result = current == null ? ListSortDirection.Ascending : ListSortDirection.Descending;
			else if (forward == false && current != ListSortDirection.Ascending)
				result = current == null ? ListSortDirection.Descending : ListSortDirection.Ascending;
			ListSortInfo = new ListSortInfo { SortMember = sortPath, SortDirection = result };
			return Task.FromResult(result);
		}

		private string KGLMapPath => _kgl?.Map?.URI;

		/// <summary>
		/// Finds or opens the pane for the link chart and computes the scores of its entities, saved
		/// on the chart's layers as one edit. An automatic update opens no pane.
		/// </summary>
		internal static async Task UpdateCentrality(KnowledgeGraphLayer kgl, LinkChart linkChart, CentralityUpdate update, bool autoSync)
		{
			if (linkChart == null)
				return;
			var pane = GetPane(linkChart);
			if (pane == null && !autoSync)
				pane = CreatePane(kgl, linkChart);
			if (pane == null || update != CentralityUpdate.Compute)
				return;
			await QueuedTask.Run(() =>
			{
				var lcRef = linkChart.ToLinkChartStruct();
				lcRef.centralityWithDocuments = pane.WithDocumentsBool ? CentralityWithDocuments.Yes : CentralityWithDocuments.No;
				KnowledgeGraphModule.KnowledgeLinkChartService.ComputeCentrality(0, ref lcRef,
					out long[] tableOids, out _, out _, out float[] centralities);
				pane.RelationshipInterpretation = lcRef.centralityRelationshipsInterpretation;
				return KnowledgeGraphModule.SaveCentrality(kgl, linkChart, tableOids, centralities,
					pane._options, out _);
			});
		}

		internal static void ClosePaneByMapPath(string mapPath)
		{
			var pane = GetPanes().FirstOrDefault(p => p.KGLMapPath == mapPath);
			if (pane != null && !pane.IsClosed)
				FrameworkApplication.Panes.ClosePane(pane.InstanceID);
		}

		private static CentralityViewModel CreatePane(KnowledgeGraphLayer kgl, LinkChart lc)
		{
			return FrameworkApplication.Panes.Create(KnowledgeGraphConstants.CentralityViewID, new object[] { kgl, lc }) as CentralityViewModel;
		}

		private static IEnumerable<CentralityViewModel> GetPanes()
		{
			IEnumerable<Pane> panes = FrameworkApplication.Panes.Find(KnowledgeGraphConstants.CentralityViewID);
			return panes.OfType<CentralityViewModel>();
		}

		private static CentralityViewModel GetPane(LinkChart lc)
		{
			return GetPanes().FirstOrDefault(p => p.KGLMapPath == lc.MapPath);
		}
	}
}
