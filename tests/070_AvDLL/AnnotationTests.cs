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

    [Fact]
    public void An_arc_drawn_as_a_line_writes_its_colour_as_the_line_colour()
    {
      byte[] data = ((Annotation)Player.Mixer.CreateCircularArc(new Point(50, 50), 10, new Size(10, 0), new Size(0, 10), Color.Red, Color.Blue, CGMArcCloseType.NONE)).Data;
      // Line width (class 5, id 3) and line type (class 5, id 2), then the line colour (class 5, id 4) in red.
      Assert.Equal(5, Word(data, 8) >> 12);
      Assert.Equal(4, (Word(data, 8) >> 5) & 0x7F);
      Assert.Equal(new byte[] { 255, 0, 0 }, data.Skip(10).Take(3));
    }

    [Fact]
    public void Closed_arcs_keep_their_hatch_and_an_elliptical_arc_has_conjugate_diameter_ends()
    {
      // Interior style HATCH (class 5, id 22), then the hatch index VERTICAL (class 5, id 24).
      byte[] circular = ((Annotation)Player.Mixer.CreateCircularArc(new Point(50, 50), 10, new Size(10, 0), new Size(0, 10), Color.Red, Color.Blue, CGMArcCloseType.PIE, fill: CGMFillStyle.HATCH, hatch: CGMHatchStyle.VERTICAL)).Data;
      Assert.Equal(new byte[] { 0x53, 0x02, 0, 2 }, circular.Skip(4).Take(4));

      byte[] elliptical = ((Annotation)Player.Mixer.CreateEllipticalArc(new Point(50, 50), new Size(20, 10), new Size(20, 0), new Size(0, 10), Color.Red, Color.Blue, CGMArcCloseType.PIE, fill: CGMFillStyle.HATCH, hatch: CGMHatchStyle.VERTICAL)).Data;
      Assert.Equal(new byte[] { 0x53, 0x02, 0, 2 }, elliptical.Skip(4).Take(4));
      // Closed elliptical arc (class 4, id 19, eleven words): centre, the two diameter ends, start, end, close type.
      byte[] arc = elliptical.Skip(elliptical.Length - 24).ToArray();
      Assert.Equal(0x4276, Word(arc, 0));
      Assert.Equal(new[] { 50, 50, 70, 50, 50, 60 }, Enumerable.Range(0, 6).Select(i => Word(arc, 2 + i * 2)));
    }
  }
}
