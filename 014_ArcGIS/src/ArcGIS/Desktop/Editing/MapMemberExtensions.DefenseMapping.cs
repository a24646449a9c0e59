using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  public static partial class MapMemberExtensions
  {
    /// <summary>The map member's editing template of the name (null when it has none). Call on the worker thread.</summary>
    public static EditingTemplate GetTemplate(this MapMember mapMember, string templateName) =>
      EditingModuleInternal.TemplateManager.GetTemplate(mapMember, templateName);
  }
}
