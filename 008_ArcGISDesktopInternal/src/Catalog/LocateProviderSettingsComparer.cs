/*
 * Treats two LocateProviderSettings as equal when both ProviderPath and ProviderName match by
 * string equality. Two nulls are equal, while one null is never equal to a value.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Catalog
{
  public class LocateProviderSettingsComparer : IEqualityComparer<LocateProviderSettings>
  {
    public bool Equals(LocateProviderSettings x, LocateProviderSettings y)
    {
      if (object.ReferenceEquals(x, y))
        return true;

      if (object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
        return false;

      return x.ProviderPath == y.ProviderPath && x.ProviderName == y.ProviderName;
    }

    public int GetHashCode(LocateProviderSettings settings)
    {
      if (object.ReferenceEquals(settings, null))
        return 0;

      int nameHash = settings.ProviderName == null ? 0 : settings.ProviderName.GetHashCode();
      int pathHash = settings.ProviderPath == null ? 0 : settings.ProviderPath.GetHashCode();

      // XOR of both hashes, with null counted as 0, so equal settings always hash alike.
      return nameHash ^ pathHash;
    }
  }
}
