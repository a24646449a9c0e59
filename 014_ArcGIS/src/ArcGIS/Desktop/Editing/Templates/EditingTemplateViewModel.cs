using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Editing.Templates
{
  /// <summary>An editing template as the templates pane and its pickers list it: its name and its layer's.</summary>
  internal class EditingTemplateViewModel : PropertyChangedBase
  {
    public EditingTemplateViewModel(EditingTemplate template)
    {
      EditingTemplate = template;
    }

    public EditingTemplate EditingTemplate { get; }

    public string Name => EditingTemplate.Name;

    public string Description => EditingTemplate.Description;

    /// <summary>The name of the template's map member; empty when it has none.</summary>
    public string LayerName => EditingTemplate.MapMember?.Name ?? "";

    /// <summary>The URI of the template's map member; null when it has none.</summary>
    public string LayerURI => EditingTemplate.MapMember?.URI;

    public override string ToString() => Name;
  }
}
