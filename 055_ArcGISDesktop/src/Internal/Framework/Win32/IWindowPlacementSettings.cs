/*
 * Holds a nullable WINDOWPLACEMENT and lets it be reloaded or saved.
 */
namespace ArcGIS.Desktop.Internal.Framework.Win32
{
	public interface IWindowPlacementSettings
	{
		WINDOWPLACEMENT? Placement { get; set; }

		void Reload();
		void Save();
	}
}
