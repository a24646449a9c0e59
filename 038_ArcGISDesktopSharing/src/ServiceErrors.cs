/*
 * Defines the sharing context values and named COM failure HRESULTs.
 */
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Sharing;

namespace ArcGIS.Desktop.Sharing
{
    public enum eSharingContext
    {
        eSharingContextUnknown = -1,
        eSharingContextPro = 0,
        eSharingContextServer = 1,
        /// <summary>
        /// These two take 2 and 3 by implicit increment.
        /// </summary>
        eSharingContextPythonInPro,
        eSharingContextPythonStandalone
    }

    internal enum ServiceErrorCodes
    {
        /// <summary>
        /// unchecked wraps the high-bit hex literal into the negative int of a failure HRESULT.
        /// </summary>
        E_ABORT = unchecked((int)0x80004004),
        E_FAIL = unchecked((int)0x80004005),
        E_GENERAL_FAILURE = unchecked((int)0x80040200)
    }
}
