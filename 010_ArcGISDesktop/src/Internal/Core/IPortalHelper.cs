/*
 * Declares a single member, GetMapExtent, which supplies a map extent as an Envelope.
 */
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Core
{
    public interface IPortalHelper
    {
        #region Methods

        Envelope GetMapExtent();

        #endregion
    }
}
