/*
 * Reports whether a Standard license is available.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Containers
{
  internal interface ILicensingUtilitiesExternalDependencyContainer
  {
    bool HasStandardLicense();
  }
}
