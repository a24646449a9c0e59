using System;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// The ortho mapping session that an ortho mapping event is about.
    /// </summary>
    internal class OrthoMappingEventArgs : EventArgs
    {
        public OrthoMappingEventArgs(IOrthoMapperSession session)
        {
            Session = session;
        }

        public IOrthoMapperSession Session { get; private set; }
    }
}
