using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using System.Threading.Tasks;

using Properties = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// CommunityOptionsToggleButton is a ToggleButton. ActiveCommunityView returns the current active CommunityView extension dock pane.
	/// The CommunityOptionsToggleButton checked state and the ActiveCommunityView ShowCommunityOptions property are kept in sync.
	/// </summary>
	internal sealed class CommunityOptionsToggleButton : ToggleButtonBase
	{
		/// <summary>
		/// <include file="..\..\docs\Ribbon.xml" path='Members/Member[@name="QueryAsync"]/*' />
		/// </summary>
		public override Task<bool?> QueryAsync()
		{
			CommunityViewModel proc = GetActiveCommunityView();

			// With no active community pane this reports false, not null.
			return Task.FromResult<bool?>(proc != null && proc.ShowCommunityOptions);
		}

		/// <summary>
		/// <include file="..\..\docs\Ribbon.xml" path='Members/Member[@name="ApplyAsync"]/*' />
		/// </summary>
		public override Task ApplyAsync(bool showCommunityOptions)
		{
			CommunityViewModel proc = GetActiveCommunityView();

			if (proc != null)
			{
				// Changes apply only while a community pane is active.
				IsChecked = showCommunityOptions;
				proc.ShowCommunityOptions = showCommunityOptions;
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// OnUpdate updates IsChecked to the state of the active community view.
		/// </summary>
		protected internal override void OnUpdate()
		{
			IsChecked = GetActiveCommunityView()?.ShowCommunityOptions ?? false;
			// The tooltip describes the action a click would take, so a checked button offers to
			// hide.
			Tooltip = IsChecked ? Properties.Resources.Lch_HideCommunityOptionsCaption : Properties.Resources.Lch_ShowCommunityOptionsCaption;
		}

		/// <summary>
		/// GetActiveCommunityView returns the current active community dock pane; or otherwise null if the
		/// active pane is not a CommunityView or no CommunityView has been opened.
		/// </summary>
		private CommunityViewModel GetActiveCommunityView()
		{
			CommunityViewModel dockPane = null;

			if (FrameworkApplication.Panes.ActivePane is CommunityViewModel proc)
				dockPane = proc;

			return dockPane;
		}
	}
}
