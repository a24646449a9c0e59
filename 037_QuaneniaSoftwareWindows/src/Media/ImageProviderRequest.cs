#pragma warning disable EF001

using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Media;
/// <summary>
/// Represents a request for an image using an <see cref="ImageProvider"/>.
/// </summary>
public class ImageProviderRequest
{
	/// <summary>
	/// Gets or sets the optional background <see cref="Color"/> for the chromatic adaptation theme.
	/// </summary>
	/// <value>A <see cref="Color"/> value or <c>null</c> if not specified.</value>
	internal Color? ChromaticAdaptationBackgroundColor
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets a value indicating whether the current theme is a high contrast theme.
	/// </summary>
	/// <value><c>true</c> if the current theme is high contrast; otherwise, <c>false</c>.</value>
	internal bool IsHighContrastTheme
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets a solid <see cref="Color"/> that is applied to the image when in monochrome mode.
	/// </summary>
	/// <value>A <see cref="Color"/> value.</value>
	internal Color MonochromeColor
	{
		// This colour is not nullable, so it has no unset state. Until it is assigned, it holds
		// default(Color), with all four channels zero.
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the background <see cref="Color"/> to use for the image when used within a theme with dark background (like VS 2012).
	/// </summary>
	/// <value>A <see cref="Color"/> value or <c>null</c> if not specified.</value>
	public Color? BackgroundColor
	{
		// Null means not specified, which is not the same as a transparent colour with alpha 0.
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the foreground <see cref="Color"/> to consider when using the chromatic adaptation theme.
	/// </summary>
	/// <value>A <see cref="Color"/> or value <c>null</c> if not specified.</value>
	public Color? ForegroundColor
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the scale at which the image is requested.
	/// </summary>
	/// <value>The scale of the image; the default is <c>1</c>.</value>
	public double Scale
	{
		// The default of 1 applies when the request never sets a scale. The setter stores any
		// double unchanged, including zero or negative values.
		get;
		set;
	} = 1;

	/// <summary>
	/// Gets or sets the source for the image.
	/// </summary>
	/// <value>An object which represents the location of the image.</value>
	public object? Source
	{
		// Typed as object, so this class places no limit on what kind of location is passed.
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the current theme name.
	/// </summary>
	/// <value>The current theme name.</value>
	public string? ThemeName
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets a value indicating whether to generate a grayscale version of the image.
	/// </summary>
	/// <value><c>true</c> to generate a grayscale version of the image; otherwise, <c>false</c>.</value>
	public bool UseGrayscale
	{
		// Grayscale and monochrome are separate flags, and nothing here stops both from being true
		// at once.
		get;
		set;
	}

	/// <summary>
	/// Gets or sets a value indicating whether to generate a monochrome version of the image.
	/// </summary>
	/// <value><c>true</c> to generate a monochrome version of the image; otherwise, <c>false</c>.</value>
	public bool UseMonochrome
	{
		get;
		set;
	}
}
