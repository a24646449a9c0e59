/*
 * Base view models for network dataset property pages: one holds a bindable automation
 * description, the other wraps one struct value and raises change notification through
 * SetProperty.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {
  public abstract class AutomationViewModelBase : ViewModelBase {
    private string _automationDescription;

    public string AutomationDescription {
      get { return _automationDescription; }
      set { SetProperty(ref _automationDescription, value, () => AutomationDescription); }
    }

    /// <summary>
    /// Subclasses recompute AutomationDescription here; the base class itself never calls it.
    /// </summary>
    protected abstract void RefreshAutomationDescription();
  }

  public abstract class ViewModelOfStructValueBase<T>
    : PropertyChangedBase where T : struct {
    private T _value;

    protected ViewModelOfStructValueBase(T value) {
      _value = value;
    }

    public T Value {
      get { return _value; }
      set { SetProperty(ref _value, value, () => Value); }
    }

    /// <summary>
    /// A null input yields an empty array, not null; otherwise values keep input order, so three
    /// items give three bools.
    /// </summary>
    internal static bool[] CollapseValues(IEnumerable<ViewModelOfBoolValue> expandedValues) {
      return expandedValues?.Select(x => x.Value).ToArray() ?? System.Array.Empty<bool>();
    }
  }
}
