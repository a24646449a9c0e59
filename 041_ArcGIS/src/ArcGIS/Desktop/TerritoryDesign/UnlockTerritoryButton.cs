/*
 * Configures the lock operation with center and parent flags clear and locked false.
 */
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.TerritoryDesign
{
	internal class UnlockTerritoryButton :  SetLockToTerritoryButtonBase
	{
		internal UnlockTerritoryButton()
		{
			_applyToCenter = false;
			_applyToParent = false;
			_locked = false;
		}
	}
}
