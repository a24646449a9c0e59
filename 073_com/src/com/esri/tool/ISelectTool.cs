/*
 * Abstract selection tool whose drag toggle returns the tool itself, allowing chained calls, plus
 * a hover selection hook taking three integers.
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
    public abstract class ISelectTool : ITool
    {
        public abstract ISelectTool setSelectionToolDragEnable(bool b);

        public abstract void hoverSelect(int i1, int i2, int i3);

        protected internal ISelectTool(Editor3DState est)
            : base(est)
        { }
    }
}
