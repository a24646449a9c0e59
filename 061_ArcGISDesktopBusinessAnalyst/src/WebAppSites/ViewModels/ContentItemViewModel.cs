/*
 * Equality comparers for content items: one matches items by Symbol, the other by both Id and
 * Name.
 */
using ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Common;

namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites.ViewModels
{
    internal class SymbolComparer : System.Collections.Generic.IEqualityComparer<IContentItem>
    {
        public bool Equals(IContentItem x, IContentItem y)
        {
            if (x.Symbol == null && y.Symbol == null)
                return true;
            return x.Symbol == y.Symbol;
        }
        public int GetHashCode(IContentItem obj)
        {
            // Items with no Symbol all hash to zero, which agrees with Equals treating two null
            // Symbols as equal.
            return obj.Symbol?.GetHashCode() ?? 0;
        }
    }
    internal class IContentItemComparer : System.Collections.Generic.IEqualityComparer<IContentItem>
    {
        public bool Equals(IContentItem x, IContentItem y)
        {
            return x.Id == y.Id && x.Name == y.Name;
        }
        public int GetHashCode(IContentItem obj)
        {
            // Hashing Id alone agrees with Equals, because items equal by Id and Name share an Id.
            return obj.Id.GetHashCode();
        }
    }
}
