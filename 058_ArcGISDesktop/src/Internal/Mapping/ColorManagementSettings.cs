using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// The color management a view, style or item draws with: its color model and the RGB and CMYK
/// color profiles.
/// </summary>
public class ColorManagementSettings
{
	public ColorManagementSettings(ColorModel colorModel)
		: this(colorModel, string.Empty, string.Empty)
	{
	}

	public ColorManagementSettings(ColorModel colorModel, string rgbColorProfile, string cmykColorProfile)
	{
		ColorModel = colorModel;
		RGBColorProfile = rgbColorProfile;
		CMYKColorProfile = cmykColorProfile;
	}

	/// <summary>The color model of the given settings with other profiles.</summary>
	public ColorManagementSettings(ColorManagementSettings settings, string rgbColorProfile, string cmykColorProfile)
		: this(settings.ColorModel, rgbColorProfile, cmykColorProfile)
	{
	}

	public ColorModel ColorModel { get; }

	public string RGBColorProfile { get; }

	public string CMYKColorProfile { get; }
}
