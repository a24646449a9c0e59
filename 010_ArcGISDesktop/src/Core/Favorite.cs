namespace ArcGIS.Desktop.Core
{
  /// <summary>A favorite of the user: its item, and whether it is added to every new project.</summary>
  public sealed class Favorite
  {
    internal Favorite(Item item)
    {
      Item = item;
    }

    public Item Item { get; }

    public bool IsAddedToAllNewProjects => Item?.FavoriteState == FavoriteStates.Persist_Favorite;
  }
}
