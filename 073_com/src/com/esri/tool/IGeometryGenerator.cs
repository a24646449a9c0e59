namespace com.esri.tool
{
	using global::com.esri.prt.clients.ce;
	
	/// <summary>
	/// Declares a generator that produces mesh wrappers for a face from a toolbox, a selection
	/// string, parameters and a map; the Signature types that map as String to List of Object.
	/// </summary>
	public interface IGeometryGenerator
	{
		[global::IKVM.Attributes.Signature("(Lcom/esri/tool/ICEToolbox;Lcom/esri/tool/IFace;Ljava/lang/String;Lcom/esri/tool/PRTParams;Ljava/util/Map<Ljava/lang/String;Ljava/util/List<Ljava/lang/Object;>;>;)[Lcom/esri/prt/clients/ce/MeshWrapper;")]
		global::com.esri.prt.clients.ce.MeshWrapper[] generate(global::com.esri.tool.ICEToolbox icet, global::com.esri.tool.IFace face, string sel, global::com.esri.tool.PRTParams prtp, global::java.util.Map m);
	}
}
