using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// ToggleShowDomainCodeDescriptionCheckBox is a CheckBox. The active pane is expected to be a KnowledgeGraphViewVM.
	/// The ToggleShowDomainCodeDescriptionCheckBox checked state and the active KnowledgeGraphViewVM ShowDomainCodeDescription are kept in sync.
	/// </summary>
	internal class ToggleShowDomainCodeDescriptionCheckBox : CheckBox
	{
		internal ToggleShowDomainCodeDescriptionCheckBox()
		{
			// Reads the initial state; when the active pane is not a knowledge graph view,
			// IsChecked keeps its default.
			Update();

			// need to track update changes for showDomainCodeDescription
			ActivePaneChangedEvent.Subscribe(ActivePaneChanged);
		}

		private void ActivePaneChanged(PaneEventArgs args)
		{
			KnowledgeGraphViewVM dockPane = args.IncomingPane as KnowledgeGraphViewVM;
			// A pane that is not a knowledge graph view sets IsChecked to null, which shows the
			// box as indeterminate.
			IsChecked = dockPane?.ShowDomainCodeDescription;
		}

		/// <summary>
		/// OnClick toggles the ShowDomainCodeDescription property of the active KnowledgeGraphViewVM.
		/// </summary>
		protected override void OnClick()
		{
			Apply();
		}

		/// <summary>
		/// Apply toggles the active KnowledgeGraphViewVM ShowDomainCodeDescription property.
		/// </summary>
		private void Apply()
		{
			// The value is flipped on the pane itself and not read from the box, so the two cannot
			// drift apart through the click.
			if (FrameworkApplication.Panes.ActivePane is KnowledgeGraphViewVM dockPane)
				dockPane.ShowDomainCodeDescription = !dockPane.ShowDomainCodeDescription;
		}

		/// <summary>
		/// Update updates the current check checked state using the ShowDomainCodeDescription property on the active KnowledgeGraphViewVM.
		/// </summary>
		private void Update()
		{
			if (FrameworkApplication.Panes.ActivePane is KnowledgeGraphViewVM dockPane)
				IsChecked = dockPane.ShowDomainCodeDescription;
		}
	}
}
