using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Templates
{
  /// <summary>
  /// A template of a map member's new rows: its CIM definition (name, description, tags, default
  /// values) and the tool that creates with it. The current template is the template manager's.
  /// </summary>
  public abstract partial class EditingTemplate
  {
    private readonly CIMEditingTemplate _definition;
    private Inspector _inspector;

    internal EditingTemplate(MapMember mapMember, CIMEditingTemplate definition, string defaultToolID)
    {
      MapMember = mapMember;
      _definition = definition;
      DefaultToolID = defaultToolID;
    }

    /// <summary>The template the create tools use now (null when none is current).</summary>
    public static EditingTemplate Current => EditingModuleInternal.TemplateManager.CurrentTemplate;

    public string Name => _definition.Name;

    public string Description => _definition.Description;

    public MapMember MapMember { get; }

    public Layer Layer => MapMember as Layer;

    /// <summary>The id of the tool that creates with the template.</summary>
    public string DefaultToolID { get; }

    public CIMEditingTemplate GetDefinition() => _definition;

    /// <summary>Whether the template is a preset: one made of several templates (a group template).</summary>
    public bool IsPresetTemplate => _definition is CIMGroupEditingTemplate;

    /// <summary>The geometry type of the features the template makes; Unknown for a table's rows.</summary>
    public ArcGIS.Core.Geometry.GeometryType GetShapeType() => EditUtil.GetShapeType(Layer);

    /// <summary>
    /// The attributes of the rows the template creates: the map member's fields with the
    /// template's default values. Read on the worker thread the first time.
    /// </summary>
    public Inspector Inspector
    {
      get
      {
        if (_inspector == null)
        {
          var inspector = new Inspector();
          inspector.LoadSchema(MapMember);
          if (_definition is CIMBasicRowTemplate rowTemplate && rowTemplate.DefaultValues != null)
          {
            foreach (var value in rowTemplate.DefaultValues)
            {
              if (inspector.FindInspectorAttribute(value.Key) != null)
                inspector[value.Key] = value.Value;
            }
          }
          _inspector = inspector;
        }
        return _inspector;
      }
    }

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
