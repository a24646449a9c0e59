/*
 * Splits a DateTimeOffset held as an object into a date and an offset for two editors, and joins
 * edits back. Setting one part keeps the other: a new offset keeps the clock reading, and a new
 * date keeps the offset.
 */
using System;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  // A date and time with offset property is edited in two editors, the date and the offset.
  public class DateTimeOffsetSplitTests
  {
    [Fact]
    public void DateAndOffsetAreEditedApartAndKeepTheClockReading()
    {
      object value = new DateTimeOffset(2024, 5, 1, 10, 0, 0, TimeSpan.FromHours(2));

      Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), DateTimeOffsetSplit.GetJustDate(value));
      Assert.Equal(TimeSpan.FromHours(2), DateTimeOffsetSplit.GetJustOffset(value));

      // 10:00 at +02:00 becomes 10:00 at +05:00, the same clock time but not the same instant.
      value = DateTimeOffsetSplit.SetJustOffset(TimeSpan.FromHours(5), value);
      Assert.Equal(new DateTimeOffset(2024, 5, 1, 10, 0, 0, TimeSpan.FromHours(5)), value);

      value = DateTimeOffsetSplit.SetJustDate(new DateTime(2025, 1, 2, 8, 30, 0), value);
      Assert.Equal(new DateTimeOffset(2025, 1, 2, 8, 30, 0, TimeSpan.FromHours(5)), value);
    }

    [Fact]
    public void AValueThatIsNoDateTimeOffsetTakesAZeroOffsetAndANullDateClearsIt()
    {
      // Anything that is not a DateTimeOffset gives no date.
      Assert.Null(DateTimeOffsetSplit.GetJustDate("text"));
      // A date set on null takes a zero offset.
      Assert.Equal(new DateTimeOffset(2025, 1, 2, 0, 0, 0, TimeSpan.Zero), DateTimeOffsetSplit.SetJustDate(new DateTime(2025, 1, 2), null));
      // A null date clears the value.
      Assert.Null(DateTimeOffsetSplit.SetJustDate(null, new DateTimeOffset(2024, 5, 1, 10, 0, 0, TimeSpan.Zero)));
    }

    [Fact]
    public void APositiveOffsetOnAValueThatIsNoDateTimeOffsetStaysInRange()
    {
      // With +5 hours on null, the UTC time is DateTime.MinValue, so the clock reading is MinValue
      // plus five hours. A MinValue clock reading with a positive offset would put UTC before
      // MinValue, which DateTimeOffset rejects.
      object value = DateTimeOffsetSplit.SetJustOffset(TimeSpan.FromHours(5), null);

      Assert.Equal(TimeSpan.FromHours(5), DateTimeOffsetSplit.GetJustOffset(value));
      Assert.Equal(DateTime.MinValue, ((DateTimeOffset)value).UtcDateTime);
    }
  }
}
