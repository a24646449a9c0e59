/*
 * Runs ReassignOperation on the active solution with null for both extra arguments; without a
 * solution the click does nothing.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign
{
	internal class UnassignTerritoryButton : SelectionBasedCommandButton
	{
		internal UnassignTerritoryButton() : base()
		{
			Implementation = UnassignTerritoryAsync;
		}

		public Task UnassignTerritoryAsync()
		{
			if (_activeSolution == null)
				return Task.CompletedTask;

			var reassignOp = new ReassignOperation();
			return reassignOp.Execute(_activeSolution, null, null);
		}
	}
}
