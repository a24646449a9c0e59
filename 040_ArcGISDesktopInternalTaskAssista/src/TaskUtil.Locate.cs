using System;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal static partial class TaskUtil
  {
    /// <summary>The view for a view model, by name: XViewModel's view is XView in the same assembly and namespace.</summary>
    internal static T Locate<T>(object viewModel) where T : class
    {
      string name = viewModel?.GetType().FullName;
      if (name == null || !name.EndsWith("ViewModel", StringComparison.Ordinal))
        return null;
      Type viewType = viewModel.GetType().Assembly.GetType(name.Substring(0, name.Length - "Model".Length));
      return viewType == null ? null : Activator.CreateInstance(viewType, true) as T;
    }
  }
}
