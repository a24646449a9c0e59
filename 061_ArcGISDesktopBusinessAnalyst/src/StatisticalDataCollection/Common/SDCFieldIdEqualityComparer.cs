/*
 * Treats two statistical data collection fields as equal when their Name values match, with a null
 * field hashing to zero.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common
{
  internal class SDCFieldIdEqualityComparer : IEqualityComparer<CIMStatisticalDataCollectionField>
  {
    public bool Equals(CIMStatisticalDataCollectionField x, CIMStatisticalDataCollectionField y)
    {
      return x?.Name == y?.Name;
    }
    public int GetHashCode(CIMStatisticalDataCollectionField obj)
    {
      return obj?.Name.GetHashCode() ?? 0;
    }
  }
}
