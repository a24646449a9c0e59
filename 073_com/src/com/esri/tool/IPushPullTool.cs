/*
 * Abstract push-pull sketch tool declaring snap angle, forced position, vertex push-pull enabling,
 * forced distance and forced resolution hooks on top of the sketch base. ISketchTool checks for
 * this type and never forces snapping from bit 16 of the modifiers for it.
 */
using ikvm.@internal;
using java.io;
using java.lang;
using com.esri.tool.@internal;
using IKVM.Attributes;
using org.renleza.math;
using org.renleza.ui.hid;
using java.lang.reflect;
namespace com.esri.tool
{
    [Implements(new string[] { "com.esri.tool.IForceDistance", "com.esri.tool.IForceResolution" })]
    public abstract class IPushPullTool : ISketchTool, IForceDistance, IForceResolution
    {

        public abstract void setSnapAngle(bool b, float f);

        public abstract void forcePosition(bool b, float f1, float f2, float f3);

        public abstract bool setEnableVertexPushPull(bool b);

        [HideFromJava]
        public abstract override void forceDistance(float p0);

        [HideFromJava]
        public abstract void forceResolution(int p0);

        protected internal IPushPullTool(Editor3DState est)
            : base(est)
        { }
    }
}
