using ESRI.ArcGIS.ItemIndex;
namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Place for grouping lower level place. Maintains a full link of favorites
  /// </summary>
  internal class FavoritesRootPlace : ArrangeablePlace
  {
    #region Constructors

    internal FavoritesRootPlace(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
      : base(iiv)
    {
    } 

    #endregion
    #region Overriden Functions

    /// <summary>
    /// Left empty so fetching the root never loads anything.
    /// </summary>
    protected internal override void Fetch(BrowseConcerns concerns)
    {
      //Prevents deselecting root
    }
    #endregion Overriden Functions

    #region Internal Static Creation Functions

    internal static ItemPlace CreateFavoritesRootItemPlace()
    {
      // Create the FavoritesRootPlace itemInfo value. This is a soley folder.
      ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv = new ESRI.ArcGIS.ItemIndex.ItemInfoValue();
      // The fixed GUID and typeID identify this place; changing them would break matching with
      // stored references to it.
      iiv.guid = "E7E92721-379B-4767-B0B2-4A6C0E5210AB";
      iiv.isContainer = "true";
      iiv.name = "Favorites Root";
      iiv.title = "Favorites Root";
      iiv.typeID = @"esri_browsePlaces_FavoritesRoot";

      ItemPlace place = new FavoritesRootPlace(iiv);
      return place;
    }
    #endregion Internal Static Creation Functions
  }

  /// <summary>
  /// Place for grouping lower level place. Maintains a full link of favorites
  /// </summary>
  internal class FavoritesPlace : ArrangeablePlace
  {
    #region Constructors

    internal FavoritesPlace(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
      : base(iiv)
    {
    }

    #endregion
    #region Overriden Functions

    protected internal override void Fetch(BrowseConcerns concerns)
    {
      // Loads favorites only for this exact typeID, so an instance built with another item info
      // does nothing.
      if (ItemInfoValue.typeID == @"esri_browsePlaces_Favorites")
        FetchFavorites(concerns);
    }
    #endregion Overriden Functions

    #region Internal Static Creation Functions

    internal static ItemPlace CreateFavoritesItemPlace()
    {
      // Create the FavoritesPlace itemInfo value. This is a soley persistent place.
      ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv = new ESRI.ArcGIS.ItemIndex.ItemInfoValue();
      // Fixed identity for the Favorites place; Fetch relies on this typeID.
      iiv.guid = "B77D8057-3550-40EA-BFA9-98738A3D15E5";
      iiv.isContainer = "true";
      iiv.name = "Favorites";
      iiv.title = "Favorites";
      iiv.typeID = @"esri_browsePlaces_Favorites";

      ItemPlace place = new FavoritesPlace(iiv);
      return place;
    }
    #endregion Internal Static Creation Functions

    #region Favorites Functions
    private void FetchFavorites(BrowseConcerns concerns)
    {
      var fm = ((IInternalCoreModule)ArcGIS.Desktop.Core.CoreModule.Current).GetFavoritesManager();
      // Loading is delegated to the favorites manager; the concerns argument is not used.
      fm.LoadFavorites();
    }
    #endregion Favorites Functions
  }

  /// <summary>
  /// Place for grouping lower level place. Maintains a full link of System Favorites.
  /// </summary>
  internal class SystemFavoritesPlace : ArrangeablePlace
  {
    #region Constructors

    internal SystemFavoritesPlace(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
      : base(iiv)
    {
    } 

    #endregion
    #region Overriden Functions

    protected internal override void Fetch(BrowseConcerns concerns)
    {
      // Loads only when the typeID matches the one set in CreateSystemFavoritesItemPlace.
      if (ItemInfoValue.typeID == @"esri_browsePlaces_SystemFavorites")
        FetchSystemFavorites(concerns);
    }
    #endregion Overriden Functions

    #region Internal Static Creation Functions

    internal static ItemPlace CreateSystemFavoritesItemPlace()
    {
      // Create the SystemFavoritesPlace itemInfo value. This is a soley persistent place.
      ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv = new ESRI.ArcGIS.ItemIndex.ItemInfoValue();
      iiv.guid = "0C0839D8-5495-48DB-AFA4-1CD01E558599";
      iiv.isContainer = "true";
      iiv.name = "System Favorites";
      iiv.title = "System Favorites";
      iiv.typeID = @"esri_browsePlaces_SystemFavorites";

      ItemPlace place = new SystemFavoritesPlace(iiv);
      return place;
    }
    #endregion Internal Static Creation Functions

    #region Favorites Functions
    private void FetchSystemFavorites(BrowseConcerns concerns)
    {
      var fm = ((IInternalCoreModule)ArcGIS.Desktop.Core.CoreModule.Current).GetSystemFavoritesManager();
      // The concerns argument is not used; the system favorites manager does the loading.
      fm.LoadSystemFavorites();
    }
    #endregion Favorites Functions
  }
}
