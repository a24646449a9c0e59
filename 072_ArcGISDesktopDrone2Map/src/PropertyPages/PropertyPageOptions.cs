/*
 * Base for page options: Initialize calls LoadOptions, which is empty unless overridden, and
 * subclasses must implement Save.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.PropertyPages
{
	internal abstract class PropertyPageOptions : PropertyChangedBase
	{
		public abstract void Save();

		public void Initialize()
		{
			LoadOptions();
		}

		protected virtual void LoadOptions()
		{
		}
	}
}
