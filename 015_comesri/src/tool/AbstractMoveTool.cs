/*
 * Abstract base for move tools; subclasses implement Distance and ForcePosition.
 */
using com.esri.lib3d;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui;
using com.esri.tool.impl;
using ArcGIS.Core.Internal.Geometry;

namespace com.esri.tool
{
    internal abstract class AbstractMoveTool : AbstractTool, IForceDistance
	{
		public abstract float Distance { get; set; }

		/// <summary>
		/// Forcing a distance through IForceDistance simply assigns Distance, so the subclass
		/// setter handles it.
		/// </summary>
		float IForceDistance.ForceDistance { set => Distance = value; }

        internal abstract void ForcePosition(bool relative, float x, float y, float z);

        internal AbstractMoveTool(Editor3DState est) : base(est)
        {
        }
    }
}
