using System;
using QuaneniaSoftware.Windows.Controls.Editors;
using QuaneniaSoftware.Windows.Controls.Editors.Primitives;
using Xunit;

namespace Tests.QuaneniaSoftwareWindowsControlsE
{
  public class PartSpinningTests
  {
    private static IncrementalChangeRequest<int?> Request(IncrementalChangeRequestKind kind, int value, SpinWrapping wrapping) =>
      new IncrementalChangeRequest<int?>(kind, value) { Minimum = 0, Maximum = 10, SpinWrapping = wrapping };

    // An Int32 edit box spins its value through its part: one step up, five with CTRL.
    [Fact]
    public void Int32Part_StepsBySmallAndLargeChange()
    {
      var up = Request(IncrementalChangeRequestKind.Increase, 3, SpinWrapping.None);
      Assert.True(new Int32Part().ApplyIncrementalChange(up));
      Assert.Equal(4, up.Value);

      var largeDown = Request(IncrementalChangeRequestKind.MultipleDecrease, 7, SpinWrapping.None);
      new Int32Part().ApplyIncrementalChange(largeDown);
      Assert.Equal(2, largeDown.Value);
    }

    [Fact]
    public void Int32Part_StopsAtTheBoundUnlessTheSpinWraps()
    {
      // A step past the bound first lands on it.
      var past = Request(IncrementalChangeRequestKind.MultipleIncrease, 8, SpinWrapping.Wrap);
      new Int32Part().ApplyIncrementalChange(past);
      Assert.Equal(10, past.Value);

      // From the bound itself, only a wrapping spin goes round.
      var clamped = Request(IncrementalChangeRequestKind.Increase, 10, SpinWrapping.Continuous);
      Assert.False(new Int32Part().ApplyIncrementalChange(clamped));
      Assert.Equal(10, clamped.Value);

      var wrapped = Request(IncrementalChangeRequestKind.Increase, 10, SpinWrapping.Wrap);
      new Int32Part().ApplyIncrementalChange(wrapped);
      Assert.Equal(0, wrapped.Value);
    }

    [Fact]
    public void Int32Part_LeavesAnEmptyValueAlone()
    {
      var request = new IncrementalChangeRequest<int?>(IncrementalChangeRequestKind.Increase, null);
      Assert.False(new Int32Part().ApplyIncrementalChange(request));
      Assert.Null(request.Value);
    }

    [Fact]
    public void DateDays_SimpleWrapStaysInTheMonth_WrapCarriesIntoTheNext()
    {
      var lastOfJanuary = new DateTime(2024, 1, 31);

      Assert.Equal(new DateTime(2024, 1, 31), DateTimeHelper.IncrementDays(lastOfJanuary, 1, null, null, SpinWrapping.None));
      Assert.Equal(new DateTime(2024, 1, 1), DateTimeHelper.IncrementDays(lastOfJanuary, 1, null, null, SpinWrapping.SimpleWrap));
      Assert.Equal(new DateTime(2024, 2, 1), DateTimeHelper.IncrementDays(lastOfJanuary, 1, null, null, SpinWrapping.Wrap));
    }
  }

  // The edit boxes read and write their text in the resolved format, as these tests do.
  public class NumberTextTests
  {
    private static readonly string Int32Format = Int32Helper.GetResolvedFormat(null, null);
    private static readonly string DoubleFormat = DoubleHelper.GetResolvedFormat(null, null);

    [Fact]
    public void Int32Text_RoundTripsThroughItsFormat()
    {
      var text = Int32Helper.ConvertToString(-1234, Int32Format);
      Assert.True(Int32Helper.TryConvertFromString(text, Int32Format, out var value));
      Assert.Equal(-1234, value);
    }

    [Theory]
    [InlineData("abc")]
    [InlineData("99999999999")]
    public void Int32Text_RefusesTextThatIsNoInt32(string text)
    {
      Assert.False(Int32Helper.TryConvertFromString(text, Int32Format, out _));
    }

    [Fact]
    public void DoubleText_ReadsWhatItWrites()
    {
      var text = DoubleHelper.ConvertToString(2.5, DoubleFormat);
      Assert.True(DoubleHelper.TryConvertFromString(text, DoubleFormat, out var value));
      Assert.Equal(2.5, value);
      Assert.False(DoubleHelper.TryConvertFromString("2.5.5x", DoubleFormat, out _));
    }

    // A custom format whose text starts with a standard letter (C, like currency) is still custom:
    // its literal text is stripped before the number is read.
    [Fact]
    public void DoubleText_ReadsACustomFormatStartingWithAStandardLetter()
    {
      Assert.True(DoubleHelper.TryConvertFromString("Cost 5", "Cost 0", out var value));
      Assert.Equal(5d, value);
    }
  }
}
