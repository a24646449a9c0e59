using System.Drawing;
using System.Linq;
using AvDLL;
using Xunit;

namespace Tests.AvDLL
{
  public class AnnotationTests
  {
    private static int Word(byte[] data, int at) => data[at] << 8 | data[at + 1];

    [Fact]
    public void A_circle_is_written_as_its_fill_attributes_then_the_circle_element_inside_a_metafile()
    {
      var circle = (Annotation)Player.Mixer.CreateCircle(new Point(10, 20), 5, Color.Red, Color.Blue, fill: CGMFillStyle.SOLID);
      byte[] data = circle.Data;

      // Interior style SOLID (class 5, id 22), then the fill colour (class 5, id 23).
      Assert.Equal(new byte[] { 0x52, 0xC2, 0, 1 }, data.Take(4));
      Assert.Equal(5, Word(data, 4) >> 12);
      Assert.Equal(23, (Word(data, 4) >> 5) & 0x7F);
      // Circle (class 4, id 12, six bytes): centre and radius as 16-bit words.
      Assert.Equal(new byte[] { 0x41, 0x86, 0, 10, 0, 20, 0, 5 }, data.Skip(data.Length - 8));

      byte[] metafile = Annotation.CreateMetafileData(new[] { circle });
      Assert.Equal(Annotation.Footer, metafile.Skip(metafile.Length - Annotation.Footer.Length));
      Assert.Equal(data, metafile.Skip(metafile.Length - Annotation.Footer.Length - data.Length).Take(data.Length));
    }

    [Fact]
    public void A_circle_with_no_fill_writes_style_zero_and_no_fill_colour()
    {
      byte[] data = ((Annotation)Player.Mixer.CreateCircle(new Point(1, 1), 1, Color.Red, Color.Blue, fill: CGMFillStyle.NO_FILL)).Data;
      Assert.Equal(new byte[] { 0x52, 0xC2, 0, 0 }, data.Take(4));
      Assert.NotEqual(23, (Word(data, 4) >> 5) & 0x7F);
    }
  }
}
