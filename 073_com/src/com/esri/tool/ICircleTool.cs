/*
 * Abstract circle sketch tool that extends the sketch base with forced distance and resolution
 * hooks; subclasses implement both and pass the shared editor state up.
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
    [Implements(new string[] {"com.esri.tool.IForceDistance", "com.esri.tool.IForceResolution"})]
    public abstract class ICircleTool : ISketchTool, IForceDistance, IForceResolution
    {

        public abstract override void forceDistance(float f);

        [HideFromJava]
        public abstract void forceResolution(int p0);

        protected internal ICircleTool(Editor3DState est)
            : base(est)
        { }
    }
}
