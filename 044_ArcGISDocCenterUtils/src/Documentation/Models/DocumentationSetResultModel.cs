using ArcGIS.DocCenter.Utils.XRefMap.Models;

namespace ArcGIS.DocCenter.Utils.Documentation.Models;

/// <summary>
/// Result of a topic lookup in the installed documentation sets
/// </summary>
public class DocumentationSetResultModel
{
    /// <summary>
    /// Topic to be found
    /// </summary>
    public TopicModel Topic { get; set; }
    /// <summary>
    /// The link to the original file.
    /// </summary>
    public string Href { get; set; }
    /// <summary>
    /// The language of the documentation set. Example: English (EN-US) for Href part "en/"
    /// </summary>
    public string Language { get; set; }
    /// <summary>
    /// The application name of the documentation set. Example: ArcGIS Pro for Href part "pro-app/"
    /// </summary>
    public string Product { get; set; }
    /// <summary>
    /// The version number of the product. Example: *latest* this means exactly what it is, the latest version of the product. You can alternatively find the version number in the URL path Example: 3.0 for Href part "pro-app/3.0/"
    /// </summary>
    public string Version { get; set; }

    /// <summary>
    /// Href is left out of this text, which lists only the language, product, version and topic,
    /// each on its own line.
    /// </summary>
    public override string ToString()
    {
        return $"\nLanguage: {Language}\nProduct: {Product}\nVersioin: {Version}\nTopic: {Topic}\n";
    }
}
