namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The notebook item as the catalog's own code names it (the notebook container's type check, the geoprocessing
  /// commands): the public notebook item, made by the item cache for the notebooks' type id.
  /// </summary>
  public class NotebookItem : ArcGIS.Desktop.Catalog.NotebookItem
  {
    public NotebookItem(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv) : base(iiv)
    {
    }
  }
}
