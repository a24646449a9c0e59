namespace org.renleza.caf
{
	/// <summary>
	/// Marks an object whose type is shown with a label in the user interface.
	/// </summary>
	public interface ITypeLabelProvider
	{
	}

	/// <summary>
	/// Marks an object shown with a label that depends on which of several types it stands for.
	/// </summary>
	public interface IMultiTypeLabelProvider
	{
	}
}
