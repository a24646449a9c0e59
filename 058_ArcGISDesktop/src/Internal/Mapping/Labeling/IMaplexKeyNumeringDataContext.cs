/*
 * Async contract that reads Maplex general placement properties and saves key number groups,
 * reporting success as a bool.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  internal interface IMaplexKeyNumeringDataContext
  {
    Task<CIMMaplexGeneralPlacementProperties> GetGeneralPlacementProperties();

    Task<bool> SaveKeyNumberGroups(
      CIMMaplexKeyNumberGroup[] keyNumberGroups);
  }
}
