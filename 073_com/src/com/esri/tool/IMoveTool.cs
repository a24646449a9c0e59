/*
 * Abstract move tool declaring a forced position, taking a flag and three coordinates, and a
 * forced distance, built on the shared editor state.
 */
using ikvm.@internal;
using java.io;
using java.lang;
using com.esri.tool.@internal;
using IKVM.Attributes;
using org.renleza.ui.hid;
using java.lang.reflect;
namespace com.esri.tool
{
    [Implements(new string[] {"com.esri.tool.IForceDistance"})]
    public abstract class IMoveTool : ITool, IForceDistance
    {

        public abstract void forcePosition(bool b, float f1, float f2, float f3);

        [HideFromJava]
        public abstract void forceDistance(float p0);

        protected internal IMoveTool(Editor3DState est)
            : base(est)
        { }
    }
}
