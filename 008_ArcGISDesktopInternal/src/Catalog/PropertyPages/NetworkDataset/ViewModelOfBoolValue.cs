using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// One flag of a row of check boxes (such as the connectivity groups a source belongs to); the
  /// flag at index i stands for position i + 1.
  /// </summary>
  public sealed class ViewModelOfBoolValue : ViewModelOfStructValueBase<bool>
  {
    public ViewModelOfBoolValue() : base(false)
    {
    }

    public ViewModelOfBoolValue(bool value) : base(value)
    {
    }

    /// <summary>One view model a flag, in order; none for no flags.</summary>
    internal static ViewModelOfBoolValue[] ExpandValues(bool[] flags)
    {
      return flags?.Select(flag => new ViewModelOfBoolValue(flag)).ToArray() ?? new ViewModelOfBoolValue[0];
    }

    /// <summary>The positions (from 1) of the flags that are set.</summary>
    internal static int[] ViewModelsToPosArray(IEnumerable<ViewModelOfBoolValue> viewModels)
    {
      return viewModels?.Select((viewModel, index) => viewModel.Value ? index + 1 : 0).Where(pos => pos > 0).ToArray() ?? new int[0];
    }
  }

  internal static class ViewModelOfBoolValueCollectionExtensions
  {
    /// <summary>
    /// Sets the collection to the count of flags, all cleared.
    /// </summary>
    internal static void ResetValues(this System.Collections.ObjectModel.ObservableCollection<ViewModelOfBoolValue> flags, int count)
    {
      flags.Clear();
      for (var i = 0; i < count; i++)
        flags.Add(new ViewModelOfBoolValue(false));
    }

    /// <summary>
    /// Adds cleared flags at the end or drops the last ones until the collection has the count.
    /// </summary>
    internal static void ResizeValues(this System.Collections.ObjectModel.ObservableCollection<ViewModelOfBoolValue> flags, int count)
    {
      count = System.Math.Max(count, 0);
      while (flags.Count > count)
        flags.RemoveAt(flags.Count - 1);
      while (flags.Count < count)
        flags.Add(new ViewModelOfBoolValue(false));
    }
  }
}
