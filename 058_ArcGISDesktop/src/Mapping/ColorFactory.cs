/*
 * A lazily created single instance hands out fixed opaque RGB colors, builds CIM colors from
 * channel values or WPF and WinForms colors, converts colors of other models to RGB, and samples
 * colors along color ramps. ConvertToRGB reduces each supported model to 0-255 channels and keeps
 * the last value as alpha. GenerateColorsFromColorRamp spreads positions from 0 to 1 and asks
 * ColorAt for each one; ColorAt interpolates according to the ramp's kind, recurses into the parts
 * of a multipart ramp, and relies on ConvertToRGB, the HSV helpers and Channel clamping. The only
 * shared state is the lazy instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The standard colors, and the creation and conversion of colors and the colors of a color ramp.
  /// Colors are converted through RGB (0-255 per channel, alpha as a percentage 0-100).
  /// </summary>
  public sealed partial class ColorFactory
  {
    /// <summary>
    /// Lazy&lt;T&gt; in its default mode is thread-safe, so the factory is built once, when
    /// Instance is first read.
    /// </summary>
    private static readonly Lazy<ColorFactory> _instance = new Lazy<ColorFactory>(() => new ColorFactory());

    /// <summary>
    /// The constructor is private, so Instance is the only way to get a factory.
    /// </summary>
    private ColorFactory() { }

    /// <summary>The single instance.</summary>
    public static ColorFactory Instance => _instance.Value;

    /// <summary>Black, in RGB and fully opaque.</summary>
    public CIMColor BlackRGB => CIMColor.CreateRGBColor(0, 0, 0);

    /// <summary>Grey, in RGB and fully opaque.</summary>
    public CIMColor GreyRGB => CIMColor.CreateRGBColor(128, 128, 128);

    /// <summary>White, in RGB and fully opaque.</summary>
    public CIMColor WhiteRGB => CIMColor.CreateRGBColor(255, 255, 255);

    /// <summary>Red, in RGB and fully opaque.</summary>
    public CIMColor RedRGB => CIMColor.CreateRGBColor(255, 0, 0);

    /// <summary>Green, in RGB and fully opaque.</summary>
    public CIMColor GreenRGB => CIMColor.CreateRGBColor(0, 255, 0);

    /// <summary>Blue, in RGB and fully opaque.</summary>
    public CIMColor BlueRGB => CIMColor.CreateRGBColor(0, 0, 255);

    /// <summary>An RGB color from the channels (0-255) and the alpha (0-100).</summary>
    public CIMColor CreateRGBColor(double R, double G, double B, double A = 100) => CIMColor.CreateRGBColor(R, G, B, A);

    /// <summary>An RGB color from a media color; its alpha byte becomes a percentage.</summary>
    public CIMColor CreateColor(System.Windows.Media.Color color) => CIMColor.CreateRGBColor(color.R, color.G, color.B, color.A * 100.0 / 255.0);

    /// <summary>An RGB color from a drawing color; null for an empty color.</summary>
    public CIMColor CreateColor(System.Drawing.Color color)
    {
      // Color.Empty is told apart from transparent black and gives null rather than a color.
      if (color.IsEmpty)
        return null;
      // The 0-255 alpha byte is scaled to a percentage: 255 becomes 100 and 128 becomes about
      // 50.2.
      return CIMColor.CreateRGBColor(color.R, color.G, color.B, color.A * 100.0 / 255.0);
    }

    /// <summary>The color in RGB; null when the color has no values or a model that can't be converted.</summary>
    public CIMRGBColor ConvertToRGB(CIMColor color)
    {
      double[] v = color?.Values;
      if (v == null || v.Length == 0)
        return null;
      // Alpha is the last value for every model. For a gray color that has only one value, this is
      // the gray level itself, which is why the gray case resets it further down.
      double alpha = v[v.Length - 1];
      double r, g, b;
      switch (color)
      {
        // The length guards send arrays that are too short to the default case, which returns
        // null.
        case CIMRGBColor _ when v.Length >= 3:
          (r, g, b) = (v[0], v[1], v[2]);
          break;
        case CIMHSVColor _ when v.Length >= 3:
          (r, g, b) = HsvToRgb(v[0], v[1], v[2]);
          break;
        case CIMHSLColor _ when v.Length >= 3:
          (r, g, b) = HslToRgb(v[0], v[1], v[2]);
          break;
        // CMYK values are percentages and K darkens all three channels: C=0, M=100, Y=100, K=0
        // gives (255, 0, 0).
        case CIMCMYKColor _ when v.Length >= 4:
          (r, g, b) = (255 * (1 - v[0] / 100) * (1 - v[3] / 100), 255 * (1 - v[1] / 100) * (1 - v[3] / 100), 255 * (1 - v[2] / 100) * (1 - v[3] / 100));
          break;
        // No length guard is needed here, because an empty array has already returned null. A gray
        // level of 50 gives 127.5, which Channel rounds to 128.
        case CIMGrayColor _:
          r = g = b = v[0] * 255 / 100;
          break;
        case CIMXYZColor _ when v.Length >= 3:
          (r, g, b) = XyzToRgb(v[0], v[1], v[2]);
          break;
        case CIMLABColor _ when v.Length >= 3:
          (r, g, b) = XyzToRgb(LabToXyz(v[0], v[1], v[2]));
          break;
        default:
          return null;
      }
      // A gray color with a single value has no alpha of its own, so it is made fully opaque.
      if (color is CIMGrayColor && v.Length < 2)
        alpha = 100;
      // XYZ and LAB conversions can fall outside 0-255, so every channel is clamped and rounded.
      return (CIMRGBColor)CIMColor.CreateRGBColor(Channel(r), Channel(g), Channel(b), alpha);
    }

    /// <summary>
    /// The given number of colors taken evenly along the ramp, from its start to its end. A
    /// fixed ramp gives its own colors (repeated when more are asked for); a multipart ramp shares
    /// the count among its parts by their weights.
    /// </summary>
    public List<CIMColor> GenerateColorsFromColorRamp(CIMColorRamp colorRamp, int count)
    {
      var colors = new List<CIMColor>();
      if (colorRamp == null || count <= 0)
        return colors;
      // A fixed ramp cycles through its own color objects: with 3 colors and a count of 5 the
      // result is c0, c1, c2, c0, c1.
      if (colorRamp is CIMFixedColorRamp fixedRamp)
      {
        var own = fixedRamp.Colors ?? Array.Empty<CIMColor>();
        if (own.Length == 0)
          return colors;
        for (int i = 0; i < count; i++)
          colors.Add(own[i % own.Length]);
        return colors;
      }
      for (int i = 0; i < count; i++)
      {
        // Positions are spread evenly: a count of 5 gives 0, 0.25, 0.5, 0.75 and 1, and a count of
        // 1 gives only the start.
        double position = count == 1 ? 0 : (double)i / (count - 1);
        CIMColor c = ColorAt(colorRamp, position, i);
        // Null colors are skipped, so the list can hold fewer than count colors.
        if (c != null)
          colors.Add(c);
      }
      return colors;
    }

    /// <summary>
    /// Unknown ramp types fall through to null. The fixed case here is reached only through
    /// multipart parts, since top-level fixed ramps are handled before ColorAt is called.
    /// </summary>
    private CIMColor ColorAt(CIMColorRamp ramp, double position, int index)
    {
      switch (ramp)
      {
        case CIMPolarContinuousColorRamp polar:
          {
            var from = ToHsv(ConvertToRGB(polar.FromColor));
            var to = ToHsv(ConvertToRGB(polar.ToColor));
            if (from == null || to == null)
              return null;
            // Hue moves in a straight line rather than the short way round: from 350 to 10 at 0.5
            // it gives 180.
            double h = from.Value.h + (to.Value.h - from.Value.h) * position;
            var (r, g, b) = HsvToRgb(h, Lerp(from.Value.s, to.Value.s, position), Lerp(from.Value.v, to.Value.v, position));
            return CIMColor.CreateRGBColor(Channel(r), Channel(g), Channel(b), Lerp(from.Value.a, to.Value.a, position));
          }
        case CIMContinuousColorRamp linear:
          {
            var from = ConvertToRGB(linear.FromColor);
            var to = ConvertToRGB(linear.ToColor);
            if (from == null || to == null)
              return null;
            // Each RGB channel and the alpha move linearly: black to white at 0.5 gives 127.5 per
            // channel, which rounds to 128.
            double[] f = from.Values, t = to.Values;
            return CIMColor.CreateRGBColor(Channel(Lerp(f[0], t[0], position)), Channel(Lerp(f[1], t[1], position)), Channel(Lerp(f[2], t[2], position)), Lerp(f[3], t[3], position));
          }
        case CIMMultipartColorRamp multipart:
          {
            var parts = multipart.ColorRamps ?? Array.Empty<CIMColorRamp>();
            if (parts.Length == 0)
              return null;
            // The given weights are used only when there is one per part and they sum above zero;
            // otherwise every part gets equal weight.
            double[] weights = multipart.Weights != null && multipart.Weights.Length == parts.Length && multipart.Weights.Sum() > 0
              ? multipart.Weights : Enumerable.Repeat(1.0, parts.Length).ToArray();
            double total = weights.Sum(), start = 0;
            for (int p = 0; p < parts.Length; p++)
            {
              // With weights 1 and 3, part 0 covers 0 to 0.25 and part 1 covers 0.25 to 1, so
              // position 0.5 maps to (0.5-0.25)/0.75, about 0.33, in part 1.
              double end = start + weights[p] / total;
              // The last part takes any position left over from rounding in the running sum.
              if (position <= end || p == parts.Length - 1)
              {
                // A part with zero weight has end equal to start, which would divide by zero, so
                // it samples its start instead.
                double local = end > start ? (position - start) / (end - start) : 0;
                return ColorAt(parts[p], Math.Min(1, Math.Max(0, local)), index);
              }
              start = end;
            }
            return null;
          }
        case CIMFixedColorRamp fixedRamp:
          {
            var own = fixedRamp.Colors;
            if (own == null || own.Length == 0)
              return null;
            // The position picks the nearest color: with 4 colors, 0.5 gives Round(1.5) = 2.
            return own[(int)Math.Round(position * (own.Length - 1))];
          }
        case CIMRandomHSVColorRamp random:
          {
            // Seeding with Seed plus index gives each index the same color on every call;
            // unchecked lets the sum wrap instead of throwing.
            var rnd = new Random(unchecked(random.Seed + index));
            var (r, g, b) = HsvToRgb(Between(rnd, random.MinH, random.MaxH), Between(rnd, random.MinS, random.MaxS), Between(rnd, random.MinV, random.MaxV));
            // A MaxAlpha of zero or less means the random colors are fully opaque.
            double alpha = random.MaxAlpha > 0 ? Between(rnd, random.MinAlpha, random.MaxAlpha) : 100;
            return CIMColor.CreateRGBColor(Channel(r), Channel(g), Channel(b), alpha);
          }
      }
      return null;
    }

    /// <summary>
    /// An empty or reversed range gives min.
    /// </summary>
    private static double Between(Random rnd, double min, double max) => max > min ? min + rnd.NextDouble() * (max - min) : min;

    private static double Lerp(double a, double b, double t) => a + (b - a) * t;

    private static double Channel(double value) => Math.Round(Math.Min(255, Math.Max(0, value)));

    private static (double h, double s, double v, double a)? ToHsv(CIMRGBColor rgb)
    {
      if (rgb == null)
        return null;
      double r = rgb.Values[0] / 255, g = rgb.Values[1] / 255, b = rgb.Values[2] / 255;
      double max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b)), d = max - min;
      double h = 0;
      if (d > 0)
      {
        // The remainder can be negative when g is below b: r=1, g=0, b=0.5 gives -30, which
        // becomes 330 further down.
        if (max == r) h = 60 * (((g - b) / d) % 6);
        else if (max == g) h = 60 * ((b - r) / d + 2);
        else h = 60 * ((r - g) / d + 4);
      }
      if (h < 0) h += 360;
      // Saturation and value come out as percentages, and alpha passes through unchanged.
      return (h, max > 0 ? d / max * 100 : 0, max * 100, rgb.Values[3]);
    }

    private static (double, double, double) HsvToRgb(double h, double s, double v)
    {
      s /= 100; v /= 100;
      // The hue is wrapped into 0-360 here: -30 becomes 330 and 370 becomes 10.
      h = ((h % 360) + 360) % 360;
      // c is the chroma, x is the middle channel for the hue's sector, and m lifts all three
      // channels to the requested value.
      double c = v * s, x = c * (1 - Math.Abs((h / 60) % 2 - 1)), m = v - c;
      var (r, g, b) = Sector(h, c, x);
      return ((r + m) * 255, (g + m) * 255, (b + m) * 255);
    }

    private static (double, double, double) HslToRgb(double h, double s, double l)
    {
      s /= 100; l /= 100;
      h = ((h % 360) + 360) % 360;
      double c = (1 - Math.Abs(2 * l - 1)) * s, x = c * (1 - Math.Abs((h / 60) % 2 - 1)), m = l - c / 2;
      var (r, g, b) = Sector(h, c, x);
      return ((r + m) * 255, (g + m) * 255, (b + m) * 255);
    }

    /// <summary>
    /// Places the chroma and the middle component according to which 60-degree sector the hue falls
    /// in.
    /// </summary>
    private static (double, double, double) Sector(double h, double c, double x)
    {
      if (h < 60) return (c, x, 0);
      if (h < 120) return (x, c, 0);
      if (h < 180) return (0, c, x);
      if (h < 240) return (0, x, c);
      if (h < 300) return (x, 0, c);
      return (c, 0, x);
    }

    // CIE XYZ (D65 white, Y of white = 100) to sRGB.
    private static (double, double, double) XyzToRgb((double x, double y, double z) xyz) => XyzToRgb(xyz.x, xyz.y, xyz.z);

    private static (double, double, double) XyzToRgb(double x, double y, double z)
    {
      // Scaling by 100 maps white's Y of 100 to 1 before the linear matrix is applied.
      x /= 100; y /= 100; z /= 100;
      double r = 3.2406 * x - 1.5372 * y - 0.4986 * z;
      double g = -0.9689 * x + 1.8758 * y + 0.0415 * z;
      double b = 0.0557 * x - 0.2040 * y + 1.0570 * z;
      // This is the sRGB transfer curve: linear below 0.0031308 and a 1/2.4 power above it.
      static double Gamma(double c) => c <= 0.0031308 ? 12.92 * c : 1.055 * Math.Pow(c, 1 / 2.4) - 0.055;
      return (Gamma(r) * 255, Gamma(g) * 255, Gamma(b) * 255);
    }

    private static (double, double, double) LabToXyz(double l, double a, double b)
    {
      // The white point used is D65, with X, Y and Z of 95.047, 100 and 108.883.
      double fy = (l + 16) / 116, fx = fy + a / 500, fz = fy - b / 200;
      // Inverts the LAB cube root, with a linear segment for small values.
      static double F(double t) => t * t * t > 0.008856 ? t * t * t : (t - 16.0 / 116) / 7.787;
      return (95.047 * F(fx), 100.0 * F(fy), 108.883 * F(fz));
    }
  }
}
