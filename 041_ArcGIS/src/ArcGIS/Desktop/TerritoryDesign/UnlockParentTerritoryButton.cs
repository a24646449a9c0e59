/*
 * Configures the lock operation with only the parent flag set and locked false.
 */
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.TerritoryDesign
{
	internal class UnlockParentTerritoryButton : SetLockToTerritoryButtonBase
	{
		internal UnlockParentTerritoryButton()
		{
			_applyToCenter = false;
			_applyToParent = true;
			_locked = false;
		}
	}
}
