/*
 * Builds pack URI strings for PNG icons in the shared resources assembly and loads them as WPF
 * image sources through BitmapUtil. When the application theme is dark, the Images folder segment
 * is swapped for DarkImages. The theme is read on every call, so a theme change affects the next
 * lookup.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
    static class ResourceIconHelper
    {
        private const string ArcGISResourceFolder = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/";
        private const string Images = "Images";
        private const string DarkImages = "DarkImages";
        private const string PNG_FORMAT = "{0}{1}{2}.png";

        private static bool IsDarkTheme => FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark;

        private static string GetThemeAppropriateFolder(string resourceFolder)
        {
            if (IsDarkTheme)
            {
                // The Contains guard keeps a folder already pointing at DarkImages from becoming
                // DarkDarkImages. The match ignores case, and the $ escaping keeps the replacement
                // text literal.
                if (!resourceFolder.Contains(DarkImages))
                    resourceFolder = System.Text.RegularExpressions.Regex.Replace(resourceFolder, System.Text.RegularExpressions.Regex.Escape(Images), DarkImages.Replace("$", "$$"),
                                                                                  System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            return resourceFolder;
        }

        private static string GetFolder()
        {
            return GetThemeAppropriateFolder(ArcGISResourceFolder);
        }

        private static string AddPNG(string folder, string name, int size)
        {
            // The size goes straight after the name with no separator: folder F, name "Sync" and
            // size 16 give F + "Sync16.png".
            return string.Format(PNG_FORMAT, folder, name, size);
        }

        /// <summary>
        /// Get Resource Icon Uri - without the theme taken care off. The theme is taken care of with the "Folder"
        /// </summary>
        internal static string GetResourceIconURI(string name, int size)
        {
            return AddPNG(GetFolder(), name, size);
        }

        private static ImageSource GetResourceIcon(Uri uri)
        {
            System.Windows.Media.Imaging.BitmapImage retVal = new System.Windows.Media.Imaging.BitmapImage(uri);
            // Freezing makes the bitmap immutable so it can be shared across threads. The checks
            // skip Freeze when it is already frozen or cannot be frozen.
            if (!retVal.IsFrozen && retVal.CanFreeze)
                retVal.Freeze();
            return retVal;
        }

        private static ImageSource LoadFromFramework(string name)
        {
            return BitmapUtil.GetImageSource(name);
        }

        internal static ImageSource GetResourceIconAppropriateTheme(string name)
        {
            // Only the themed folder is prepended, so name must already carry any size suffix and
            // its extension.
            return GetResourceIcon(GetFolder() + name);
        }

        internal static ImageSource GetResourceIcon(string resourceIconURI)
        {
            return LoadFromFramework(resourceIconURI);
        }

        internal static ImageSource GetResourceIconBySize(string name, int size)
        {
            return GetResourceIcon(GetResourceIconURI(name, size));
        }
    }
}
