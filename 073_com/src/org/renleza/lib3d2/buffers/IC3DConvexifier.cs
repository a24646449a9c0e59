namespace org.renleza.lib3d2.buffers
{
	/// <summary>
	/// Splits a 2D outline (x,y pairs) into convex pieces; the result lists the pieces' outlines.
	/// </summary>
	public interface IC3DConvexifier
	{
		float[] convexify(float[] vertices2D);
	}
}
