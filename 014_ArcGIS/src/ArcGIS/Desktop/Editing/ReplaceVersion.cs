namespace ArcGIS.Desktop.Editing
{
  /// <summary>The version whose row replaces the current one when a conflict is resolved.</summary>
  internal enum ReplaceVersion
  {
    Target,
    PreReconcile,
    CommonAncestor,
  }
}
