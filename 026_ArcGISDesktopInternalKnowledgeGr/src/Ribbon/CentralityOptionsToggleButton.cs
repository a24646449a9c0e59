using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using System.Threading.Tasks;

using Properties = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// CentralityOptionsToggleButton is a ToggleButton. ActiveCentralityView returns the current active CentralityView extension dock pane.
	/// The CentralityOptionsToggleButton checked state and the ActiveCentralityView ShowCentralityOptions property are kept in sync.
	/// </summary>
	internal sealed class CentralityOptionsToggleButton : ToggleButtonBase
	{
		/// <summary>
		/// <include file="..\..\docs\Ribbon.xml" path='Members/Member[@name="QueryAsync"]/*' />
		/// </summary>
		public override Task<bool?> QueryAsync()
		{
			CentralityViewModel proc = GetActiveCentralityView();

			// A missing pane is reported as false rather than null, so the button shows unchecked
			// instead of indeterminate.
			return Task.FromResult<bool?>(proc != null && proc.ShowCentralityOptions);
		}

		/// <summary>
		/// <include file="..\..\docs\Ribbon.xml" path='Members/Member[@name="ApplyAsync"]/*' />
		/// </summary>
		public override Task ApplyAsync(bool showCentralityOptions)
		{
			CentralityViewModel proc = GetActiveCentralityView();

			if (proc != null)
			{
				// IsChecked is set only when a pane exists; without one the click is ignored and
				// the next update clears the button.
				IsChecked = showCentralityOptions;
				proc.ShowCentralityOptions = showCentralityOptions;
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// OnUpdate updates IsChecked to the state of the active centrality view.
		/// </summary>
		protected internal override void OnUpdate()
		{
			IsChecked = GetActiveCentralityView()?.ShowCentralityOptions ?? false;
			// The tooltip names the action a click would take, so a checked button offers to hide
			// the options.
			Tooltip = IsChecked ? Properties.Resources.Lch_HideCentralityOptionsCaption : Properties.Resources.Lch_ShowCentralityOptionsCaption;
		}

		/// <summary>
		/// GetActiveCentralityView returns the current active centrality dock pane; or otherwise null if the
		/// active pane is not a CentralityView or no CentralityView has been opened.
		/// </summary>
		private CentralityViewModel GetActiveCentralityView()
		{
			CentralityViewModel dockPane = null;

			// Only the active pane is checked; a centrality pane that is open but not active is
			// ignored.
			if (FrameworkApplication.Panes.ActivePane is CentralityViewModel proc)
				dockPane = proc;

			return dockPane;
		}
	}
}
