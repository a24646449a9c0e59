/*
 * Public subclass of the internal PRTGenerator that re-exposes its generate and runPRT members.
 * generate forwards to the base type's generate through a cast, while generateBase reaches the
 * base implementation directly. runPRT is a static pass-through that hands a job map to the
 * internal runPRT. No state is kept here; every result comes from the base class.
 */
namespace com.esri.tool
{
	public class PRTGenerator : global::com.esri.tool.@internal.PRTGenerator
	{
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(3)]
		public PRTGenerator()
		{
		}

		[global::IKVM.Attributes.HideFromJava(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
		[global::IKVM.Attributes.NameSig("<accessstub>0|generate", "(Lcom.esri.tool.ICEToolbox;Lcom.esri.tool.IFace;Ljava.lang.String;Lcom.esri.tool.PRTParams;Ljava.util.Map;)[Lcom.esri.prt.clients.ce.MeshWrapper;")]
		public global::com.esri.prt.clients.ce.MeshWrapper[] generate(global::com.esri.tool.ICEToolbox cetb, global::com.esri.tool.IFace inputFace, string faceMaterialId, global::com.esri.tool.PRTParams prtParams, global::java.util.Map reports)
		{
			// The cast to the base type makes this an ordinary call on the base class's generate,
			// so the caller gets the base type's normal call behavior.
			return ((global::com.esri.tool.@internal.PRTGenerator)(object)this).generate(cetb, inputFace, faceMaterialId, prtParams, reports);
		}

		[global::IKVM.Attributes.HideFromJava]
		protected internal global::com.esri.prt.clients.ce.MeshWrapper[] generateBase(global::com.esri.tool.ICEToolbox cetb, global::com.esri.tool.IFace inputFace, string faceMaterialId, global::com.esri.tool.PRTParams prtParams, global::java.util.Map reports)
		{
			// A base. call always binds to the base class's implementation without virtual
			// dispatch, so subclasses can reach it even when they override generate.
			return base.generate(cetb, inputFace, faceMaterialId, prtParams, reports);
		}

		[global::IKVM.Attributes.HideFromJava(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
		[global::IKVM.Attributes.NameSig("<accessstub>1|runPRT", "(Lcom.esri.tool.internal.PRTJob;)[Lcom.esri.tool.PRTResult;")]
		public static global::com.esri.tool.PRTResult[] runPRT(global::java.util.HashMap job)
		{
			// The parameter is typed as HashMap, but the object must really be a PRTJob; any other
			// map makes the cast throw InvalidCastException before the internal runPRT is reached.
			return global::com.esri.tool.@internal.PRTGenerator.runPRT((global::com.esri.tool.@internal.PRTJob)(object)job);
		}
	}
}
