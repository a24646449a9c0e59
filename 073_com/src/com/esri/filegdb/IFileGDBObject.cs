namespace com.esri.filegdb
{
	/// <summary>
	/// Marks an object of the file geodatabase format.
	/// </summary>
	internal interface IFileGDBObject
	{
	}
}
