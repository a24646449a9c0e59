/*
 * Opens the sharing pane, enabled only for a local active solution; the click re-checks the same
 * predicate before opening it.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Sharing;

namespace ArcGIS.Desktop.TerritoryDesign
{
	internal class ShowSharingPaneButton : TDButton
	{
		internal ShowSharingPaneButton() : base()
		{
			Implementation = ShowSharingPane;
			Predicate = () => (_activeSolution != null) && (_activeSolution.IsLocal);
		}

		public Task ShowSharingPane()
		{
			if (!Predicate())
				return Task.CompletedTask;

			return TerritorySolutionHelper.OpenSharingPane();
		}
	}
}
