/*
 * Pairs a drawn CIM graphic with its overlay handle and its kind.
 */
using ArcGIS.Core.CIM;
using System;

namespace ArcGIS.Desktop.Aviation.Utilities
{
    struct EvaluateObstacleGraphic
    {
        public GraphicType type { set; get; }  
        public IDisposable graphicDisposable { set; get; }

        public CIMGraphic graphic { set; get; }
    }
}
