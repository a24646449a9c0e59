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
}
