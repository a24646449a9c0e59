using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon
{
  /// <summary>
  /// A ribbon button with a checked state that lives in the application: QueryAsync reads the
  /// state, ApplyAsync writes it, and a click applies the opposite of what the button shows.
  /// </summary>
  public abstract partial class ToggleButtonBase : Button
  {
    /// <summary>Reads the state to show; null shows the button as indeterminate.</summary>
    public abstract Task<bool?> QueryAsync();

    /// <summary>Sets the state in the application.</summary>
    public abstract Task ApplyAsync(bool isChecked);

    /// <summary>Readies the button: shows the state that QueryAsync reads.</summary>
    public virtual Task InitializeAsync() => RefreshAsync();

    /// <summary>Whether the button can be used now.</summary>
    public virtual bool IsEnabled() => true;

    /// <summary>Shows the state that QueryAsync reads.</summary>
    public async Task RefreshAsync()
    {
      base.IsChecked = await QueryAsync();
    }

    protected internal override void OnUpdate()
    {
      Enabled = IsEnabled();
    }

    protected internal override async void OnClick()
    {
      await ApplyAsync(IsChecked != true);
      await RefreshAsync();
    }
  }
}
