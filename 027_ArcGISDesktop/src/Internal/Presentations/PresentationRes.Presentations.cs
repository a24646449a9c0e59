/*
 * Exposes presentation text resources as static properties, each getter passing its own key to
 * GetResourceString on every read.
 */
namespace ArcGIS.Desktop.Internal.Presentations
{
  internal partial class PresentationRes
  {
    public static string BuildingThumbnails {
      get {
        return GetResourceString("BuildingThumbnails");
      }
    }

    public static string CancelBuildingThumbnails {
      get {
        return GetResourceString("CancelBuildingThumbnails");
      }
    }

    /// <summary>
    /// The key string is passed exactly as written, so renaming this property leaves the resource
    /// key unchanged.
    /// </summary>
    public static string CancelLoadingThumbails {
      get {
        return GetResourceString("CancelLoadingThumbails");
      }
    }

    public static string LoadPageContent {
      get {
        return GetResourceString("LoadPageContent");
      }
    }

    public static string LoadThumbnailForPageFmt {
      get {
        return GetResourceString("LoadThumbnailForPageFmt");
      }
    }

    public static string LoadingThumbnails {
      get {
        return GetResourceString("LoadingThumbnails");
      }
    }
  }
}
