namespace com.esri.lib3d.tesselator
{
/// <summary>
/// Tesselator states
/// </summary>
public class TessState
{
	/// <summary>
	/// Very first state
	/// </summary>
	public const int T_DORMANT = 0;
	/// <summary>
	/// Tesselator has gl begin Polygon and is assembling contours
	/// </summary>
	public const int T_IN_POLYGON = 1;
	/// <summary>
	/// glbegin contour has been called and now we are
	/// calling gl.vertex. you can break 
	/// as many line segments as you want (call gl_vertex many times) 
	/// </summary>
	public const int T_IN_CONTOUR = 2;
}

}
