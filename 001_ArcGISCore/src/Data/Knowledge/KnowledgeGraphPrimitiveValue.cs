using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Data.Knowledge;

namespace ArcGIS.Core.Data.Knowledge
{
  /// <summary>
  /// Internal class for accessing KnowledgeGraph types. This class should be used when a primitive type is stored in 
  /// the framework
  /// </summary>
  public class KnowledgeGraphPrimitiveValue : KnowledgeGraphValue
  {
    internal KnowledgeGraphPrimitiveValue(IntPtr valueHandle, SpatialReference spatialReference)
      : base(valueHandle, KnowledgeGraphValueType.Primitive, spatialReference)
    {
    }

    /// <summary>
    /// Gets the KnowledgeGraphValue as a .Net native type (e.g. Int32, Double, string).  Use the 
    /// CLR type to determine what type the returned value should be cast to.
    /// </summary>
    /// <returns>A .Net native object as appropriate</returns>
    /// <exception cref="GeodatabaseException">Failure returns a geodatabase exception</exception>
    public object GetValue()
    {
      ValidateCall();

      try
      {
        // The primitive is read with its variant type, and TranslateValue returns the matching
        // .NET type.
        var value = Interop.KnowledgeGraphValue.KnowledgeGraphValue_PrimitiveGetValue(Handle, out var varType);

        // An index of -1 and an empty key mark that this value is neither an array element nor an
        // object property.
        return KGDataUtilities.TranslateValue(Handle, GraphHandleType.Primitive, value, varType, _spatialReference, 0, "", -1);
      }
      catch (COMException ce)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ce);
      }
    }
  }
}
