using System;

namespace ArcGIS.Core.Internal
{

    /// <summary>
    /// Class for precise repetitive addition or subtraction of double values
    /// </summary>
    internal class KahanSummator
    {
        private double sum;

        // A variable used to recover the lower part of the summand that is lost when adding sum and a lower part of the summand that is not used
        private double compensation;

        public KahanSummator(double startValue)
        {
            Reset(startValue);
        }

        public void Reset()
        {
            sum = compensation = 0.0;
        }

        public void Reset(double startValue)
        {
            sum = startValue;
            compensation = 0.0;
        }

        public void Add(double v)
        {
            double t = sum + v;
            // Subtract the larger-magnitude operand from t first, so the rounding error is
            // recovered exactly even when v is bigger than sum. For example, with sum = 1e16 and v
            // = 1, t rounds to 1e16 and 1 goes into compensation.
            if (Math.Abs(sum) >= Math.Abs(v))
            {
                compensation += (sum - t + v);
            }
            else
            {
                compensation += (v - t + sum);
            }
            sum = t;
        }

        public void Subtract(double v)
        {
            Add(-v);
        }

        public double GetResult()
        {
            // The compensation is folded in only here, so the stored sum itself keeps the rounded
            // value.
            return sum + compensation;
        }
    }
}
