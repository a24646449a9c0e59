using System.Text.Json;

using ArcGIS.DocCenter.Utils.Helpers;
using ArcGIS.DocCenter.Utils.XRefMap.Models;

namespace ArcGIS.DocCenter.Utils.XRefMap;

/// <summary>
/// Reads the XRef map of a documentation set: the file xrefmap.json in the set's folder, holding
/// { "references": [ { "uid": ..., "name": ..., "href": ... }, ... ] }. A reference whose href has
/// a fragment (page.html#anchor) is a section of the topic of that page.
/// </summary>
public class XRefMapReader : IDisposable
{
    /// <summary>
    /// The name of the XRef map file in a documentation set's folder.
    /// </summary>
    public const string FileName = "xrefmap.json";

    private readonly string _file;
    private Stream _stream;

    /// <summary>
    /// Initializes a new instance of the <see cref="XRefMapReader"/> class.
    /// </summary>
    /// <param name="folder">The folder of the documentation set.</param>
    public XRefMapReader(string folder)
    {
        _file = Path.Combine(folder, FileName);
    }

    /// <summary>
    /// Reads all topics of the map; a set without a map has none.
    /// </summary>
    public async Task<List<TopicModel>> ReadAllAsync()
    {
        var topics = new List<TopicModel>();
        if (!File.Exists(_file))
        {
            return topics;
        }

        _stream = File.OpenRead(_file);
        using var json = await JsonDocument.ParseAsync(_stream);
        if (!json.RootElement.TryGetProperty("references", out var references))
        {
            return topics;
        }

        var sections = new List<(string Page, SectionModel Section)>();
        foreach (var reference in references.EnumerateArray())
        {
            var uid = Read(reference, "uid");
            var href = Read(reference, "href");
            if (string.IsNullOrEmpty(uid) || href is null)
            {
                continue;
            }

            if (href.TryParseFragment(out var page, out var fragment))
            {
                sections.Add((page, new SectionModel { Uid = uid, Name = fragment[1..] }));
            }
            else
            {
                topics.Add(new TopicModel { Uid = uid, Name = Read(reference, "name"), Href = href });
            }
        }

        // A section joins the topic of its page; a section whose page has no topic of its own is
        // reached through a topic for that page.
        foreach (var (page, section) in sections)
        {
            var topic = topics.FirstOrDefault(r => r.Href == page);
            if (topic is null)
            {
                topic = new TopicModel { Href = page };
                topics.Add(topic);
            }
            topic.Sections.Add(section);
        }

        return topics;
    }

    private static string Read(JsonElement reference, string name)
    {
        return reference.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
    }

    public void Dispose()
    {
        _stream?.Dispose();
        _stream = null;
        GC.SuppressFinalize(this);
    }
}
