/*
 * Exposes an ArcGIS Core TableDefinition through ITableDefinition; each method runs the interop
 * thread check first, and the first two tolerate a null definition while GetFields does not.
 */
using System.Collections.Generic;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;

namespace ArcGIS.Desktop.Intelligence.Proxy
{
  internal class TableDefinitionProxy : ITableDefinition
  {
    internal TableDefinition ProxyTarget { get; private set; }

    internal TableDefinitionProxy(TableDefinition tableDefinition)
    {
      ProxyTarget = tableDefinition;
    }

    public string GetObjectIDField()
    {
      // ReSharper disable once ExceptionNotDocumentedOptional
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return ProxyTarget?.GetObjectIDField();
    }

    public int FindField(string fieldName)
    {
      // ReSharper disable once ExceptionNotDocumentedOptional
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // A null definition yields -1, the value FindField returns for a missing field, so callers
      // see the field as absent.
      return ProxyTarget?.FindField(fieldName) ?? -1;
    }

    public IReadOnlyList<Field> GetFields()
    {
      // ReSharper disable once ExceptionNotDocumentedOptional
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return ProxyTarget.GetFields();
    }

  }
}
