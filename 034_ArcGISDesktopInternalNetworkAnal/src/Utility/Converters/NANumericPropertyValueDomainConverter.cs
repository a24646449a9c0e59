/*
 * Parses, filters and formats numbers against a NANumericPropertyValueDomain. TryParse reads text
 * with the type's TypeConverter and passes the number to ApplyDomain, which turns sentinel values
 * and out-of-range values into null. Describe formats the result back to text, with null shown as
 * empty.
 */
#nullable enable

using System;
using System.ComponentModel;


namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    /// <summary>
    /// Converter suitable for use on network attribute param dialogs and property page views
    /// </summary>
    internal static class NANumericPropertyValueDomainConverter<TUserNum>
    where TUserNum : struct, System.Numerics.INumber<TUserNum>
    {
        /// <summary>
        /// Checks run in order, and the first match turns the value into null: equal to
        /// UndefinedSentinelValue, equal to NullSentinelValue when the domain is nullable, above
        /// MaxValue, or below MinValue. An open bound also rejects its own value; with MinValue 0
        /// open and MaxValue 100 closed, 0 and 101 become null while 100 is kept.
        /// </summary>
        internal static TUserNum? ApplyDomain(
                   NANumericPropertyValueDomain<TUserNum> domain,
                   TUserNum value)
        {
            TUserNum? nullableValue = value;

            int comparison;
            if (nullableValue.HasValue)
            {
                comparison = nullableValue.Value.CompareTo(domain.UndefinedSentinelValue);
                if (comparison == 0)
                {
                    nullableValue = null;
                }
            }
            if (nullableValue.HasValue && domain.IsNullable)
            {
                comparison = nullableValue.Value.CompareTo(domain.NullSentinelValue);
                if (comparison == 0)
                {
                    nullableValue = null;
                }
            }
            if (nullableValue.HasValue)
            {
                comparison = nullableValue.Value.CompareTo(domain.MaxValue);
                if ((comparison > 0) ||
                    ((comparison == 0) && !domain.HasClosedMaxValue))
                {
                    nullableValue = null;
                }
            }
            if (nullableValue.HasValue)
            {
                comparison = nullableValue.Value.CompareTo(domain.MinValue);
                if ((comparison < 0) ||
                    ((comparison == 0) && !domain.HasClosedMinValue))
                {
                    nullableValue = null;
                }
            }
            return nullableValue;
        }

        internal static bool TryParse(
                         NANumericPropertyValueDomain<TUserNum> domain,
                         string text,
                         out TUserNum? value)
        {
            value = null;
            var tempValue = default(TUserNum);
            try
            {
                if (!string.IsNullOrEmpty(text))
                {
                    TypeConverter? converter = TypeDescriptor.GetConverter(typeof(TUserNum));
                    if (converter?.CanConvertFrom(typeof(string)) ?? false)
                    {
                        // A parse that ApplyDomain turns into null still returns true, so callers
                        // must check the out value as well as the result.
                        tempValue = (TUserNum)converter.ConvertFromString(text)!;
                        value = ApplyDomain(domain, tempValue);
                        return true;
                    }
                }
                else if (domain.IsNullable)
                {
                    // Empty text is accepted as null only for a nullable domain; otherwise it
                    // falls through to return false.
                    value = null;
                    return true;
                }
            }
            catch (Exception)
            {
                // Malformed text makes ConvertFromString throw, and the method reports failure
                // instead of passing the exception on.
                value = null;
                // ignore
                return false;
            }

            value = null;
            return false;
        }

        internal static string Describe(
                 NANumericPropertyValueDomain<TUserNum> domain,
                 TUserNum? value)
        {
            var returnValue = string.Empty;
            if (value.HasValue)
            {
                returnValue = value.ToString()!;
            }
            return returnValue;
        }
    }
}
