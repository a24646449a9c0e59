/*
 * Activates or deactivates framework states by ID and returns the application's pane collection.
 */
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Containers
{
  internal interface IFrameworkApplicationExternalDependencyContainer
  {
    void StateActivate(string stateID);
    void StateDeactivate(string stateID);
    PaneCollection GetPanes();
  }
}
