using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  /// <summary>
  /// The color depths the raster formats offer, numbered as the TIFF, PNG and TGA color modes of the mapping part; the
  /// last three names are the GIF choices. A depth converts into each format's own color mode, so the pane sets a
  /// format's mode from the chosen depth.
  /// </summary>
  internal readonly struct ColorMode : IEquatable<ColorMode>
  {
    public const int EightBitAdaptivePalette = 0;
    public const int EightBitGray = 1;
    public const int TwentyFourBitBGR = 2;
    public const int ThirtyTwoBitBGRWithAlpha = 3;
    public const int ThirtyTwoBitCMYK = 4;
    public const int FortyBitCMYKWithAlpha = 5;
    public const int OneBitThreshold = 6;
    public const int Monochrome = OneBitThreshold;
    public const int _8_bit = EightBitAdaptivePalette;
    public const int _24_bit = TwentyFourBitBGR;

    private readonly int _value;

    private ColorMode(int value) => _value = value;

    public static implicit operator ColorMode(int value) => new ColorMode(value);
    public static implicit operator int(ColorMode mode) => mode._value;

    public static implicit operator TIFFColorMode(ColorMode mode) => (TIFFColorMode)mode._value;
    public static implicit operator TGAColorMode(ColorMode mode) => (TGAColorMode)mode._value;
    public static implicit operator PNGColorMode(ColorMode mode) => (PNGColorMode)mode._value;
    public static implicit operator BMPColorMode(ColorMode mode) => (BMPColorMode)mode._value;

    /// <summary>A GIF holds at most 256 colors: deeper color comes out through the adaptive palette.</summary>
    public static implicit operator GIFColorMode(ColorMode mode) => mode._value switch
    {
      EightBitGray => GIFColorMode.EightBitGrayScale,
      OneBitThreshold => GIFColorMode.OneBitMonochromeThreshold,
      _ => GIFColorMode.EightBitAdaptivePalette,
    };

    /// <summary>A JPEG is gray or true color: every depth but gray comes out in true color.</summary>
    public static implicit operator JPEGColorMode(ColorMode mode) =>
      mode._value == EightBitGray ? JPEGColorMode.EightBitGrayScale : JPEGColorMode.TwentyFourBitTrueColor;

    public static bool operator ==(ColorMode a, ColorMode b) => a._value == b._value;
    public static bool operator !=(ColorMode a, ColorMode b) => a._value != b._value;
    public bool Equals(ColorMode other) => _value == other._value;
    public override bool Equals(object obj) => obj is ColorMode other && Equals(other);
    public override int GetHashCode() => _value;
    public override string ToString() => _value.ToString();
  }
}
