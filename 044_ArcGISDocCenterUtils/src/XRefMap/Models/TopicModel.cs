namespace ArcGIS.DocCenter.Utils.XRefMap.Models;

/// <summary>
/// One topic (page) of a documentation set, read from the set's XRef map.
/// </summary>
public class TopicModel
{
    /// <summary>
    /// The unique identifier of the topic.
    /// </summary>
    public string Uid { get; set; }

    /// <summary>
    /// The display name of the topic.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The page of the topic, relative to the documentation set, e.g. intro.html.
    /// </summary>
    public string Href { get; set; }

    /// <summary>
    /// The sections (anchors) inside the topic's page.
    /// </summary>
    public List<SectionModel> Sections { get; set; } = [];

    public override string ToString()
    {
        return $"{Uid} ({Href})";
    }
}
