/*
 * A geoprocessing message with a type, text and error code, all fixed in the constructor and
 * exposed through getter-only IGPMessage properties. The constructor makes no check on the text or
 * the code.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Framework;
using System;


namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology
{
    internal sealed class TopoGPMessage : IGPMessage
    {
        #region Constructor

        public TopoGPMessage(GPMessageType type, string text, int errorCode)
        {
            Type = type;
            Text = text;
            ErrorCode = errorCode;
        }
        #endregion

        #region IGPMessage Members

       public GPMessageType Type { get; }

        public string Text { get; }

        public int ErrorCode { get; }

        #endregion


    }
}
