/*
 * Interop struct of pyramid and statistics build options, with four one-byte flags and two integer
 * skip factors; the field order sets the marshalled layout.
 */
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal struct BuildPyramidAndStatisticsParameters
    {
        /// <summary>
        /// I1 sends each bool as a single byte instead of the default four-byte Win32 BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool CalculateStatistics;
        [MarshalAs(UnmanagedType.I1)]
        public bool BuildPyramids;
        [MarshalAs(UnmanagedType.I1)]
        public bool EstimateStatistics;
        [MarshalAs(UnmanagedType.I1)]
        public bool SkipExisting;
        public int XSkipFactor;
        public int YSkipFactor;
    }
}
