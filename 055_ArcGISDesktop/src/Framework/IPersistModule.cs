namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The module that keeps the application's state with the project (the core module registers
  /// itself as FrameworkApplication.PersistenceManager).
  /// </summary>
  public interface IPersistModule
  {
  }
}
