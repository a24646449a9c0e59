/*
 * Declares an IUnknown-based COM interface for clearing a sketch or handing it vertices, parts,
 * IDs and selections as parallel arrays.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("D5BAF190-57A5-47EF-BC0B-6789FD2667DB")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IEditingSketchPropertiesInterop
  {
    void Clear();

    /// <summary>
    /// Each coordinate component travels in its own array.
    /// </summary>
    void SetCoords(int numVertices, int numParts, int[] partLengths, int[] partIDs, double[] xs, double[] ys, double[] zs, double[] ms, int[] ids, int[] selectedVertices, int[] sketchIndex);
  }
}
