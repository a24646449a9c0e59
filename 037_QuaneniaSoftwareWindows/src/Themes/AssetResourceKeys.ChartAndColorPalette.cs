/*
 * Supplies WPF resource keys for button, card, chart, check box, close-window title bar button and
 * colour palette assets, each exposed as a static property that builds a ComponentResourceKey on
 * first read and caches it in a backing field through the ??= operator. Every key pairs
 * typeof(AssetResourceKeys) with a string resource id that is identical to the property name, so
 * code using the property and XAML that writes the same type and id reach the same resource. The
 * properties share no state beyond their own cached fields and need no call order, because any
 * property may be read first.
 */
namespace QuaneniaSoftware.Windows.Themes {
	public static partial class AssetResourceKeys {
		/// <summary>
		/// On the first read the backing field is null, so ??= stores a new key and returns it, and
		/// later reads return that stored instance. If two threads make the first read together,
		/// each may store its own instance, but ComponentResourceKey equality compares only the
		/// type and the resource id, so either instance finds the same dictionary entry.
		/// </summary>
		public static System.Windows.ResourceKey ButtonInnerBorderNormalBrushKey => buttonInnerBorderNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ButtonInnerBorderNormalBrushKey");
		/// <summary>
		/// The id string must match the property name letter for letter; a resource declared in
		/// XAML as ButtonInnerBorderNormalThicknessKey would not be found if only this literal were
		/// renamed, because lookup compares the id string and not the C# member.
		/// </summary>
		public static System.Windows.ResourceKey ButtonInnerBorderNormalThicknessKey => buttonInnerBorderNormalThicknessKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ButtonInnerBorderNormalThicknessKey");
		/// <summary>
		/// Normal and Pressed are separate keys, so a template that switches state looks up a
		/// different resource rather than changing the value stored under one key.
		/// </summary>
		public static System.Windows.ResourceKey ButtonInnerBorderPressedBrushKey => buttonInnerBorderPressedBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ButtonInnerBorderPressedBrushKey");
		/// <summary>
		/// The key carries no value type; whatever object the dictionary holds under this id is
		/// returned, so the Boolean suffix is only a naming convention and a wrong value type fails
		/// where the resource is used, not here.
		/// </summary>
		public static System.Windows.ResourceKey ButtonIsAnimationEnabledBooleanKey => buttonIsAnimationEnabledBooleanKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ButtonIsAnimationEnabledBooleanKey");
		/// <summary>
		/// The declared return type is the base ResourceKey, so a caller that needs
		/// TypeInTargetAssembly or ResourceId has to cast the result to ComponentResourceKey.
		/// </summary>
		public static System.Windows.ResourceKey ButtonLightBackgroundNormalBrushKey => buttonLightBackgroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ButtonLightBackgroundNormalBrushKey");
		public static System.Windows.ResourceKey ButtonPaddingNormalThicknessKey => buttonPaddingNormalThicknessKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ButtonPaddingNormalThicknessKey");
		/// <summary>
		/// Passing typeof(AssetResourceKeys) also names the assembly whose theme dictionaries WPF
		/// searches when neither the element tree nor the application resources define this key.
		/// </summary>
		public static System.Windows.ResourceKey CardBorderNormalCornerRadiusKey => cardBorderNormalCornerRadiusKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CardBorderNormalCornerRadiusKey");
		/// <summary>
		/// The members are listed in ordinal alphabetical order of name, so CornerRadius comes
		/// before Thickness within the card border group and a new key fits by sorting its name.
		/// </summary>
		public static System.Windows.ResourceKey CardBorderNormalThicknessKey => cardBorderNormalThicknessKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CardBorderNormalThicknessKey");
		public static System.Windows.ResourceKey CardPaddingNormalThicknessKey => cardPaddingNormalThicknessKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CardPaddingNormalThicknessKey");
		/// <summary>
		/// Trace of a lookup: new ComponentResourceKey(typeof(AssetResourceKeys),
		/// "ChartAxisBaselineForegroundNormalBrushKey") built anywhere compares equal to the value
		/// this property returns, so both resolve to one brush.
		/// </summary>
		public static System.Windows.ResourceKey ChartAxisBaselineForegroundNormalBrushKey => chartAxisBaselineForegroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartAxisBaselineForegroundNormalBrushKey");
		/// <summary>
		/// Major and minor tick keys differ only in one word of the id, so a slip between them
		/// still compiles and silently picks the other brush.
		/// </summary>
		public static System.Windows.ResourceKey ChartAxisTickMajorForegroundNormalBrushKey => chartAxisTickMajorForegroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartAxisTickMajorForegroundNormalBrushKey");
		public static System.Windows.ResourceKey ChartAxisTickMinorForegroundNormalBrushKey => chartAxisTickMinorForegroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartAxisTickMinorForegroundNormalBrushKey");
		/// <summary>
		/// Caching keeps one stored key per property from first read onward, so repeated lookups in
		/// templates reuse the cached object instead of building a new key each time.
		/// </summary>
		public static System.Windows.ResourceKey ChartBackgroundNormalBrushKey => chartBackgroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartBackgroundNormalBrushKey");
		public static System.Windows.ResourceKey ChartBorderNormalBrushKey => chartBorderNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartBorderNormalBrushKey");
		/// <summary>
		/// Background and border brushes for the box plot are separate entries, so a theme can
		/// change one without touching the other.
		/// </summary>
		public static System.Windows.ResourceKey ChartBoxPlotBackgroundNormalBrushKey => chartBoxPlotBackgroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartBoxPlotBackgroundNormalBrushKey");
		public static System.Windows.ResourceKey ChartBoxPlotBorderNormalBrushKey => chartBoxPlotBorderNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartBoxPlotBorderNormalBrushKey");
		/// <summary>
		/// Border and foreground keys for data point labels sort by the word after DataPointLabel,
		/// which is why Border is listed first.
		/// </summary>
		public static System.Windows.ResourceKey ChartDataPointLabelBorderNormalBrushKey => chartDataPointLabelBorderNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartDataPointLabelBorderNormalBrushKey");
		public static System.Windows.ResourceKey ChartDataPointLabelForegroundNormalBrushKey => chartDataPointLabelForegroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartDataPointLabelForegroundNormalBrushKey");
		/// <summary>
		/// The id string passes into the key as given with no trimming or case folding, so its case
		/// has to match the XAML declaration exactly.
		/// </summary>
		public static System.Windows.ResourceKey ChartGridLineMajorForegroundNormalBrushKey => chartGridLineMajorForegroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartGridLineMajorForegroundNormalBrushKey");
		public static System.Windows.ResourceKey ChartGridLineMinorForegroundNormalBrushKey => chartGridLineMinorForegroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartGridLineMinorForegroundNormalBrushKey");
		/// <summary>
		/// Ordinal sorting puts Alternate before Background, so the alternate stripe appears above
		/// the plain stripe even though it is the variant.
		/// </summary>
		public static System.Windows.ResourceKey ChartGridStripeAlternateBackgroundNormalBrushKey => chartGridStripeAlternateBackgroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartGridStripeAlternateBackgroundNormalBrushKey");
		public static System.Windows.ResourceKey ChartGridStripeBackgroundNormalBrushKey => chartGridStripeBackgroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartGridStripeBackgroundNormalBrushKey");
		/// <summary>
		/// Legend keys follow the same Background then Border order as the box plot and data point
		/// label groups above.
		/// </summary>
		public static System.Windows.ResourceKey ChartLegendBackgroundNormalBrushKey => chartLegendBackgroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartLegendBackgroundNormalBrushKey");
		public static System.Windows.ResourceKey ChartLegendBorderNormalBrushKey => chartLegendBorderNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartLegendBorderNormalBrushKey");
		/// <summary>
		/// Marker, pie and range brushes are single Normal keys with no hover or pressed variant
		/// declared in this list.
		/// </summary>
		public static System.Windows.ResourceKey ChartMarkerBorderNormalBrushKey => chartMarkerBorderNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartMarkerBorderNormalBrushKey");
		public static System.Windows.ResourceKey ChartPieBorderNormalBrushKey => chartPieBorderNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartPieBorderNormalBrushKey");
		public static System.Windows.ResourceKey ChartRangeBackgroundNormalBrushKey => chartRangeBackgroundNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ChartRangeBackgroundNormalBrushKey");
		/// <summary>
		/// Only a corner radius key is listed for the check box; its id is kept identical to the
		/// property name like every key above it.
		/// </summary>
		public static System.Windows.ResourceKey CheckBoxBorderNormalCornerRadiusKey => checkBoxBorderNormalCornerRadiusKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CheckBoxBorderNormalCornerRadiusKey");
		/// <summary>
		/// The close-window title bar button keys combine a part (Background, Border, Foreground)
		/// with a state after Active (Disabled, Hover, Normal, Pressed), giving four keys per part
		/// and twelve in all here.
		/// </summary>
		public static System.Windows.ResourceKey CloseWindowTitleBarButtonBackgroundActiveDisabledBrushKey => closeWindowTitleBarButtonBackgroundActiveDisabledBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CloseWindowTitleBarButtonBackgroundActiveDisabledBrushKey");
		public static System.Windows.ResourceKey CloseWindowTitleBarButtonBackgroundActiveHoverBrushKey => closeWindowTitleBarButtonBackgroundActiveHoverBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CloseWindowTitleBarButtonBackgroundActiveHoverBrushKey");
		public static System.Windows.ResourceKey CloseWindowTitleBarButtonBackgroundActiveNormalBrushKey => closeWindowTitleBarButtonBackgroundActiveNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CloseWindowTitleBarButtonBackgroundActiveNormalBrushKey");
		public static System.Windows.ResourceKey CloseWindowTitleBarButtonBackgroundActivePressedBrushKey => closeWindowTitleBarButtonBackgroundActivePressedBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CloseWindowTitleBarButtonBackgroundActivePressedBrushKey");
		/// <summary>
		/// States within each part are in alphabetical order, so Disabled precedes Hover and Normal
		/// rather than following any interaction order.
		/// </summary>
		public static System.Windows.ResourceKey CloseWindowTitleBarButtonBorderActiveDisabledBrushKey => closeWindowTitleBarButtonBorderActiveDisabledBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CloseWindowTitleBarButtonBorderActiveDisabledBrushKey");
		public static System.Windows.ResourceKey CloseWindowTitleBarButtonBorderActiveHoverBrushKey => closeWindowTitleBarButtonBorderActiveHoverBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CloseWindowTitleBarButtonBorderActiveHoverBrushKey");
		public static System.Windows.ResourceKey CloseWindowTitleBarButtonBorderActiveNormalBrushKey => closeWindowTitleBarButtonBorderActiveNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CloseWindowTitleBarButtonBorderActiveNormalBrushKey");
		public static System.Windows.ResourceKey CloseWindowTitleBarButtonBorderActivePressedBrushKey => closeWindowTitleBarButtonBorderActivePressedBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CloseWindowTitleBarButtonBorderActivePressedBrushKey");
		/// <summary>
		/// Foreground keys complete the twelve; the three parts share the same four state suffixes,
		/// so a template can pick a part and a state by id.
		/// </summary>
		public static System.Windows.ResourceKey CloseWindowTitleBarButtonForegroundActiveDisabledBrushKey => closeWindowTitleBarButtonForegroundActiveDisabledBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CloseWindowTitleBarButtonForegroundActiveDisabledBrushKey");
		public static System.Windows.ResourceKey CloseWindowTitleBarButtonForegroundActiveHoverBrushKey => closeWindowTitleBarButtonForegroundActiveHoverBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CloseWindowTitleBarButtonForegroundActiveHoverBrushKey");
		public static System.Windows.ResourceKey CloseWindowTitleBarButtonForegroundActiveNormalBrushKey => closeWindowTitleBarButtonForegroundActiveNormalBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CloseWindowTitleBarButtonForegroundActiveNormalBrushKey");
		public static System.Windows.ResourceKey CloseWindowTitleBarButtonForegroundActivePressedBrushKey => closeWindowTitleBarButtonForegroundActivePressedBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "CloseWindowTitleBarButtonForegroundActivePressedBrushKey");
		/// <summary>
		/// The Blue palette has nine keys: High, Higher, Highest, Low, Lower, Lowest, Mid, MidHigh
		/// and MidLow, in that ordinal order.
		/// </summary>
		public static System.Windows.ResourceKey ColorPaletteBlueBackgroundHighBrushKey => colorPaletteBlueBackgroundHighBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteBlueBackgroundHighBrushKey");
		public static System.Windows.ResourceKey ColorPaletteBlueBackgroundHigherBrushKey => colorPaletteBlueBackgroundHigherBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteBlueBackgroundHigherBrushKey");
		public static System.Windows.ResourceKey ColorPaletteBlueBackgroundHighestBrushKey => colorPaletteBlueBackgroundHighestBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteBlueBackgroundHighestBrushKey");
		/// <summary>
		/// Because the list is alphabetical rather than tonal, Low sits directly after Highest, so
		/// the position of a key here says nothing about which shade it names.
		/// </summary>
		public static System.Windows.ResourceKey ColorPaletteBlueBackgroundLowBrushKey => colorPaletteBlueBackgroundLowBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteBlueBackgroundLowBrushKey");
		public static System.Windows.ResourceKey ColorPaletteBlueBackgroundLowerBrushKey => colorPaletteBlueBackgroundLowerBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteBlueBackgroundLowerBrushKey");
		public static System.Windows.ResourceKey ColorPaletteBlueBackgroundLowestBrushKey => colorPaletteBlueBackgroundLowestBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteBlueBackgroundLowestBrushKey");
		/// <summary>
		/// Mid sorts before MidHigh and MidLow because a shorter string that is a prefix of a
		/// longer one comes first in ordinal comparison.
		/// </summary>
		public static System.Windows.ResourceKey ColorPaletteBlueBackgroundMidBrushKey => colorPaletteBlueBackgroundMidBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteBlueBackgroundMidBrushKey");
		public static System.Windows.ResourceKey ColorPaletteBlueBackgroundMidHighBrushKey => colorPaletteBlueBackgroundMidHighBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteBlueBackgroundMidHighBrushKey");
		public static System.Windows.ResourceKey ColorPaletteBlueBackgroundMidLowBrushKey => colorPaletteBlueBackgroundMidLowBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteBlueBackgroundMidLowBrushKey");
		/// <summary>
		/// The Gray palette repeats the nine suffixes used for Blue with Gray in place of Blue in
		/// both the property name and the id string.
		/// </summary>
		public static System.Windows.ResourceKey ColorPaletteGrayBackgroundHighBrushKey => colorPaletteGrayBackgroundHighBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGrayBackgroundHighBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGrayBackgroundHigherBrushKey => colorPaletteGrayBackgroundHigherBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGrayBackgroundHigherBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGrayBackgroundHighestBrushKey => colorPaletteGrayBackgroundHighestBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGrayBackgroundHighestBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGrayBackgroundLowBrushKey => colorPaletteGrayBackgroundLowBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGrayBackgroundLowBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGrayBackgroundLowerBrushKey => colorPaletteGrayBackgroundLowerBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGrayBackgroundLowerBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGrayBackgroundLowestBrushKey => colorPaletteGrayBackgroundLowestBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGrayBackgroundLowestBrushKey");
		/// <summary>
		/// As for Blue, Mid, MidHigh and MidLow close the Gray group, so every step name used for
		/// Blue appears once for Gray.
		/// </summary>
		public static System.Windows.ResourceKey ColorPaletteGrayBackgroundMidBrushKey => colorPaletteGrayBackgroundMidBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGrayBackgroundMidBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGrayBackgroundMidHighBrushKey => colorPaletteGrayBackgroundMidHighBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGrayBackgroundMidHighBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGrayBackgroundMidLowBrushKey => colorPaletteGrayBackgroundMidLowBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGrayBackgroundMidLowBrushKey");
		/// <summary>
		/// The Green palette follows the same nine-step pattern; copying a Blue or Gray line to add
		/// a hue means changing the colour word in the property, the backing field and the id
		/// string together.
		/// </summary>
		public static System.Windows.ResourceKey ColorPaletteGreenBackgroundHighBrushKey => colorPaletteGreenBackgroundHighBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGreenBackgroundHighBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGreenBackgroundHigherBrushKey => colorPaletteGreenBackgroundHigherBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGreenBackgroundHigherBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGreenBackgroundHighestBrushKey => colorPaletteGreenBackgroundHighestBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGreenBackgroundHighestBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGreenBackgroundLowBrushKey => colorPaletteGreenBackgroundLowBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGreenBackgroundLowBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGreenBackgroundLowerBrushKey => colorPaletteGreenBackgroundLowerBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGreenBackgroundLowerBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGreenBackgroundLowestBrushKey => colorPaletteGreenBackgroundLowestBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGreenBackgroundLowestBrushKey");
		/// <summary>
		/// A copied line that keeps the old colour word in only one of its three places still
		/// compiles but returns a key for the wrong colour or caches it in another property's
		/// field.
		/// </summary>
		public static System.Windows.ResourceKey ColorPaletteGreenBackgroundMidBrushKey => colorPaletteGreenBackgroundMidBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGreenBackgroundMidBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGreenBackgroundMidHighBrushKey => colorPaletteGreenBackgroundMidHighBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGreenBackgroundMidHighBrushKey");
		public static System.Windows.ResourceKey ColorPaletteGreenBackgroundMidLowBrushKey => colorPaletteGreenBackgroundMidLowBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteGreenBackgroundMidLowBrushKey");
		/// <summary>
		/// Indigo continues the palette after Green in alphabetical order, with High listed first
		/// as in the other hues.
		/// </summary>
		public static System.Windows.ResourceKey ColorPaletteIndigoBackgroundHighBrushKey => colorPaletteIndigoBackgroundHighBrushKey ??= new System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteIndigoBackgroundHighBrushKey");
	}
}
