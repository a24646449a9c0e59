/*
 * Converts a browser control and a history entry, taken from a multi-binding, into the entry's ID,
 * and asks the entry to fill the browser with its content along the way. Content is made only when
 * the browser's DataContext is that same entry. If the browser is missing or is bound to something
 * else, it returns null.
 */
using System;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class HistoryDetailsConverter : IMultiValueConverter
    {
        /// <summary>
        /// value must hold at least two entries: the browser first, the entry second. When the
        /// entry is null, the browser's own DataContext is used instead.
        /// </summary>
        public object Convert(object[] value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var wb        = value[0] as WebViewBrowser;
            var item      = value[1] as GPHistoryViewModel.hitItem;

            if (wb == null || !(wb.DataContext is GPHistoryViewModel.hitItem))
                return null;
            if (item == null)
            {
                item = wb.DataContext as GPHistoryViewModel.hitItem;
                if (item == null)
                    return null;
            }
            // The ID is returned whether or not doit made content for the browser.
            doit(item, wb);

            return item.ID;
        }
        private static void doit(HistoryItem item, WebViewBrowser wb)
        {
            // Skips a binding value that refers to an entry other than the one the browser now
            // shows.
            if (wb.DataContext != item)
                return;
            (item as GPHistoryViewModel.hitItem)?.onMakeContent(wb);
        }

        #region IMultiValueConverter
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding is one-way only.
            throw new NotSupportedException();
        }
        #endregion
    }
}
