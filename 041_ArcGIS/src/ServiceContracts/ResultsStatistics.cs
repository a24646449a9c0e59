/*
 * Holds summary statistics for a set of results: the value count, the null count, and central,
 * spread and shape measures.
 */
using System.ComponentModel;

namespace ServiceContracts
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct ResultsStatistics
    {
        public int Count;
        public double Mean;
        public double Median;
        public double StdDev;
        public double IQR;
        public double Skewness;
        public double Kurtosis;
        public int Nulls;

        /// <summary>
        /// Sets every field to zero, which is the starting state before statistics are computed.
        /// </summary>
        public ResultsStatistics()
        {
            Mean = 0d;
            Median = 0d;
            StdDev = 0d;
            IQR = 0d;
            Skewness = 0d;
            Kurtosis = 0d;
            Nulls = 0;
            Count = 0;
        }
    }
}
