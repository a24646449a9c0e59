/*
 * Splits a DateTimeOffset held as an object into its clock reading and its offset, and rebuilds
 * one when either part changes. The getters return null for anything that is not a DateTimeOffset,
 * null included. The setters keep the other part from the current value, or from a default
 * DateTimeOffset when there is none, and return null when the new part is null.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Linq.Expressions;
using ArcGIS.Desktop.Internal.Framework;
using static ArcGIS.Core.Internal.Interop;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Search;
using Point = System.Windows.Point;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class DateTimeOffsetSplit
  {
    internal static Nullable<DateTime> GetJustDate(object currentValue)
    {
      switch (currentValue)
      {
        case DateTimeOffset dateTimeOffset:
          // DateTime gives the clock reading as it stands, not converted to UTC, so 10:00 at
          // +02:00 yields 10:00.
          return dateTimeOffset.DateTime;
        default:
          return null;
      }
    }

    internal static Nullable<TimeSpan> GetJustOffset(object currentValue)
    {
      switch (currentValue)
      {
        case DateTimeOffset dateTimeOffset:
          return dateTimeOffset.Offset;
        default:
          return null;
      }
    }

    internal static object SetJustDate(Nullable<DateTime> value, object currentValue)
    {
      switch (currentValue)
      {
        case DateTimeOffset dateTimeOffset:
          break;
        default:
          // A default DateTimeOffset is DateTime.MinValue at a zero offset, so a date set with no
          // current value gets offset zero.
          currentValue = new DateTimeOffset();
          break;
      }

      // Example: current 10:00 at +02:00 and value 15:30 give 15:30 at +02:00. The constructor
      // throws when value has a Utc or Local Kind that disagrees with the kept offset.
      if (value.HasValue)
        return new DateTimeOffset(value.Value, ((DateTimeOffset)currentValue).Offset);

      return null;
    }

    internal static object SetJustOffset(Nullable<TimeSpan> value, object currentValue)
    {
      switch (currentValue)
      {
        case DateTimeOffset dateTimeOffset:
          break;
        default:
          // Example: +05:00 with no current value gives MinValue plus five hours, which at +05:00
          // is exactly MinValue in UTC; a negative offset keeps MinValue, whose UTC instant then
          // falls later and stays in range.
          currentValue = value.HasValue && value.Value > TimeSpan.Zero
            ? new DateTimeOffset(DateTime.MinValue.Add(value.Value), TimeSpan.Zero)
            : new DateTimeOffset();
          break;
      }

      // The new offset relabels the same clock reading instead of converting it. For example,
      // 10:00 at +02:00 with a new offset of +05:00 becomes 10:00 at +05:00, a different instant.
      // If the current value is not a DateTimeOffset, the date part is DateTime.MinValue, moved
      // forward by a positive offset so that the instant stays in range.
      if (value.HasValue)
        return new DateTimeOffset(((DateTimeOffset)currentValue).DateTime, value.Value);

      return null;
    }
  }
}
