using System;
using System.Runtime.InteropServices;
using PulsarISD.SensorModel.CSM.Model;


namespace PulsarISD.SensorModel.CSM.Model
{
    /// <summary>
    /// Static holder for the last error and warning messages; it cannot be created.
    /// </summary>
    public sealed partial class ISDModelFactory : IDisposable
    {
        private static string g_errorMessage = null;
        private static string g_warningMessage = null;

        /// <summary>
        /// Read-once: returns the stored message and clears it, so a second call returns null until
        /// a new error is recorded.
        /// </summary>
        public static string GetLastErrorMessage()
        {
	        // Erase error message so it won't get retrieve a second time
	        string tempString = g_errorMessage;
	        g_errorMessage = null;
	        return tempString;
        }

        /// <summary>
        /// Same read-once rule as the error message, applied to the warning slot.
        /// </summary>
        public static string GetLastWarningMessage()
        {
	        // Erase error message so it won't get retrieve a second time
	        string tempString = g_warningMessage;
	        g_warningMessage = null;
	        return tempString;
        }

        //IMPLEMENT IDISPOSABLE
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool aManagedResource)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private ISDModelFactory()
        {
        }//private constructor in order to prevent instantiation

    }
}
