/*
 * Copies brushes stored under the theme's AssetResourceKeys onto the Esri and control resource
 * names, so the UI picks up the theme's colors through those names. The first two regions read
 * from Application.Current.Resources and the later ones from the passed dictionary. Most results
 * are assigned into application resources, but some are added to the passed dictionary. Some names
 * are written twice, and the later write is the one that remains. A ten-step gray ramp is derived
 * by repeatedly lightening one base brush.
 */
using QuaneniaSoftware.Windows.Themes;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Framework
{
    internal static class ThemeUpdater
    {
        /// <summary>
        /// resources must hold the AssetResourceKeys entries read in the later regions and must not
        /// already contain any key passed to Add, since ResourceDictionary.Add throws on an
        /// existing key, unlike the indexer assignments used elsewhere.
        /// </summary>
        internal static void UpdateTheme(ResourceDictionary resources)
        {
            #region Esri_Blue

            // The as cast yields null when the key is absent or holds another brush type, and that
            // null is then stored under every name below.
            var b = Application.Current.Resources[AssetResourceKeys.WindowBackgroundNormalBrushKey] as SolidColorBrush;
            Application.Current.Resources["Esri_WindowStartPage"] = b;
            Application.Current.Resources["Esri_StartPageBackground1"] = b;
            Application.Current.Resources["Esri_Gray115"] = b;
            Application.Current.Resources["MessageBoxBackgroundNormalBrushKey"] = b;
            Application.Current.Resources["Esri_Gray105"] = b;

            b = Application.Current.Resources[AssetResourceKeys.ListItemBackgroundSelectedHoverBrushKey] as SolidColorBrush;
            Application.Current.Resources["EsriHighlightBrushKey"] = b;
            Application.Current.Resources["EsriLightBrushKey"] = b;
            Application.Current.Resources["ControlBorderHoverBrushKey"] = b;
            Application.Current.Resources["Esri_BorderHoverBrush"] = b;

            b = Application.Current.Resources[AssetResourceKeys.BackstageTabControlHeaderBackgroundNormalBrushKey] as SolidColorBrush;
            Application.Current.Resources["Esri_StartPageBackground2"] = b;
            Application.Current.Resources["Esri_StartPageBackground3"] = b;
            Application.Current.Resources["Esri_StartPageBackground4"] = b;

            b = Application.Current.Resources[AssetResourceKeys.BackstageTabControlBorderNormalBrushKey] as SolidColorBrush;
            Application.Current.Resources["Esri_StartPageBorderBrush1"] = b;
            Application.Current.Resources["Esri_StartPageBorderBrush2"] = b;
            Application.Current.Resources["Esri_Gray135"] = b;
            Application.Current.Resources["Esri_Blue20a_Brush"] = b;
            Application.Current.Resources["ControlBorderNormalBrushKey"] = b;

            b = Application.Current.Resources[AssetResourceKeys.ListItemBorderSelectedFocusedBrushKey] as SolidColorBrush;
            Application.Current.Resources["esriBlueBrushKey"] = b;
            Application.Current.Resources["Esri_Blue10b_Brush"] = b;

            // These two take the same brush as the two lines above, the selected-focused list item
            // border.
            Application.Current.Resources["Esri_Blue7"] = b;
            Application.Current.Resources["Esri_BackgroundPressedBrush"] = b;

            #endregion Esri_Blue

            #region Esri_Gray

            b = Application.Current.Resources[AssetResourceKeys.WindowForegroundNormalBrushKey] as SolidColorBrush;
            Application.Current.Resources["Esri_StartPageForeground1"] = b;
            Application.Current.Resources["Esri_StartPageForeground2"] = b;
            Application.Current.Resources["Esri_StartPageForeground3"] = b;
            Application.Current.Resources["Esri_StartPageForeground4"] = b;
            Application.Current.Resources["GlyphForegroundNormalBrushKey"] = b;
            Application.Current.Resources["Esri_StartPageGraphicBrush1"] = b;
            Application.Current.Resources["Esri_StartPageGraphicBrush2"] = b;
            Application.Current.Resources["Esri_StartPageGraphicBrush3"] = b;
            Application.Current.Resources["Esri_Gray140_Brush"] = b;
            Application.Current.Resources["Esri_Gray145_Brush"] = b;
            Application.Current.Resources["Esri_Gray145"] = b;
            Application.Current.Resources["Esri_Gray150_Brush"] = b;
            Application.Current.Resources["Esri_Gray220_Brush"] = b;
            Application.Current.Resources["Esri_Gray170_Brush"] = b;
            Application.Current.Resources["Esri_IconBrush"] = b;
            Application.Current.Resources["ControlForegroundNormalBrushKey"] = b;
            Application.Current.Resources["ControlInfoTextBrushKey"] = b;
            Application.Current.Resources["Esri_Gray155"] = b;
            Application.Current.Resources["ExpanderHeaderTextForegroundNormalBrushKey"] = b;
            Application.Current.Resources["ExpanderArrowForegroundNormalBrushKey"] = b;

            // Fixed Green brush, independent of the theme.
            Application.Current.Resources["Esri_StartPage_Background"] = Brushes.Green;
            Application.Current.Resources["Esri_Green4"] = Brushes.Green;

            b = Application.Current.Resources[AssetResourceKeys.StatusBarHyperlinkForegroundNormalBrushKey] as SolidColorBrush;
            Application.Current.Resources["Esri_Blue70a_Brush"] = b;

            // The disabled toolbar foreground also serves as the disabled text brush and two
            // grays.
            b = Application.Current.Resources[AssetResourceKeys.ToolBarButtonForegroundDisabledBrushKey] as SolidColorBrush;
            Application.Current.Resources["Esri_TextStyleDisabledBrush"] = b;
            Application.Current.Resources["Esri_Gray160_Brush"] = b;
            Application.Current.Resources["Esri_Gray160"] = b;

            b = Application.Current.Resources[AssetResourceKeys.ToolWindowContainerTabItemForegroundSelectedBrushKey] as SolidColorBrush;
            Application.Current.Resources["Esri_Blue40a_Brush"] = b;
            b = Application.Current.Resources[AssetResourceKeys.ToolBarSeparatorBackgroundNormalBrushKey] as SolidColorBrush;
            // Overwrites the Esri_StartPageBackground4 value assigned in the Esri_Blue region;
            // this separator background is what remains.
            Application.Current.Resources["Esri_StartPageBackground4"] = b;

            #endregion

            #region Esri_Blue2

            // From here brushes are read from the passed dictionary rather than from application
            // resources.
            b = resources[AssetResourceKeys.PrimaryAccentBackgroundMidBrushKey] as SolidColorBrush;

            // These two names go into the passed dictionary, while the next ones go into
            // application resources.
            resources.Add("Esri_Blue10a_Brush", b);
            resources.Add("Esri_Blue60a_Brush", b);
            Application.Current.Resources["Esri_IconHoverBrush"] = b;
            Application.Current.Resources["Esri_BorderSelectedBrush"] = b;
            // Fixed Cyan brush, independent of the theme.
            Application.Current.Resources["Esri_StartPageForeground5"] = Brushes.Cyan;

            b = resources[AssetResourceKeys.PrimaryAccentForegroundHighestNormalBrushKey] as SolidColorBrush;
            Application.Current.Resources["Esri_Blue"] = b;
            Application.Current.Resources["DockPaneTabForegroundHoverBrushKey"] = b;
            Application.Current.Resources["MetroWindowTitleBarForegroundBrushKey"] = b;
            Application.Current.Resources["GlyphForegroundHoverBrushKey"] = b;
            Application.Current.Resources["SliderThumbForegroundHoverColor"] = b;
            Application.Current.Resources["ToggleSwitchBackgroundOnBrushKey"] = b;
            Application.Current.Resources["Esri_TextCaptionActiveBrush"] = b;
            Application.Current.Resources["Esri_TextSelectionHighlightBrush"] = b;
            Application.Current.Resources["ExpanderArrowForegroundHoverBrushKey"] = b;
            Application.Current.Resources["ExpanderArrowForegroundPressedBrushKey"] = b;
            Application.Current.Resources["ExpanderHeaderTextForegroundHoverBrushKey"] = b;
            Application.Current.Resources["ExpanderHeaderTextForegroundPressedBrushKey"] = b;


            // Typed as Brush rather than SolidColorBrush, so a non-solid hover brush is kept
            // instead of becoming null.
            Brush bb = resources[AssetResourceKeys.ButtonBackgroundHoverBrushKey] as Brush;
            Application.Current.Resources["Esri_Blue1"] = bb;
            Application.Current.Resources["Esri_BackgroundHoverBrush"] = bb;
            Application.Current.Resources["Esri_BackgroundSelectedBrush"] = bb;
            Application.Current.Resources["Esri_Blue6"] = bb;

            #endregion

            #region esri_white/gray

            b = resources[AssetResourceKeys.TabbedMdiContainerTabItemBackgroundInactiveSelectedBrushKey] as SolidColorBrush;
            Application.Current.Resources["Esri_Gray125"] = b;

            //GrayScale & White
            b = resources[AssetResourceKeys.ToolWindowContainerBackgroundNormalBrushKey] as SolidColorBrush;
            // The base background is added to the passed dictionary under three names and also set
            // as Esri_White; Esri_Gray100 here differs from the Esri_Gray100_Brush key set at the
            // end of the ramp.
            resources.Add("Esri_Gray100", b);
            resources.Add("ControlBackgroundNormalBrushKey", b);
            resources.Add("Esri_White_Brush", b);
            Application.Current.Resources["Esri_White"] = b;

            // The base brush must be a SolidColorBrush, since LightenBrush reads its Color; each
            // step feeds the previous result in, so Esri_Gray10_Brush is one step lighter than the
            // base and Esri_Gray100_Brush ten steps.
            b = LightenBrush(b);
            Application.Current.Resources["Esri_Gray10_Brush"] = b;
            b = LightenBrush(b);
            Application.Current.Resources["Esri_Gray20_Brush"] = b;
            b = LightenBrush(b);
            Application.Current.Resources["Esri_Gray30_Brush"] = b;
            b = LightenBrush(b);
            Application.Current.Resources["Esri_Gray40_Brush"] = b;
            b = LightenBrush(b);
            Application.Current.Resources["Esri_Gray50_Brush"] = b;
            b = LightenBrush(b);
            Application.Current.Resources["Esri_Gray60_Brush"] = b;
            b = LightenBrush(b);
            Application.Current.Resources["Esri_Gray70_Brush"] = b;
            b = LightenBrush(b);
            Application.Current.Resources["Esri_Gray80_Brush"] = b;
            b = LightenBrush(b);
            Application.Current.Resources["Esri_Gray90_Brush"] = b;
            b = LightenBrush(b);
            Application.Current.Resources["Esri_Gray100_Brush"] = b;


            #endregion

            #region Esri Named Brush Applied To Esri Control Themes

            // The four brushes in this region are all added to the passed dictionary, none to
            // application resources.
            b = resources[AssetResourceKeys.ContainerForegroundHigherNormalBrushKey] as SolidColorBrush;
            resources.Add("Esri_TextStyleDefaultBrush", b);

            b = resources[AssetResourceKeys.WorkspaceScrollBarHorizontalBackgroundNormalBrushKey] as SolidColorBrush;
            resources.Add("Esri_ScrollbarBackgroundBrush", b);

            b = resources[AssetResourceKeys.WorkspaceScrollBarThumbHorizontalBackgroundHoverBrushKey] as SolidColorBrush;
            resources.Add("Esri_ScrollbarHoverBrush", b);

            b = resources[AssetResourceKeys.WorkspaceScrollBarThumbHorizontalBackgroundNormalBrushKey] as SolidColorBrush;
            resources.Add("Esri_ScrollbarThumbBrush", b);

            #endregion Esri Named Brush Applied To Esri Control Themes
        }
        /// <summary>
        /// Returns a new brush with each channel moved a tenth of the way toward 255; the input
        /// brush is left unchanged.
        /// </summary>
        private static SolidColorBrush LightenBrush(SolidColorBrush brush)
        {
            var c = brush.Color;
            // Truncating cast: R = 100 gives 100 + 155 * 0.1 = 115.5, stored as 115, and a second
            // step gives 115 + 14 = 129. The result never exceeds 255, and a channel at 255 stays
            // there.
            byte nR = (byte)(c.R + (255 - c.R) * 0.1);
            byte nG = (byte)(c.G + (255 - c.G) * 0.1);
            byte nB = (byte)(c.B + (255 - c.B) * 0.1);
            // FromRgb makes the color fully opaque, so any transparency in the base brush is
            // dropped.
            return new SolidColorBrush(Color.FromRgb(nR, nG, nB));
        }
    }
}
