using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data.Exceptions
{
  internal sealed partial class GeodatabaseExceptionUtil
  {
    // The facility of the HRESULTs that carry the data store's own error codes.
    private const int FacilityItf = 4;

    /// <summary>
    /// The data store's error codes and their messages; the table is built on first use.
    /// </summary>
    internal static IReadOnlyDictionary<int, string> ErrorCodeToMessageLookupTable
    {
      get
      {
        if (_errorCodeToMessageLookupTable == null)
          InitializeErrorCodeToMessageLookupTable();
        return _errorCodeToMessageLookupTable;
      }
    }

    /// <summary>
    /// The error code in an HRESULT, its low 16 bits; 0x80040202 gives 514.
    /// </summary>
    internal static int ParseSCodeFromHResult(int hResult)
    {
      return hResult & 0xFFFF;
    }

    /// <summary>
    /// True for an HRESULT of the system (E_FAIL, E_INVALIDARG, E_OUTOFMEMORY and the like) rather
    /// than one of the data store's own codes, which come under the interface facility.
    /// </summary>
    internal static bool IsStandardSystemHResult(COMException exception)
    {
      return ((exception.HResult >> 16) & 0x1FFF) != FacilityItf;
    }

    /// <summary>
    /// The message of a data store error code, or a message naming the code when the table has none.
    /// </summary>
    internal static string GetDetailedErrorIfApplicable(int errorCode)
    {
      string message;
      if (ErrorCodeToMessageLookupTable.TryGetValue(errorCode, out message))
        return message;
      return string.Format("The data store reported error {0}.", errorCode);
    }

    /// <summary>
    /// Turns a native error into a GeodatabaseException: the message of its error code when the
    /// code is the data store's own and known, otherwise the native message; the native error is
    /// the inner exception.
    /// </summary>
    /// <summary>The message of a failure that the data store reported as an HRESULT.</summary>
    internal static string GetErrorMessageFromHResult(int hResult)
    {
      return GetDetailedErrorIfApplicable(ParseSCodeFromHResult(hResult));
    }

    internal static GeodatabaseException TranslateException(COMException exception)
    {
      string message;
      if (!IsStandardSystemHResult(exception) &&
          ErrorCodeToMessageLookupTable.TryGetValue(ParseSCodeFromHResult(exception.HResult), out message))
        return new GeodatabaseException(message, exception);
      return new GeodatabaseException(exception.Message, exception);
    }
  }
}
