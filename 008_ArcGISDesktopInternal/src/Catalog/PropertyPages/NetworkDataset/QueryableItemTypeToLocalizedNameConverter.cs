/*
 * Maps a QueryableItemType (Field, Attribute or Parameter) to a localized plural or singular name
 * for WPF bindings. The instance Convert turns the bound value into an int and passes it with the
 * Plural setting to the static Convert, which other code can call directly. Binding back is not
 * supported.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    [ValueConversion(typeof(QueryableItemType), typeof(string))]
    public sealed class QueryableItemTypeToLocalizedNameConverter : IValueConverter
    {
        #region Constructors
        public QueryableItemTypeToLocalizedNameConverter()
        {
            // Plural is on by default, so an unconfigured converter shows Fields rather than
            // Field.
            this.Plural = true;
        }
        #endregion

        #region Properties
        public bool Plural { get; set; }
        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Values rejected by ConverterHelper.HasValue leave the target unset.
            if (!ConverterHelper.HasValue(value))
                return System.Windows.DependencyProperty.UnsetValue;

            // The binding's cultureInfo argument is ignored, and numeric strings are parsed with
            // the current thread culture.
            CultureInfo currentCulture = CultureInfo.CurrentCulture;

            int intValue = 0;
            if (value is int)
                intValue = (int)value;

            else
            {
                try
                {
                    // A boxed QueryableItemType or a numeric string becomes its integer here. If
                    // System.Convert.ToInt32 throws, the target stays unset.
                    intValue = System.Convert.ToInt32(value, currentCulture);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // The enum cast is unchecked, so out-of-range integers reach the default case and
            // display as empty text.
            return Convert((QueryableItemType)intValue, this.Plural);
        }

        public static string Convert(QueryableItemType enumValue, bool plural)
        {
            string localizedName;
            // Only the three listed members have names, each with a plural and a singular
            // resource; other values return string.Empty.
            switch (enumValue)
            {
                case QueryableItemType.Field:
                    localizedName = plural
                        ? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemType_Fields
                        : TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemType_Field;
                    
                    break;

                case QueryableItemType.Attribute:
                    localizedName = plural
                        ? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemType_Attributes
                        : TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemType_Attribute;

                    break;

                case QueryableItemType.Parameter:
                    localizedName = plural
                        ? TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemType_Parameters
                        : TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemType_Parameter;
                    
                    break;


                default:
                    localizedName = string.Empty;
                    break;
            }

            return localizedName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }

        #endregion
    }
}
