using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Templates
{
  /// <summary>
  /// A template of a map member's new rows: its CIM definition (name, description, tags, default
  /// values) and the tool that creates with it. The current template (Current), the template's shape type
  /// (GetShapeType) and its attributes (Inspector) are the editing part's (EditingTemplateExtensions).
  /// </summary>
  public abstract partial class EditingTemplate
  {
    private readonly CIMEditingTemplate _definition;

    internal EditingTemplate(MapMember mapMember, CIMEditingTemplate definition, string defaultToolID)
    {
      MapMember = mapMember;
      _definition = definition;
      DefaultToolID = defaultToolID;
    }

    /// <summary>Reads the editing part's current template (its template manager sets it); MapTool.CurrentTemplate reads it.</summary>
    internal static Func<EditingTemplate> CurrentTemplateSource { get; set; }

    public string Name => _definition.Name;

    public string Description => _definition.Description;

    public MapMember MapMember { get; }

    public Layer Layer => MapMember as Layer;

    /// <summary>The id of the tool that creates with the template.</summary>
    public string DefaultToolID { get; }

    public CIMEditingTemplate GetDefinition() => _definition;

    /// <summary>Whether the template is a preset: one made of several templates (a group template).</summary>
    public bool IsPresetTemplate => _definition is CIMGroupEditingTemplate;

    /// <summary>Makes the template's tool the current tool.</summary>
    public Task ActivateDefaultToolAsync() => FrameworkApplication.SetCurrentToolAsync(DefaultToolID);
  }

  /// <summary>A template of a table's rows.</summary>
  public class EditingRowTemplate : EditingTemplate
  {
    internal EditingRowTemplate(MapMember mapMember, CIMEditingTemplate definition, string defaultToolID)
      : base(mapMember, definition, defaultToolID)
    {
    }
  }

  /// <summary>A template of a feature layer's features.</summary>
  public class EditingFeatureTemplate : EditingRowTemplate
  {
    internal EditingFeatureTemplate(MapMember mapMember, CIMEditingTemplate definition, string defaultToolID)
      : base(mapMember, definition, defaultToolID)
    {
    }
  }
}
