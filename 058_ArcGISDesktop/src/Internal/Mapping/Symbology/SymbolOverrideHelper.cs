/*
 * Reads and edits the primitive overrides of a symbol reference, which map a property of a named
 * primitive to an expression. It also answers whether the feature layer's own visual variables
 * already map size or a rotation axis. SetPrimitiveOverride assigns a new array to the reference
 * it was given, so the caller's symbol changes. The layer's visual variables are only read.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The field mappings (primitive overrides) of a symbol drawn by a feature layer, and the layer's own
  /// mappings (its renderer's visual variables) that take precedence over them.
  /// </summary>
  public class SymbolOverrideHelper
  {
    /// <summary>
    /// A null array from the caller becomes an empty one, so HasLayerMapping needs no null checks.
    /// </summary>
    private readonly CIMVisualVariable[] _layerVisualVariables;

    public SymbolOverrideHelper(CIMSymbolReference symbolRef, FeatureLayer featureLayer, RendererTarget rendererTarget, CIMVisualVariable[] layerVisualVariables)
    {
      SymbolReference = symbolRef;
      FeatureLayer = featureLayer;
      RendererTarget = rendererTarget;
      _layerVisualVariables = layerVisualVariables ?? new CIMVisualVariable[0];
    }

    public CIMSymbolReference SymbolReference { get; }
    public FeatureLayer FeatureLayer { get; }
    public RendererTarget RendererTarget { get; }

    /// <summary>
    /// Both names must match. The result is null when the reference or its override array is null.
    /// </summary>
    public CIMPrimitiveOverride FindPrimitiveOverride(string primitiveName, string propertyName) =>
      SymbolReference?.PrimitiveOverrides?.FirstOrDefault(o => o.PrimitiveName == primitiveName && o.PropertyName == propertyName);

    /// <summary>Maps the property to the expression, or removes its mapping when there is no expression.</summary>
    public void SetPrimitiveOverride(string primitiveName, string propertyName, string expression, CIMExpressionInfo expressionInfo)
    {
      if (SymbolReference == null)
        return;
      // This drops every existing override for the same primitive and property, so at most one
      // remains for the pair after the call.
      var overrides = (SymbolReference.PrimitiveOverrides ?? new CIMPrimitiveOverride[0])
        .Where(o => !(o.PrimitiveName == primitiveName && o.PropertyName == propertyName)).ToList();
      // An override is added when either the plain expression or the info's expression is
      // non-empty. With both empty, the call only removes the mapping.
      if (!string.IsNullOrEmpty(expression) || !string.IsNullOrEmpty(expressionInfo?.Expression))
        overrides.Add(new CIMPrimitiveOverride { PrimitiveName = primitiveName, PropertyName = propertyName, Expression = expression, ValueExpressionInfo = expressionInfo });
      // An empty list is stored as null, not as an empty array. Removing the only override leaves
      // PrimitiveOverrides null.
      SymbolReference.PrimitiveOverrides = overrides.Count > 0 ? overrides.ToArray() : null;
    }

    /// <summary>
    /// Any size variable counts for Size. A rotation axis counts only when a rotation variable has
    /// info for that axis with a type other than None. Every other scope is false.
    /// </summary>
    public bool HasLayerMapping(LayerOverrideScope scope) => scope switch
    {
      LayerOverrideScope.Size => _layerVisualVariables.OfType<CIMSizeVisualVariable>().Any(),
      LayerOverrideScope.RotationX => _layerVisualVariables.OfType<CIMRotationVisualVariable>().Any(v => IsMapped(v.VisualVariableInfoX)),
      LayerOverrideScope.RotationY => _layerVisualVariables.OfType<CIMRotationVisualVariable>().Any(v => IsMapped(v.VisualVariableInfoY)),
      LayerOverrideScope.RotationZ => _layerVisualVariables.OfType<CIMRotationVisualVariable>().Any(v => IsMapped(v.VisualVariableInfoZ)),
      _ => false
    };

    private static bool IsMapped(CIMVisualVariableInfo info) => info != null && info.VisualVariableInfoType != VisualVariableInfoType.None;

    /// <summary>The symbol's size changes with the map scale.</summary>
    public bool HasScaleSizing() => SymbolReference?.ScaleDependentSizeVariation?.Length > 0;
  }
}
