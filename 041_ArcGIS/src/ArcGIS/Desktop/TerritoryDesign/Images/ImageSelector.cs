using ArcGIS.Desktop.Framework;
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.TerritoryDesign.Images
{
    internal class ImageSelector
    {
        private const string tdModuleName = "ArcGIS.Desktop.TerritoryDesign";
        private const string colorSchemeLight = "/LightTheme/";
        private const string colorSchemeDark = "/DarkTheme/";

        /// <summary>
        /// This function selects an appropriate version of an image for the current <see cref="ApplicationTheme"/>
        /// </summary>
        /// <param name="imageSource">Source that might be changed</param>
        /// <returns>Initial <see cref="ImageSource"/> or another version of the image</returns>
        public static ImageSource GetImage(ImageSource imageSource)
        {
            // Only SyriTro images are swapped; other sources, and all images under any
            // non-dark theme, pass through unchanged.
            if (FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark &&
                imageSource?.ToString().Contains(tdModuleName) == true)
            {
                // In dark theme a module image must come from the LightTheme folder, since its
                // dark twin is found by path substitution.
                if (!imageSource.ToString().Contains(colorSchemeLight))
                    throw new Exception($"A picture located inside \"LightTheme\" folder must be specified");
                
                // Example: ".../LightTheme/a.png" becomes ".../DarkTheme/a.png".
                return new BitmapImage(new Uri(imageSource.ToString().Replace(colorSchemeLight, colorSchemeDark)));
            }

            return imageSource;
        }
    }
}
