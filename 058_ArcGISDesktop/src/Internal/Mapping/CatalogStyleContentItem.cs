namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// One part of a style a catalog style plug-in shows: its display name and the view model that
/// edits it.
/// </summary>
public class CatalogStyleContentItem
{
	public CatalogStyleContentItem(string name, object contentVM)
	{
		Name = name;
		ContentVM = contentVM;
	}

	public string Name { get; }

	public object ContentVM { get; }
}
