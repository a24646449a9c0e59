/*
 * Defines the COM logging contract that a managed object implements and hands to the native
 * service through IDrone2MapService.SetLogger, along with a four-level severity enum. Log takes
 * the message, class name and method name as BSTRs. The level crosses as its integer, so the
 * values 0 to 3 must match the native numbering. logToProject crosses as a one-byte bool.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    internal enum LoggerLevel
    {
        Debug = 0,
        Info = 1,
        Warn = 2,
        Error = 3
    }

    /// <summary>
    /// IDrone2MapLoggingService Interface.
    /// </summary>
    [System.Runtime.InteropServices.Guid("B3FAF916-2919-4A81-8FC5-D7B06F8848EA")]
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDrone2MapLoggingService
    {
        void Log([In][MarshalAs(UnmanagedType.BStr)] string message, [In][MarshalAs(UnmanagedType.BStr)] string className, [In][MarshalAs(UnmanagedType.BStr)] string methodName, [In] LoggerLevel logLevel, [In] ApplicationLoggerType loggerType, [In, MarshalAs(UnmanagedType.I1)] bool logToProject);
    }
}
