namespace ArcGIS.Desktop.Framework.DragDrop
{
  /// <summary>Handles what is dropped on the application's views; the configuration's dropHandlers name them.</summary>
  public abstract class DropHandler
  {
  }

  /// <summary>The configuration record of a drop handler.</summary>
  internal sealed class DropHandlerRecord
  {
  }
}
