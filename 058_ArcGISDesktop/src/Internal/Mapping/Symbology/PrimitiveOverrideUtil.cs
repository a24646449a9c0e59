using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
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
  }
}
