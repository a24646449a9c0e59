/*
 * Registers background brushes for every color family of the palette in one private static step on
 * ThemeGenerator. ConfigureColorFamilyResources first looks up eleven color ramps from
 * data.Palette, one per ColorFamilyName. It then makes ninety-nine AddBrushResource calls, nine
 * per family, and each call passes a brush value built by ColorFamily from that family's ramp.
 * Every ColorFamily call uses ColorBaseKind.Lowest as its base and varies only the ColorModifiers
 * value, from None through Shade1 to Shade8, in step with the key's Lowest-to-Highest suffix. The
 * same data object goes to every ramp lookup, every ColorFamily call and every AddBrushResource
 * call.
 */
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
		// All eleven ramps are fetched up front, before any brush is added, so each family block
		// below reads only its own local variable. The lookups run in the order Silver, Gray, Red,
		// Orange, Yellow, Green, Teal, Blue, Indigo, Purple, Pink, and the blocks register their
		// keys in that same order.
		IColorRamp silverRamp = data.Palette.GetColorRamp(ColorFamilyName.Silver);
		IColorRamp grayRamp = data.Palette.GetColorRamp(ColorFamilyName.Gray);
		IColorRamp redRamp = data.Palette.GetColorRamp(ColorFamilyName.Red);
		IColorRamp orangeRamp = data.Palette.GetColorRamp(ColorFamilyName.Orange);
		IColorRamp yellowRamp = data.Palette.GetColorRamp(ColorFamilyName.Yellow);
		IColorRamp greenRamp = data.Palette.GetColorRamp(ColorFamilyName.Green);
		IColorRamp tealRamp = data.Palette.GetColorRamp(ColorFamilyName.Teal);
		IColorRamp blueRamp = data.Palette.GetColorRamp(ColorFamilyName.Blue);
		IColorRamp indigoRamp = data.Palette.GetColorRamp(ColorFamilyName.Indigo);
		IColorRamp purpleRamp = data.Palette.GetColorRamp(ColorFamilyName.Purple);
		// pinkRamp is the last lookup. Whatever GetColorRamp returns for a family is passed
		// straight to ColorFamily with no check in this method, so any handling of a missing ramp
		// lies outside it.
		IColorRamp pinkRamp = data.Palette.GetColorRamp(ColorFamilyName.Pink);
		// In the Silver block the key suffix and the modifier move together: index 0 (Lowest)
		// pairs with None and index n pairs with Shade n. For example, MidLow is the fourth key,
		// index 3, so it gets Shade3. The base kind stays Lowest for all nine, so only the
		// modifier separates one step from the next.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundLowestBrushKey, ColorFamily(data, silverRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundLowerBrushKey, ColorFamily(data, silverRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundLowBrushKey, ColorFamily(data, silverRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundMidLowBrushKey, ColorFamily(data, silverRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		// Mid sits at index 4 of nine, the middle step, so it gets Shade4; four steps come before
		// it and four after.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundMidBrushKey, ColorFamily(data, silverRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundMidHighBrushKey, ColorFamily(data, silverRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundHighBrushKey, ColorFamily(data, silverRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundHigherBrushKey, ColorFamily(data, silverRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		// Highest closes the Silver block with Shade8, the last modifier used; the next family
		// starts over at None.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteSilverBackgroundHighestBrushKey, ColorFamily(data, silverRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// Gray repeats the Silver pattern exactly with grayRamp, and only the ramp argument and
		// the family word in each key differ. A change to the shade mapping therefore has to be
		// made in all eleven blocks alike, or families will disagree on what a given suffix means.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundLowestBrushKey, ColorFamily(data, grayRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundLowerBrushKey, ColorFamily(data, grayRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundLowBrushKey, ColorFamily(data, grayRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundMidLowBrushKey, ColorFamily(data, grayRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		// Gray Mid takes Shade4, the same as Silver Mid, so the two families line up step for
		// step.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundMidBrushKey, ColorFamily(data, grayRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundMidHighBrushKey, ColorFamily(data, grayRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundHighBrushKey, ColorFamily(data, grayRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundHigherBrushKey, ColorFamily(data, grayRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGrayBackgroundHighestBrushKey, ColorFamily(data, grayRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// The Red block uses redRamp with the same nine keys and the same None to Shade8 sequence.
		// Keeping each key suffix and its modifier paired on the same line is what makes, say,
		// RedBackgroundHigh resolve to Shade6.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundLowestBrushKey, ColorFamily(data, redRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundLowerBrushKey, ColorFamily(data, redRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundLowBrushKey, ColorFamily(data, redRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundMidLowBrushKey, ColorFamily(data, redRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundMidBrushKey, ColorFamily(data, redRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundMidHighBrushKey, ColorFamily(data, redRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundHighBrushKey, ColorFamily(data, redRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundHigherBrushKey, ColorFamily(data, redRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		// RedBackgroundHighestBrushKey ends the third family, so twenty-seven brushes have been
		// added at this point.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteRedBackgroundHighestBrushKey, ColorFamily(data, redRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// Orange uses orangeRamp. Pasting a block and changing only the keys but not the ramp
		// would register another family's colours under Orange names.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundLowestBrushKey, ColorFamily(data, orangeRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		// Lower is the second key of the Orange block and so takes Shade1, the first modifier past
		// None.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundLowerBrushKey, ColorFamily(data, orangeRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundLowBrushKey, ColorFamily(data, orangeRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundMidLowBrushKey, ColorFamily(data, orangeRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundMidBrushKey, ColorFamily(data, orangeRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		// Orange MidHigh is index 5 and takes Shade5.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundMidHighBrushKey, ColorFamily(data, orangeRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundHighBrushKey, ColorFamily(data, orangeRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundHigherBrushKey, ColorFamily(data, orangeRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		// This call completes Orange's nine keys, bringing the total to thirty-six brushes.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteOrangeBackgroundHighestBrushKey, ColorFamily(data, orangeRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// The Yellow block uses yellowRamp. Each of its nine keys appears once in this method, as
		// every key here does.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundLowestBrushKey, ColorFamily(data, yellowRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundLowerBrushKey, ColorFamily(data, yellowRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundLowBrushKey, ColorFamily(data, yellowRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundMidLowBrushKey, ColorFamily(data, yellowRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		// YellowBackgroundMid is the fifth line of the block, index 4, so it uses Shade4 on the
		// Lowest base.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundMidBrushKey, ColorFamily(data, yellowRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundMidHighBrushKey, ColorFamily(data, yellowRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundHighBrushKey, ColorFamily(data, yellowRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundHigherBrushKey, ColorFamily(data, yellowRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteYellowBackgroundHighestBrushKey, ColorFamily(data, yellowRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// Green uses greenRamp, which keeps the same None to Shade8 progression as the other
		// families.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundLowestBrushKey, ColorFamily(data, greenRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		// Green Lower gets Shade1, matching Lower in every other family.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundLowerBrushKey, ColorFamily(data, greenRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundLowBrushKey, ColorFamily(data, greenRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundMidLowBrushKey, ColorFamily(data, greenRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundMidBrushKey, ColorFamily(data, greenRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		// Green MidHigh, index 5, gets Shade5.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundMidHighBrushKey, ColorFamily(data, greenRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundHighBrushKey, ColorFamily(data, greenRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundHigherBrushKey, ColorFamily(data, greenRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteGreenBackgroundHighestBrushKey, ColorFamily(data, greenRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// The Teal block uses tealRamp, and TealBackgroundMidHigh at index 5 takes Shade5.
		// Swapping two modifiers within a block would swap the brushes behind those keys with no
		// build error, because every modifier argument has the same type.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundLowestBrushKey, ColorFamily(data, tealRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundLowerBrushKey, ColorFamily(data, tealRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundLowBrushKey, ColorFamily(data, tealRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundMidLowBrushKey, ColorFamily(data, tealRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		// Teal Mid, index 4, gets Shade4.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundMidBrushKey, ColorFamily(data, tealRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundMidHighBrushKey, ColorFamily(data, tealRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundHighBrushKey, ColorFamily(data, tealRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundHigherBrushKey, ColorFamily(data, tealRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		// Teal Highest takes Shade8, completing the seventh family at sixty-three brushes.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteTealBackgroundHighestBrushKey, ColorFamily(data, tealRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// Blue uses blueRamp. Its Mid key, like every family's, comes from Shade4 on the Lowest
		// base.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundLowestBrushKey, ColorFamily(data, blueRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		// Blue Lower takes Shade1, following the same index rule as every other block.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundLowerBrushKey, ColorFamily(data, blueRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundLowBrushKey, ColorFamily(data, blueRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundMidLowBrushKey, ColorFamily(data, blueRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundMidBrushKey, ColorFamily(data, blueRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		// Blue MidHigh takes Shade5, one step past Mid.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundMidHighBrushKey, ColorFamily(data, blueRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundHighBrushKey, ColorFamily(data, blueRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundHigherBrushKey, ColorFamily(data, blueRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteBlueBackgroundHighestBrushKey, ColorFamily(data, blueRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// The Indigo block uses indigoRamp and is the ninth family. Its keys come in the same
		// Lowest to Highest order and use the same modifiers.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundLowestBrushKey, ColorFamily(data, indigoRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundLowerBrushKey, ColorFamily(data, indigoRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundLowBrushKey, ColorFamily(data, indigoRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundMidLowBrushKey, ColorFamily(data, indigoRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		// Indigo Mid, index 4, gets Shade4.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundMidBrushKey, ColorFamily(data, indigoRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundMidHighBrushKey, ColorFamily(data, indigoRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundHighBrushKey, ColorFamily(data, indigoRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundHigherBrushKey, ColorFamily(data, indigoRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		// Indigo Highest takes Shade8, bringing the count to eighty-one brushes.
		AddBrushResource(data, AssetResourceKeys.ColorPaletteIndigoBackgroundHighestBrushKey, ColorFamily(data, indigoRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// Purple uses purpleRamp. Each ramp variable is named after its family, in the fetch
		// order, with silverRamp first.
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundLowestBrushKey, ColorFamily(data, purpleRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		// Purple Lower gets Shade1 on the Lowest base.
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundLowerBrushKey, ColorFamily(data, purpleRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundLowBrushKey, ColorFamily(data, purpleRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundMidLowBrushKey, ColorFamily(data, purpleRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundMidBrushKey, ColorFamily(data, purpleRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		// Purple MidHigh, index 5, gets Shade5.
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundMidHighBrushKey, ColorFamily(data, purpleRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundHighBrushKey, ColorFamily(data, purpleRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundHigherBrushKey, ColorFamily(data, purpleRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		// Purple Highest takes Shade8, bringing the count to ninety brushes; only Pink remains.
		AddBrushResource(data, AssetResourceKeys.ColorPalettePurpleBackgroundHighestBrushKey, ColorFamily(data, purpleRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// Pink is the eleventh and last family, using pinkRamp. A new ColorFamilyName needs its
		// own ramp lookup above and a matching nine-call block here, or it gets no background
		// brushes.
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundLowestBrushKey, ColorFamily(data, pinkRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		// Pink Lower gets Shade1, the same as Lower in every family above.
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundLowerBrushKey, ColorFamily(data, pinkRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundLowBrushKey, ColorFamily(data, pinkRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundMidLowBrushKey, ColorFamily(data, pinkRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		// Pink Mid, index 4, gets Shade4.
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundMidBrushKey, ColorFamily(data, pinkRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundMidHighBrushKey, ColorFamily(data, pinkRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundHighBrushKey, ColorFamily(data, pinkRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundHigherBrushKey, ColorFamily(data, pinkRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		// This is the ninety-ninth and final AddBrushResource call. Nothing in the method runs
		// after it, so all eleven families have had their nine background keys passed to
		// AddBrushResource by the time it returns.
		AddBrushResource(data, AssetResourceKeys.ColorPalettePinkBackgroundHighestBrushKey, ColorFamily(data, pinkRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
	}
}
