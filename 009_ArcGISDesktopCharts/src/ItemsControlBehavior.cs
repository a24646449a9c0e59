/*
 * Attached properties that let an ItemsControl filter its items by text matched against one string
 * property of each item. Setting Filter installs a predicate on the control's Items view. The
 * predicate reads the item property named by FilterPropertyName through reflection, strips
 * diacritics from both texts and compares them case-insensitively. FilterPropertyName is read only
 * when Filter changes, so it must be set first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Charts {
    public class ItemsControlBehavior {
        public static readonly DependencyProperty FilterProperty = DependencyProperty.RegisterAttached("Filter", typeof (string),
            typeof (ItemsControlBehavior), new FrameworkPropertyMetadata(null, OnFilterChanged));

        public static string GetFilter(DependencyObject obj) {
            return (string)obj.GetValue(FilterProperty);
        }

        public static void SetFilter(DependencyObject obj, string value) {
            obj.SetValue(FilterProperty, value);
        }

        private static void OnFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var c = d as ItemsControl;
            if (c == null)
                return;

            // A null filter value stops here and clears the previous filter predicate.
            if (!(e.NewValue is string)) {
                if (c.Items.CanFilter)
                    c.Items.Filter = null;
                return;
            }

            // If no property name is set, the predicate installed earlier stays in place
            // unchanged.
            string propertyName = GetFilterPropertyName(d);

            if (c.Items.CanFilter ) {
                if(propertyName != null)
                    c.Items.Filter = item => {
                        // The captured raw value is normalized again for every item each time the
                        // view refreshes.
                        string filterText = e.NewValue as string;
                        if (string.IsNullOrEmpty(filterText))
                            return true;

                        // Convert the input string to FormD (decomposed) and remove the diacritics, then convert
                        // it back to FormC (normalized form) and trim it before using it as a filter
                        IEnumerable<char> charsWithoutDiacritics = filterText.Normalize(NormalizationForm.FormD).ToCharArray()
                            .Where(it => CharUnicodeInfo.GetUnicodeCategory(it) != UnicodeCategory.NonSpacingMark);
                        filterText = new String(charsWithoutDiacritics.ToArray()).Normalize(NormalizationForm.FormC).Trim();

                        // Use reflection to read the property value as a string
                        string itemValue = item.GetType().GetProperty(propertyName).GetValue(item) as string;
                        // Items whose property is null, empty or not a string always pass the
                        // filter.
                        if (string.IsNullOrEmpty(itemValue))
                            return true;
                        itemValue = new String(itemValue.Normalize(NormalizationForm.FormD)
                            .Where(it => CharUnicodeInfo.GetUnicodeCategory(it) != UnicodeCategory.NonSpacingMark).ToArray()).Normalize(NormalizationForm.FormC);

                        // Single character filter - shows all items with a word that starts with the filter character
                        if (filterText.Length == 1) {
                            if (filterText[0] == '*')
                                return true;
                            return Regex.Split(itemValue, @"\W+").Distinct().Where(it => !String.IsNullOrEmpty(it)).Any(s => s.StartsWith(filterText, StringComparison.OrdinalIgnoreCase));
                        }
                        // regular string filter
                        return itemValue.IndexOf(filterText, 0, StringComparison.OrdinalIgnoreCase) >= 0;
                    };
            }
        }

        /// <summary>
        /// This property has no change callback, so changing it alone leaves the current predicate
        /// as it is until Filter changes again.
        /// </summary>
        public static readonly DependencyProperty FilterPropertyNameProperty = DependencyProperty.RegisterAttached("FilterPropertyName", typeof(string),
            typeof(ItemsControlBehavior), new FrameworkPropertyMetadata(null, null));

        public static string GetFilterPropertyName(DependencyObject obj) {
            return (string)obj.GetValue(FilterPropertyNameProperty);
        }

        public static void SetFilterPropertyName(DependencyObject obj, string value) {
            obj.SetValue(FilterPropertyNameProperty, value);
        }
    }
}
