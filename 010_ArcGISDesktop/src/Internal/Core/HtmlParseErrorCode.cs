/*
 * HTML parse error codes, starting from TagNotClosed at 0.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    public enum HtmlParseErrorCode
    {
        TagNotClosed = 0,
        TagNotOpened,
        CharsetMismatch,
        EndTagNotRequired,
        EndTagInvalidHere
    }
}
