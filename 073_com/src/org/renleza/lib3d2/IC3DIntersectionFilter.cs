namespace org.renleza.lib3d2
{
	/// <summary>
	/// Decides which objects a pick or snap may hit.
	/// </summary>
	public interface IC3DIntersectionFilter
	{
		bool include(IC3DIntersectableObject obj);
	}
}
