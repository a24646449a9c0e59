/*
 * Stores a per-column ascending-sort flag in a DataColumn's ExtendedProperties under the key
 * "AscSort".
 */
using System.Data;

namespace ArcGIS.Desktop.BusinessAnalyst.Results.Common
{
  public static class DataExt
  {
    private const string AscSort = nameof(AscSort);
    /// <summary>
    /// Returns null when the flag was never set, so "unsorted" is distinct from false.
    /// </summary>
    public static bool? GetAscSort(this DataColumn column)
    {
      if (!column.ExtendedProperties.Contains(AscSort))
        return null;
      else
        return (bool)column.ExtendedProperties[AscSort];
    }
    public static void SetAscSort(this DataColumn column, bool val)
    {
      column.ExtendedProperties[AscSort] = val;
    }

  }
}
