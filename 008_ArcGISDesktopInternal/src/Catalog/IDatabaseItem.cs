/*
 * Read-only view of a database item: three nullable flags, index info, path and name.
 */
namespace ArcGIS.Desktop.Internal.Catalog
{
  public interface IDatabaseItem
  {
    bool? IsRegisteredWithGDB { get; }
    bool? IsAttributedRelationship { get; }
    bool? IsMxNRelationship { get; }

    ESRI.ArcGIS.ItemIndex.ItemInfoValue ItemInfoValue { get; }

    string Path { get;  }
    string Name { get; }
  }
}
