/*
 * Abstract offset tool combining the extrude, forced distance and hover preserving contracts;
 * subclasses implement forceDistance and handle cycling and get editor state through the
 * constructor.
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
    [Implements(new string[] {"com.esri.tool.IExtrudeTool", "com.esri.tool.IPreserveHover"})]
    public abstract class IOffsetTool : ITool, IExtrudeTool, IForceDistance, IPreserveHover
    {
        public abstract void forceDistance(float f);

        [HideFromJava]
        public abstract void cyclePushPullHandles(bool p0);

        protected internal IOffsetTool(Editor3DState est)
            : base(est)
        { }
    }
}
