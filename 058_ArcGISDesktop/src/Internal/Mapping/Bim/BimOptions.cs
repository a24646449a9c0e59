/*
 * Holds three switches for BIM/CAD data (load textures, save PRJ, save WLD) that raise
 * property-change notifications when set through their properties, and stores them as DWORD values
 * under a per-user registry key. The constructor reads the registry, so a new instance starts from
 * the stored values. SaveToRegistry writes the current values back to the same key.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Mapping.Bim
{
  internal class BimOptions : PropertyChangedBase
  {
    private string RegistryHiveName
    {
      get
      {
        // The path is relative to HKEY_CURRENT_USER, and its middle segment changes with the
        // product ID.
        string hiveName = @"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\CAD";
        return hiveName;
      }
    }

    private const string _loadTextureRegistryKey = @"LoadTextures";
    private const string _savePRJRegistryKey = @"SavePRJ";
    private const string _saveWLDRegistryKey = @"SaveWLD";

    #region fields
    /// <summary>
    /// These start as true and stay true when the key or a value is absent.
    /// </summary>
    bool _loadTextures = true;
    bool _saveToPRJ = true;
    bool _saveToWLD = true;
    #endregion

    #region constructors
    public BimOptions()
    {
      this.LoadFromRegistry();
    }
    #endregion

    public bool LoadTextures
    {
      get { return _loadTextures; }
      set { SetProperty(ref _loadTextures, value, () => LoadTextures); }
    }

    public bool SaveToPRJ
    {
      get { return _saveToPRJ; }
      set { SetProperty(ref _saveToPRJ, value, () => SaveToPRJ); }
    }

    public bool SaveToWLD
    {
      get { return _saveToWLD; }
      set { SetProperty(ref _saveToWLD, value, () => SaveToWLD); }
    }

    /// <summary>
    /// Each value is read the same way: missing gives true, an int gives true when nonzero (0 gives
    /// false, 2 gives true), and any other type leaves the field unchanged. Fields are set
    /// directly, so no change notification is raised. Any exception is swallowed and leaves the
    /// values read so far in place.
    /// </summary>
    public void LoadFromRegistry()
    {
      try
      {
        // The key is opened read-only, and null means it does not exist, so every field keeps its
        // value.
        RegistryKey reg = Registry.CurrentUser.OpenSubKey(RegistryHiveName);

        if (reg != null)
        {

          object res = reg.GetValue(_loadTextureRegistryKey);
          if (res == null)
            this._loadTextures = true;
          else if (res is int)
            this._loadTextures = ((int)res) != 0;

          res = reg.GetValue(_savePRJRegistryKey);
          if (res == null)
            this._saveToPRJ = true;
          else if (res is int)
            this._saveToPRJ = ((int)res) != 0;

          res = reg.GetValue(_saveWLDRegistryKey);
          if (res == null)
            this._saveToWLD = true;
          else if (res is int)
            this._saveToWLD = ((int)res) != 0;

          reg.Close();
        }
      }
      catch
      {
        // nothing to be done if error occures
      }
    }

    /// <summary>
    /// The key is opened for writing and created if absent. Unlike LoadFromRegistry, this method
    /// does not catch registry exceptions, so they reach the caller.
    /// </summary>
    public void SaveToRegistry()
    {
      RegistryKey reg = Registry.CurrentUser.OpenSubKey(RegistryHiveName, true);
      if (reg == null)
        reg = Registry.CurrentUser.CreateSubKey(RegistryHiveName);

      if (reg == null)
        return;

      // Values are written as DWORD 1 or 0, which LoadFromRegistry reads back through its int
      // branch.
      reg.SetValue(_loadTextureRegistryKey, this.LoadTextures ? 1 : 0, RegistryValueKind.DWord);
      reg.SetValue(_savePRJRegistryKey, this.SaveToPRJ ? 1 : 0, RegistryValueKind.DWord);
      reg.SetValue(_saveWLDRegistryKey, this.SaveToWLD ? 1 : 0, RegistryValueKind.DWord);
      reg.Close();
    }
  }
}
