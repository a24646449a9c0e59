using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// Holds the definitions of the locators that the locator properties sheet edits: read from the find
  /// service, changed section by section by the pages, and written back to the locators that changed.
  /// </summary>
  internal class LocatorPropertyManager
  {
    private readonly Dictionary<FindProvider, string> _definitions = new Dictionary<FindProvider, string>();
    private readonly HashSet<FindProvider> _toModify = new HashSet<FindProvider>();
    private int _projectID;
    private int _viewerID = -1;
    private string _mapPath = string.Empty;
    private readonly Dictionary<string, SpatialReference> _spatialReferences = new Dictionary<string, SpatialReference>();

    public LocatorPropertyManager(IEnumerable<FindProvider> findProviders)
    {
      FindProviders = new List<FindProvider>(findProviders ?? Enumerable.Empty<FindProvider>());
    }

    public List<FindProvider> FindProviders { get; }

    /// <summary>The properties of the locator shared by the pages.</summary>
    public LocProps LocatorProperties { get; set; } = new LocProps();

    /// <summary>The name of the locator the sheet edits (its first find provider's).</summary>
    public string FindProviderName => FindProviders.FirstOrDefault()?.Name;

    /// <summary>The named locator's spatial reference: the one set on the sheet, else the one the find service gives.</summary>
    public async Task<LocatorSpatialReference> GetFindProviderSpatialReference(string findProviderName)
    {
      if (findProviderName != null && _spatialReferences.TryGetValue(findProviderName, out SpatialReference spatialReference))
        return new LocatorSpatialReference(spatialReference);
      var provider = FindProviders.FirstOrDefault(p => p.Name == findProviderName);
      var findManager = ServiceManager.Find<IInternalCatalogFindManager>();
      if (provider == null || findManager == null)
        return null;
      return new LocatorSpatialReference(provider.Name, await findManager.QueryFindProviderSpatialReferenceAsync(_projectID, _viewerID, _mapPath, provider.Path, provider.Name));
    }

    /// <summary>Keeps the spatial reference chosen for the named locator (its property control writes it into the definition).</summary>
    public Task SetFindProviderSpatialReference(string findProviderName, SpatialReference spatialReference)
    {
      if (findProviderName != null)
        _spatialReferences[findProviderName] = spatialReference;
      return Task.CompletedTask;
    }

    /// <summary>The coordinate systems the locators offer the picker: none, as the find service lists none.</summary>
    public Task<List<System.Tuple<string, ICoordinateSystemInfoInterop>>> GetFindProviderSpatialReferenceInfos() =>
      Task.FromResult(new List<System.Tuple<string, ICoordinateSystemInfoInterop>>());

    /// <summary>Reads each locator's definition from the find service (in the map and view given).</summary>
    public async Task LoadAsync(int projectID, int viewerID, string mapPath)
    {
      _projectID = projectID;
      _viewerID = viewerID;
      _mapPath = mapPath ?? string.Empty;
      var findManager = ServiceManager.Find<IInternalCatalogFindManager>();
      if (findManager == null)
        return;
      foreach (var provider in FindProviders)
        SetLocatorDefinition(provider, await findManager.QueryFindProviderProperties(projectID, viewerID, _mapPath, provider.Path, provider.Name, string.Empty, Progressor.None));
    }

    /// <summary>Takes a locator's definition as read.</summary>
    internal void SetLocatorDefinition(FindProvider provider, string definition)
    {
      _definitions[provider] = definition;
      if (provider != FindProviders.FirstOrDefault())
        return;
      // The shared properties are read from the first locator's definition (a composite's participating locators with it).
      XElement element = null;
      try
      {
        element = string.IsNullOrEmpty(definition) ? null : XElement.Parse(definition);
      }
      catch (XmlException)
      {
      }
      int index = 0;
      var properties = new LocProps();
      properties.Init(element, ref index);
      LocatorProperties = properties;
    }

    /// <summary>The locator's definition with the changes made so far; null when none was read.</summary>
    public string GetLocatorDefinitionToModify(FindProvider provider) =>
      provider != null && _definitions.TryGetValue(provider, out string definition) ? definition : null;

    /// <summary>Marks the locator's definition as changed, to be written back.</summary>
    public void SetLocatorToModify(FindProvider provider)
    {
      if (provider != null && _definitions.ContainsKey(provider))
        _toModify.Add(provider);
    }

    /// <summary>
    /// Writes a page's section into the locator's definition: with replaceSection the section of that id is
    /// replaced whole, else each property of the page's section replaces the property of the same ref (or is
    /// added), and the others stay. A section the definition lacks is added.
    /// </summary>
    public void UpdateLocatorDefinitionToModify(FindProvider provider, int sectionID, string sectionXml, bool replaceSection)
    {
      string definition = GetLocatorDefinitionToModify(provider);
      if (string.IsNullOrEmpty(definition) || string.IsNullOrEmpty(sectionXml))
        return;
      var document = new XmlDocument();
      document.LoadXml(definition);
      var update = new XmlDocument();
      update.LoadXml(sectionXml);
      var newSection = (XmlElement)document.ImportNode(update.DocumentElement, true);
      var section = document.GetElementsByTagName("section").OfType<XmlElement>()
        .FirstOrDefault(s => s["sectionid"]?.InnerText?.Trim() == sectionID.ToString(System.Globalization.CultureInfo.InvariantCulture));
      if (section == null)
        document.DocumentElement.AppendChild(newSection);
      else if (replaceSection)
        section.ParentNode.ReplaceChild(newSection, section);
      else
      {
        foreach (XmlElement property in newSection.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "property").ToList())
        {
          var old = section.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name == "property" && e.GetAttribute("ref") == property.GetAttribute("ref"));
          if (old != null)
            section.ReplaceChild(property, old);
          else
            section.AppendChild(property);
        }
      }
      _definitions[provider] = document.OuterXml;
      _toModify.Add(provider);
    }

    /// <summary>Writes the changed definitions to their locators through the find service.</summary>
    public async Task ApplyAsync()
    {
      var findManager = ServiceManager.Find<IInternalCatalogFindManager>();
      if (findManager == null)
        return;
      foreach (var provider in _toModify.ToList())
      {
        await findManager.SetFindProviderProperties(_projectID, _viewerID, _mapPath, provider.Path, provider.Name, _definitions[provider], string.Empty, Progressor.None);
        _toModify.Remove(provider);
      }
    }
  }
}
