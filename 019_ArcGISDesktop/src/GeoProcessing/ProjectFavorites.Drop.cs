namespace ArcGIS.Desktop.GeoProcessing
{
  partial class FavoritesDropHandler
  {
    // The drop passes the user's and the project's favorites with the 'in' modifier, which takes
    // the exact type only; these hand them on to drop_item as FavoritesBase.
    private static bool drop_item(in UserFavorites favorites_group, in FavoritesToolInfoViewModel target, FavoritesToolInfoViewModel drop) =>
      drop_item((FavoritesBase)favorites_group, target, drop);

    private static bool drop_item(in Favorites favorites_group, in FavoritesToolInfoViewModel target, FavoritesToolInfoViewModel drop) =>
      drop_item((FavoritesBase)favorites_group, target, drop);
  }
}
