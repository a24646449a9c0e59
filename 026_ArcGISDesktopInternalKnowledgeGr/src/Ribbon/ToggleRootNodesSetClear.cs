using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// ToggleRootNodesSetClear is a ToggleButton. GetActiveLinkChart returns the current active KnowledgeGraphLayer project item LinkChart.
	/// The ToggleRootNodesSetClear checked state and the active LinkChart RootNodeOIDs are kept in sync.
	/// </summary>
	internal sealed class ToggleRootNodesSetClear : ToggleButtonBase
	{
		/// <summary>
		/// QueryAsync returns the current active LinkChart RootNodeOIDs state, or otherwise false if the active project item
		/// is not a LinkChart.
		/// </summary>
		public override Task<bool?> QueryAsync()
		{
			var linkChart = ActiveLinkChart;
			// The button counts as checked whenever any root node is set, whatever the count.
			return Task.FromResult<bool?>(linkChart != null && linkChart.RootNodeOIDs.Length > 0);
		}

		/// <summary>
		/// ApplyAsync sets the current active LinkChart RootNodeOIDs. 
		/// </summary>
		/// <param name="setRootNodes"> determines the LinkChart RootNodeOIDs state. </param>
		public override async Task ApplyAsync(bool setRootNodes)
		{
			var linkChartLayer = KnowledgeGraphModule.GetActiveKnowledgeGraphLayer();
			// The progressor is disposed when the method returns, after the await completes.
			using var progSource = new ProgressorSource(LinkChartRes.SetRootNodeProgressors, true);
			// As with ToggleRootNodesDisplay, a null Current makes this await throw.
			await KnowledgeGraphModule.Current?.SetLinkChartRootNodesAsync(linkChartLayer, progSource.Progressor, setRootNodes);
		}

		/// <summary>
		/// OnUpdate updates IsChecked to true or otherwise false if GetActiveLinkChart returns null.
		/// </summary>
		protected internal override void OnUpdate()
		{
			int displayed;

			// ActiveLinkChart is resolved twice here, so the two reads may see different layers if
			// the active layer changes between them.
			if (ActiveLinkChart == null || ActiveLinkChart.RootNodeOIDs.Length == 0)
				displayed = 0;
			else
				displayed = 1;

			this.IsChecked = displayed != 0;
		}

		private static LinkChart ActiveLinkChart
		{
			get
			{
				return KnowledgeGraphModule.GetLinkChart(
					KnowledgeGraphModule.GetActiveKnowledgeGraphLayer());
			}
		}
	}
}
