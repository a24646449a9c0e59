/*
 * Declares a COM-imported IUnknown interface for writing and reading knowledge graph inclusion
 * sets, each an object type name with its object IDs.
 */
using ArcGIS.Core.Data.Knowledge;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComImport]
  [Guid("7CD8031A-6200-45D0-8294-E7E899DD58C6")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IKnowledgeGraphIdSetInterop
  {
    /// <summary>
    /// Adds one type's IDs per call.
    /// </summary>
    void PutInclusionSet(string objectTypeName, long[] objectIds);
    void GetInclusionSets(out string[] arrayofObjectTypeName, out long[] arrayOfEncodedObjectIds);
  }
}
