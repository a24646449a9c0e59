using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public partial class FeatureLayer
  {
    /// <summary>Adds a visible label class of the name (Arcade expressions) to the layer's definition (on the worker thread).</summary>
    public void AddLabelClass(string name)
    {
      if (!(GetDefinition() is CIMGeoFeatureLayerBase definition))
        return;
      var labelClass = new CIMLabelClass { Name = name, Visibility = true, ExpressionEngine = LabelExpressionEngine.Arcade };
      definition.LabelClasses = (definition.LabelClasses ?? new CIMLabelClass[0]).Append(labelClass).ToArray();
      SetDefinition(definition);
    }

    /// <summary>Removes the layer's label classes of the name from its definition (on the worker thread).</summary>
    public void RemoveLabelClass(string name)
    {
      if (!(GetDefinition() is CIMGeoFeatureLayerBase definition) || definition.LabelClasses == null)
        return;
      definition.LabelClasses = definition.LabelClasses.Where(labelClass => labelClass.Name != name).ToArray();
      SetDefinition(definition);
    }
  }
}
