/*
 * Comparers for sorting table rows by a territory or territory value held in one column. Each
 * reads the cell at Column from both rows, compares one property with the non-generic default
 * comparer or String.Compare, and passes the result through a helper that negates it when
 * Ascending is false.
 */
using ArcGIS.Desktop.TerritoryDesign.Controls;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
  // ***** TERRITORY COMPARERS TO SUPPORT SORTING  **********
  public abstract class TerritoryComparer : IComparer<DataTableSourceRow>
  {
    /// <summary>
    /// Index of the cell read from each row; cells of another type become null and compare as
    /// missing.
    /// </summary>
    public int Column;
    public bool Ascending;
    protected Comparer _comparer = Comparer.Default;
    public abstract int Compare(DataTableSourceRow x, DataTableSourceRow y);
    /// <summary>
    /// Negates the result for descending order, so 3 becomes -3 when Ascending is false.
    /// </summary>
    protected int _Compare(int res) { if (!Ascending) { return -res; } return res; }
  }

  public class TerritoryComparerByName : TerritoryComparer
  {
    public override int Compare(DataTableSourceRow x, DataTableSourceRow y)
    {
      var a = x[Column] as Territory;
      var b = y[Column] as Territory;
      int xresult = String.Compare(a?.Name, b?.Name);
      return _Compare(xresult);
    }
  }

  public class TerritoryComparerByParent : TerritoryComparer
  {
    public override int Compare(DataTableSourceRow x, DataTableSourceRow y)
    {
      var a = x[Column] as Territory;
      var b = y[Column] as Territory;
      // Only the name comparison follows the sort direction; ties on name are broken by parent ID
      // in ascending order either way.
      int xresult = _Compare(String.Compare(a?.Parent.Name, b?.Parent.Name));
      if (xresult == 0)
        xresult = _comparer.Compare(a?.Parent.ID, b?.Parent.ID);
      return xresult;
    }
  }

  public class TerritoryComparerByLockedState : TerritoryComparer
  {
    public override int Compare(DataTableSourceRow x, DataTableSourceRow y)
    {
      var a = x[Column] as Territory;
      var b = y[Column] as Territory;
      int xresult = _comparer.Compare(a?.IsLocked, b?.IsLocked);
      // The extra negation puts locked rows first when ascending: comparing true with false gives
      // 1, which becomes -1.
      return -_Compare(xresult);
    }
  }

  public class TerritoryComparerByLockedCenterState : TerritoryComparer
  {
    public override int Compare(DataTableSourceRow x, DataTableSourceRow y)
    {
      var a = x[Column] as Territory;
      var b = y[Column] as Territory;
      int xresult = _comparer.Compare(a?.IsCenterLocked, b?.IsCenterLocked);
      return -_Compare(xresult);
    }
  }

  public class TerritoryComparerByValue : TerritoryComparer
  {
    public override int Compare(DataTableSourceRow x, DataTableSourceRow y)
    {
      var a = x[Column] as TerritoryValue;
      var b = y[Column] as TerritoryValue;
      // Null values sort before non-null ones when ascending.
      int xresult = _comparer.Compare(a?.Value, b?.Value);
      return _Compare(xresult);
    }
  }

  public class TerritoryComparerByForecastAssignValue : TerritoryComparer
  {
    public override int Compare(DataTableSourceRow x, DataTableSourceRow y)
    {
      var a = x[Column] as TerritoryValue;
      var b = y[Column] as TerritoryValue;
      int xresult = _comparer.Compare(a?.ForecastAssign, b?.ForecastAssign);
      return _Compare(xresult);
    }
  }

  public class TerritoryComparerByForecastUnassignValue : TerritoryComparer
  {
    public override int Compare(DataTableSourceRow x, DataTableSourceRow y)
    {
      var a = x[Column] as TerritoryValue;
      var b = y[Column] as TerritoryValue;
      int xresult = _comparer.Compare(a?.ForecastUnAssign, b?.ForecastUnAssign);
      return _Compare(xresult);
    }
  }
}
