/*
 * Adds an empty public parameterless constructor to the internal sealed partial helper class.
 */
namespace ArcGIS.Core.Data.Exceptions
{
    internal sealed partial class GeodatabaseExceptionUtil
    {
        public GeodatabaseExceptionUtil()
        {
        }
    }
}
