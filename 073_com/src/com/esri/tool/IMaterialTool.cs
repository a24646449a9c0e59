/*
 * Abstract tool type with no members of its own, constructed from shared editor state.
 */
using ikvm.@internal;
using java.io;
using java.lang;
using com.esri.tool.@internal;
using IKVM.Attributes;
using org.renleza.ui.hid;
namespace com.esri.tool
{
    public abstract class IMaterialTool : ITool
    {
        protected internal IMaterialTool(Editor3DState est)
            : base(est)
        { }
    }
}
