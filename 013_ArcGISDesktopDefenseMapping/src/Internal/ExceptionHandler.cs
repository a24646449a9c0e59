/*
 * Recognizes one COM error code and maps it to OperationCanceledException, so that failure
 * surfaces as a cancellation instead of a COM error.
 */
using ArcGIS.Core;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.DefenseMapping.Internal
{
    internal class ExceptionHandler
    {
        internal static bool CanTranslate(COMException e)
        {
            if (e.HResult == -2147467260)
                return true;
            return false;
        }

        internal static Exception Translate(COMException e)
        {
            // The original COMException is kept as the inner exception of the cancellation.
            return ExceptionTranslator.Translate(e, hr => hr == -2147467260 ? new System.OperationCanceledException(e.Message, e) : null);
        }
    }
}
