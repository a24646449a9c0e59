using System.Threading.Tasks;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>
  /// The view model of a tab of the backstage (the application menu's full view): InitializeAsync runs
  /// before the tab is first shown, UninitializeAsync when it is closed for good.
  /// </summary>
  public abstract class BackstageTab : PropertyChangedBase
  {
    protected internal virtual Task InitializeAsync() => Task.CompletedTask;

    protected internal virtual Task UninitializeAsync() => Task.CompletedTask;
  }
}
