using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.Knowledge
{
  /// <summary>
  /// A property of an entity type or a relationship type of a knowledge graph: a field of the
  /// type's table.
  /// </summary>
  public sealed class KnowledgeGraphProperty : Field
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal KnowledgeGraphProperty(IntPtr propertyHandle, FieldInfo fieldInfo) : base(propertyHandle, fieldInfo)
    {
    }
  }

  /// <summary>
  /// The native collection of the properties of a named object type, read by index.
  /// </summary>
  internal sealed class KnowledgeGraphProperties : CoreObjectsBase
  {
    internal KnowledgeGraphProperties(IntPtr propertiesHandle)
    {
      if (propertiesHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(propertiesHandle));
      Attach(propertiesHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    /// <summary>The number of properties.</summary>
    internal int GetCount()
    {
      return Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_PropertiesGetCount(Handle);
    }

    /// <summary>The property at a zero-based index.</summary>
    internal KnowledgeGraphProperty this[int index]
    {
      get
      {
        IntPtr propertyHandle = Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_PropertiesGetProperty(Handle, index);
        var fieldInfo = new FieldInfo();
        Interop.Row.Row_GetFieldInfo(propertyHandle, ref fieldInfo);
        return new KnowledgeGraphProperty(propertyHandle, fieldInfo);
      }
    }
  }
}
