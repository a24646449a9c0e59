using System;
using QuaneniaSoftware.Windows.Controls.Editors.Primitives;
using Xunit;

namespace Tests.QuaneniaSoftwareWindowsControlsE
{
  public class EnumHelperTests
  {
    // Text read through the display names takes the names it finds, and refuses text with none.
    [Fact]
    public void DisplayNames_TakeAKnownNameAndRefuseAnUnknownOne()
    {
      Assert.True(EnumHelper.TryConvertFromString(typeof(DayOfWeek), "Monday", true, out var known));
      Assert.Equal(DayOfWeek.Monday, known);

      Assert.False(EnumHelper.TryConvertFromString(typeof(DayOfWeek), "Mondy", true, out var unknown));
      Assert.Null(unknown);
    }
  }
}
