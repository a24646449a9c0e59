using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// The editing templates of the map members (read from their CIM definitions the first time, and
  /// written back there when one is created) and the current template.
  /// </summary>
  public sealed class TemplateManager
  {
    private readonly Dictionary<MapMember, List<EditingTemplate>> _templates = new Dictionary<MapMember, List<EditingTemplate>>();
    private readonly object _currentLock = new object();
    private EditingTemplate _current;

    public TemplateManager()
    {
      EditingTemplate.CurrentTemplateSource = () => CurrentTemplate;
    }

    /// <summary>The template the create tools use now.</summary>
    public EditingTemplate CurrentTemplate
    {
      get
      {
        lock (_currentLock)
          return _current;
      }
    }

    /// <summary>
    /// Makes the template current (of the map's pane, which is the active one); the subscribers hear of a change when
    /// told to publish.
    /// </summary>
    public Task SetCurrentTemplateAsync(EditingTemplate template, Map map, bool publish)
    {
      EditingTemplate outgoing;
      lock (_currentLock)
      {
        outgoing = _current;
        _current = template;
      }
      if (publish && !ReferenceEquals(outgoing, template))
        ActiveTemplateChangedEvent.Publish(new ActiveTemplateChangedEventArgs(template, outgoing));
      return Task.CompletedTask;
    }

    /// <summary>The templates of the map's layers and standalone tables.</summary>
    public Task<IEnumerable<EditingTemplate>> GetTemplatesAsync(Map map) =>
      QueuedTask.Run(() => map.GetLayersAsFlattenedList().Cast<MapMember>().Concat(map.StandaloneTables).SelectMany(Templates).ToList().AsEnumerable());

    public Task<IEnumerable<EditingTemplate>> GetTemplatesAsync(MapMember mapMember) =>
      QueuedTask.Run(() => Templates(mapMember).ToList().AsEnumerable());

    /// <summary>The map member's template of the name (null when it has none). Runs on the worker thread.</summary>
    /// <summary>The map member's templates. Call on the worker thread.</summary>
    public IList<EditingTemplate> GetTemplates(MapMember mapMember) => Templates(mapMember).ToList();

    public EditingTemplate GetTemplate(MapMember mapMember, string name) => Templates(mapMember).FirstOrDefault(template => template.Name == name);

    /// <summary>Whether the map member has a template. Runs on the worker thread.</summary>
    public bool HasAnyTemplatesForMember(MapMember mapMember) => Templates(mapMember).Count > 0;

    /// <summary>
    /// Adds a template to the map member's definition: the default values are the inspector's
    /// values (its geometry left out), the tags are kept separated by semicolons and the filtered
    /// tools are those the template does not offer.
    /// </summary>
    public Task<EditingTemplate> CreateTemplateAsync(MapMember mapMember, string name, string description, Inspector defaultValues,
      string defaultToolID, string[] tags = null, string[] toolFilter = null)
    {
      return QueuedTask.Run(() =>
      {
        var definition = new CIMRowTemplate
        {
          Name = name,
          Description = description,
          DefaultToolGUID = defaultToolID,
          Tags = tags == null ? null : string.Join(";", tags),
          ExcludedToolGUIDs = toolFilter,
          DefaultValues = defaultValues?.Where(attribute => !attribute.IsGeometryField && attribute.CurrentValue != null)
            .ToDictionary(attribute => attribute.FieldName, attribute => attribute.CurrentValue),
        };
        var templates = Templates(mapMember);
        switch (mapMember)
        {
          case BasicFeatureLayer layer when layer.GetDefinition() is CIMBasicFeatureLayer layerDefinition:
            layerDefinition.FeatureTemplates = (layerDefinition.FeatureTemplates ?? new CIMEditingTemplate[0]).Append(definition).ToArray();
            layer.SetDefinition(layerDefinition);
            break;
          case StandaloneTable table when table.GetDefinition() is CIMStandaloneTable tableDefinition:
            tableDefinition.RowTemplates = (tableDefinition.RowTemplates ?? new CIMEditingTemplate[0]).Append(definition).ToArray();
            table.SetDefinition(tableDefinition);
            break;
        }
        var template = MakeTemplate(mapMember, definition);
        lock (_templates)
          templates.Add(template);
        return template;
      });
    }

    private List<EditingTemplate> Templates(MapMember mapMember)
    {
      lock (_templates)
      {
        if (_templates.TryGetValue(mapMember, out var known))
          return known;
      }
      var definitions = mapMember switch
      {
        BasicFeatureLayer layer => (layer.GetDefinition() as CIMBasicFeatureLayer)?.FeatureTemplates,
        StandaloneTable table => table.GetDefinition()?.RowTemplates,
        _ => null,
      };
      var templates = (definitions ?? new CIMEditingTemplate[0]).Select(definition => MakeTemplate(mapMember, definition)).ToList();
      lock (_templates)
      {
        if (!_templates.TryGetValue(mapMember, out var known))
          _templates[mapMember] = known = templates;
        return known;
      }
    }

    private static EditingTemplate MakeTemplate(MapMember mapMember, CIMEditingTemplate definition) =>
      mapMember is BasicFeatureLayer
        ? new EditingFeatureTemplate(mapMember, definition, definition.DefaultToolGUID)
        : new EditingRowTemplate(mapMember, definition, definition.DefaultToolGUID);
  }
}
