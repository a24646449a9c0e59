/*
 * Converts a DetailsViewSelections value into an image from Utilities.GetImage, so a WPF binding
 * can show an icon for the kind of selection; the conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class ImageFromSelection : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DetailsViewSelections)
            {
                switch ((DetailsViewSelections)value)
                {
                    case DetailsViewSelections.Entities:
                        return Utilities.GetImage("Entity32");
                    case DetailsViewSelections.Relationships:
                        return Utilities.GetImage("Relationship32");
                    case DetailsViewSelections.Provenance:
                        return Utilities.GetImage("Provenance32");
                    // Mixed selections, any enum value not listed and any input that is not a
                    // DetailsViewSelections all yield null, so the bound image stays empty.
                    case DetailsViewSelections.Mixed:
                    default:
                        return null;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way binding is supported; a two-way binding that reaches this method
            // throws.
            throw new NotSupportedException();
        }
    }
}
