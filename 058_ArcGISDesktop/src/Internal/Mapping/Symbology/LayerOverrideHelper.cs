using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The field mappings of one primitive of a symbol (a symbol layer, effect or marker placement, by
  /// its primitive name) for the property controls of its page.
  /// </summary>
  public class LayerOverrideHelper : PropertyChangedBase
  {
    private readonly SymbolOverrideHelper _symbolOverrideHelper;
    private readonly SymbolLayerViewModel _parentLayerVM;

    public LayerOverrideHelper(SymbolOverrideHelper symbolOverrideHelper, CIMObject primitive, SymbolLayerViewModel parentLayerVM)
    {
      _symbolOverrideHelper = symbolOverrideHelper;
      Primitive = primitive;
      _parentLayerVM = parentLayerVM;
    }

    public CIMObject Primitive { get; }

    private string PrimitiveName => Primitive switch
    {
      CIMMarkerPlacement placement => placement.PrimitiveName,
      CIMGeometricEffect effect => effect.PrimitiveName,
      CIMSymbolLayer layer => layer.PrimitiveName,
      _ => null
    };

    private CIMPrimitiveOverride FindOverride(string propertyName) =>
      string.IsNullOrEmpty(PrimitiveName) ? null : _symbolOverrideHelper?.FindPrimitiveOverride(PrimitiveName, propertyName);

    public bool HasLayerMapping(LayerOverrideScope scope) => _symbolOverrideHelper?.HasLayerMapping(scope) ?? false;

    public bool HasScaleSizing() => _symbolOverrideHelper?.HasScaleSizing() ?? false;

    public bool IsFieldMapped(string propertyName) => FindOverride(propertyName) != null;

    /// <summary>The property is mapped, but its mapping names no expression.</summary>
    public bool IsFieldMappingBroken(string propertyName)
    {
      var primitiveOverride = FindOverride(propertyName);
      return primitiveOverride != null && string.IsNullOrEmpty(primitiveOverride.Expression) && string.IsNullOrEmpty(primitiveOverride.ValueExpressionInfo?.Expression);
    }

    public string AttributeMappingToolTip(string propertyName)
    {
      var primitiveOverride = FindOverride(propertyName);
      if (primitiveOverride == null)
        return SymbolRes.AttributeMapping_None;
      return primitiveOverride.ValueExpressionInfo?.Title ?? primitiveOverride.ValueExpressionInfo?.Expression ?? primitiveOverride.Expression;
    }

    /// <summary>
    /// Opens the attribute mapping dialog on the property's mapping; on OK the mapping is set (or
    /// removed when it names nothing) and the symbol layer updated. True when the mapping was set.
    /// </summary>
    public Task<bool> EditAttributeMapping(string propertyName, AttributeType attributeType)
    {
      if (_symbolOverrideHelper == null || string.IsNullOrEmpty(PrimitiveName))
        return Task.FromResult(false);
      var primitiveOverride = FindOverride(propertyName);
      var dialog = new AttributeDrivenDialog(_symbolOverrideHelper.FeatureLayer, attributeType, primitiveOverride?.Expression,
        primitiveOverride?.ValueExpressionInfo, _symbolOverrideHelper.RendererTarget);
      if (dialog.ShowDialog() != true)
        return Task.FromResult(false);
      _parentLayerVM?.UpdateSymbolLayer(false);
      _symbolOverrideHelper.SetPrimitiveOverride(PrimitiveName, propertyName, dialog.Expression, dialog.ExpressionInfo);
      _parentLayerVM?.UpdateSymbolLayer(true);
      return Task.FromResult(true);
    }
  }
}
