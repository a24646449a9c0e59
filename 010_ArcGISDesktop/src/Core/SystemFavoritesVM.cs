namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The system favorites node under the favorites root: the favorites the installation sets up
  /// for every user, listed as the user's favorites are.
  /// </summary>
  internal class SystemFavoritesVM : FavoritesListVM
  {
    public SystemFavoritesVM(ItemBaseVM parent)
      : base(parent, ContentRootVM.BROWSE_SECTION_SYSTEMFAVORITES)
    { }
  }
}
