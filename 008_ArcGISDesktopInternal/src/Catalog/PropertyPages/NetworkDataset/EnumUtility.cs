/*
 * Splits a flags value into the single-bit members it contains, in ascending order; negative
 * members are dropped, and a zero input yields only the zero member when one is defined. Each
 * sorted value is kept only if it equals a power of two, so for None=0, A=1, B=2, AB=3, C=4 and
 * input 5 it yields A and C and skips the composite AB.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {
  public static class EnumUtility {
    public static IEnumerable<TEnum> GetComponentFlags<TEnum>(TEnum flags) where TEnum : System.Enum {
      var enumValues = from tenum in System.Enum.GetValues(flags.GetType()).Cast<TEnum>() where tenum.CompareTo(default(TEnum)) >= 0 select tenum;

      List<TEnum> valuesList = enumValues.ToList<TEnum>();
      valuesList.Sort();

      if (!valuesList.Any()) {
        yield break;
      }

      if (flags.Equals(default(TEnum)) && System.Enum.IsDefined(typeof(TEnum), default(TEnum))) {
        yield return default(TEnum);
        yield break;
      }

      ulong lastValue = (ulong)1;
      foreach (TEnum value in valuesList) {
        var current = Convert.ToUInt64(value);
        while (current > lastValue) {
          lastValue <<= 1;
        }

        if (current != lastValue) {
          continue;
        }

        Enum enumerable = value as Enum;
        if (enumerable == null) {
          continue;
        }

        if (flags.HasFlag(enumerable)) {
          yield return value;
        }
      }
    }
  }
}
