namespace org.renleza.ui.hid
{
	/// <summary>
	/// Marks an object that receives input events.
	/// </summary>
	public interface ITarget
	{
	}
}
