/*
 * Abstract base for selection tools; subclasses implement drag enabling and hover selection at
 * given cx, cy coordinates with modifier flags.
 */
using com.esri.tool.impl;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;

namespace com.esri.tool
{
	internal abstract class AbstractSelectTool : AbstractTool
	{
		internal abstract AbstractSelectTool SetSelectionToolDragEnable(bool enableDrag);
		internal abstract void HoverSelect(int cx, int cy, int modifiers);

		internal AbstractSelectTool(Editor3DState est) : base(est)
		{
		}

	}
}
