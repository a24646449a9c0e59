/*
 * Tests two UI helpers. For DeferrableObservableCollection, changes made between BeginUpdate and
 * EndUpdate raise a single Reset at the end, an empty batch raises nothing, and outside a batch
 * each change raises its own event. For UIColor, the tests cover reading and writing web color
 * text, reading and setting HSB values, and a hue derived from a string.
 */
using System.Collections.Specialized;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Media;
using Xunit;

namespace Tests.QuaneniaSoftwareWindows
{
  public class DeferrableObservableCollectionTests
  {
    // The ribbon fills its quick access tool bar in one batch; bound lists hear one reset.
    [Fact]
    public void Batch_RaisesOneResetAtTheOutermostEnd()
    {
      var items = new DeferrableObservableCollection<int>();
      int resets = 0, others = 0;
      // Resets are counted apart from every other action, so the test shows both that exactly one
      // reset came and that no per-item Add or Remove event escaped the batch.
      items.CollectionChanged += (s, e) => { if (e.Action == NotifyCollectionChangedAction.Reset) resets++; else others++; };

      items.BeginUpdate();
      items.AddRange(new[] { 1, 2, 3 });
      items.Remove(2);
      items.EndUpdate();

      Assert.Equal(new[] { 1, 3 }, items);
      Assert.Equal(1, resets);
      Assert.Equal(0, others);
    }

    [Fact]
    public void EmptyBatch_RaisesNothing_AndChangesOutsideABatchNotifyOneByOne()
    {
      var items = new DeferrableObservableCollection<string>();
      int events = 0;
      items.CollectionChanged += (s, e) => events++;

      items.BeginUpdate();
      items.EndUpdate();
      // This EndUpdate has no matching BeginUpdate, and the test expects it to raise no event
      // either.
      items.EndUpdate();
      Assert.Equal(0, events);

      items.Add("a");
      items.Add("b");
      Assert.Equal(2, events);
    }
  }

  public class UIColorTests
  {
    /// <summary>
    /// In the short forms each digit is doubled, so F becomes 255 and 8 becomes 136. A missing
    /// alpha reads as 255, and surrounding spaces are accepted.
    /// </summary>
    [Theory]
    [InlineData("#F80", 255, 255, 136, 0)]
    [InlineData("8F80", 136, 255, 136, 0)]
    [InlineData("#336699", 255, 0x33, 0x66, 0x99)]
    [InlineData(" #80FF0000 ", 0x80, 255, 0, 0)]
    public void TryFromWebColor_ReadsTheShortAndLongForms(string text, int a, int r, int g, int b)
    {
      Assert.True(UIColor.TryFromWebColor(text, out var color));
      Assert.Equal((a, r, g, b), (color.A, color.R, color.G, color.B));
    }

    [Theory]
    [InlineData(null)]
    [InlineData("#12345")]
    [InlineData("#GGHHII")]
    public void TryFromWebColor_RefusesOtherText(string text)
    {
      Assert.False(UIColor.TryFromWebColor(text, out _));
    }

    [Fact]
    public void ToWebColor_WritesWhatTryFromWebColorReads()
    {
      UIColor.TryFromWebColor("#7F1E90FF", out var color);
      Assert.Equal("#7F1E90FF", color.ToWebColor(true));
      Assert.Equal("#1E90FF", color.ToWebColor(false));
    }

    [Fact]
    public void Hsb_IsReadAndChangedInDegreesAndFractions()
    {
      UIColor.TryFromWebColor("#FF0000", out var red);
      Assert.Equal(0, red.HsbHue, 6);
      Assert.Equal(1, red.HsbSaturation, 6);

      red.HsbHue = 120;
      Assert.Equal("#00FF00", red.ToWebColor(false));

      // With saturation 0 the hue has no effect: every channel is brightness 0.5 times 255, which
      // is 127.5 and rounds to 128.
      var gray = UIColor.FromHsb(200, 0, 0.5);
      Assert.Equal((128, 128, 128), (gray.R, gray.G, gray.B));
    }

    [Fact]
    public void GetHueFromString_IsStableAndWithinACircle()
    {
      var hue = UIColor.GetHueFromString("JD");
      Assert.Equal(hue, UIColor.GetHueFromString("JD"));
      Assert.InRange(hue, 0, 359);
      Assert.Equal(0, UIColor.GetHueFromString(""));
    }
  }
}
