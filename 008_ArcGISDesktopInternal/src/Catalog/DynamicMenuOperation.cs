/*
 * Pairs a menu item operation with a menu id; equality, hashing and the == and != operators all
 * depend only on MenuId, so two values with the same id but different operations count as equal.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal struct DynamicMenuOperation : IEquatable<DynamicMenuOperation>
  {
    public DynamicMenuItemOperation Operation { get; set; }
    public string MenuId { get; set; }

    public override bool Equals(object obj)
    {
      if (obj is DynamicMenuOperation && this.Equals((DynamicMenuOperation)obj))
        return true;
      else
        return false;
    }

    public bool Equals(DynamicMenuOperation other)
    {
      // Culture-sensitive, case-sensitive comparison; two null ids compare equal.
      return (String.Compare(this.MenuId, other.MenuId) == 0);
    }

    public override int GetHashCode()
    {
      // A null id hashes to 0, which matches null ids being equal.
      return this.MenuId?.GetHashCode() ?? 0;
    }

    public static bool operator ==(DynamicMenuOperation left, DynamicMenuOperation right)
    {
      return left.Equals(right);
    }

    public static bool operator !=(DynamicMenuOperation left, DynamicMenuOperation right)
    {
      return !(left == right);
    }
  }
}
