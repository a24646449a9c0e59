namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
	/// <summary>
	/// Base of the dataset property pages' caption maps: a caption for a property key, and a column name for an entry key.
	/// </summary>
	internal abstract class DatasetPropertyResources
	{
		public abstract string Label(string strId);

		/// <summary>A dataset without entry columns names none: the key comes back unchanged.</summary>
		public virtual string DisplayName(string strId) => strId;
	}
}
