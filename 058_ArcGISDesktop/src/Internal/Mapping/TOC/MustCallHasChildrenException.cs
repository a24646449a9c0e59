using System;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>A child loader was asked for the children of a node that has none of its kind: the caller must ask whether it has children first.</summary>
  internal class MustCallHasChildrenException : InvalidOperationException
  {
    public MustCallHasChildrenException() : base("HasChildren must be called before the children are loaded.") { }
  }
}
