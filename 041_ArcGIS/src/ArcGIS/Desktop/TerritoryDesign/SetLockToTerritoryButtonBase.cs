/*
 * Runs a lock-state operation on the active solution, using center, parent and locked flags that
 * each subclass constructor sets before any click.
 */
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.TerritoryDesign
{
	internal class SetLockToTerritoryButtonBase : SelectionBasedCommandButton
	{
		protected bool _applyToCenter;
		protected bool _applyToParent;
		protected bool _locked;
		internal SetLockToTerritoryButtonBase()
		{
			Implementation = SetLockToParentTerritoryAsync;
		}

		public Task SetLockToParentTerritoryAsync()
		{
			// No solution or a negative active level ends the call with an already completed task.
			if ((_activeSolution == null) || (_activeSolution.ActiveLevel < 0))
				return Task.CompletedTask;

			var lockOp = new SetLockStateToTerritoriesOperation();
			return lockOp.Execute(_activeSolution, null, -1, _applyToCenter, _applyToParent, _locked);
		}
	}
}
