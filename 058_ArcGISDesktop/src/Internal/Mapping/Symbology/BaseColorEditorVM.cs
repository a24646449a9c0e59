using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// One color model of the color editor (ColorEditorVM.ColorModelVMSource): its sliders, one a component of the model, and
  /// the conversion of any color into the model. A slider's change goes to the other sliders and on to the editor; a model that
  /// edits a spot color's alternative color (SpotColorEditorVM.AlternateColorModelVM) hands it to the spot model instead.
  /// </summary>
  public abstract class BaseColorEditorVM : ReadOnlyViewModelBase, IColorUpdate, IDisposable
  {
    private readonly ReadOnlyCollection<ColorSlider> _sliders;

    protected BaseColorEditorVM(ColorEditorVM parent)
    {
      Parent = parent;
      _sliders = new ReadOnlyCollection<ColorSlider>(CreateSliders().ToList());
    }

    public ColorEditorVM Parent { get; }

    /// <summary>The model's name (shown in the model choice).</summary>
    public abstract string Name { get; }

    public ReadOnlyCollection<ColorSlider> Sliders => _sliders;

    /// <summary>The spot model whose alternative color this model edits; null for a model of the editor's own color.</summary>
    internal SpotColorEditorVM Spot { get; set; }

    /// <summary>The color that the sliders show: the editor's color, or the spot color's alternative color.</summary>
    protected CIMColor CurrentColor => Spot != null ? Spot.AlternativeColor : Parent?.Color;

    protected abstract System.Collections.Generic.IEnumerable<ColorSlider> CreateSliders();

    /// <summary>Whether the color is already of this model.</summary>
    protected abstract bool IsOfModel(CIMColor color);

    /// <summary>The color of this model for red, green and blue (0 to 255).</summary>
    protected abstract CIMColor FromRGB(double r, double g, double b);

    /// <summary>
    /// The color in this model with its alpha; a color already of the model is given back as it is. A spot color is taken by its
    /// alternative color; a color that can't be read as RGB is given back unchanged.
    /// </summary>
    public virtual CIMColor ConvertToColorSpace(CIMColor color)
    {
      if (color == null || IsOfModel(color))
        return color;
      var source = color is CIMSpotColor && color.ColorSpace is CIMSpotColorSpace space ? space.AlternativeColor : color;
      var rgb = ColorFactory.Instance.ConvertToRGB(source);
      if (rgb == null)
        return color;
      var converted = FromRGB(rgb.R, rgb.G, rgb.B);
      converted.Alpha = color.Alpha;
      return converted;
    }

    /// <summary>The sliders take the current color.</summary>
    public virtual async Task InitializeAsync()
    {
      var color = CurrentColor;
      if (color == null)
        return;
      var xml = XmlUtil.SerializeCartoXObject(color);
      foreach (var slider in _sliders)
        await slider.InitializeAsync(xml);
    }

    /// <summary>A color from one of the sliders (or none): the other sliders follow it, and it goes on to the editor or the spot model.</summary>
    public virtual async Task UpdateColor(string colorXml, ColorSlider slider)
    {
      foreach (var s in _sliders)
      {
        if (s != slider)
          await s.UpdateSliderColor(colorXml);
      }
      IColorUpdate target = Spot != null ? Spot : Parent;
      if (target != null)
        await target.UpdateColor(colorXml, slider);
    }

    public virtual Task UpdateColor(CIMColor color) => UpdateColor(XmlUtil.SerializeCartoXObject(color), null);

    public virtual void Dispose()
    {
      foreach (var slider in _sliders)
        slider.Dispose();
    }

    /// <summary>Hue (0 to 360), saturation and the maximum channel (0 to 100) of red, green and blue (0 to 255).</summary>
    protected internal static (double h, double s, double v) ToHSV(double r, double g, double b)
    {
      r /= 255; g /= 255; b /= 255;
      double max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b)), d = max - min;
      return (Hue(r, g, b, max, d), max > 0 ? 100 * d / max : 0, 100 * max);
    }

    /// <summary>Hue (0 to 360), saturation and lightness (0 to 100) of red, green and blue (0 to 255).</summary>
    protected static (double h, double s, double l) ToHSL(double r, double g, double b)
    {
      r /= 255; g /= 255; b /= 255;
      double max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b)), d = max - min, l = (max + min) / 2;
      double s = d == 0 ? 0 : d / (1 - Math.Abs(2 * l - 1));
      return (Hue(r, g, b, max, d), 100 * s, 100 * l);
    }

    private static double Hue(double r, double g, double b, double max, double d)
    {
      if (d == 0)
        return 0;
      double h;
      if (max == r) h = 60 * (((g - b) / d) % 6);
      else if (max == g) h = 60 * ((b - r) / d + 2);
      else h = 60 * ((r - g) / d + 4);
      return h < 0 ? h + 360 : h;
    }
  }

  /// <summary>Red, green and blue (0 to 255).</summary>
  public class RGBColorEditorVM : BaseColorEditorVM
  {
    public RGBColorEditorVM(ColorEditorVM parent) : base(parent) { }

    public override string Name => LocalResources.SymbolRes.ColorModel_RGB;

    protected override System.Collections.Generic.IEnumerable<ColorSlider> CreateSliders() => new[]
    {
      new ColorSlider(this, "R", 0, 0, 255, true), new ColorSlider(this, "G", 1, 0, 255, true), new ColorSlider(this, "B", 2, 0, 255, true)
    };

    protected override bool IsOfModel(CIMColor color) => color is CIMRGBColor;

    protected override CIMColor FromRGB(double r, double g, double b) => CIMColor.CreateRGBColor(r, g, b);
  }

  /// <summary>Hue (0 to 360), saturation and value (0 to 100).</summary>
  public class HSVColorEditorVM : BaseColorEditorVM
  {
    public HSVColorEditorVM(ColorEditorVM parent) : base(parent) { }

    public override string Name => LocalResources.SymbolRes.ColorModel_HSV;

    protected override System.Collections.Generic.IEnumerable<ColorSlider> CreateSliders() => new[]
    {
      new ColorSlider(this, "H", 0, 0, 360, true), new ColorSlider(this, "S", 1, 0, 100, true), new ColorSlider(this, "V", 2, 0, 100, true)
    };

    protected override bool IsOfModel(CIMColor color) => color is CIMHSVColor;

    protected override CIMColor FromRGB(double r, double g, double b)
    {
      var (h, s, v) = ToHSV(r, g, b);
      return CIMColor.CreateHSVColor(h, s, v);
    }
  }

  /// <summary>Hue (0 to 360), saturation and lightness (0 to 100).</summary>
  public class HSLColorEditorVM : BaseColorEditorVM
  {
    public HSLColorEditorVM(ColorEditorVM parent) : base(parent) { }

    public override string Name => LocalResources.SymbolRes.ColorModel_HSL;

    protected override System.Collections.Generic.IEnumerable<ColorSlider> CreateSliders() => new[]
    {
      new ColorSlider(this, "H", 0, 0, 360, true), new ColorSlider(this, "S", 1, 0, 100, true), new ColorSlider(this, "L", 2, 0, 100, true)
    };

    protected override bool IsOfModel(CIMColor color) => color is CIMHSLColor;

    protected override CIMColor FromRGB(double r, double g, double b)
    {
      var (h, s, l) = ToHSL(r, g, b);
      return CIMColor.CreateHSLColor(h, s, l);
    }
  }

  /// <summary>CIE L* (0 to 100), a* and b* (-128 to 127), under the D65 white point.</summary>
  public class LABColorEditorVM : BaseColorEditorVM
  {
    public LABColorEditorVM(ColorEditorVM parent) : base(parent) { }

    public override string Name => LocalResources.SymbolRes.ColorModel_LAB;

    protected override System.Collections.Generic.IEnumerable<ColorSlider> CreateSliders() => new[]
    {
      new ColorSlider(this, "L", 0, 0, 100, true), new ColorSlider(this, "a", 1, -128, 127, true), new ColorSlider(this, "b", 2, -128, 127, true)
    };

    protected override bool IsOfModel(CIMColor color) => color is CIMLABColor;

    protected override CIMColor FromRGB(double r, double g, double b)
    {
      static double Linear(double c) { c /= 255; return c <= 0.04045 ? c / 12.92 : Math.Pow((c + 0.055) / 1.055, 2.4); }
      double lr = Linear(r), lg = Linear(g), lb = Linear(b);
      double x = (0.4124 * lr + 0.3576 * lg + 0.1805 * lb) * 100 / 95.047;
      double y = (0.2126 * lr + 0.7152 * lg + 0.0722 * lb);
      double z = (0.0193 * lr + 0.1192 * lg + 0.9505 * lb) * 100 / 108.883;
      static double F(double t) => t > 0.008856 ? Math.Pow(t, 1.0 / 3) : 7.787 * t + 16.0 / 116;
      double fx = F(x), fy = F(y), fz = F(z);
      return CIMColor.CreateLABColor(116 * fy - 16, 500 * (fx - fy), 200 * (fy - fz));
    }
  }

  /// <summary>One gray level (0 to 100).</summary>
  public class GrayColorEditorVM : BaseColorEditorVM
  {
    public GrayColorEditorVM(ColorEditorVM parent) : base(parent) { }

    public override string Name => LocalResources.SymbolRes.ColorModel_Gray;

    protected override System.Collections.Generic.IEnumerable<ColorSlider> CreateSliders() => new[]
    {
      new ColorSlider(this, LocalResources.SymbolRes.Gray, 0, 0, 100, true)
    };

    protected override bool IsOfModel(CIMColor color) => color is CIMGrayColor;

    /// <summary>The luma of the channels (Rec. 601 weights) as a level.</summary>
    protected override CIMColor FromRGB(double r, double g, double b) =>
      CIMColor.CreateGrayColor(100 * (0.299 * r + 0.587 * g + 0.114 * b) / 255);
  }

  /// <summary>Cyan, magenta, yellow and black (0 to 100).</summary>
  public class CMYKColorEditorVM : BaseColorEditorVM
  {
    public CMYKColorEditorVM(ColorEditorVM parent) : base(parent) { }

    public override string Name => LocalResources.SymbolRes.ColorModel_CMYK;

    protected override System.Collections.Generic.IEnumerable<ColorSlider> CreateSliders() => new[]
    {
      new ColorSlider(this, "C", 0, 0, 100, true), new ColorSlider(this, "M", 1, 0, 100, true),
      new ColorSlider(this, "Y", 2, 0, 100, true), new ColorSlider(this, "K", 3, 0, 100, true)
    };

    protected override bool IsOfModel(CIMColor color) => color is CIMCMYKColor;

    protected override CIMColor FromRGB(double r, double g, double b)
    {
      double max = Math.Max(r, Math.Max(g, b)) / 255, k = 1 - max;
      if (max == 0)
        return CIMColor.CreateCMYKColor(0, 0, 0, 100);
      return CIMColor.CreateCMYKColor(100 * (max - r / 255) / max, 100 * (max - g / 255) / max, 100 * (max - b / 255) / max, 100 * k);
    }
  }

  /// <summary>
  /// A spot color: its tint (0 to 100) and, through AlternateColorModelVM, its alternative color (the process color that stands for
  /// the ink). A color of another model becomes a full-tint spot color with that color as its alternative.
  /// </summary>
  public class SpotColorEditorVM : BaseColorEditorVM
  {
    private BaseColorEditorVM _alternateColorModelVM;

    public SpotColorEditorVM(ColorEditorVM parent) : base(parent) { }

    public override string Name => LocalResources.SymbolRes.ColorModel_Spot;

    public BaseColorEditorVM AlternateColorModelVM
    {
      get { return _alternateColorModelVM; }
      set
      {
        _alternateColorModelVM = value;
        if (value != null)
          value.Spot = this;
        NotifyPropertyChanged(nameof(AlternateColorModelVM));
      }
    }

    /// <summary>The alternative color of the editor's spot color.</summary>
    internal CIMColor AlternativeColor => (Parent?.Color?.ColorSpace as CIMSpotColorSpace)?.AlternativeColor;

    protected override System.Collections.Generic.IEnumerable<ColorSlider> CreateSliders() => new[]
    {
      new ColorSlider(this, "%", 0, 0, 100, false)
    };

    protected override bool IsOfModel(CIMColor color) => color is CIMSpotColor;

    protected override CIMColor FromRGB(double r, double g, double b) => CIMColor.CreateRGBColor(r, g, b);

    public override CIMColor ConvertToColorSpace(CIMColor color)
    {
      if (color == null || color is CIMSpotColor)
        return color;
      var alternative = _alternateColorModelVM != null ? _alternateColorModelVM.ConvertToColorSpace(color) : color;
      return CIMColor.CreateSpotColor(null, new CIMSpotColorSpace { AlternativeColor = alternative }, 100, color.Alpha);
    }

    public override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      if (_alternateColorModelVM != null)
        await _alternateColorModelVM.InitializeAsync();
    }

    /// <summary>A color from the alternate model (not a spot color) becomes the alternative color of the editor's spot color.</summary>
    public override Task UpdateColor(string colorXml, ColorSlider slider)
    {
      var color = CIMColor.GetColorObject(colorXml);
      if (color != null && !(color is CIMSpotColor) && Parent?.Color is CIMSpotColor spot)
      {
        var space = (spot.ColorSpace as CIMSpotColorSpace) ?? new CIMSpotColorSpace();
        space.AlternativeColor = color;
        spot.ColorSpace = space;
        colorXml = XmlUtil.SerializeCartoXObject(spot);
      }
      return base.UpdateColor(colorXml, slider);
    }

    public override void Dispose()
    {
      base.Dispose();
      _alternateColorModelVM?.Dispose();
    }
  }
}
