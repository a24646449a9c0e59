/*
 * COM-visible struct of three index capability flags, each bool marshalled as one byte rather than
 * the four-byte Win32 BOOL.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [ComVisible(true)]
  public struct SupportedIndexInfo
  {
    [MarshalAs(UnmanagedType.I1)]
    public bool supportsDescendingIndexes;

    [MarshalAs(UnmanagedType.I1)]
    public bool supportsIndexesOnRelationships;

    [MarshalAs(UnmanagedType.I1)]
    public bool supportsUniqueIndexesOnRelationships;
  }
}
