/*
 * Interop struct of hillshade settings: a BSTR type name and three doubles for sun azimuth, sun
 * altitude and vertical exaggeration.
 */
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal struct CreateShadedReliefParameters
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string HillshadeType;
        public double Azimuth;
        public double Altitude;
        public double ZFactor;
    }
}
