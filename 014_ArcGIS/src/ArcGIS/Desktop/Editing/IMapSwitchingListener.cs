using ArcGIS.Desktop.Internal.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Editing
{
	interface IMapSwitchingListener
	{
		string GetID();
		MapSwitchingState Save(MapViewInternal outgoingMapView);
		Task CleanUp();
		Task OnMapViewSwitched(MapViewInternal incoming, MapViewInternal outgoing);
		Task OnMapSwitched(MapViewInternal incoming, MapViewInternal outgoing, MapSwitchingState incomingState);
	}
}
