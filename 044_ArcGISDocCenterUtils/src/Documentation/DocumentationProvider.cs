using System.Xml.Linq;

using ArcGIS.DocCenter.Utils.Documentation.Interfaces;
using ArcGIS.DocCenter.Utils.Documentation.Models;
using ArcGIS.DocCenter.Utils.Helpers;
using ArcGIS.DocCenter.Utils.Logging;

namespace ArcGIS.DocCenter.Utils.Documentation;

/// <summary>
/// Provides access and management of documentation sets, including offline and online sources.
/// </summary>
public class DocumentationProvider : IDisposable
{
    #region Data members

    private readonly string _language;
    private readonly string _product;
    private readonly string _version;
    /// <summary>
    /// The cross-links file sits beside the application's base directory, not under the root
    /// folder.
    /// </summary>
    private readonly string _xmlFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ArcGIS.DocCenter.Utils.XML");
    private readonly Logger _logger = new("ArcGIS.DocCenter.Utils.DocProvider.log.txt");
    private readonly List<IDocumentationSets> _docSets = [];

    /// <summary>
    /// Stays offline until Configure says otherwise.
    /// </summary>
    private bool _isOffline = true;
    private string _rootFolder = string.Empty;
    private bool disposedValue;

    #endregion Data members

    #region Properties

    /// <summary>
    /// Gets the default href for the documentation.
    /// </summary>
    public string DefaultHref => $"{_language}/{_product}/{_version}";

    /// <summary>
    /// Gets a value indicating whether the documentation set is installed.
    /// </summary>
    public bool IsDocumentationSetInstalled => _docSets.All(r => r.IsInstalled);

    #endregion Properties

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentationProvider"/> class.
    /// </summary>
    /// <param name="language">The language of the documentation.</param>
    /// <param name="product">The product of the documentation.</param>
    /// <param name="version">The version of the documentation.</param>
    public DocumentationProvider(string language, string product, string version)
    {
        _language = language;
        _product = product;
        _version = version;
    }

    #endregion Constructors

    #region Public methods

    /// <summary>
    /// Configures the provider with a root folder and offline setting.
    /// </summary>
    /// <param name="rootFolder">The root folder for documentation sets.</param>
    /// <param name="isOffline">Whether to load offline documentation.</param>
    /// <returns>The configured <see cref="DocumentationProvider"/> instance.</returns>
    public DocumentationProvider Configure(string rootFolder, bool isOffline)
    {
        // Call before LoadAsync, which reads both fields; returning this lets the calls chain.
        _rootFolder = rootFolder;
        _isOffline = isOffline;

        _logger.Info($"Configure - rootFolder: {_rootFolder}, isOffline: {isOffline}");

        return this;
    }

