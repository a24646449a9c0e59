using System;
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;

// Written for this repo from its callers (the first commit lacks it): an axis's number format picker, which tells
// its owner each time the format picked, or a property of it, changes.
namespace ArcGIS.Desktop.Charts
{
  public class NumberFormatHelper : PropertyChangedBase, IDisposable
  {
    private NumberFormatPickerProperties _numberFormatPickerProps;
    private Action _numberFormatChanged;

    public NumberFormatHelper(string tooltip, string category, Action numberFormatChanged)
    {
      Tooltip = tooltip;
      Category = category;
      _numberFormatChanged = numberFormatChanged;
    }

    public string Tooltip { get; }

    public string Category { get; }

    /// <summary>The picker's properties; the helper follows the format picked in them and its edits.</summary>
    public NumberFormatPickerProperties NumberFormatPickerProps
    {
      get => _numberFormatPickerProps;
      set
      {
        Unhook();
        if (SetProperty(ref _numberFormatPickerProps, value, () => NumberFormatPickerProps))
          _numberFormatChanged?.Invoke();
        Hook();
      }
    }

    private CIMNumberFormat _hookedFormat;

    private void Hook()
    {
      if (_numberFormatPickerProps == null)
        return;
      _numberFormatPickerProps.PropertyChanged += OnPickerPropertyChanged;
      HookFormat(_numberFormatPickerProps.CurrentNumberFormat);
    }

    private void Unhook()
    {
      if (_numberFormatPickerProps != null)
        _numberFormatPickerProps.PropertyChanged -= OnPickerPropertyChanged;
      HookFormat(null);
    }

    private void HookFormat(CIMNumberFormat format)
    {
      if (_hookedFormat != null)
        _hookedFormat.PropertyChanged -= OnNumberFormatPropertyChanged;
      _hookedFormat = format;
      if (_hookedFormat != null)
        _hookedFormat.PropertyChanged += OnNumberFormatPropertyChanged;
    }

    /// <summary>Another format picked: its edits are followed from now on, and the owner told.</summary>
    private void OnPickerPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != nameof(NumberFormatPickerProperties.CurrentNumberFormat))
        return;
      HookFormat(_numberFormatPickerProps.CurrentNumberFormat);
      _numberFormatChanged?.Invoke();
    }

    private void OnNumberFormatPropertyChanged(object sender, PropertyChangedEventArgs e) => _numberFormatChanged?.Invoke();

    public void Dispose()
    {
      Unhook();
      _numberFormatChanged = null;
    }
  }
}
