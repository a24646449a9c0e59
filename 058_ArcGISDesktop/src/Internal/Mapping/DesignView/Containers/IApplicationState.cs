/*
 * Declares an interface that switches application states on and off by string ID.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Containers
{
	internal interface IApplicationState
	{
		void Activate(string stateID);

		void Deactivate(string stateID);
	}
}
