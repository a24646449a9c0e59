using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  public static partial class MapMemberExtensions
  {
    /// <summary>The map member's editing templates (the template manager's). Call on the worker thread.</summary>
    public static IList<EditingTemplate> GetTemplates(this MapMember mapMember) =>
      EditingModuleInternal.TemplateManager.GetTemplates(mapMember);
  }

  public static class CIMEditingTemplateExtensions
  {
    /// <summary>The tools (by id) that the template does not offer; the template keeps tool ids where it keeps its tools.</summary>
    public static void SetExcludedToolIDs(this CIMEditingTemplate template, string[] toolIDs) => template.ExcludedToolGUIDs = toolIDs;
  }
}
