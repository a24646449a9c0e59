using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
  /// <summary>
  /// The results dock pane: the grid of the current session's results, the message shown while no
  /// session is open or the session has no results, and the pane's menu.
  /// </summary>
  internal class ReviewerResultsPaneViewModel : DockPane
  {
    private string _disabledMessage, _noResultsMessage, _dockPaneTitle;
    private bool _isEnabled;
    private ContextMenu _contextMenu;

    public ResultsDataGridViewModel GridViewModel { get; } = new ResultsDataGridViewModel();

    public string DisabledMessage { get => _disabledMessage; set => SetProperty(ref _disabledMessage, value); }
    public string NoResultsMessage { get => _noResultsMessage; set => SetProperty(ref _noResultsMessage, value); }

    /// <summary>The pane's caption: the open session's name.</summary>
    public string DockPaneTitle
    {
      get => _dockPaneTitle;
      set { SetProperty(ref _dockPaneTitle, value); Caption = value; }
    }

    /// <summary>False while no session is open (the pane shows <see cref="DisabledMessage"/>).</summary>
    public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }

    public ContextMenu ContextMenu { get => _contextMenu; private set => SetProperty(ref _contextMenu, value); }

    /// <summary>Builds the pane's menu from its configuration.</summary>
    internal void CreateReviewerMenu() => ContextMenu = FrameworkApplication.CreateContextMenu(Constants.ResultsPaneBurgerButtonContextMenuID);

    /// <summary>Empties the pane when its session closes.</summary>
    internal void ClearPane()
    {
      GridViewModel.ItemManager = null;
      IsEnabled = false;
      DockPaneTitle = "";
      ContextMenu = null;
    }
  }
}
