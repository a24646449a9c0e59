/*
 * Declares four small COM interfaces. One reads extent and spatial reference handles from a TIN
 * dataset definition, and the other three are cursors over TIN edges, nodes and triangles. Each
 * cursor exposes Next, which returns an element handle, and Reset.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("069F8BBE-341B-42ED-BFD7-2D6F6495E9ED")]
  internal interface ITinDatasetDefinitionIOP
  {
    IntPtr TinDatasetDefinition_GetExtent(IntPtr datasetDefinitionHandle);
    IntPtr TinDatasetDefinition_GetSpatialReference(IntPtr datasetDefinitionHandle);
  }

  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("B6B4EDCA-F21A-4773-AB90-9F70856592CC")]
  internal interface ITinEdgeCursorIOP
  {
    /// <summary>
    /// Next returns only a handle, with no separate out flag marking the end of the sequence, and
    /// the node and triangle cursors share this shape.
    /// </summary>
    IntPtr TinEdgeCursor_Next(IntPtr tinEdgeCursorHandle);
    void TinEdgeCursor_Reset(IntPtr tinEdgeCursorHandle);
  }

  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("C2EEF93C-F9D7-461A-B280-EB0D043C1ECC")]
  internal interface ITinNodeCursorIOP
  {
    IntPtr TinNodeCursor_Next(IntPtr tinNodeCursorHandle);
    void TinNodeCursor_Reset(IntPtr tinNodeCursorHandle);
  }

  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("D7097CC5-F7B2-43CD-AB63-B5483241F49E")]
  internal interface ITinTriangleCursorIOP
  {
    IntPtr TinTriangleCursor_Next(IntPtr tinTriangleCursorHandle);
    void TinTriangleCursor_Reset(IntPtr tinTriangleCursorHandle);
  }
}
