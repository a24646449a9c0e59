/*
 * Names the COM abort HRESULT as a signed 32-bit enum value.
 */
namespace ArcGIS.Desktop.DefenseMapping.Internal
{
    internal enum ServiceErrorCodes
    {
        E_ABORT = -2147467260,
    }
}
