using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// CommunityIncludeDocumentsCheckBox is a CheckBox. GetActiveCommunityView returns the current active CommunityView extension dock pane.
	/// The CommunityIncludeDocumentsCheckBox checked state and the active CommunityView IncludeDocuments are kept in sync.
	/// </summary>
	internal sealed class CommunityIncludeDocumentsCheckBox : CheckBox
	{
		internal CommunityIncludeDocumentsCheckBox()
		{
			// Sets the initial checked state from the active pane at construction.
			OnUpdate();
		}

		protected override async void OnClick()
		{
			await ApplyAsync();
		}

		/// <summary>
		/// ApplyAsync uses the current check checked state to update the active CommunityView IncludeDocuments property.
		/// </summary>
		private Task ApplyAsync()
		{
			CommunityViewModel proc = GetActiveCommunityView();

			if (proc != null)
			{
				// force a change event;
				if (IsChecked.HasValue)
				{
					// The click reaches here before the toggle, so the box is flipped first and
					// the pane is written only if its value differs.
					this.IsChecked = !IsChecked.Value;
					if (proc.IncludeDocuments != this.IsChecked.Value)
					{
						proc.IncludeDocuments = this.IsChecked.Value;
					}
				}
			}

			return Task.FromResult(0);
		}

		/// <summary>
		/// OnUpdate updates the IsChecked state of the CheckBox.
		/// </summary>
		protected override void OnUpdate()
		{
			base.OnUpdate();
			CommunityViewModel proc = GetActiveCommunityView();

			// With no community pane active the box reads as unchecked.
			if (proc == null)
			{
				IsChecked = false;
				return;
			}

			IsChecked = proc.IncludeDocuments;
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
