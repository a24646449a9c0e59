using System;
using System.IO;
using Microsoft.Win32;
using ArcGIS.Desktop.Core;
using Settings = ArcGIS.Desktop.Internal.Core.Properties.Settings;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    /// <summary>The administrator's registry value that names the system favourites file.</summary>
    private const string SystemFavoritesAdminSetting = "SystemFavoritesPath";

    /// <summary>The user's favourites folder in the roaming profile, created when missing.</summary>
    private static string GetDefaultFavoritesFolder()
    {
      string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "Esri", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID, "Favorites");
      Directory.CreateDirectory(folder);
      return folder;
    }

    /// <summary>
    /// The user's favourites file: the custom file chosen in the catalog browsing options, else
    /// Favorites.json in the user's favourites folder.
    /// </summary>
    public static string GetFavoritesFileLocation()
    {
      var settings = Settings.Default;
      if (settings.StoreFavoritesInCustomPath && !string.IsNullOrWhiteSpace(settings.FavoritesCustomPath))
        return ExpandEnvironmentVariablesSafe(settings.FavoritesCustomPath);
      return Path.Combine(GetDefaultFavoritesFolder(), "Favorites.json");
    }

    /// <summary>
    /// The folder that connection files added to the favourites are copied to: the custom folder
    /// chosen in the catalog browsing options, else the user's favourites folder.
    /// </summary>
    public static string GetFavoritesCacheFolderLocation()
    {
      var settings = Settings.Default;
      if (settings.StoreFavoritesCacheFolderInCustomPath && !string.IsNullOrWhiteSpace(settings.FavoritesCacheFolderCustomPath))
        return ExpandEnvironmentVariablesSafe(settings.FavoritesCacheFolderCustomPath);
      return GetDefaultFavoritesFolder();
    }

    /// <summary>The system favourites file the administrator sets; empty when none is set.</summary>
    public static string GetSystemFavoritesFileLocation()
    {
      try
      {
        using (RegistryKey admin = Registry.LocalMachine.OpenSubKey(RegistrySettings.SettingsPath))
        {
          string path = RegistrySettings.ReadString(admin, SystemFavoritesAdminSetting, out bool found);
          return found ? ExpandEnvironmentVariablesSafe(path) : string.Empty;
        }
      }
      catch (Exception)
      {
        return string.Empty;
      }
    }

    /// <summary>True when the administrator has set a system favourites file.</summary>
    public static bool DoesSystemFavoritesAdminSettingExist() => !string.IsNullOrEmpty(GetSystemFavoritesFileLocation());
  }
}
