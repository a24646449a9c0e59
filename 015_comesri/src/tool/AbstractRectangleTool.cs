/*
 * Abstract base for rectangle sketch tools, requiring subclasses to accept a write-only aspect
 * ratio.
 */
using com.esri.tool.impl;
using ArcGIS.Core.Internal.Geometry;

namespace com.esri.tool
{
    internal abstract class AbstractRectangleTool : AbstractSketchTool, IForceDistance
	{
		internal abstract float AspectRatio { set; }

		internal AbstractRectangleTool(Editor3DState est) : base(est)
        {
        }
    }
}
