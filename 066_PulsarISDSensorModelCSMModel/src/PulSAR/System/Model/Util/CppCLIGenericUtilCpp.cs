using System.Runtime.InteropServices;

namespace PulSAR.System.Model.Util
{
    /// <summary>
    /// The native string helpers of the engine (declarations only).
    /// </summary>
    internal static unsafe class CppCLIGenericUtilCpp
    {
        [DllImport("PulsarISD.SensorModel.CSM.Native.dll")]
        internal static extern void deleteCString(sbyte** aCString);
    }
}
