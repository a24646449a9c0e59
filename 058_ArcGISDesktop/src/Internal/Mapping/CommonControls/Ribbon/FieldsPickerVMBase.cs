using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon
{
  /// <summary>
  /// A ribbon box of the fields of a layer or table: it lists the fields that QueryPropertiesAsync describes (through
  /// the fields picker), shows the value that QueryAsync reads, and hands a field chosen (or typed and entered) to
  /// ApplyAsync.
  /// </summary>
  public abstract class FieldsPickerVMBase : ComboBox, IDisposable
  {
    private bool _initialized;
    private bool _refreshing;

    /// <summary>Set while a value is being applied.</summary>
    protected bool _applying;

    /// <param name="itemWidth">The width of the box on the ribbon (the ribbon lays the box out; nothing here reads it).</param>
    protected FieldsPickerVMBase(int itemWidth)
    {
      IsEditable = true;
    }

    /// <summary>The value the box shows.</summary>
    protected abstract Task<string> QueryAsync();

    /// <summary>The layer or table whose fields the box lists, and how it lists them.</summary>
    protected abstract Task<FieldsPickerProperties> QueryPropertiesAsync();

    /// <summary>Applies the field chosen.</summary>
    protected abstract Task ApplyAsync(string value);

    /// <summary>Lists the fields anew and shows the value.</summary>
    public virtual async Task RefreshAsync()
    {
      var picker = new FieldsPickerViewModel();
      await picker.InitializeAsync(await QueryPropertiesAsync());
      var value = await QueryAsync();
      _refreshing = true;
      try
      {
        CopyFrom(picker.Entries.Select(entry => (object)new ComboBoxItem(entry)));
        Text = value ?? string.Empty;
      }
      finally
      {
        _refreshing = false;
      }
    }

    protected override async void OnUpdate()
    {
      if (_initialized)
        return;
      _initialized = true;
      await RefreshAsync();
    }

    protected override void OnSelectionChange(ComboBoxItem item)
    {
      if (item != null)
        Apply(item.Text);
    }

    protected override void OnEnter() => Apply(Text);

    private async void Apply(string value)
    {
      if (_refreshing || _applying)
        return;
      _applying = true;
      try
      {
        await ApplyAsync(value);
      }
      finally
      {
        _applying = false;
      }
    }

    public virtual void Dispose() { }
  }
}
