using System.Runtime.CompilerServices;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Internal.Editing;

namespace ArcGIS.Desktop.Editing.Templates
{
  /// <summary>
  /// The members of the mapping part's EditingTemplate that need the editing part: the current template
  /// (the template manager's), the shape type of the features it makes and the attributes of its rows.
  /// </summary>
  public static class EditingTemplateExtensions
  {
    private static readonly ConditionalWeakTable<EditingTemplate, Inspector> Inspectors = new ConditionalWeakTable<EditingTemplate, Inspector>();

    extension(EditingTemplate)
    {
      /// <summary>The template the create tools use now (null when none is current).</summary>
      public static EditingTemplate Current => EditingModuleInternal.TemplateManager.CurrentTemplate;
    }

    extension(EditingTemplate template)
    {
      /// <summary>The geometry type of the features the template makes; Unknown for a table's rows.</summary>
      public ArcGIS.Core.Geometry.GeometryType GetShapeType() => EditUtil.GetShapeType(template.Layer);

      /// <summary>
      /// The attributes of the rows the template creates: the map member's fields with the
      /// template's default values. Read on the worker thread the first time.
      /// </summary>
      public Inspector Inspector => Inspectors.GetValue(template, ReadInspector);
    }

    private static Inspector ReadInspector(EditingTemplate template)
    {
      var inspector = new Inspector();
      inspector.LoadSchema(template.MapMember);
      if (template.GetDefinition() is CIMBasicRowTemplate rowTemplate && rowTemplate.DefaultValues != null)
      {
        foreach (var value in rowTemplate.DefaultValues)
        {
          if (inspector.FindInspectorAttribute(value.Key) != null)
            inspector[value.Key] = value.Value;
        }
      }
      return inspector;
    }
  }
}
