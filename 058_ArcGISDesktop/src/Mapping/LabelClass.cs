using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// One label class of a feature layer, found by its name in the layer's CIM definition; its text
  /// symbol is read from and written back to that definition (on the worker thread).
  /// </summary>
  public partial class LabelClass
  {
    private readonly FeatureLayer _layer;

    internal LabelClass(FeatureLayer layer, CIMLabelClass definition)
    {
      _layer = layer;
      Name = definition.Name;
      Visibility = definition.Visibility;
      MinimumScale = definition.MinimumScale;
      MaximumScale = definition.MaximumScale;
    }

    public string Name { get; }

    /// <summary>Whether the class draws its labels, as the definition read with the layer's label classes held it.</summary>
    public bool Visibility { get; }

    /// <summary>The scale beyond which (zoomed out) the class draws no labels, as the definition held it; 0: none.</summary>
    public double MinimumScale { get; }

    /// <summary>The scale beyond which (zoomed in) the class draws no labels, as the definition held it; 0: none.</summary>
    public double MaximumScale { get; }

    /// <summary>The label classes as an array (none: an empty one).</summary>
    public static LabelClass[] ToArray(System.Collections.Generic.IEnumerable<LabelClass> labelClasses) => labelClasses?.ToArray() ?? new LabelClass[0];

    public CIMTextSymbol GetTextSymbol() => Find(_layer.GetDefinition())?.TextSymbol?.Symbol as CIMTextSymbol;

    public void SetTextSymbol(CIMTextSymbol textSymbol)
    {
      var definition = _layer.GetDefinition();
      var labelClass = Find(definition);
      if (labelClass == null)
        return;
      labelClass.TextSymbol = textSymbol.MakeSymbolReference();
      _layer.SetDefinition(definition);
    }

    private CIMLabelClass Find(CIMBaseLayer definition) =>
      (definition as CIMGeoFeatureLayerBase)?.LabelClasses?.FirstOrDefault(labelClass => labelClass.Name == Name);
  }
}
