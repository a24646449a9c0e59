using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Framework.Registry
{
  /// <summary>
  /// An add-in (.esriAddInX) or configuration (.proConfigX) archive, or a configuration's DAML
  /// file: its configuration (Config.daml) and, for an archive, the folder of the user's assembly
  /// cache it is unpacked to (its assemblies under Install).
  /// </summary>
  internal sealed class Script
  {
    private readonly string _path;
    private readonly string _cacheRoot;
    private XDocument _document;
    private bool _read;

    /// <summary>The file, and the root of the assembly cache (null: the user's, under LocalApplicationData).</summary>
    internal Script(string path, string cacheRoot)
    {
      _path = path;
      _cacheRoot = cacheRoot;
    }

    /// <summary>Where the archive is unpacked (a DAML file's own folder).</summary>
    internal string CacheFolder { get; set; }

    internal string GetFullName() => Path.GetFullPath(_path);

    /// <summary>True when the file is there and its configuration reads.</summary>
    internal bool IsValid => XMLDoc() != null;

    /// <summary>
    /// True when the configuration was made for this version of the application or an earlier one
    /// (its AddInInfo's desktopVersion; none means any).
    /// </summary>
    internal bool IsCompatible
    {
      get
      {
        XElement info = XMLDoc()?.Root?.Elements().FirstOrDefault(e => e.Name.LocalName == "AddInInfo");
        string desktopVersion = (string)info?.Attribute("desktopVersion");
        if (string.IsNullOrEmpty(desktopVersion))
          return true;
        if (!Version.TryParse(desktopVersion, out Version wanted))
          return false;
        Version running = typeof(Script).Assembly.GetName().Version;
        return wanted.Major == running.Major ? wanted <= running : wanted.Major < running.Major;
      }
    }

    /// <summary>
    /// True when the archive's digital signatures are valid. The program ships no verifier of
    /// signatures, so no archive counts as signed: those that must be (administrator's, shared and
    /// personal configurations) are refused.
    /// </summary>
    internal bool AreSignaturesValid(bool checkAll) => false;

    /// <summary>The configuration: the DAML file, or the archive's Config.daml (unpacked once); null when it does not read.</summary>
    internal XDocument XMLDoc()
    {
      if (_read)
        return _document;
      _read = true;
      try
      {
        if (!File.Exists(_path))
          return null;
        if (string.Equals(Path.GetExtension(_path), ".daml", StringComparison.OrdinalIgnoreCase))
        {
          CacheFolder ??= Path.GetDirectoryName(GetFullName());
          _document = XDocument.Load(_path);
        }
        else
        {
          CacheFolder ??= Unpack();
          string config = Path.Combine(CacheFolder, "Config.daml");
          _document = File.Exists(config) ? XDocument.Load(config) : null;
        }
      }
      catch (Exception e) when (e is IOException || e is System.Xml.XmlException || e is InvalidDataException || e is UnauthorizedAccessException)
      {
        _document = null;
      }
      return _document;
    }

    /// <summary>Unpacks the archive into a folder of its own in the cache, again only when the archive changed.</summary>
    private string Unpack()
    {
      string root = _cacheRoot ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ESRI",
        ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID, "AssemblyCache");
      var file = new FileInfo(_path);
      string folder = Path.Combine(root, Path.GetFileNameWithoutExtension(_path) + "_" + ((uint)file.FullName.ToLowerInvariant().GetHashCode()).ToString("x8"));
      string stamp = Path.Combine(folder, ".stamp");
      string written = file.LastWriteTimeUtc.Ticks.ToString(CultureInfo.InvariantCulture);
      if (!File.Exists(stamp) || File.ReadAllText(stamp) != written)
      {
        if (Directory.Exists(folder))
          Directory.Delete(folder, true);
        ZipFile.ExtractToDirectory(_path, folder);
        File.WriteAllText(stamp, written);
      }
      return folder;
    }
  }

  /// <summary>Creates the objects that configurations name by class.</summary>
  internal static class Factory
  {
    /// <summary>
    /// An object of the class (full name) from the assembly at assemblyPath (loaded if needed),
    /// else from the loaded assemblies; null when the class is not found.
    /// </summary>
    internal static object CreateInstance(ICustomizationRecord record, string id, string assemblyPath, string caption, string tooltip, string className)
    {
      Type type = CustomizationRegistry.ResolveType(className, assemblyPath);
      return type == null ? null : Activator.CreateInstance(type, true);
    }
  }
}
