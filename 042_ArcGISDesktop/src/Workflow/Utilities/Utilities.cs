/*
 * Holds shared helpers for the workflow add-in. The first is the fixed set of map units it
 * accepts, each also paired with a localized abbreviation and name. The second is a registry of
 * service objects keyed by interface type, with one registry per connection path kept in a static
 * dictionary. A registry is created on first lookup and filled with wrappers around the native
 * connection, job, configuration and execution services. A temporary override swaps in a
 * replacement for a service that is already registered and puts the earlier object back when
 * disposed. Small date, percentage and file-path helpers complete the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Workflow.ServiceContracts.NativeWrappers;
using Properties = ArcGIS.Desktop.Internal.Workflow.Properties;

namespace ArcGIS.Desktop.Workflow.Utilities
{
    internal class MapUtilities
    {
        /// <summary>
        /// Units accepted by IsSupportedEsriUnit; it holds the same eleven units, in the same
        /// order, as unitsWithLabels, so a unit added to only one list would be shown but rejected,
        /// or accepted but not shown.
        /// </summary>
        private static List<esriUnits> units = new List<esriUnits>
        {
            esriUnits.esriInches,
            esriUnits.esriFeet,
            esriUnits.esriYards,
            esriUnits.esriMiles,
            esriUnits.esriNauticalMiles,
            esriUnits.esriMillimeters,
            esriUnits.esriCentimeters,
            esriUnits.esriDecimeters,
            esriUnits.esriMeters,
            esriUnits.esriKilometers,
            esriUnits.esriDecimalDegrees
        };

        /// <summary>
        /// Each tuple is (abbreviation, full name, unit), read from localized resources when the
        /// class is first used.
        /// </summary>
        private static List<Tuple<string, string, ArcGIS.Core.CIM.esriUnits>> unitsWithLabels =
            new List<Tuple<string, string, ArcGIS.Core.CIM.esriUnits>>
            {
                new Tuple<string, string, ArcGIS.Core.CIM.esriUnits>(Properties.Resources.UnitAbbrevInch, Properties.Resources.UnitNameInches, ArcGIS.Core.CIM.esriUnits.esriInches),
                new Tuple<string, string, ArcGIS.Core.CIM.esriUnits>(Properties.Resources.UnitAbbrevFoot, Properties.Resources.UnitNameFeet, ArcGIS.Core.CIM.esriUnits.esriFeet),
                new Tuple<string, string, ArcGIS.Core.CIM.esriUnits>(Properties.Resources.UnitAbbrevYard, Properties.Resources.UnitNameYards, ArcGIS.Core.CIM.esriUnits.esriYards),
                new Tuple<string, string, ArcGIS.Core.CIM.esriUnits>(Properties.Resources.UnitAbbrevMile, Properties.Resources.UnitNameMiles, ArcGIS.Core.CIM.esriUnits.esriMiles),
                new Tuple<string, string, ArcGIS.Core.CIM.esriUnits>(Properties.Resources.UnitAbbrevNauticalMile, Properties.Resources.UnitNameNauticalMiles, ArcGIS.Core.CIM.esriUnits.esriNauticalMiles),
                new Tuple<string, string, ArcGIS.Core.CIM.esriUnits>(Properties.Resources.UnitAbbrevMillimeter, Properties.Resources.UnitNameMillimeters, ArcGIS.Core.CIM.esriUnits.esriMillimeters),
                new Tuple<string, string, ArcGIS.Core.CIM.esriUnits>(Properties.Resources.UnitAbbrevCentimeter, Properties.Resources.UnitNameCentimeters, ArcGIS.Core.CIM.esriUnits.esriCentimeters),
                new Tuple<string, string, ArcGIS.Core.CIM.esriUnits>(Properties.Resources.UnitAbbrevDecimeter, Properties.Resources.UnitNameDecimeters, ArcGIS.Core.CIM.esriUnits.esriDecimeters),
                new Tuple<string, string, ArcGIS.Core.CIM.esriUnits>(Properties.Resources.UnitAbbrevMeter, Properties.Resources.UnitNameMeters, ArcGIS.Core.CIM.esriUnits.esriMeters),
                new Tuple<string, string, ArcGIS.Core.CIM.esriUnits>(Properties.Resources.UnitAbbrevKilometer, Properties.Resources.UnitNameKilometers, ArcGIS.Core.CIM.esriUnits.esriKilometers),
                new Tuple<string, string, ArcGIS.Core.CIM.esriUnits>(Properties.Resources.UnitAbbrevDecimalDegree, Properties.Resources.UnitNameDecimalDegrees, ArcGIS.Core.CIM.esriUnits.esriDecimalDegrees)
            };

        /// <summary>
        /// Returns a read-only wrapper over the static list, so callers can read the units but
        /// cannot add or remove any.
        /// </summary>
        public static IReadOnlyList<ArcGIS.Core.CIM.esriUnits> GetSupportedEsriUnits()
        {
            return units.AsReadOnly();
        }

        public static IReadOnlyList<Tuple<string, string, ArcGIS.Core.CIM.esriUnits>> GetSupportedEsriUnitsWithDisplayNames()
        {
            return unitsWithLabels.AsReadOnly();
        }

        /// <summary>
        /// Linear search over the eleven entries of units; true only for a unit listed there.
        /// </summary>
        public static bool IsSupportedEsriUnit(ArcGIS.Core.CIM.esriUnits unit)
        {
            return units.Contains(unit);
        }
    }

    /// <summary>
    /// Maps a type's GUID string to one service object; a separate instance is kept per connection
    /// path in the static connections dictionary.
    /// </summary>
    internal class ServiceRegistry
    {
        /// <summary>
        /// Keyed by typeof(T).GUID as a string, so each interface type has at most one entry and
        /// setting it again replaces the earlier object.
        /// </summary>
        private Dictionary<string, object> services = new Dictionary<string, object>();

        private object lockObj = new object();

        private static Dictionary<string, ServiceRegistry> connections = new Dictionary<string, ServiceRegistry>();

        /// <summary>
        /// The factory is called at once, under the lock, and only its result is stored; the
        /// factory itself is not kept for later calls.
        /// </summary>
        internal void SetService<T>(Func<T> serviceFactoryMethod)
        {
            lock (lockObj)
            {
                var guid = typeof(T).GUID.ToString();
                this.services[guid] = serviceFactoryMethod();
            }
        }

        /// <summary>
        /// Casts the stored object to T; throws ArgumentException when nothing was set for T, which
        /// TemporaryService relies on to reject replacements that have nothing to replace.
        /// </summary>
        public T Find<T>()
        {
            lock (lockObj)
            {
                var guid = typeof(T).GUID.ToString();
                if (this.services.ContainsKey(guid))
                {
                    return (T)this.services[guid];
                }

                throw new ArgumentException("Unregistered Service");
            }
        }

        /// <summary>
        /// The path is normalized first, so differently written forms of one path share a registry;
        /// the per-type lookup runs outside the static lock, under the registry's own lock.
        /// </summary>
        public static T Find<T>(string path)
        {
            path = WorkflowModule.NormalizePath(path);
            // The static dictionary is locked here; a registry is created lazily with the default
            // wrappers on first lookup for a path.
            ServiceRegistry registry;
            lock (connections)
            {
                if (!connections.ContainsKey(path))
                {
                    connections[path] = new ServiceRegistry(path);
                }
                registry = connections[path];
            }

            return registry.Find<T>();
        }

        /// <summary>
        /// Creates the registry for the path if needed and sets the service in it; the path is used
        /// as given, without normalizing, so it must match the key Find produced, and
        /// TemporaryService passes the normalized path.
        /// </summary>
        internal static void SetService<T>(string path, Func<T> serviceFactoryMethod)
        {
            if (!connections.ContainsKey(path))
            {
                connections[path] = new ServiceRegistry(path);
            }

            connections[path].SetService(serviceFactoryMethod);
        }

        /// <summary>
        /// The returned object restores the earlier service when disposed, so a using block limits
        /// the replacement to that scope.
        /// </summary>
        internal static IDisposable SetTemporaryService<T>(string path, T service)
        {
            path = WorkflowModule.NormalizePath(path);
            return new TemporaryService<T>(path, service);
        }

        /// <summary>
        /// Drops the whole registry for the path, so a later Find builds a fresh one with the
        /// default wrappers; the path is matched as given.
        /// </summary>
        internal static void Clear(string path)
        {
            if (connections.ContainsKey(path))
            {
                connections.Remove(path);
            }
        }

        /// <summary>
        /// Each native service is looked up once through ServiceManager and wrapped; the factories
        /// just return these captured wrappers, so every Find on this path gets the same instances.
        /// </summary>
        private ServiceRegistry(string path)
        {
            IWorkflowConnectionService connSvc = new ConnectionServiceWrapper(ServiceManager.Find<INativeWorkflowConnectionService>());
            IJobService jobSvc = new JobServiceWrapper(ServiceManager.Find<INativeJobService>());

            IConfigurationService configSvc = new ConfigurationServiceWrapper(ServiceManager.Find<INativeConfigurationService>());
            IWorkflowExecutionService execSvc = new WorkflowExecutionServiceWrapper(ServiceManager.Find<INativeWorkflowExecutionService>());

            this.SetService<IWorkflowConnectionService>(() => connSvc);
            this.SetService<IJobService>(() => jobSvc);
            this.SetService<IConfigurationService>(() => configSvc);
            this.SetService<IWorkflowExecutionService>(() => execSvc);
        }

        /// <summary>
        /// Records the service currently registered for T on the path, installs the replacement,
        /// and on Dispose registers the recorded object again.
        /// </summary>
        private sealed class TemporaryService<T> : IDisposable
        {
            private T existing;
            private String path;

            public TemporaryService(String path, T service)
            {
                this.path = path;
                try
                {
                    // Find creates the registry with its four defaults if none existed, so this
                    // fails only for a type with neither a default nor an earlier registration.
                    this.existing = ServiceRegistry.Find<T>(this.path);
                }
                catch (ArgumentException ex)
                {
                    throw new ArgumentException("This service does not replace an existing registered server. If using inferred types, ensure the type is the type to override, not the type of a stub", ex);
                }

                ServiceRegistry.SetService<T>(this.path, () => service);
            }

            public void Dispose()
            {
                // Disposing more than once just sets the same recorded service again.
                ServiceRegistry.SetService<T>(this.path, () => this.existing);
            }
        }
    }

    internal static class DateUtilities
    {
        /// <summary>
        /// Drops the time of day and adds twelve hours, keeping the DateTime Kind; for example 2:30
        /// p.m. or 1 a.m. on a given day both become 12:00 of that same day.
        /// </summary>
        public static DateTime ConvertTimeToMidday(DateTime input)
        {
            DateTime output = input.Date;
            output = output.AddHours(12); // Meid-day
            return output;
        }
    }

    internal static class PercentageUtilities
    {
        /// <summary>
        /// Expects a value on a 0–100 scale and divides by 100 because the P format multiplies by
        /// 100 again; precision "00" means no decimals, so 37 becomes 0.37 and prints as 37 with
        /// the current culture's percent sign and spacing.
        /// </summary>
        public static string GetLocalizedPercentage(double value)
        {
            return string.Format("{0:P00}", value / 100);
        }
    }

    internal static class PathUtilities
    {
        /// <summary>
        /// Appends a trailing separator to directories so Uri treats them as folders; without it
        /// MakeRelativeUri would take the last folder as a file name and leave it out of the base.
        /// File names are returned unchanged.
        /// </summary>
        private static string GetFullName(FileSystemInfo path)
        {
            var fullName = path.FullName;
            if (path is DirectoryInfo && fullName[fullName.Length - 1] != Path.DirectorySeparatorChar)
            {
                fullName += Path.DirectorySeparatorChar;                
            }
            return fullName;
        }

        /// <summary>
        /// Returns the path of one file system item relative to another.
        /// </summary>
        /// <param name="from">The item that the relative path leads to.</param>
        /// <param name="relativeTo">The item that the relative path starts from.</param>
        /// <returns>The relative path from <paramref name="relativeTo"/> to <paramref name="from"/>.</returns>
        public static string GetRelativePath(FileSystemInfo from, FileSystemInfo relativeTo)
        {
            if (from == null)
            {
                throw new ArgumentNullException(nameof(from));
            }

            if (relativeTo == null)
            {
                throw new ArgumentNullException(nameof(relativeTo));
            }

            string relativeFromPath = GetFullName(from);
            string relativeToPath = GetFullName(relativeTo);

            var fromUri = new Uri(relativeFromPath);
            var relToUri = new Uri(relativeToPath);

            // MakeRelativeUri escapes characters such as spaces, so the result is unescaped;
            // separators come back as forward slashes, e.g. file C:\a\b\c.txt relative to
            // directory C:\a gives b/c.txt.
            string relativePath = Uri.UnescapeDataString(relToUri.MakeRelativeUri(fromUri).OriginalString);

            return relativePath;
        }

        /// <summary>
        /// A file given as the base is replaced by its folder so the relative path resolves beside
        /// it, and GetFullPath collapses .. segments; e.g. ..\x.txt against file C:\a\b\m.aprx
        /// gives C:\a\x.txt. An absolute relativePath passes through Combine unchanged.
        /// </summary>
        public static string MakeAbsolutePath(string relativePath, FileSystemInfo relativeTo)
        {
            if (relativeTo is FileInfo)
            {
                relativeTo = ((FileInfo)relativeTo).Directory;
            }

            return new FileInfo(Path.GetFullPath(Path.Combine(GetFullName(relativeTo), relativePath))).FullName;
        }

        /// <summary>
        /// Returns the name unchanged when no file exists there; otherwise tries name (1).ext, name
        /// (2).ext and so on in the same folder until one is free, e.g. report.txt becomes report
        /// (1).txt. Only files are checked, not directories, and after Int16.MaxValue tries the
        /// last candidate is returned whether or not it exists.
        /// </summary>
        public static string MakeUniqueName(string absoluteName)
        {
            string outputPath = absoluteName;
            string directoryName = null;
            string name = null;
            string extension = null;

            int idx = 0;
            while (File.Exists(outputPath) && idx < Int16.MaxValue)
            {
                if (directoryName == null)
                {
                    // just do this once, and keep using the string
                    FileInfo fi = new FileInfo(absoluteName);
                    directoryName = fi.DirectoryName;
                    name = Path.GetFileNameWithoutExtension(fi.Name);
                    extension = fi.Extension;
                }

                // The pre-increment makes the first candidate number 1, and the folder, name and
                // extension come from the original name each time, so suffixes never stack.
                outputPath = Path.Combine(directoryName, String.Format("{0} ({1}){2}", name, ++idx, extension));
            }

            return outputPath;
        }
    }
}
