namespace ArcGIS.Desktop.Framework
{
  /// <summary>Sees the commands the user runs (e.g. to record them); the application keeps the registered filters.</summary>
  public abstract class CustomizationFilter
  {
    /// <summary>Called before the command of the ID runs; false stops it.</summary>
    protected internal virtual bool OnExecuteCommand(string ID) => true;
  }
}
