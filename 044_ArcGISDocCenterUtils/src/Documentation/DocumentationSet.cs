using ArcGIS.DocCenter.Utils.Documentation.Interfaces;
using ArcGIS.DocCenter.Utils.Documentation.Models;
using ArcGIS.DocCenter.Utils.XRefMap;
using ArcGIS.DocCenter.Utils.XRefMap.Models;

namespace ArcGIS.DocCenter.Utils.Documentation;

/// <summary>
/// Represents a single documentation set for a specific product, version, and language.
/// </summary>
public class DocumentationSet : IDocumentationSets, IDisposable
{
    #region Data members

    private bool disposedValue;

    #endregion Data members

    #region Properties

    /// <summary>
    /// Gets the language of the documentation set.
    /// </summary>
    public string Language { get; private set; } = string.Empty;

    /// <summary>
    /// Gets the product associated with the documentation set.
    /// </summary>
    public string Product { get; private set; } = string.Empty;

    /// <summary>
    /// Gets the version of the documentation set.
    /// </summary>
    public string Version { get; private set; } = string.Empty;

    /// <summary>
    /// Gets the file system path to the documentation set.
    /// </summary>
    public string Path { get; private set; } = string.Empty;

    /// <summary>
    /// Gets the list of topics parsed from the set's XRef maps.
    /// </summary>
    public List<TopicModel> Topics { get; private set; } = [];

    /// <summary>
    /// Gets a value indicating whether the set is installed and accessible.
    /// </summary>
    public bool IsInstalled
    {
        get
        {
            // Path must be absolute, since Uri rejects a relative one; a file URI maps to its
            // local path.
            var path = new Uri(Path);
            return Directory.Exists(path.LocalPath);
        }
    }

    #endregion Properties

    #region Public methods

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentationSet"/> class.
    /// </summary>
    /// <param name="language">Documentation language.</param>
    /// <param name="product">Product name.</param>
    /// <param name="version">Product version.</param>
    /// <param name="path">Root path to documentation resources.</param>
    public DocumentationSet(string language, string product, string version, string path)
    {
        Language = language;
        Product = product;
        Version = version;
        Path = path;
    }

    /// <summary>
    /// Returns a string representation of the documentation set metadata.
    /// </summary>
    /// <returns>A formatted string describing this documentation set.</returns>
    public override string ToString()
    {
        // Reads IsInstalled, so this can throw when Path is not absolute.
        return $"\n=======DocSet========\nIsInstalled: {IsInstalled}\nLanguage: {Language}\nProduct: {Product}\nVersion: {Version}\nPath: {Path}\n====End of DocSet====\n";
    }

    /// <summary>
    /// Reads XRef map data for the documentation set and populates topics.
    /// </summary>
    /// <param name="xRefMapPath">Optional override path to XRef resources.</param>
    /// <returns>A task that represents the completion of the asynchronous operation.</returns>
    public async Task InitializeAsync(string xRefMapPath = null)
    {
        // A null argument falls back to Path; the read replaces Topics rather than adding to them.
        var path = new Uri(xRefMapPath ?? Path);

        using var xRefMapReader = new XRefMapReader(path.LocalPath);
        Topics = await xRefMapReader.ReadAllAsync();
    }

    #endregion Public methods

    #region Private methods

    /// <summary>
    /// Gets the topic for the specified UID.
    /// </summary>
    /// <param name="uid">The UID of the topic to retrieve.</param>
    public DocumentationSetResultModel this[string uid]
    {
        get
        {
            // Built as language/product/version/topicHref, plus #sectionName when the uid names a
            // section, e.g. en/pro/3.4/intro.html#setup.
            var href = $"{Language}/{Product}/{Version}";
            // A topic whose own Uid matches wins over a topic that only contains a matching
            // section.
            var topic = Topics.FirstOrDefault(r => r?.Uid == uid) ?? Topics.FirstOrDefault(r => r?.Sections?.Any(i => i.Uid == uid) == true);

            if (topic is not null)
            {
                href += "/" + topic?.Href;
                var section = topic?.Sections?.FirstOrDefault(r => r?.Uid == uid);
                if (section is not null)
                {
                    href += "#" + section.Name;
                }
            }
            else
            {
                // No match gives an empty Href and a null Topic; a result object is always
                // returned, so callers test Topic.
                href = string.Empty;
            }

            return new()
            {
                Topic = topic,
                Href = href,
                Language = Language,
                Product = Product,
                Version = Version
            };
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        // Holds no resources, so disposing only sets the flag.
        if (!disposedValue)
        {
            disposedValue = true;
        }
    }

    /// <summary>
    /// Disposes the documentation set and associated resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion Private methods
}
