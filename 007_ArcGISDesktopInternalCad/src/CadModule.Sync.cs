using ArcGIS.Desktop.Internal.Cad.Georeference;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Cad
{
	internal partial class CadModule
	{
		/// <summary>
		/// Hands the engine's georeferencing service the sync it reports placement problems through,
		/// as the other modules advise their services' syncs when they start.
		/// </summary>
		protected override bool Initialize()
		{
			(GeoRefService as IDesktopServiceRegisterSync)?.Advise(new GeoRefSync());
			return base.Initialize();
		}

		protected override void Uninitialize()
		{
			(_geoRefService as IDesktopServiceRegisterSync)?.Unadvise();
			base.Uninitialize();
		}
	}
}
