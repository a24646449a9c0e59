/*
 * Abstract base for push-pull sketch tools; subclasses must implement the snap angle, forced
 * position, vertex push-pull toggle and write-only Resolution declared here.
 */
using com.esri.tool.impl;
using com.esri.lib3d.snapper;

namespace com.esri.tool
{
	internal abstract class AbstractPushPullTool : AbstractSketchTool, IForceDistance, IForceResolution
	{
        internal abstract void SetSnapAngle(bool relative, float angleDeg);
        internal abstract void ForcePosition(bool relative, float x, float y, float z);
        internal abstract bool EnableVertexPushPull { get; set; }

        public abstract int Resolution { set; }

        internal AbstractPushPullTool(Editor3DState est) : base(est)
        {
        }
    }
}
