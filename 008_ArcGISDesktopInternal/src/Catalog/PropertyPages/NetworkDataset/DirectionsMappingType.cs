namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// How a source directions field mapping reads its fields (the schema item's MappingType): one
	/// field in either direction, or a pair of fields along and against the digitized direction.
	/// </summary>
	public enum DirectionsMappingType
	{
		Undirected = 0,
		AlongAndAgainst = 1
	}
}
