/*
 * Supplies the application's configuration: help locations and the application name come from
 * properties, and the framework's DAML database is replaced by one read from an embedded resource.
 * When the framework calls OnUpdateDatabase, the code picks the executing assembly or a localized
 * satellite assembly and finds a manifest resource whose name ends in the given suffix. It parses
 * that resource, removes one tab element by id through CustomizeDAML and RemoveDAMLElementsById,
 * and puts the result into the passed database. Failures go to the event log instead of being
 * thrown. The help start page is computed on first read and then cached in a field.
 */
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Drone2Map
{
    internal class Drone2MapConfigurationManager : ArcGIS.Desktop.Framework.ConfigurationManager,
                                           ArcGIS.Desktop.Internal.Framework.Contracts.IConfigurationHelp
    {
        /// <summary>
        /// Compared with the current UI culture; when they are equal, the executing assembly itself
        /// is the resource source.
        /// </summary>
        private static readonly CultureInfo enUsCulture = CultureInfo.CreateSpecificCulture("en-US");
        private string _helpStartPageForVersion;

        #region IConfigurationHelp implementation

        public string WebHelpURL
        {
            get
            {
                return @"https://doc.arcgis.com/";
            }
        }
        public string HelpStartPage
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_helpStartPageForVersion))
                {
                    // Strips the product name from ProductAndVersion to leave the version text,
                    // e.g. the product name followed by "3.1" gives "3.1".
                    string version = FrameworkApplication.ProductAndVersion?.Replace("Drone2Map", "");
                    if (string.IsNullOrWhiteSpace(version))
                    {
                        _helpStartPageForVersion = @"drone2map/latest/get-started/what-is-drone2map.htm";
                    }
                    else
                    {
                        // For version "3.1" the path segment "/latest/" becomes "/3.1/".
                        _helpStartPageForVersion = @"drone2map/latest/get-started/what-is-drone2map.htm".Replace("/latest/", @"/" + version + @"/");
                    }
                }
                return _helpStartPageForVersion;
            }
        }
        protected internal override string ApplicationName
        {
            get
            {
                return FrameworkApplication.ProductID;
            }
        }
        #endregion IConfigurationHelp implementation

        #region DAML
        /// <summary>
        /// Removes only the first descendant with that name whose id attribute is in ids; an
        /// element with no id is compared as an empty string, and any exception is swallowed.
        /// </summary>
        private void RemoveDAMLElementsById(XDocument doc, XName elementNsp, IReadOnlyList<string> ids)
        {
            if (doc == null || ids == null || elementNsp == null)
                return;
            try
            {
                var match = doc.Root.Descendants(elementNsp).Where(x => ids.Contains(x.Attribute("id")?.Value ?? string.Empty)).FirstOrDefault();
                if (match != null)
                    match.Remove();
            }
            catch { }
        }
        private void CustomizeDAML(XDocument doc)
        {
            if (doc == null)
                return;
            try
            {
                // Tab elements are looked up in the root element's namespace, so the match follows
                // whatever namespace the loaded document uses.
                XName elNsp = doc.Root.Name.Namespace + "tab";
                var removedIds = new List<string>() { "esri_mapping_tiles3dLayerDataTab" };
                RemoveDAMLElementsById(doc, elNsp, removedIds);
            }
            catch { }
        }
        #endregion DAML

        #region Database
        protected internal override void OnUpdateDatabase(XDocument database)
        {
            try
            {
                var assy = Assembly.GetExecutingAssembly();
                // Pass a resource assembly for localization
                if (!CultureInfo.CurrentUICulture.Equals(enUsCulture))
                {
                    try
                    {
                        // On failure it tries the parent culture, e.g. "fr-CA" falls back to "fr";
                        // if both fail, assy stays the executing assembly and an error is logged.
                        assy = assy.GetSatelliteAssembly(CultureInfo.CurrentUICulture);
                    }
                    catch
                    {
                        try
                        {
                            assy = assy.GetSatelliteAssembly(CultureInfo.CurrentUICulture.Parent);
                        }
                        catch
                        {
                            EventLog.Write(EventLog.EventType.Error, "Could not load satellite assembly", false);
                        }
                    }
                }
                // Takes the first resource name with the suffix; no match leads to the error log
                // in the else branch.
                var dmResName = assy?.GetManifestResourceNames()?.FirstOrDefault(x => x.EndsWith("ADDrone2Map"));
                if (string.IsNullOrWhiteSpace(dmResName) == false)
                {
                    using (Stream stream = assy.GetManifestResourceStream(dmResName))
                    {
                        XDocument daml = XDocument.Load(stream);
                        CustomizeDAML(daml);
                        // Replaces all child nodes of the framework's database with the customized
                        // root element.
                        database.ReplaceNodes(daml.Root);
                    }
                }
                else
                {
                    EventLog.Write(EventLog.EventType.Error, "Could not load internal Drone2Map Daml", false);
                }
            }
            catch (System.Exception ex)
            {
                // Logs a fixed message and then the exception text; the database keeps its content
                // if the failure came before ReplaceNodes.
                EventLog.Write(EventLog.EventType.Error, "Could not load internal Drone2Map Daml", false);
                EventLog.Write(EventLog.EventType.Error, ex.Message, false);
            }
        }
        #endregion Database
    }

}
