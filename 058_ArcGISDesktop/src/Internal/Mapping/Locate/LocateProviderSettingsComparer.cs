/*
 * Treats two locate provider settings as equal when both their provider path and their provider
 * name match, for use in hashed collections and LINQ set operations.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
    internal class LocateProviderSettingsComparer : IEqualityComparer<LocateProviderSettings>
    {
        #region IEqualityComparer overrides errors

        public bool Equals(LocateProviderSettings x, LocateProviderSettings y)
        {
            // This check also covers two null arguments, which count as equal.
            if (ReferenceEquals(x, y))
                return true;

            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            return x.ProviderPath == y.ProviderPath && x.ProviderName == y.ProviderName;
        }

        public int GetHashCode(LocateProviderSettings settings)
        {
            if (ReferenceEquals(settings, null)) return 0;

            int providerNameHashCode = settings.ProviderName == null ? 0 : settings.ProviderName.GetHashCode();
            int providerPathHashCode = settings.ProviderPath == null ? 0 : settings.ProviderPath.GetHashCode();

            // Hashes the same two fields that Equals compares, with a null field counting as 0, so
            // equal settings always get equal hashes.
            return providerNameHashCode ^ providerPathHashCode;
        }

        #endregion
    }
}
