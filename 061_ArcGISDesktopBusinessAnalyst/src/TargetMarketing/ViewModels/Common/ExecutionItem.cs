using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels.Common
{
  /// <summary>
  /// A kind of map that the mapping step can make; the checked ones are made, in the list's order.
  /// </summary>
  internal class ExecutionItem : PropertyChangedBase
  {
    private bool _runMapping;
    private bool _isEnabled = true;

    public ExecutionItem(string name)
    {
      Name = name;
    }

    public string Name { get; }

    public bool RunMapping
    {
      get => _runMapping;
      set => SetProperty(ref _runMapping, value, () => RunMapping);
    }

    public bool IsEnabled
    {
      get => _isEnabled;
      set => SetProperty(ref _isEnabled, value, () => IsEnabled);
    }
  }
}
