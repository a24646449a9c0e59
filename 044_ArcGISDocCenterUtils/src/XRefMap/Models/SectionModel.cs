namespace ArcGIS.DocCenter.Utils.XRefMap.Models;

/// <summary>
/// A section of a topic's page, addressed by an anchor.
/// </summary>
public class SectionModel
{
    /// <summary>
    /// The unique identifier of the section.
    /// </summary>
    public string Uid { get; set; }

    /// <summary>
    /// The anchor of the section in its page, without the '#'.
    /// </summary>
    public string Name { get; set; }
}
