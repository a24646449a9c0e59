using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// ToggleRootNodesDisplay is a ToggleButton. GetActiveLinkChart returns the current active KnowledgeGraphLayer project item LinkChart.
	/// The ToggleRootNodesDisplay checked state and the active LinkChart DisplayRootNodes are kept in sync.
	/// </summary>
	internal sealed class ToggleRootNodesDisplay : ToggleButtonBase
	{
		/// <summary>
		/// QueryAsync returns the current active LinkChart DisplayRootNodes state, or otherwise false if the active project item
		/// is not a LinkChart.
		/// </summary>
		public override Task<bool?> QueryAsync()
		{
			LinkChart activeLinkChart = ActiveLinkChart;
			return Task.FromResult<bool?>(activeLinkChart!=null && activeLinkChart.DisplayRootNodes);
		}

		/// <summary>
		/// ApplyAsync sets the current active LinkChart DisplayRootNodes. 
		/// </summary>
		/// <param name="displayRootNodes"> determines the LinkChart DisplayRootNodes state. </param>
		/// <remarks>Nothing happens to the map or to the display root nodes, if the same state is applied</remarks>
		public override async Task ApplyAsync(bool displayRootNodes)
		{
			// Both a missing link chart and a blank map path end the call without any change.
			if (ActiveLinkChart is not LinkChart link || string.IsNullOrWhiteSpace(link.MapPath))
				return;

			// The map is resolved from the link chart's path, and a missing map leaves the state
			// unchanged.
			var map = await KnowledgeGraphModule.MappingInternal.GetMapAsync(link.MapPath);
			if (map is null)
				return;

			// used by the OnUpdate method call after apply
			this.IsChecked = displayRootNodes;

			// set the show root nodes, updating the map and LinkChart.DisplayRootNodes
			await KnowledgeGraphModule.Current?.SetShowRootNodesAsync(map, link, displayRootNodes, Progressor.None);
		}

		/// <summary>
		/// OnUpdate updates IsChecked to true or otherwise false if GetActiveLinkChart returns null.
		/// </summary>
		protected internal override void OnUpdate()
		{
			IsChecked = ActiveLinkChart?.DisplayRootNodes ?? false;
		}

		private static LinkChart ActiveLinkChart
		{
			get
			{
				return KnowledgeGraphModule.GetLinkChart(KnowledgeGraphModule.GetActiveKnowledgeGraphLayer());
			}
		}
	}
}
