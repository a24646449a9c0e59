/*
 * Configures the lock operation with only the center flag set and locked false.
 */
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.TerritoryDesign
{
	internal class UnlockTerritoryCenterButton : SetLockToTerritoryButtonBase
	{
		internal UnlockTerritoryCenterButton()
		{
			_applyToCenter = true;
			_applyToParent = false;
			_locked = false;
		}
	}
}
