/*
 * Exposes the active pane as a ProjectPaneVM, raising a change notification whenever the active
 * window changes so bindings re-read it.
 */
namespace ArcGIS.Desktop.Core.Search;

internal class CustomSearchVM: ArcGIS.Desktop.Framework.Contracts.CustomControl
{
	public CustomSearchVM()
	{
		ArcGIS.Desktop.Framework.Events.ActiveWindowChangedEvent.Subscribe(OnActiveWindowChanged, false);
	}

	private void OnActiveWindowChanged(ArcGIS.Desktop.Framework.Events.WindowEventArgs eventArgs)
	{
		NotifyPropertyChanged(@"ActivePane");
	}

	public ProjectPaneVM ActivePane
	{
		// Null when no pane is active or it is not a ProjectPaneVM.
		get =>
			(ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM);
	}
}
