using System;

namespace ESRI.ArcGIS.ItemIndex
{
  /// <summary>Two records are equal when every field is (so a record equals default only when it is empty of everything).</summary>
  public partial struct ItemInfoValue : IEquatable<ItemInfoValue>
  {
    public bool Equals(ItemInfoValue other)
    {
      foreach (var field in typeof(ItemInfoValue).GetFields())
        if (!Equals(field.GetValue(this), field.GetValue(other)))
          return false;
      return true;
    }

    public override bool Equals(object obj) => obj is ItemInfoValue other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(catalogPath, typeID, url, name);

    public static bool operator ==(ItemInfoValue left, ItemInfoValue right) => left.Equals(right);

    public static bool operator !=(ItemInfoValue left, ItemInfoValue right) => !left.Equals(right);
  }
}
