/*
 * Abstract toolbox contract for log events, mesh wrapping, generation and the editor rule package
 * URL, with two concrete helpers built on it.
 */
using ikvm.@internal;
using java.io;
using java.lang;
using com.esri.prt.clients.ce;
using IKVM.Attributes;
using org.renleza.util;
using com.procedural.cemodel;
using org.renleza.lib3d2.buffers;

namespace com.esri.tool
{
    public abstract class ICEToolbox : Object
    {
        public abstract string[] getLogEvents(int i);

        public abstract IMeshWrapper createMeshWrapper(MeshWrapper mw);

        /// <summary>
        /// Casts the shape to IC3DGeometryContainer, so a shape not implementing it throws
        /// InvalidCastException, then wraps it and delegates to the abstract overload.
        /// </summary>
        public IMeshWrapper createMeshWrapper(IShape shape)
        {
            return createMeshWrapper(new MeshWrapper((IC3DGeometryContainer)shape));
        }

        public abstract PRTResult[] generate(IMeshWrapper imw, string str1, string str2, string str3, string[] strarr1, bool[] barr, string[] strarr2, double[] darr, string[] strarr3, string[] strarr4);

        public abstract string getEditorRPKURL();

        /// <summary>
        /// Default pairs the URL with a null byte array; subclasses may override.
        /// </summary>
        public virtual RuleFileInfo getRuleFileInfo(string rpkURL)
        {
            return new RuleFileInfo(rpkURL, (byte[])null);
        }
    }
}
