using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
  /// <summary>
  /// A dock pane that shows a wizard or another hosted view model (HostVM) and stands in for it as
  /// its real host: the pane's title, help topic and closing are the hosted view model's to set, and
  /// the pane tells it when it is shown, activated, hidden or the project closes.
  /// </summary>
  internal abstract class RasterDockPaneBase : DockPane, IRealHost
  {
    private IProxyHost _hostVM;

    protected RasterDockPaneBase()
    {
      ProjectClosingEvent.Subscribe(OnProjectClosingAsync);
    }

    public IProxyHost HostVM
    {
      get => _hostVM;
      protected set => SetProperty(ref _hostVM, value, () => HostVM);
    }

    #region IRealHost
    public void Close() => Hide();

    public void SetTitle(string title) => Caption = title;

    public void SetHelpContextID(string helpId) => HelpContextID = helpId;
    #endregion

    protected override void OnShow(bool isVisible) => HostVM?.OnShow(isVisible);

    protected override void OnActivate(bool isActive) => HostVM?.OnActivate(isActive);

    /// <summary>The hosted view model is told the pane is hidden; it tears itself down.</summary>
    protected override void OnHidden()
    {
      if (HostVM != null)
        Util.NonAwaitCall(HostVM.OnHiddenAsync());
    }

    private Task OnProjectClosingAsync(ProjectClosingEventArgs e) => HostVM?.OnProjectClosingAsync(e) ?? Task.CompletedTask;
  }
}
