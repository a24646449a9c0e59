namespace org.renleza.lib3d2
{
	/// <summary>
	/// A part of a larger object (a face, edge or vertex of a shape); getSuperObject is the whole.
	/// </summary>
	public interface IC3DComponentObject : IC3DObject
	{
		IC3DMutableObject getSuperObject();
	}
}
