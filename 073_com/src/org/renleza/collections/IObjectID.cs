namespace org.renleza.collections
{
	/// <summary>
	/// Marks an object that stands as a key of its own identity in the collections.
	/// </summary>
	public interface IObjectID
	{
	}
}
