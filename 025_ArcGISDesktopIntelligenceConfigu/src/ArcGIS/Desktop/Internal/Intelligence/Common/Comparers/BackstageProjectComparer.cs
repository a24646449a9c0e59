/*
 * Orders backstage project entries for a non-generic sort. Pinned projects come first, and ties
 * are then broken by natural name order or by last-modified time, in the direction the sort
 * setting given at construction picks. Nulls and objects of other types sort last.
 */
using System;
using System.Collections;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Intelligence.Configuration.Comparers;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;

namespace ArcGIS.Desktop.Internal.Intelligence.Common.Comparers
{
  internal sealed class BackstageProjectComparer : IComparer
  {
    readonly ProjectCategorySort _projectCategorySort;

    private readonly NaturalStringComparer _nsc = new NaturalStringComparer();
    private readonly DateTimeComparer _dtc = new DateTimeComparer();

    public BackstageProjectComparer(ProjectCategorySort projectCategorySort)
    {
      _projectCategorySort = projectCategorySort;
    }

    public int Compare(object x1, object y1)
    {
      BackstageProject left;
      BackstageProject right;

      left = x1 as BackstageProject;
      right = y1 as BackstageProject;

      // Two nulls, including two objects of other types, end here as equal.
      if (Object.ReferenceEquals(left, right))
        return 0;

      if (left == null)
        return 1;

      if (right == null)
        return -1;

      // The arguments are swapped so pinned sorts first: left pinned and right not gives
      // false.CompareTo(true), which is -1.
      var result = right.IsPinned.CompareTo(left.IsPinned);
      if (result == 0)
      {
        if (_projectCategorySort == ProjectCategorySort.AlphaAsc)
          result = _nsc.Compare(left.Name, right.Name);
        else if (_projectCategorySort == ProjectCategorySort.AlphaDesc)
          result = _nsc.Compare(right.Name, left.Name);
      }

      // Only a date setting changes the result here, so under any setting other than the four
      // handled, pinned-tied entries stay at 0.
      if (result == 0)
      {
        if (_projectCategorySort == ProjectCategorySort.DateModifiedAsc)
          result = _dtc.Compare(left.ItemInfo.LastModifiedTime, right.ItemInfo.LastModifiedTime);
        else if (_projectCategorySort == ProjectCategorySort.DateModifiedDesc)
          result = _dtc.Compare(right.ItemInfo.LastModifiedTime, left.ItemInfo.LastModifiedTime);
      }
      return result;
    }
  }
}
