/*
 * Configures the lock operation with both center and parent flags set and locked false.
 */
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.TerritoryDesign
{
	internal class UnlockParentTerritoryCenterButton : SetLockToTerritoryButtonBase
	{
		internal UnlockParentTerritoryCenterButton()
		{
			_applyToCenter = true;
			_applyToParent = true;
			_locked = false;
		}
	}
}
