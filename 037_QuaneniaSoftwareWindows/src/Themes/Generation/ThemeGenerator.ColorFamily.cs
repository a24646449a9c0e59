using System.IO.Packaging;
using System.Windows;
using System.Windows.Resources;
using System.Xml.Schema;
using System.Xml.Serialization;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Themes.Generation;

internal partial class ThemeGenerator
{
	/// <summary>
	/// Configures the color family resources.
	/// </summary>
	/// <param name="data">The theme generator data.</param>
	private static void ConfigureColorFamilyResources(ThemeGeneratorData data)
	{
		// All eleven ramps are looked up from data.Palette before any brush is added. The nine
		// calls for a family then share one ramp, and each family's ramp is fetched once rather
		// than nine times. Eleven families times nine levels gives 99 brush resources in all.
		IColorRamp colorRamp = data.Palette.GetColorRamp(ColorFamilyName.Silver);
		IColorRamp colorRamp2 = data.Palette.GetColorRamp(ColorFamilyName.Gray);
		IColorRamp colorRamp3 = data.Palette.GetColorRamp(ColorFamilyName.Red);
		IColorRamp colorRamp4 = data.Palette.GetColorRamp(ColorFamilyName.Orange);
		IColorRamp colorRamp5 = data.Palette.GetColorRamp(ColorFamilyName.Yellow);
		IColorRamp colorRamp6 = data.Palette.GetColorRamp(ColorFamilyName.Green);
		IColorRamp colorRamp7 = data.Palette.GetColorRamp(ColorFamilyName.Teal);
		IColorRamp colorRamp8 = data.Palette.GetColorRamp(ColorFamilyName.Blue);
		IColorRamp colorRamp9 = data.Palette.GetColorRamp(ColorFamilyName.Indigo);
		IColorRamp colorRamp10 = data.Palette.GetColorRamp(ColorFamilyName.Purple);
		IColorRamp colorRamp11 = data.Palette.GetColorRamp(ColorFamilyName.Pink);
		// Every brush in this method passes ColorBaseKind.Lowest as the base, so the nine levels
		// of a family come only from the modifier. None gives the Lowest key, and Shade1 to Shade8
		// step up through Lower, Low, MidLow, Mid, MidHigh, High, Higher and Highest. For example,
		// Shade4 is the fifth of the nine levels, and it is registered under the Mid key.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundLowestBrushKey, ColorFamily(data, colorRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		// The key name and the modifier must stay paired one for one. If a modifier is swapped or
		// skipped, a control asking for Lower gets a different shade, and no error is raised.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundLowerBrushKey, ColorFamily(data, colorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundLowBrushKey, ColorFamily(data, colorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundMidLowBrushKey, ColorFamily(data, colorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundMidBrushKey, ColorFamily(data, colorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundMidHighBrushKey, ColorFamily(data, colorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundHighBrushKey, ColorFamily(data, colorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundHigherBrushKey, ColorFamily(data, colorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		// Shade8 is the last modifier used. It is paired with the Highest key, which is the top of
		// the nine levels. If a level is added or removed, the key list and the modifier sequence
		// must change together, in every family.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundHighestBrushKey, ColorFamily(data, colorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// Gray follows exactly the same nine-step pattern as Silver, using its own ramp. Each
		// family block differs only in the ramp variable and the family word in the key.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundLowestBrushKey, ColorFamily(data, colorRamp2, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundLowerBrushKey, ColorFamily(data, colorRamp2, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundLowBrushKey, ColorFamily(data, colorRamp2, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundMidLowBrushKey, ColorFamily(data, colorRamp2, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundMidBrushKey, ColorFamily(data, colorRamp2, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundMidHighBrushKey, ColorFamily(data, colorRamp2, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundHighBrushKey, ColorFamily(data, colorRamp2, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundHigherBrushKey, ColorFamily(data, colorRamp2, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundHighestBrushKey, ColorFamily(data, colorRamp2, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// The families are registered in the same order as the ramps were fetched above: Silver,
		// Gray, Red, Orange, Yellow, Green, Teal, Blue, Indigo, Purple, Pink. Keeping that order
		// makes a wrong ramp variable in a block easier to spot.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundLowestBrushKey, ColorFamily(data, colorRamp3, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundLowerBrushKey, ColorFamily(data, colorRamp3, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundLowBrushKey, ColorFamily(data, colorRamp3, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundMidLowBrushKey, ColorFamily(data, colorRamp3, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundMidBrushKey, ColorFamily(data, colorRamp3, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundMidHighBrushKey, ColorFamily(data, colorRamp3, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundHighBrushKey, ColorFamily(data, colorRamp3, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundHigherBrushKey, ColorFamily(data, colorRamp3, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundHighestBrushKey, ColorFamily(data, colorRamp3, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// Orange uses colorRamp4. Pasting a block and changing only the keys but not the ramp
		// would register another family's colours under Orange names.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundLowestBrushKey, ColorFamily(data, colorRamp4, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundLowerBrushKey, ColorFamily(data, colorRamp4, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundLowBrushKey, ColorFamily(data, colorRamp4, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundMidLowBrushKey, ColorFamily(data, colorRamp4, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundMidBrushKey, ColorFamily(data, colorRamp4, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundMidHighBrushKey, ColorFamily(data, colorRamp4, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundHighBrushKey, ColorFamily(data, colorRamp4, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundHigherBrushKey, ColorFamily(data, colorRamp4, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundHighestBrushKey, ColorFamily(data, colorRamp4, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundLowestBrushKey, ColorFamily(data, colorRamp5, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundLowerBrushKey, ColorFamily(data, colorRamp5, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundLowBrushKey, ColorFamily(data, colorRamp5, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundMidLowBrushKey, ColorFamily(data, colorRamp5, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundMidBrushKey, ColorFamily(data, colorRamp5, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundMidHighBrushKey, ColorFamily(data, colorRamp5, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundHighBrushKey, ColorFamily(data, colorRamp5, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundHigherBrushKey, ColorFamily(data, colorRamp5, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundHighestBrushKey, ColorFamily(data, colorRamp5, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// Green uses colorRamp6, which keeps the same None to Shade8 progression as the other
		// families.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundLowestBrushKey, ColorFamily(data, colorRamp6, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundLowerBrushKey, ColorFamily(data, colorRamp6, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundLowBrushKey, ColorFamily(data, colorRamp6, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundMidLowBrushKey, ColorFamily(data, colorRamp6, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundMidBrushKey, ColorFamily(data, colorRamp6, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundMidHighBrushKey, ColorFamily(data, colorRamp6, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundHighBrushKey, ColorFamily(data, colorRamp6, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundHigherBrushKey, ColorFamily(data, colorRamp6, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundHighestBrushKey, ColorFamily(data, colorRamp6, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundLowestBrushKey, ColorFamily(data, colorRamp7, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundLowerBrushKey, ColorFamily(data, colorRamp7, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundLowBrushKey, ColorFamily(data, colorRamp7, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundMidLowBrushKey, ColorFamily(data, colorRamp7, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundMidBrushKey, ColorFamily(data, colorRamp7, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundMidHighBrushKey, ColorFamily(data, colorRamp7, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundHighBrushKey, ColorFamily(data, colorRamp7, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundHigherBrushKey, ColorFamily(data, colorRamp7, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundHighestBrushKey, ColorFamily(data, colorRamp7, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// Blue uses colorRamp8. Its Mid key, like every family's, comes from Shade4 on the Lowest
		// base.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundLowestBrushKey, ColorFamily(data, colorRamp8, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundLowerBrushKey, ColorFamily(data, colorRamp8, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundLowBrushKey, ColorFamily(data, colorRamp8, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundMidLowBrushKey, ColorFamily(data, colorRamp8, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundMidBrushKey, ColorFamily(data, colorRamp8, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundMidHighBrushKey, ColorFamily(data, colorRamp8, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundHighBrushKey, ColorFamily(data, colorRamp8, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundHigherBrushKey, ColorFamily(data, colorRamp8, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundHighestBrushKey, ColorFamily(data, colorRamp8, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundLowestBrushKey, ColorFamily(data, colorRamp9, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundLowerBrushKey, ColorFamily(data, colorRamp9, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundLowBrushKey, ColorFamily(data, colorRamp9, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundMidLowBrushKey, ColorFamily(data, colorRamp9, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundMidBrushKey, ColorFamily(data, colorRamp9, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundMidHighBrushKey, ColorFamily(data, colorRamp9, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundHighBrushKey, ColorFamily(data, colorRamp9, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundHigherBrushKey, ColorFamily(data, colorRamp9, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundHighestBrushKey, ColorFamily(data, colorRamp9, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// Purple uses colorRamp10. The numbered ramp variables run one to eleven in the fetch
		// order, with the unnumbered colorRamp for Silver.
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundLowestBrushKey, ColorFamily(data, colorRamp10, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundLowerBrushKey, ColorFamily(data, colorRamp10, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundLowBrushKey, ColorFamily(data, colorRamp10, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundMidLowBrushKey, ColorFamily(data, colorRamp10, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundMidBrushKey, ColorFamily(data, colorRamp10, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundMidHighBrushKey, ColorFamily(data, colorRamp10, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundHighBrushKey, ColorFamily(data, colorRamp10, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundHigherBrushKey, ColorFamily(data, colorRamp10, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundHighestBrushKey, ColorFamily(data, colorRamp10, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// Pink is the eleventh and last family, using colorRamp11. A new ColorFamilyName needs its
		// own ramp lookup above and a matching nine-call block here, or it gets no background
		// brushes.
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundLowestBrushKey, ColorFamily(data, colorRamp11, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundLowerBrushKey, ColorFamily(data, colorRamp11, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundLowBrushKey, ColorFamily(data, colorRamp11, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundMidLowBrushKey, ColorFamily(data, colorRamp11, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundMidBrushKey, ColorFamily(data, colorRamp11, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundMidHighBrushKey, ColorFamily(data, colorRamp11, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundHighBrushKey, ColorFamily(data, colorRamp11, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundHigherBrushKey, ColorFamily(data, colorRamp11, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundHighestBrushKey, ColorFamily(data, colorRamp11, ColorBaseKind.Lowest, ColorModifiers.Shade8));
	}
}
