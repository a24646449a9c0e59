/*
 * Helpers for editing tool properties. They compare and decode SecureString values, read
 * environment display names and datatype labels through the geoprocessing service, and gather the
 * lowercase names and labels of the tools in a toolbox. The two lookups are kept in static caches.
 * The environment cache is filled only after a successful read. The datatype cache is filled even
 * when the query fails.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Framework;
using System.Windows;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.GeoProcessing;

internal static class ToolPropertiesExt
{
    private static Dictionary<string, string> _environments_cache;
    private static IReadOnlyDictionary<string, string> _datatype_cache;


    /// <summary>
    /// Returns false when either argument is null, including when both are. Unequal lengths are
    /// rejected before any decoding happens.
    /// </summary>
    public static bool Equals(SecureString sstr1, SecureString sstr2)
    {
        if (sstr1 == null || sstr2 == null)
        {
            return false;
        }

        if (sstr1.Length != sstr2.Length)
        {
            return false;
        }

        if (DecodeSecureString(sstr1) != DecodeSecureString(sstr2))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Copies the contents into an unmanaged BSTR, reads it back as a string, and then zeroes and
    /// frees the BSTR even if reading throws. A null or empty value gives an empty string.
    /// </summary>
    public static string DecodeSecureString(this SecureString value)
    {
        if (value == null || value.Length == 0)
        {
            return string.Empty;
        }

        IntPtr ptr = Marshal.SecureStringToBSTR(value);
        try
        {
            return Marshal.PtrToStringUni(ptr);
        }
        finally
        {
            Marshal.ZeroFreeBSTR(ptr);
        }
    }

    public static Task<IReadOnlyDictionary<string, string>> GetEnvironmentsAsync()
    {
        if (_environments_cache != null)
        {
            return Task.FromResult(_environments_cache as IReadOnlyDictionary<string, string>);
        }

        // Runs on a thread-pool thread, not the QueuedTask. An entry with an empty name and an
        // empty label is added, and the entries are sorted by label before being put into the
        // dictionary. A COMException shows an error and returns null, which leaves the cache empty
        // so a later call reads again.
        return Task.Run(() => {
            try
            {
                var envinfo_xdoc = XDocument.Parse((GeoprocessingModule.getIGPService() as IGPEnvironmentService)
                    .QueryEnvironmentsInfo());
                var envisors = envinfo_xdoc.Root
                    .Elements()
                    .Select(it =>
                        new NameLabel<string, string>(it.Attribute("name").Value,
                            it.Element("displayname").Value))
                    .ToList();
                envisors.Add(new(string.Empty, string.Empty));
                _environments_cache = envisors
                    .OrderBy(it => it.label)
                    .ToDictionary(it => it.name, it => it.label);
                return _environments_cache as IReadOnlyDictionary<string, string>;
            }
            catch (COMException) //restricted environment
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() => {
                    DialogManager.ShowMessageBox(GpResources.scriptToolReadingEnvError, "",
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                }));
            }

            return null;
        });
    }

    internal static string DataTypeLable(this string name)
    {
        // Throws until InitializeDatatypeLookupAsync has filled the cache. An unknown name is
        // returned unchanged as its own label.
        System.ArgumentNullException.ThrowIfNull(_datatype_cache);

        if (_datatype_cache?.TryGetValue(name, out var label) == true)
        {
            return label;
        }

        return name;
    }

    /// <summary>
    /// Any failure stores an empty dictionary. DataTypeLable then returns names unchanged, and no
    /// later query is made.
    /// </summary>
    public static async Task InitializeDatatypeLookupAsync()
    {
        // Query Datatype
        if (_datatype_cache == null)
        {
            try
            {
                _datatype_cache = (await GeoprocessingModule.QueryDatatypesAsync())
                    .ToDictionary(it => it.name, it => it.label);
            }
            catch
            {
                _datatype_cache = new Dictionary<string, string>();
            }
        }
    }

    /// <summary>
    /// Returns the lowercase names and display labels of the toolbox's tools, leaving out the tool
    /// whose name equals skip_name (compared in lowercase). An empty path gives two empty sets. COM
    /// failures, whether thrown directly, as an inner exception, or inside an AggregateException,
    /// also give empty sets. Other exceptions propagate through the task.
    /// </summary>
    internal static Task<Tuple<HashSet<string>, HashSet<string>>> pullAllOtherNamesAndLabels(string toolbox_path,
        string skip_name)
    {
        if (string.IsNullOrEmpty(toolbox_path))
            return Task.FromResult(Tuple.Create(new HashSet<string>(), new HashSet<string>()));

        skip_name = skip_name?.ToLower();

        return QueuedTask.Run(() => {
            try
            {
                var rr = XDocument.Parse(GeoprocessingModule.getIGPService().QueryTools(toolbox_path))
                    .Root.Descendants("tool")
                    .Select(it =>
                        new NameLabel<string, string>(it.Attribute("name").Value.ToLower(),
                            it.Element("displayname").Value.ToLower()))
                    .Where(pair => pair.name != skip_name);

                return Tuple.Create(new HashSet<string>(rr.Select(it => it.name)),
                    new HashSet<string>(rr.Select(it => it.label)));
            }
            catch (Exception ex) when (ex is COMException
                                       || ex.InnerException is COMException
                                       || ex is AggregateException ae
                                       && ae.InnerExceptions.Any(x => x is COMException))
            {
                return Tuple.Create(new HashSet<string>(), new HashSet<string>());
            }
        });
    }
}
