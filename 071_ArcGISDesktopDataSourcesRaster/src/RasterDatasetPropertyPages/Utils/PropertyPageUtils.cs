using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages.Utils
{
    /// <summary>
    /// Utility class with helper methods for property manipulation, validation, creation etc.
    /// </summary>
    internal class PropertyPageUtils
    {
        /// <summary>
        /// Builds a domain where each trimmed value is both label and stored value. Returns null
        /// for a null array and also for an empty one.
        /// </summary>
        internal static ICollection<KeyValuePair<string, object>> ConstructDomainFromValues(string[] domainValuesArray)
        {
            if (domainValuesArray == null)
                return null;

            ICollection<KeyValuePair<string, object>> domainCollection = new Collection<KeyValuePair<string, object>>();
            foreach (var domainValue in domainValuesArray)
            {
                domainCollection.Add(new KeyValuePair<string, object>(domainValue.Trim(), domainValue.Trim()));
            }

            if (domainCollection.Count > 0)
                return domainCollection;

            return null;

        }

        /// <summary>
        /// Checks that an int or numeric text is acceptable. includeZero only has effect when
        /// greaterThanZero is true. With greaterThanZero false, any text that parses passes,
        /// negatives included.
        /// </summary>
        internal static bool ValidateIntegerValue(object value, bool includeZero = false, bool greaterThanZero = true)
        {
            // quick check first, to determine if the value is already an integer
            // if it is grader than zero, we don't need to do any further checks
            if (value.GetType() == typeof(int) && greaterThanZero && ((int)value) > 0)
                return true;

            // A boxed int that skipped the fast path above is taken as is; anything else that is
            // not a string becomes null for TryParse here and fails.
            int outVal = 0;
            if (value.GetType() == typeof(int))
                outVal = (int)value;
            // Parsing uses the current culture, so sign and whitespace rules follow the user's
            // locale. Thousands separators and decimals are rejected.
            if (value.GetType() == typeof(int) || int.TryParse(value as string, System.Globalization.NumberStyles.Integer, CultureInfo.CurrentCulture, out outVal))
            {
                bool retVal = true ;
                if (greaterThanZero)
                {
                    retVal = outVal > 0;
                    if (includeZero)
                        retVal = outVal >= 0;
                }
                return retVal;
            }

            return false;

        }

        /// <summary>
        /// The double counterpart of ValidateIntegerValue, with the same meaning for includeZero
        /// and greaterThanZero.
        /// </summary>
        internal static bool ValidateDoubleValue(object value, bool includeZero = false, bool greaterThanZero = true)
        {
            // quick check first, to determine if the value is already a double
            // if it is grader than zero, we don't need to do any further checks
            if (value.GetType() == typeof(double) && greaterThanZero && (double)value > 0)
                return true;

            double outVal = 0.0;
            if (value.GetType() == typeof(double))
                outVal = (double)value;
            // NumberStyles.Any also accepts thousands separators, exponents, parentheses and
            // currency symbols in the current culture. For example, "1,5" is 1.5 under a
            // comma-decimal culture but 15 under en-US.
            if (value.GetType() == typeof(double) || double.TryParse(value as string, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture, out outVal))
            {
                bool retVal = true;
                if (greaterThanZero)
                {
                    retVal = outVal > 0.0;
                    if (includeZero)
                        retVal = outVal >= 0.0;
                }
                return retVal;
            }

            return false;
        }
    }
}
