/*
 * Runs the dock pane that lists the active map's launch actions and switches between that list and
 * a single-item editor. Initialize loads the list first and then subscribes to closing, active-map
 * and add/remove launch-action events. Each refresh fetches JSON through ServiceMethods, parses it
 * with AppLaunchActionManager and swaps in a new collection on the UI dispatcher.
 * SelectedViewModel holds either this object or the LaunchActionViewModel, and
 * LaunchActionTemplateSelector chooses the matching template. Undo and redo use the manager's
 * shared operation manager.
 */
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  internal class LaunchActionDockPaneViewModel : DockPane, INotifyPropertyChanged
  {
    private RelayCommand _openLaunchActionItem = null;
    private object _selectedViewModel;
    private LaunchActionViewModel _actionItemViewModel;
    private AppLaunchActionItem _selectecItem;
    private bool _isLaunchItemView = false;
    private ObservableCollection<AppLaunchActionItem> _launchActions;

    public LaunchActionDockPaneViewModel()
    {
      _launchActions = new ObservableCollection<AppLaunchActionItem>();
      _openLaunchActionItem = new RelayCommand(() =>  ShowLaunchActionItemView(), true);
      // Starting with this object selected makes the template selector show the list view first.
      _selectedViewModel = this;
      _actionItemViewModel = new LaunchActionViewModel(this);
    }

    // Destructor
    ~LaunchActionDockPaneViewModel()
    {
      Disposed(true);
    }

    /// <summary>
    /// Subscriptions are made only after the first load completes. If that load throws, no
    /// subscription is made, and because the method is async void the exception is not returned to
    /// the caller.
    /// </summary>
    protected internal async void Initialize()
    {
      await GetLaunchActionItems();
      ApplicationClosingEvent.Subscribe(ClearPane, false);
      ProjectClosingEvent.Subscribe(ClearPane, false);
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged, false);
      RemoveAppLaunchActionEvent.Subscribe(UpdateLaunchActions, false);
      AddAppLaunchActionEvent.Subscribe(UpdateLaunchActions, false);
      
    }

    /// <summary>
    /// Any add or remove event triggers a full reload rather than an edit to the existing
    /// collection. Errors are logged.
    /// </summary>
    private async void UpdateLaunchActions(AppLaunchActionEventArgs obj)
    {
      try
      {
        await GetLaunchActionItems();
      }
      catch (System.Exception ex)
      {
        Logger.Error(ex);
      }
    }

    private async void OnActiveMapChanged(EventArgs args)
    {
      try
      {
        // Skips reloading while the application is shutting down.
        if (IndoorsExtension.IsAppClosing)
        {
          return;
        }
        // A map change always returns the pane to the list view before the new list arrives.
        SelectedViewModel = this;
        await GetLaunchActionItems();
      }
      catch (System.Exception ex)
      {
        Logger.Error(ex);
      }
    }

    /// <summary>
    /// Hides the pane and returns a completed task, which the closing events take as their handler
    /// result.
    /// </summary>
    private Task ClearPane(object eventArgs)
    {
      Hide();
      return Task.FromResult(0);
    }

    internal async Task GetLaunchActionItems()
    {
      // Empty or malformed JSON gives an empty list, so the pane then shows no items.
      string actionItemsJSON = await ServiceMethods.GetActionItemsJSON();
      ObservableCollection<AppLaunchActionItem> launchActions =
        AppLaunchActionManager.ParseLaunchActionsJSON(actionItemsJSON).ToObservableCollection();
      // The collection is bound to the UI, so the swap runs on the dispatcher thread.
      Application.Current.Dispatcher.Invoke(() =>
      {
        // Clearing the old collection first empties anything still bound to it before the new
        // collection replaces it and raises the change notice.
        LaunchActions.Clear();
        LaunchActions = launchActions;
      });
    }

    protected override void OnHidden()
    {
    }

    /// <summary>
    /// Removes exactly the five handlers that Initialize subscribes.
    /// </summary>
    internal void Disposed(bool disposing)
    {
      ApplicationClosingEvent.Unsubscribe(ClearPane);
      ProjectClosingEvent.Unsubscribe(ClearPane);
      ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapChanged);
      RemoveAppLaunchActionEvent.Unsubscribe(UpdateLaunchActions);
      AddAppLaunchActionEvent.Unsubscribe(UpdateLaunchActions);
    }

    /// <summary>
    /// Ties the pane's undo and redo to the launch action operation stack rather than to a map's
    /// own stack.
    /// </summary>
    public override OperationManager OperationManager
    {
      get
      {
        return AppLaunchActionManager.GetAppLaunchActionManager()!.AppLaunchActionOperationManager;
      }
    }

    public ICommand OpenLaunchActionItem
    {
      get { return _openLaunchActionItem; }
    }

    public object SelectedViewModel
    {
      get { return _selectedViewModel; }
      set { SetProperty(ref _selectedViewModel, value, () => SelectedViewModel); }
    }

    public LaunchActionViewModel ActionItemViewModel
    {
      get { return _actionItemViewModel; }
      set { SetProperty(ref _actionItemViewModel, value, () => ActionItemViewModel); }
    }

    public AppLaunchActionItem SelectedItem
    {
      get
      {
        return _selectecItem;
      }
      set
      {
        SetProperty(ref _selectecItem, value, () => SelectedItem);
      }
    }

    public bool IsLaunchItemView
    {
      get { return this._isLaunchItemView; }
      set { SetProperty(ref _isLaunchItemView, value, () => IsLaunchItemView); }
    }

    public ObservableCollection<AppLaunchActionItem> LaunchActions
    {
      get
      {
        return _launchActions;
      }
      set
      {
        SetProperty(ref _launchActions, value, () => LaunchActions);
      }
    }

    /// <summary>
    /// Switches to the item view first, then fills its targets; the cast cannot be null because the
    /// value was just assigned.
    /// </summary>
    private async void ShowLaunchActionItemView()
    {
      SelectedViewModel = ActionItemViewModel;
      await (SelectedViewModel as LaunchActionViewModel)!.PopulateTargetsAsync();
    }

    /// <summary>
    /// Builds a new menu on each read and returns null when the framework gives none.
    /// </summary>
    public ContextMenu? LaunchActionContextMenu
    {
      get
      {
        ContextMenu contextMenu =
           FrameworkApplication.CreateContextMenu("LaunchActionContextMenu", () => this);
        if (contextMenu == null)
          return null;
        contextMenu.DataContext = this; //Assign the viewmodel to the context menu's DataContext.
        return contextMenu;
      }
    }
  }

  public class LaunchActionTemplateSelector : DataTemplateSelector
  {
    public DataTemplate LaunchActionTemplate { get; set; }
    public DataTemplate LaunchActionItemTemplate { get; set; }

    /// <summary>
    /// Null and the pane view model both get the list template, and LaunchActionViewModel gets the
    /// item template.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return LaunchActionTemplate;

      if (item is LaunchActionDockPaneViewModel)
        return LaunchActionTemplate;

      if (item is LaunchActionViewModel)
        return LaunchActionItemTemplate;
      // Any other type returns null, which makes WPF fall back to its default template choice.
      return null;
    }
  }

  
}
