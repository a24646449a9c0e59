namespace QuaneniaSoftware.Windows.Extensions
{
	/// <summary>
	/// Extensions of the lists. The geoprocessing tool pane's view model imports them statically (using static) and
	/// calls none of them; the collections' extensions are in <see cref="CollectionExtensions"/>.
	/// </summary>
	public static class ListExtensions
	{
	}
}
