using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// EnableDynamicSelectionButton is a ToggleButton. GetActiveLinkChart returns the current active KnowledgeGraphLayer project item LinkChart.
	/// The EnableDynamicSelectionButton checked state and the active LinkChart's DynamicSelection are kept in sync.
	/// </summary>
	internal sealed class EnableDynamicSelectionButton : ToggleButtonBase
	{
		/// <summary>
		/// QueryAsync returns the current active LinkChart DynamicSelection state, or otherwise false if the active project item
		/// is not a LinkChart.
		/// </summary>
		public override Task<bool?> QueryAsync()
		{
			LinkChart activeLinkChart = ActiveLinkChart;

			// Returns false instead of null when no link chart is active, so the button never
			// shows an indeterminate state.
			return Task.FromResult<bool?>(activeLinkChart != null && activeLinkChart.DynamicSelection);
		}

		/// <summary>
		/// ApplyAsync sets the current active LinkChart DynamicSelection to true or otherwise false if GetActiveLinkChart returns null.
		/// </summary>
		/// <param name="dynamic"> determines the LinkChart DynamicSelection state. </param>
		public override Task ApplyAsync(bool dynamic)
		{
			LinkChart activeLinkChart = ActiveLinkChart;

			if (activeLinkChart != null)
			{
				// The link chart is written before IsChecked, so the button shows a state only
				// once the chart holds it.
				activeLinkChart.DynamicSelection = dynamic;
				IsChecked = dynamic; // Ensure UI is synced
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// OnUpdate updates IsChecked to true or otherwise false if GetActiveLinkChart returns null.
		/// </summary>
		protected internal override void OnUpdate()
		{
			LinkChart activeLinkChart = ActiveLinkChart;

			// Resets to unchecked first so a missing link chart never leaves a stale checked
			// state.
			IsChecked = false;
			if (activeLinkChart != null)
			{
				IsChecked = activeLinkChart.DynamicSelection;
			}
		}

		private static LinkChart ActiveLinkChart
		{
			get
			{
				// Resolved per access from the active knowledge graph layer.
				return KnowledgeGraphModule.GetLinkChart(KnowledgeGraphModule.GetActiveKnowledgeGraphLayer());
			}
		}
	}
}
