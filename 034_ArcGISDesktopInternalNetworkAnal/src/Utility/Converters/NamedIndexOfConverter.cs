using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    /// <summary>
    /// An <see cref="IMultiValueConverter"/> that when given an <see cref="ItemsControl"/> and one of its items, 
    /// returns a string that equals the index of the first item (from the beginning of the list) that 
    /// loosely equals the given item prefixed by "Item", optionally suffixed by the string given as the third
    /// value. If the <see cref="ItemsControl"/> does not contain an item that equals the
    /// given item, <see cref="Binding.DoNothing"/> is returned.
    /// </summary>
    public sealed class NamedIndexOfConverter : IMultiValueConverter
    {
        /// <summary>
        /// Needs at least the ItemsControl and the item; a third value, if present, is the suffix.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            var length = values?.Length ?? 0;
            if (length < 2)
                return Binding.DoNothing;
            var items = values[0] as ItemsControl;
            var item = values[1];
            // Without a generated container, for example when the item is not realized, nothing is
            // returned.
            var container = items?.ItemContainerGenerator.ContainerFromItem(item) as DependencyObject;
            if (container == null)
                return Binding.DoNothing;
            var index = items?.ItemContainerGenerator.IndexFromContainer(container) ?? -1;
            // Index 3 with suffix "Name" gives "Item3_Name"; a blank suffix gives just "Item3".
            var template = $@"Item{index}";
            string suffix = string.Empty;
            if (length > 2)
            {
                suffix = values[2]?.ToString();
                if (string.IsNullOrWhiteSpace(suffix))
                    suffix = string.Empty;
            }
            var element = template;
            if (!string.IsNullOrWhiteSpace(suffix))
                element = template + "_" + suffix;
            return element;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo cultureInfo)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Converts an <see cref="ICollection"/> to a <see cref="bool"/> indicating whether
    /// the collection contains any elements.
    /// </summary>
    internal sealed class CollectionHasAnyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Anything other than an ICollection, null included, counts as empty.
            if (!(value is ICollection trimmable))
                return false;
            return trimmable.Count > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Converts an <see cref="ICollection"/> to a <see cref="Visibility"/> indicating whether
    /// the collection contains any elements.
    /// </summary>
    internal sealed class NotEmptyCollectionVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Anything other than an ICollection, null included, is collapsed.
            if (!(value is ICollection trimmable))
                return Visibility.Collapsed;
            return trimmable.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            throw new NotSupportedException();
        }
    }

    [ValueConversion(typeof(string), typeof(Image))]
    internal sealed class ResourceKeyImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, non-string or blank keys leave the binding unset instead of looking up an
            // image.
            if (!(value is string key) || string.IsNullOrWhiteSpace(key))
                return DependencyProperty.UnsetValue;

            return LocalResources.NAImageResourceHelper.FindResourceImage(key, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
