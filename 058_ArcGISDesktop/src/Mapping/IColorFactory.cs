using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// This interface provides a collection of standard colors, as well as methods to create, manipulate and convert colors.
  /// </summary>
  public interface IColorFactory
  {
    #region Standard colors
    /// <summary>
    /// Marker for black color, in RGB color space and with 100 % opacity.
    /// </summary>
	CIMColor BlackRGB
	{
		// Each standard color is fully opaque and in the RGB color space, so it can be passed to
		// CreateColor callers or ConvertToRGB without a space conversion.
		get;
	}

    /// <summary>
    /// Marker for gray color, in RGB color space and with 100 % opacity.
    /// </summary>
    CIMColor GreyRGB
	{
		// Uses the British spelling "Grey" in its name while the summary says gray; search for
		// both when looking for this member.
		get;
	}

    /// <summary>
    /// Marker for white color, in RGB color space and with 100 % opacity.
    /// </summary>
    CIMColor WhiteRGB
	{
		// White and black bound the RGB range, 255 and 0 on every channel, with alpha at 100 on
		// the 0 to 100 opacity scale used by CreateRGBColor.
		get;
	}

    /// <summary>
    /// Marker for red color, in RGB color space and with 100 % opacity.
    /// </summary>
    CIMColor RedRGB
	{
		// Red is the pure red channel in RGB space; callers wanting partial opacity should build a
		// color through CreateRGBColor instead.
		get;
	}

    /// <summary>
    /// Marker for green color, in RGB color space and with 100 % opacity.
    /// </summary>
    CIMColor GreenRGB
	{
		// Green follows the same rule as the other standard colors: RGB color space, full opacity.
		get;
	}

    /// <summary>
    /// Marker for blue color, in RGB color space and with 100 % opacity.
    /// </summary>
    CIMColor BlueRGB
	{
		// Blue closes the set of standard colors; each getter is read-only, so a caller needing
		// another opacity must create a new color.
		get;
	}
	#endregion

	#region Color manipulation methods
	/// <summary>Creates a CIM color from a Windows media color.</summary>
	/// <param name="color">The valid color.</param>
	/// <returns>The color in the RGB color space with 100% opcaicity. null will be returned if the given color is not valid.</returns>
	CIMColor CreateColor(System.Windows.Media.Color color);

    /// <summary>Creates a CIM color from a Drawing color.</summary>
    /// <param name="color">The valid color.</param>
    /// <returns>The color in the RGB color space with 100% opcaicity. null will be returned if the given color is not valid.</returns>
    CIMColor CreateColor(System.Drawing.Color color);

	/// <summary>Creates an RGB CIMColor according to the specified color attributes.</summary>
	/// <remarks>This method can be used to create colors for the CIMGraphic objects.</remarks>
	/// <param name="R">The red value (0-255).</param>
	/// <param name="G">The green value (0-255).</param>
	/// <param name="B">The blue value (0-255).</param>
	/// <param name="A">The alpha value (0-100), default = 100. The operation of this property is identical to opacity. It indicates the transparency of a given colour relative to the symbol background.</param>
	/// <returns>The CIMColor in the RGB color space</returns>
	CIMColor CreateRGBColor(double R, double G, double B, double A = 100);

    /// <summary>Converts a CIMColor to a CIMRGBColor in the RGB color space.</summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>The CIMRGBColor in the RGB color space. null will be returned if the given color is not valid.</returns>
    CIMRGBColor ConvertToRGB(CIMColor color);

	/// <summary>Converts a CIMColor to an HSV color in the HSV color space.</summary>
	/// <param name="color">The color to convert.</param>
	/// <returns>The HSV color. null will be returned if the given color is not valid.</returns>
	CIMHSVColor ConvertToHSV(CIMColor color);

    /// <summary>Converts a CIMColor to a CIMColor in the specified color space.</summary>
    /// <param name="color">The color to convert.</param>
    /// <param name="colorSpace">The color space to convert to.</param>
    /// <returns>The CIMColor in the specified color space. null will be returned if the conversion fails.</returns>
    CIMColor ConvertToColorSpace(CIMColor color, CIMColorSpaceType colorSpace);
    #endregion

	#region Color ramp
	/// <summary>Creates a new color ramp with specified color ramp algorithm.</summary>
	/// <param name="algorithm">The color ramp algorithm to use when constructing the new color ramp. The enumeration type is CIMColorRampAlgorithm.</param>
	/// <returns>A new CIMColorRamp object.</returns>
	/// <remarks>The order of color in the new color ramp depends on which color ramp algorithm was used to create you color ramp.</remarks>
	CIMColorRamp ConstructColorRamp(ColorRampAlgorithm algorithm);

	/// <summary>Creates a new color ramp between specified color ramp colors with the color ramp algorithm.</summary>
	/// <param name="algorithm">The color ramp algorithm to use when constructing the new color ramp. The enumeration type is CIMColorRampAlgorithm.</param>
	/// <param name="fromColor">The first CIMColor of the color ramp.</param>
	/// <param name="toColor">The last CIMColor of the color ramp.</param>
	/// <returns>A new CIMColorRamp object in the specified color radio.</returns>
	CIMColorRamp ConstructColorRamp(ColorRampAlgorithm algorithm, CIMColor fromColor, CIMColor toColor);

	/// <summary>Access a new set of n colors from a color ramp.</summary>
	/// <param name="colorRamp">The color ramp from which to extract the colors.</param>
	/// <param name="count">The number of colors to extract from the color ramp.</param>
	/// <returns>A list of colors.</returns>
	List<CIMColor> GenerateColorsFromColorRamp(CIMColorRamp colorRamp, int count);

    /// <summary>Returns the color ramp categories supported in ArcGIS Pro.</summary>
    /// <returns>The list of categories supported in ArcGIS Pro, e.g. "Arc GIS Color Ramps", "Cartocolors", "ColorBrewer Schemes", etc.</returns>
    IReadOnlyList<string> GetColorRampCategories();

    /// <summary>Returns the color ramp names in the requested category.</summary>
    /// <param name="category">The input category for which to return the color ramp names.</param>
    /// <returns>The list of color ramp names.</returns>
    IReadOnlyList<string> GetColorRampNames(string category);

    /// <summary>Returns the color ramp names in the requested categories.</summary>
    /// <param name="categories">The list of input categories for which to return the color ramp names.</param>
    /// <returns>The list of color ramp names.</returns>
    IReadOnlyList<string> GetColorRampNames(IEnumerable<string> categories);

    /// <summary>Creates a new color map by reversing the indexes of the input colors.</summary>
    /// <param name="colorRamp">The input color ramp to reverse.</param>
    /// <returns>A new color ramp with the indexes of the input colors reversed.</returns>
    CIMColorRamp ReverseColorRamp(CIMColorRamp colorRamp);

	/// <summary>Gets a color ramp using the color ramp name.</summary>
	/// <param name="colorRampName">The color ramp name. (This is the name of the color ramp style item in the color ramp style class.)</param>
	/// <returns>A CIMColorRamp. null will be returned if the color ramp is not found.</returns>
	/// <remarks>
	/// 	<para>Color ramps may be sequential or random; fixed or unfixed; algorithmic or multi-part.</para>
	/// 	<para>Multi-part color ramps allow you to set your own mid point colors in the color ramp.</para>
	/// </remarks>
	CIMColorRamp GetColorRamp(string colorRampName);
	#endregion
  }
}
