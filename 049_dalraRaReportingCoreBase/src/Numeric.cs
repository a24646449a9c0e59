/*
 * Gives a zero and a sum for whichever numeric type T a caller names. Add picks its arithmetic
 * from T's TypeCode, so int and long sums throw on overflow, float, double and decimal use their
 * own addition, and any other T throws InvalidOperationException.
 */
using System;
using System.Globalization;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Arithmetic on the numeric types of report data (int, long, float, double, decimal).
    /// </summary>
    public static class Numeric
    {
        public static T Zero<T>()
        {
            // Boxed int 0 becomes T through ChangeType, e.g. 0m for decimal.
            return (T)Convert.ChangeType(0, typeof(T), CultureInfo.InvariantCulture);
        }

        public static T Add<T>(T a, T b)
        {
            object sum;
            switch (Type.GetTypeCode(typeof(T)))
            {
                case TypeCode.Int32:
                    // Checked, so int.MaxValue + 1 throws OverflowException instead of wrapping to
                    // int.MinValue.
                    sum = checked(Convert.ToInt32(a) + Convert.ToInt32(b));
                    break;
                case TypeCode.Int64:
                    sum = checked(Convert.ToInt64(a) + Convert.ToInt64(b));
                    break;
                case TypeCode.Single:
                    sum = Convert.ToSingle(a) + Convert.ToSingle(b);
                    break;
                case TypeCode.Double:
                    sum = Convert.ToDouble(a) + Convert.ToDouble(b);
                    break;
                case TypeCode.Decimal:
                    sum = Convert.ToDecimal(a) + Convert.ToDecimal(b);
                    break;
                default:
                    throw new InvalidOperationException("Cannot add values of type " + typeof(T).Name);
            }
            // Each branch boxes a value of exactly T's type, so this unboxing cast cannot fail.
            return (T)sum;
        }
    }
}