    /// <summary>
    /// Loads documentation sets asynchronously based on configuration and cross-links XML.
    /// </summary>
    /// <returns>A task representing the loaded <see cref="DocumentationProvider"/> instance.</returns>
    public async Task<DocumentationProvider> LoadAsync()
    {
        // Cleared first so calling LoadAsync again does not stack duplicate sets.
        foreach (var oldDocSet in _docSets)
        {
            oldDocSet.Dispose();
        }
        _docSets.Clear();
        try
        {
            // Offline, C:\docs with en, pro, 3.4 gives C:\docs\en\pro\3.4; online, the root is
            // used as is.
            var path = _isOffline ? Path.Combine(_rootFolder, _language, _product, _version) : _rootFolder;

            // The main set is added first, so its topics win over linked sets in GetTopicById.
            var docSet = new DocumentationSet(_language, _product, _version, path);
            await docSet.InitializeAsync(path);

            _docSets.Add(docSet);

            _logger.Info($"LoadAsync - isOffline: {_isOffline}");
            _logger.Info("LoadAsync - path: " + path);
            _logger.Info($"LoadAsync - docSet: {docSet}");
            _logger.Info($"LoadAsync - docSet.Topics.Count: {docSet.Topics.Count}");

            // The cross-links file is optional; without it only the main set is loaded.
            if (File.Exists(_xmlFile))
            {
                var xDoc = XDocument.Load(_xmlFile);

                _logger.Info("LoadAsync - cross links docSets: " + _xmlFile + "\n");

                // A missing child element yields null for that field rather than skipping the
                // entry.
                var docSetDeps = xDoc.Descendants("DocSet").Select(docElement => new
                {
                    Language = docElement.Element("Language")?.Value,
                    Product = docElement.Element("Product")?.Value,
                    Version = docElement.Element("Version")?.Value,
                    Path = docElement.Element("Path")?.Value
                }).ToList();

                _logger.Info($"LoadAsync - docSetDeps: {docSetDeps.Count}\n");
                foreach (var docSetDep in docSetDeps)
                {
                    // Online, the linked set's Path goes under the root instead of
                    // language/product/version.
                    path = _isOffline ? Path.Combine(_rootFolder, docSetDep.Language, docSetDep.Product, docSetDep.Version) : Path.Combine(_rootFolder, docSetDep.Path);

                    // Linked sets take this provider's language, whatever the entry's Language
                    // says.
                    docSet = new DocumentationSet(_language, docSetDep.Product, docSetDep.Version, path);
                    await docSet.InitializeAsync(path);

                    _docSets.Add(docSet);

                    _logger.Info("LoadAsync - path: " + path);
                    _logger.Info($"LoadAsync - docSet: {docSet}");
                    _logger.Info($"LoadAsync - docSet.Topics.Count: {docSet.Topics.Count}\n");
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure, such as a null field reaching Path.Combine, stops loading; sets already
            // added stay, and nothing is thrown.
            _logger.Error("LoadAsync - error: " + ex.Message + "\n");
        }

        return this;
    }

    /// <summary>
    /// Checks if document sets exist in the specified root folder.
    /// </summary>
    /// <param name="rootFolder">The root folder to check.</param>
    /// <returns>True if all document sets exist, False otherwise.</returns>
    public bool DocSetsExist(string rootFolder = "")
    {
        // With no root given, each set's own path is checked; with no sets loaded, either branch
        // returns true.
        if (string.IsNullOrEmpty(rootFolder))
        {
            return IsDocumentationSetInstalled;
        }

        var docSetsExist = true;
        foreach (var docSet in _docSets)
        {
            // rootFolder must be absolute, since Uri rejects a relative path; checking stops at
            // the first missing set.
            var path = new Uri(Path.Combine(rootFolder, docSet.Language, docSet.Product, docSet.Version));
            docSetsExist = Directory.Exists(path.LocalPath);
            if (!docSetsExist) break;
        }
        return docSetsExist;
    }

    /// <summary>
    /// Retrieves the href for a given UID.
    /// </summary>
    /// <param name="uid">The UID to search for.</param>
    /// <returns>The href for the UID, or default href if not found.</returns>
    public string GetHrefById(string uid)
    {
        // A uid with a fragment is looked up by its resource part, and the fragment is appended to
        // the found href.
        if (StringEx.TryParseFragment(uid, out var resource, out var fragment))
        {
            uid = resource;
        }

        _logger.Info("GetHrefById - uid: " + uid);
        var result = GetTopicById(uid);
        _logger.Info("GetHrefById - result: " + result?.Href);

        // Unknown uids fall back to DefaultHref, e.g. en/pro/3.4, never an empty string.
        if (result is null || result?.Topic is null)
        {
            return DefaultHref;
        }

        _logger.Info("GetHrefById - result: " + result.Href);
        return result.Href + fragment;
    }

    /// <summary>
    /// Retrieves a topic by its UID from the loaded document sets.
    /// </summary>
    /// <param name="uid">The UID to search for.</param>
    /// <returns>The <see cref="DocumentationSetResultModel"/> if found.</returns>
    public DocumentationSetResultModel GetTopicById(string uid)
    {
        DocumentationSetResultModel result = null;

        _logger.Info($"GetTopicById - _docSets.Count: {_docSets.Count}");
        _logger.Info($"GetTopicById - _docSets[0].Topics.Count: {_docSets.FirstOrDefault()?.Topics.Count}");

        // First hit in load order wins; with no match, the last set's empty result comes back, or
        // null when no sets are loaded.
        foreach (var docSet in _docSets)
        {
            result = docSet[uid];
            if (result?.Topic is not null)
                break;
        }

        return result;
    }

    #endregion Public methods

    #region Private methods

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                // Repeated calls do nothing once disposedValue is set.
                foreach (var docSet in _docSets)
                {
                    docSet.Dispose();
                }

                _docSets.Clear();
                _logger.Dispose();
            }

            disposedValue = true;
        }
    }

    /// <summary>
    /// Disposes the provider and all resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion Private methods
}
