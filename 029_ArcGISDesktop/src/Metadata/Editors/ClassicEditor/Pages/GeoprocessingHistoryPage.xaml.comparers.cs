/*
 * Four IComparer classes sort geoprocessing-history XmlElement items, each by a different key: the
 * display name converted from the ToolSource attribute, the Date and Time attributes combined and
 * parsed, the export attribute, or the element's inner text. Each stores a ListSortDirection when
 * constructed. For a descending sort it swaps the operands instead of negating the result. If
 * either argument is not an XmlElement, the pair compares as equal (0).
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;
using System.Xml;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages
{
  class GeoprocessingHistoryComparerName : IComparer
  {
    /// <summary>
    /// Set once in the constructor, so reversing the order needs a new comparer instance.
    /// </summary>
    private ListSortDirection _sortDirection;
    public GeoprocessingHistoryComparerName(ListSortDirection sortDirection)
    {
      _sortDirection = sortDirection;
    }

    public int Compare(object x, object y)
    {
      int result = 0;
      var xx = x as XmlElement;
      var yy = y as XmlElement;
      if (xx != null && yy != null)
      {
        var xToolSource = xx.GetAttribute("ToolSource");
        var yToolSource = yy.GetAttribute("ToolSource");

        var convert = new GeoprocessingHistoryToolSourceToNameConverter();
        // If the converter returns a non-string, `as` yields null, and StringComparer orders null
        // before any non-null name.
        string xName = convert.Convert(xToolSource, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture) as string;
        string yName = convert.Convert(yToolSource, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture) as string;

        // Names compare with current-culture rules, while the export and inner-text comparers use
        // invariant culture.
        var comparer = StringComparer.FromComparison(StringComparison.CurrentCulture);
        if (_sortDirection == ListSortDirection.Ascending)
        {
          result = comparer.Compare(xName, yName);
        }
        else
        {
          // Swapping the operands reverses the order: "Buffer" against "Clip" is negative when
          // ascending and positive when descending.
          result = comparer.Compare(yName, xName);
        }
      }

      return result;
    }
  }

  class GeoprocessingHistoryComparerDateTime : IComparer
  {
    private ListSortDirection _sortDirection;
    public GeoprocessingHistoryComparerDateTime(ListSortDirection sortDirection)
    {
      _sortDirection = sortDirection;
    }

    public int Compare(object x, object y)
    {
      int result = 0;
      var xx = x as XmlElement;
      var yy = y as XmlElement;
      if (xx != null && yy != null)
      {
        var xDateAttribute = xx.GetAttribute("Date");
        var xTimeAttribute = xx.GetAttribute("Time");
        var yDateAttribute = yy.GetAttribute("Date");
        var yTimeAttribute = yy.GetAttribute("Time");

        // format the date and time attributes into a single datetime string
        var convert = new GeoprocessingHistoryDatetimeConverter();
        // The converter takes the date and time as a two-element array, date first, and returns
        // one combined string.
        string xName = convert.Convert(new object[] { xDateAttribute, xTimeAttribute }, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture) as string;
        string yName = convert.Convert(new object[] { yDateAttribute, yTimeAttribute }, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture) as string;

        // Need to parse the date time
        var xDateTime = DateTime.MinValue;
        var yDateTime = DateTime.MinValue;
        try
        {
          // The date is parsed with fixed en-US rules, regardless of the current culture passed to
          // the converter.
          xDateTime = DateTime.Parse(xName, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
          yDateTime = DateTime.Parse(yName, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
        }
        catch (Exception)
        {
          // If either string fails to parse, or is null, the pair counts as equal (0), so such
          // rows get no defined order relative to the other.
          return result;
        }

        if (_sortDirection == ListSortDirection.Ascending)
        {
          // Negative when x is earlier; for example, a Date of 2001 sorts before 2005 in ascending
          // order.
          result = DateTime.Compare(xDateTime, yDateTime);
        }
        else
        {
          result = DateTime.Compare(yDateTime, xDateTime);
        }
      }

      return result;
    }
  }

  class GeoprocessingHistoryComparerExport : IComparer
  {
    private ListSortDirection _sortDirection;
    public GeoprocessingHistoryComparerExport(ListSortDirection sortDirection)
    {
      _sortDirection = sortDirection;
    }

    public int Compare(object x, object y)
    {
      int result = 0;
      var xx = x as XmlElement;
      var yy = y as XmlElement;
      if (xx != null && yy != null)
      {
        // GetAttribute returns an empty string when the attribute is missing, so such rows sort
        // before any non-empty export value when ascending.
        var xExport = xx.GetAttribute("export");
        var yExport = yy.GetAttribute("export");

        var comparer = StringComparer.FromComparison(StringComparison.InvariantCulture);
        if (_sortDirection == ListSortDirection.Ascending)
        {
          result = comparer.Compare(xExport, yExport);
        }
        else
        {
          result = comparer.Compare(yExport, xExport);
        }
      }

      return result;
    }
  }

  class GeoprocessingHistoryComparerToolExecution : IComparer
  {
    private ListSortDirection _sortDirection;
    public GeoprocessingHistoryComparerToolExecution(ListSortDirection sortDirection)
    {
      _sortDirection = sortDirection;
    }

    public int Compare(object x, object y)
    {
      int result = 0;
      var xx = x as XmlElement;
      var yy = y as XmlElement;
      if (xx != null && yy != null)
      {
        // InnerText joins all descendant text, so nested child elements also contribute to the
        // sort key.
        var xToolExecution = xx.InnerText;
        var yToolExecution = yy.InnerText;

        var comparer = StringComparer.FromComparison(StringComparison.InvariantCulture);
        if (_sortDirection == ListSortDirection.Ascending)
        {
          result = comparer.Compare(xToolExecution, yToolExecution);
        }
        else
        {
          result = comparer.Compare(yToolExecution, xToolExecution);
        }
      }

      return result;
    }
  }
}
