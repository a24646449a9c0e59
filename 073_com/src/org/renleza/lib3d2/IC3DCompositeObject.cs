namespace org.renleza.lib3d2
{
	/// <summary>
	/// An object made of movable sub-objects, indexed 0 to getSubObjectCount() - 1.
	/// </summary>
	public interface IC3DCompositeObject : IC3DObject
	{
		int getSubObjectCount();

		IC3DMutableObject getSubObject(int index);
	}
}
