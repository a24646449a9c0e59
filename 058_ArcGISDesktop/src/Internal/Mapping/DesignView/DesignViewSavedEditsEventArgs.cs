using System;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>Tells the workspace's design views that the edits made in one of them were saved.</summary>
  public class DesignViewSavedEditsEventArgs : EventArgs
  {
  }
}
