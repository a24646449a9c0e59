/*
 * Async contract that reads Maplex general placement properties and saves dictionary arrays,
 * reporting success as a bool.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  internal interface IMaplexAbbreviationDictionaryDataContext
  {
    Task<CIMMaplexGeneralPlacementProperties> GetGeneralPlacementProperties();

    Task<bool> SaveMaplexDictionaries(
      CIMMaplexDictionary[] dictionaries);
  }
}
