/*
 * Builds, from any value of an enum, a list of all of that enum's members, each paired with its
 * description, for use as an items source; the pair's ToString returns the description, so plain
 * item displays show the text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    struct EnumDescriptionPair
    {
        public EnumDescriptionPair(Enum value, string description)
        {
            Value = value;
            Description = description;
        }

        public Enum Value { get; }

        public string Description { get; }

        public override string ToString()
        {
            return Description;
        }
    }

    /// <summary>
    /// Convert an Enum into an array suitable for source or item source, doesn't support ConvertBack
    /// </summary>
    class EnumToCollectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding's converter parameter must supply the description converter, such as
            // EnumDescriptionConverter; any other parameter returns null.
            if (!(parameter is IValueConverter toDescriptionConverter))
                return null;
            // Only the value's type matters here: every member of that enum is listed, whatever
            // the current value is.
            var enumValue = Enum.GetValues(value.GetType()).Cast<Enum>();
            IEnumerable<EnumDescriptionPair> pairs;
            pairs = 
                from Enum e
                in enumValue
                select new EnumDescriptionPair(e,
                        toDescriptionConverter.Convert(e, typeof(string), null, culture) as string);
            return pairs
                .ToList();
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
