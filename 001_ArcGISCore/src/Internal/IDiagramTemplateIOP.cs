/*
 * Reads a diagram template through its handle: its name as a string, its diagram dataset as a
 * handle, and its network diagrams as an array of handles.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("7AE7729D-5998-44F7-A0B0-21A82DA63132")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDiagramTemplateIOP
  {
    string DiagramTemplate_GetName(IntPtr diagramTemplateHandle);

    IntPtr DiagramTemplate_GetDiagramDataset(IntPtr diagramTemplateHandle);

    IntPtr[] DiagramTemplate_GetNetworkDiagrams(IntPtr diagramTemplateHandle);
  }
}
