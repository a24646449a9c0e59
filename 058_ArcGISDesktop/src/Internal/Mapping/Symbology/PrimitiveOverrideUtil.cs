using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>Reads and sets the primitive overrides (attribute-driven symbol properties) of symbols.</summary>
  public static class PrimitiveOverrideUtil
  {
    /// <summary>
    /// Leaves on the symbol reference, of the primitive's overrides, only those given (a null list
    /// keeps the primitive's overrides as they are); the other primitives' overrides stay.
    /// </summary>
    public static void KeepOnly(CIMSymbolReference symbolRef, string primitiveName, List<CIMPrimitiveOverride> primitiveOverrides)
    {
      if (symbolRef == null || primitiveOverrides == null)
        return;
      var others = (symbolRef.PrimitiveOverrides ?? new CIMPrimitiveOverride[0]).Where(o => o.PrimitiveName != primitiveName);
      var kept = primitiveOverrides.Select(o => { o.PrimitiveName = primitiveName; return o; });
      var all = others.Concat(kept).ToArray();
      symbolRef.PrimitiveOverrides = all.Length > 0 ? all : null;
    }

    /// <summary>
    /// Whether any symbol of the renderer has a primitive override of the scope's property (Size; Rotation about Z,
    /// RotationX, RotationY).
    /// </summary>
    internal static bool HasOverridenProperties(CIMRenderer renderer, LayerOverrideScope scope)
    {
      string propertyName = scope switch
      {
        LayerOverrideScope.Size => "Size",
        LayerOverrideScope.RotationX => "RotationX",
        LayerOverrideScope.RotationY => "RotationY",
        _ => "Rotation",
      };
      return GetSymbolReferences(renderer).Any(symbolReference => symbolReference?.PrimitiveOverrides?.Any(primitiveOverride =>
        string.Equals(primitiveOverride.PropertyName, propertyName, StringComparison.OrdinalIgnoreCase)) == true);
    }

    // The symbols a renderer draws with.
    private static IEnumerable<CIMSymbolReference> GetSymbolReferences(CIMRenderer renderer) => renderer switch
    {
      CIMSimpleRenderer simple => [simple.Symbol],
      CIMClassBreaksRenderer classBreaks => classBreaks.Breaks?.Select(classBreak => classBreak.Symbol) ?? [],
      CIMUniqueValueRenderer uniqueValue => uniqueValue.Groups?.SelectMany(group => group.Classes ?? []).Select(uniqueValueClass => uniqueValueClass.Symbol) ?? [],
      CIMProportionalRenderer proportional => [proportional.MinSymbol],
      _ => [],
    };
  }
}
