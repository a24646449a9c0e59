/*
 * Converts a bound FlowDocument into its history item's ID, filling the document with that item's
 * content along the way. Convert takes the HistoryItem from the document's DataContext and clears
 * existing blocks when the document's Tag differs from the item ID. It then has the item write its
 * content into the document.
 */
using ArcGIS.Desktop.Internal.Core.History;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;

namespace ArcGIS.Desktop.Core.Converters
{
    class HistoryDataPopupConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            FlowDocument fd = value[0] as FlowDocument;
            if (fd == null || !(fd.DataContext is HistoryItem))
                return null;

            HistoryItem itsItem = fd.DataContext as HistoryItem;
            if (itsItem.ID != (string)fd.Tag)
                fd.Blocks.Clear();

            doit(itsItem, fd);

            // Returns null instead when the first value is not a FlowDocument or its DataContext
            // is not a HistoryItem.
            return itsItem.ID;
        }

        static void doit(HistoryItem item, FlowDocument fd)
        {
            if (fd.DataContext != item)
                return;

            item.OnMakeContent(fd);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
