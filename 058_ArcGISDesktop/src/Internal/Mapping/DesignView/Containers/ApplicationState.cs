/*
 * Adapter that implements IApplicationState by passing each activate or deactivate request, with
 * its state ID, straight to FrameworkApplication.State.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Containers
{
  class ApplicationState : IApplicationState
  {
    public void Activate(string stateID)
    {
      ArcGIS.Desktop.Framework.FrameworkApplication.State.Activate(stateID);
    }

    public void Deactivate(string stateID)
    {
      ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate(stateID);
    }
  }

}
