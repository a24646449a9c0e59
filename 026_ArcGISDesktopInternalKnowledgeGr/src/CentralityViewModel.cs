using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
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

		public CentralityViewModel(KnowledgeGraphLayer kgl, LinkChart linkChart)
			: base(null)
		{
			_kgl = kgl;
			_linkChart = linkChart;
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
				KnowledgeGraphModule.KnowledgeLinkChartService.ComputeCentrality(0, ref lcRef,
					out long[] tableOids, out _, out _, out float[] centralities);
				return KnowledgeGraphModule.SaveCentrality(kgl, linkChart, tableOids, centralities,
					linkChart.CentralityOptions ?? new CIMKnowledgeGraphLinkChartCentralityConfiguration(), out _);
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
