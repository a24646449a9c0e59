/*
 * Turns an indoors service error code into a message from ErrorMessageRes, matching codes counted
 * up from a negative base.
 */
namespace ArcGIS.Desktop.Internal.Indoors
{
  // We calculate error codes!
  internal class IndoorsServiceErrors
  {
    private const int INDOORS_ERROR_BASE                  = -1000000;
    /// <summary>
    /// Codes are offsets from the base, so SQL error is -999999, unsupported query -999998 and
    /// invalid field mapping -999997.
    /// </summary>
    private const int INDOORS_SQL_ERROR                   = INDOORS_ERROR_BASE + 1;
    private const int INDOORS_SQL_QUERY_NOT_SUPPORTED     = INDOORS_ERROR_BASE + 2;
    private const int INDOORS_INVALID_FIELD_MAPPING       = INDOORS_ERROR_BASE + 3;

    public static string GetErrorMessage(int errorCode)
    {
      switch (errorCode)
      {
        case INDOORS_SQL_ERROR:
          return ErrorMessageRes.IndoorsSqlError;
        case INDOORS_SQL_QUERY_NOT_SUPPORTED:
          return ErrorMessageRes.IndoorsSqlQueryNotSupported;
        case INDOORS_INVALID_FIELD_MAPPING:
          return ErrorMessageRes.IndoorsInvalidFieldMapping;
        // Any other code, the base itself included, gets the generic message.
        default:
          return ErrorMessageRes.IndoorsGenericError;
      }
    }
  }
}
