using System.IO;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.Conda
{
  /// <summary>
  /// A conda environment: its folder, how it checked out against the installed environment and the
  /// packages it holds.
  /// </summary>
  public class Environment : PropertyChangedBase
  {
    /// <summary>
    /// What the check of an environment's folder found; ordered, so that eReadWrite (usable) is the
    /// highest and callers test with &gt;= eReadWrite.
    /// </summary>
    public enum eStatus
    {
      eInvalidPath,
      eInvalid,
      eBroken,
      eVersionMismatch,
      eIncompletePackages,
      eReadWrite
    }

    private eStatus _status;

    internal Environment(string location)
    {
      EnvironmentLocation = Path.TrimEndingDirectorySeparator(location);
    }

    /// <summary>The environment's folder, without a trailing separator.</summary>
    public string EnvironmentLocation { get; }

    public string Name => Path.GetFileName(EnvironmentLocation);

    public eStatus Status
    {
      get { return _status; }
      set { SetProperty(ref _status, value, () => Status); }
    }

    public PackageDictionary Packages { get; } = new PackageDictionary();

    /// <summary>
    /// Reads the packages that the environment's conda-meta folder records, replacing those read
    /// before; a record that can't be read is passed over.
    /// </summary>
    internal void ReadPackages()
    {
      Packages.Clear();
      string metaPath = Path.Combine(EnvironmentLocation, "conda-meta");
      if (!Directory.Exists(metaPath))
        return;
      foreach (string metaFile in Directory.EnumerateFiles(metaPath, "*.json"))
      {
        try
        {
          Package package = Package.FromMetaFile(metaFile);
          if (package != null)
            Packages[package.Name] = package;
        }
        catch
        {
        }
      }
    }
  }
}
