using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// CentralityIncludeDocumentsCheckBox is a CheckBox. GetActiveCentralityView returns the current active CentralityView extension dock pane.
	/// The CentralityIncludeDocumentsCheckBox checked state and the active CentralityView WithDocumentsBool are kept in sync.
	/// </summary>
	internal sealed class CentralityIncludeDocumentsCheckBox : CheckBox
	{
		internal CentralityIncludeDocumentsCheckBox()
		{
			// Runs the update once at construction so the box reflects the active pane before the
			// framework's first update.
			OnUpdate();
		}

		/// <summary>
		/// The click toggles IsChecked itself inside ApplyAsync, so IsChecked at entry still holds
		/// the value from before the click.
		/// </summary>
		protected override async void OnClick()
		{
			await ApplyAsync();
		}

		/// <summary>
		/// ApplyAsync uses the current check checked state to update the active CentralityView WithDocumentsBool property.
		/// </summary>
		private Task ApplyAsync()
		{
			CentralityViewModel proc = GetActiveCentralityView();

			if (proc != null)
			{
				// force a change event;
				if (IsChecked.HasValue)
				{
					// Flips the box here to raise the change, then pushes the new value to the
					// pane only when it differs, which avoids a redundant property change.
					this.IsChecked = !IsChecked.Value;
					if (proc.WithDocumentsBool != this.IsChecked.Value)
					{
						proc.WithDocumentsBool = this.IsChecked.Value;
					}
				}
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// OnUpdate updates the IsChecked state of the CheckBox.
		/// </summary>
		protected override void OnUpdate()
		{
			base.OnUpdate();
			CentralityViewModel proc = GetActiveCentralityView();

			// With no centrality pane active the box reads as unchecked.
			if (proc == null)
			{
				IsChecked = false;
				return;
			}

			IsChecked = proc.WithDocumentsBool;
		}

		/// <summary>
		/// GetActiveCentralityView returns the current active centrality dock pane; or otherwise null if the
		/// active pane is not a CentralityView or no CentralityView has been opened.
		/// </summary>
		private CentralityViewModel GetActiveCentralityView()
		{
			CentralityViewModel dockPane = null;

			// Only the currently active pane counts; an open centrality pane that lacks focus
			// yields null.
			if (FrameworkApplication.Panes.ActivePane is CentralityViewModel proc)
				dockPane = proc;

			return dockPane;
		}
	}
}
