/*
 * Button that opens a gallery customization dialog for the current intelligence gallery and
 * supplies its tool search. On each search, internal geoprocessing search and path helpers are
 * reached through reflection and called with the typed text. The results are turned into gallery
 * items that the dialog shows as suggestions. GetToolInfo and TrimDescription pull a display name,
 * path, image and short description from each result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Configuration.LocalResources;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.ViewModels;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class ICAPGalleryCustomizeButton : ArcGIS.Desktop.Framework.Contracts.Button
    {
        protected override void OnClick()
        {
            // The dialog is built for the gallery ID held in IntelGalleryBaseViewModel, so it
            // customizes whichever gallery is current at click time.
            var window = new ArcGIS.Desktop.Internal.Framework.Controls.GalleryCustomizationDialog(IntelGalleryBaseViewModel.CurrentGalleryID, ICAPGalleryViewRes.CustomizeGallery, true);
            // The handler is attached before ShowDialog, which blocks until the dialog closes, so
            // searches run while the modal dialog is open.
            window.SearchGalleryItem += async (s, e) => await OnSearchGalleryItem(e, window);
            window.ShowDialog();
        }

        private static async Task OnSearchGalleryItem(RoutedEventArgs e, GalleryCustomizationDialog window)
        {
            var keys = e.OriginalSource;
            // An empty search becomes the wildcard "*", so clearing the box lists every tool;
            // other input passes through as the original object.
            var keyStr = keys.ToString() == "" ? "*" : keys;
            // The types and methods are found by name, so if one isn't found the chained call
            // throws.
            var assembly = System.Reflection.Assembly.Load("ArcGIS.Desktop.Geoprocessing");
            var method = assembly.GetType("ArcGIS.Desktop.Internal.GeoProcessing.SearchTools").GetMethod("SearchAsync");
            Func<object, string> ToCaconicalToolPath = (tool) => assembly.GetType("ArcGIS.Desktop.Internal.GeoProcessing.ToolDialog_Helper")
                .GetMethod("ToCaconicalToolPath").Invoke(null, new[] { tool }) as string;
            // Invoke returns the search task as an object; casting to dynamic lets it be awaited
            // without knowing its result type.
            var result = await (dynamic)method.Invoke(null, new object[] { keyStr });
            // Select is lazy, so GetToolInfo runs for each result only when the
            // ObservableCollection below enumerates it.
            var items = (result as IEnumerable<object>).Select(it =>
            {
                string name, path, img, desc;
                GetToolInfo(ToCaconicalToolPath, it, out name, out path, out img, out desc);
                return new ICAPGalleryItem(name, path, img, desc, "");
            });

            window.SearchSuggestionSource = new ObservableCollection<IGalleryItem>(items);
        }

        internal static void GetToolInfo(Func<object, string> fn, object tool, out string name, out string path, out string img, out string desc)
        {
            var t = tool.GetType();
            name = t.GetProperty("Name").GetValue(tool) as string;
            path = fn(tool);
            img = t.GetProperty("ImageSource").GetValue(tool) as string;
            // Tools with no image get a stock geoprocessing icon so every suggestion has one.
            if (String.IsNullOrEmpty(img))
                img = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GeoprocessingTool32.png";
            desc = t.GetProperty("Description").GetValue(tool) as string;
            desc = TrimDescription(desc);
        }

        internal static string TrimDescription(string desc)
        {
            // Keeps only the text before the first blank line; for example, "Finds
            // overlaps.\n\nMore detail" becomes "Finds overlaps.", and text without "\n\n" is
            // returned whole.
            var ind = desc.IndexOf("\n\n");
            return ind < 0 ? desc : desc.Substring(0, ind);
        }
    }
}
