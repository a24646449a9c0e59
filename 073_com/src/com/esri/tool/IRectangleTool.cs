/*
 * Abstract rectangle sketch tool adding a forced aspect ratio hook and re-declaring forced
 * distance as abstract for subclasses to implement.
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
    [Implements(new string[] { "com.esri.tool.IForceDistance" })]
    public abstract class IRectangleTool : ISketchTool, IForceDistance
    {
        public abstract void forceAspectRatio(float f);

        [HideFromJava]
        public abstract override void forceDistance(float p0);

        protected internal IRectangleTool(Editor3DState est)
            : base(est)
        { }
    }
}
