/*
 * Declares an empty internal helper class with only a parameterless constructor.
 */
namespace ArcGIS.Desktop.Internal.Catalog
{
  internal class LocatorManagerHelper
  {
    public LocatorManagerHelper()
    {
    }
  }
}
