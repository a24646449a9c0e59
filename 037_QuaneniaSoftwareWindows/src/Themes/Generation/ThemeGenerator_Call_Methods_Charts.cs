/*
 * Registers the brush resources for chart parts, choosing one of two palettes by the intent of the
 * theme definition. A high-contrast intent takes colors from System.Windows.SystemColors,
 * sometimes passed through Opacity. Any other intent takes them from Grayscale lookups keyed by
 * base kind, location, state and modifier. Both branches add the same eighteen keys to the shared
 * ThemeGeneratorData through AddBrushResource.
 */
namespace QuaneniaSoftware.Windows.Themes.Generation;

/// <summary>
/// Represents the Generator for Themes
/// </summary>
internal partial class ThemeGenerator {
	#region Methods

	/// <summary>
	/// Both data and data.Definition must be non-null, because Intent is read without a check. A
	/// key added to only one branch leaves themes of the other intent without that brush, so both
	/// lists need to stay in step.
	/// </summary>
	private static void ConfigureChartResources(ThemeGeneratorData data) {
		// Only HighContrast takes this branch, and every other intent value falls to the grayscale
		// branch.
		if (data.Definition.Intent == ThemeIntent.HighContrast) {
			AddBrushResource(data, AssetResourceKeys.ChartAxisBaselineForegroundNormalBrushKey, System.Windows.SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ChartAxisTickMajorForegroundNormalBrushKey, System.Windows.SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ChartAxisTickMinorForegroundNormalBrushKey, System.Windows.SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ChartBackgroundNormalBrushKey, System.Windows.SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ChartBorderNormalBrushKey, System.Windows.SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ChartBoxPlotBackgroundNormalBrushKey, System.Windows.SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ChartBoxPlotBorderNormalBrushKey, System.Windows.SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ChartDataPointLabelBorderNormalBrushKey, System.Windows.SystemColors.ControlColor);
			// The data point label foreground is a fixed white, the same in both branches and not
			// taken from the system colors.
			AddBrushResource(data, AssetResourceKeys.ChartDataPointLabelForegroundNormalBrushKey, System.Windows.Media.Colors.White);
			// The grid lines, the grid stripe and the range background all use ControlTextColor
			// through Opacity instead of a separate system color. Only the second argument changes
			// between them.
			AddBrushResource(data, AssetResourceKeys.ChartGridLineMajorForegroundNormalBrushKey, Opacity(System.Windows.SystemColors.ControlTextColor, 32));
			AddBrushResource(data, AssetResourceKeys.ChartGridLineMinorForegroundNormalBrushKey, Opacity(System.Windows.SystemColors.ControlTextColor, 80));
			// The alternate stripe is transparent in both branches, so only the other stripe brush
			// paints a background.
			AddBrushResource(data, AssetResourceKeys.ChartGridStripeAlternateBackgroundNormalBrushKey, System.Windows.Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ChartGridStripeBackgroundNormalBrushKey, Opacity(System.Windows.SystemColors.ControlTextColor, 16));
			AddBrushResource(data, AssetResourceKeys.ChartLegendBackgroundNormalBrushKey, System.Windows.SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ChartLegendBorderNormalBrushKey, System.Windows.SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ChartMarkerBorderNormalBrushKey, System.Windows.SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ChartPieBorderNormalBrushKey, System.Windows.SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ChartRangeBackgroundNormalBrushKey, Opacity(System.Windows.SystemColors.ControlTextColor, 32));
		}
		else {
			// This Grayscale overload also takes a location and a state. The axis baseline and
			// both tick brushes share the BorderForegroundDisabled location and differ only in
			// modifier: None, Shade2 and Shade1.
			AddBrushResource(data, AssetResourceKeys.ChartAxisBaselineForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorLocation.BorderForegroundDisabled, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ChartAxisTickMajorForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorLocation.BorderForegroundDisabled, ColorStates.Normal, ColorModifiers.Shade2));
			AddBrushResource(data, AssetResourceKeys.ChartAxisTickMinorForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorLocation.BorderForegroundDisabled, ColorStates.Normal, ColorModifiers.Shade1));
			// The shorter overload takes only the base kind and a modifier. With None it gives the
			// plain chart color, which the label border, legend, marker and pie border reuse.
			AddBrushResource(data, AssetResourceKeys.ChartBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ChartBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			// Box plots use their own BoxPlot base kind rather than Chart.
			AddBrushResource(data, AssetResourceKeys.ChartBoxPlotBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.BoxPlot, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ChartBoxPlotBorderNormalBrushKey, Grayscale(data, ColorBaseKind.BoxPlot, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ChartDataPointLabelBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ChartDataPointLabelForegroundNormalBrushKey, System.Windows.Media.Colors.White);
			// The grid brushes step through the modifiers: Shade3 for major lines, Shade2 for
			// minor lines and Shade1 for the stripe.
			AddBrushResource(data, AssetResourceKeys.ChartGridLineMajorForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorModifiers.Shade3));
			AddBrushResource(data, AssetResourceKeys.ChartGridLineMinorForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorModifiers.Shade2));
			AddBrushResource(data, AssetResourceKeys.ChartGridStripeAlternateBackgroundNormalBrushKey, System.Windows.Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ChartGridStripeBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorModifiers.Shade1));
			AddBrushResource(data, AssetResourceKeys.ChartLegendBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ChartLegendBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorLocation.Border, ColorStates.Normal, ColorModifiers.Shade2));
			AddBrushResource(data, AssetResourceKeys.ChartMarkerBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ChartPieBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Chart, ColorModifiers.None));
			// The range background is the only grayscale entry passed through Opacity. It takes
			// the chart's normal border color as its base.
			AddBrushResource(data, AssetResourceKeys.ChartRangeBackgroundNormalBrushKey, Opacity(Grayscale(data, ColorBaseKind.Chart, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None), 80));
		}
	}

	#endregion
}
