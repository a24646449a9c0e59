using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon
{
  /// <summary>
  /// A ribbon combo box of a number in display units (a symbol's size, a gap): Fill gives its list,
  /// RefreshAsync shows what QueryAsync reads (NaN: no value), and a number typed or chosen goes to
  /// ApplyAsync in the native unit. DoubleTextVM turns text and number into each other.
  /// </summary>
  public abstract class DoubleComboBoxBase : ComboBox, IControlParent
  {
    private bool _initialized;
    private bool _showing;

    /// <summary>Set by a subclass while it shows a value, so that the text it sets is not applied.</summary>
    protected bool _ignoreApply;

    protected DoubleComboBoxBase(DisplayUnit nativeUnit, DisplayUnit displayUnit, Attributes attributes = Attributes.None)
    {
      DoubleTextVM = new DoubleTextVM(this, nameof(DoubleTextVM), nativeUnit, displayUnit, attributes);
      IsEditable = true;
      Fill();
    }

    public DoubleTextVM DoubleTextVM { get; }

    /// <summary>Adds the numbers offered in the list.</summary>
    protected virtual void Fill() { }

    /// <summary>The value of the selection, in the native unit; NaN when there is none.</summary>
    public abstract Task<double> QueryAsync();

    /// <summary>Gives the selection the value, in the native unit.</summary>
    public abstract Task ApplyAsync(double val);

    public virtual bool IsEnabled() => true;

    /// <summary>Shows the value (NaN: an empty box).</summary>
    protected virtual void InitText(double val)
    {
      DoubleTextVM.Value = double.IsNaN(val) ? null : val;
      Text = double.IsNaN(val) ? string.Empty : DoubleTextVM.Text;
    }

    /// <summary>Reads the value anew and shows it.</summary>
    public async Task RefreshAsync()
    {
      Enabled = IsEnabled();
      var val = await QueryAsync();
      _showing = true;
      try
      {
        InitText(val);
      }
      finally
      {
        _showing = false;
      }
    }

    protected override async void OnUpdate()
    {
      if (_initialized)
        return;
      _initialized = true;
      await RefreshAsync();
    }

    protected override async void OnTextChange(string text)
    {
      if (_showing || _ignoreApply)
        return;
      await InternalApplyAsync(text);
    }

    /// <summary>Reads the text as a number in display units and applies it when it is one.</summary>
    protected async Task InternalApplyAsync(string text)
    {
      DoubleTextVM.Text = text;
      if (DoubleTextVM.HasValue)
        await ApplyAsync(DoubleTextVM.Value.Value);
    }

    bool IControlParent.Initialized() => _initialized;

    void IControlParent.NotifyChanged(string propName, bool setModified) { }
  }
}
