using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// CommunityExpandEntitiesToggleButton is a ToggleButton. GetActiveCommunityView returns the current active CommunityView extension dock pane.
	/// The CommunityExpandEntitiesToggleButton checked state and the active CommunityView ExpandAllEntities are kept in sync.
	/// </summary>
	internal sealed class CommunityExpandEntitiesToggleButton : ToggleButtonBase
	{
		/// <summary>
		/// <include file="..\..\docs\Ribbon.xml" path='Members/Member[@name="QueryAsync"]/*' />
		/// </summary>
		public override Task<bool?> QueryAsync()
		{
			CommunityViewModel proc = GetActiveCommunityView();

			// A missing pane is reported as false rather than null, so the button reads unchecked.
			return Task.FromResult<bool?>(proc != null && proc.ExpandAllEntities);
		}

		/// <summary>
		/// <include file="..\..\docs\Ribbon.xml" path='Members/Member[@name="ApplyAsync"]/*' />
		/// </summary>
		public override Task ApplyAsync(bool expandAllEntities)
		{
			CommunityViewModel proc = GetActiveCommunityView();

			if (proc != null)
			{
				// The button and the pane change only when a community pane is active; otherwise
				// the click is dropped.
				IsChecked = expandAllEntities;
				proc.ExpandAllEntities = expandAllEntities;
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// OnUpdate updates IsChecked to the state of the active community view.
		/// </summary>
		protected internal override void OnUpdate()
		{
			IsChecked = GetActiveCommunityView()?.ExpandAllEntities ?? false;
		}

		/// <summary>
		/// GetActiveCommunityView returns the current active community dock pane; or otherwise null if the
		/// active pane is not a CommunityView or no CommunityView has been opened.
		/// </summary>
		private CommunityViewModel GetActiveCommunityView()
		{
			CommunityViewModel dockPane = null;

			// Only the active pane counts; a community pane that is open but not active gives
			// null.
			if (FrameworkApplication.Panes.ActivePane is CommunityViewModel proc)
				dockPane = proc;

			return dockPane;
		}
	}
}
