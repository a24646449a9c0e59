/*
 * Base view model for the designer dialogs that edit one action of a task step. EditAction stores
 * the action's type, its current XML object and whether it is new, then ParseActionItem in the
 * derived class fills the UI. SaveChanges and CanClose ask the user before saving unsaved changes,
 * and ApplyCommand saves directly. Every save goes through SaveChangesImpl, which rebuilds the
 * object from the UI, runs an add or modify operation, and then raises HideDialog.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal abstract class BaseActionDesignerItemViewModel : BaseDesignerItemViewModel
  {
    /// <summary>
    /// Set by EditAction; picks the add operation over the modify operation in SaveChangesImpl.
    /// </summary>
    protected bool _isCreate;

    protected StepActionType _actionType;
    /// <summary>
    /// The action's object as last saved. It is passed as the old value to the modify operation and
    /// is replaced after each save.
    /// </summary>
    protected TaskAssistantXMLObject _actionItem;

    /// <summary>
    /// Nothing in this class sets this to true. It is cleared after a save or when the user
    /// declines to save, and it gates both prompts and ApplyCommand's can-execute.
    /// </summary>
    protected bool _isDirty = false;

    protected abstract void Cleanup();

    protected abstract string SaveChangesMessage { get; }
    protected abstract string SaveChangesTitle { get; }

    #region HideDialog

    public event System.EventHandler HideDialog;

    #endregion

    public TaskAssistantStep Step
    {
      get
      {
        return this.Item as TaskAssistantStep;
      }
    }

    #region BaseDesignerItemViewModel

    public override void Dispose()
    {
      base.Dispose();

      if (_applyCmd != null)
        _applyCmd.Disconnect();
      _applyCmd = null;
    }

    protected override void OnItemCleanup()
    {
      this.Cleanup();
    }

    public bool StepHasNoActiveMap
    {
      get {
        var map = TaskUtil.GetActiveMapFromStep(this.Step as TaskAssistantStep);
        return map == null;
      }
    }

    /// <summary>
    /// With YesNo buttons, answering No drops the changes and clears _isDirty, so a later CanClose
    /// closes without asking again.
    /// </summary>
    public override async Task SaveChanges()
    {
      //Save the current view if it's dirty
      if (_isDirty)
      {
        // ask users
        if (MessageBox.Show(
                  this.SaveChangesMessage,
                  this.SaveChangesTitle,
                  System.Windows.MessageBoxButton.YesNo,
                  System.Windows.MessageBoxImage.Question,
                  System.Windows.MessageBoxResult.Yes) == System.Windows.MessageBoxResult.Yes)
        {
          await SaveChangesImpl();
        }
        else // if calling ViewModel does not want any changes applied, then set _isDirty to false.
          _isDirty = false;
      }
    }

    public override bool CanClose()
    {
      if (_isDirty)
      {
        var result = MessageBox.Show(
                  this.SaveChangesMessage,
                  this.SaveChangesTitle,
                  System.Windows.MessageBoxButton.YesNoCancel,
                  System.Windows.MessageBoxImage.Question,
                  System.Windows.MessageBoxResult.Yes);

        if (result == System.Windows.MessageBoxResult.Cancel)
        {
          return false;
        }
        else if (result == System.Windows.MessageBoxResult.Yes)
        {
          // The save is queued, not awaited, so CanClose returns true while the operation may
          // still be running; Await waits for queued work.
          Queue(SaveChangesImpl());
        }

        // Cleared after both Yes and No so the user is not asked twice; Cancel has already
        // returned with the flag still set.
        _isDirty = false;
        return true;
      }

      return base.CanClose();
    }

    #endregion

    /// <summary>
    /// Must run before any save, because SaveChangesImpl relies on the type, object and create flag
    /// stored here.
    /// </summary>
    internal async Task EditAction(StepAction action, bool isCreate)
    {
      _actionType = action.ActionType;
      _actionItem = action.Object;
      _isCreate = isCreate;

      await ParseActionItem();
    }

    public override async Task ShutDown()
    {
      await base.ShutDown();
    }

    protected abstract Task ParseActionItem();

    protected void OnHideDialog()
    {
      if (this.HideDialog != null)
        this.HideDialog(this, new System.EventArgs());
    }

    protected abstract TaskAssistantXMLObject PopulateActionItemFromUI();

    #region Commands

    private RelayCommand _jumpToViewsTabCmd = null;

    /// <summary>
    /// Command to switch the designer to the views tab.
    /// </summary>
    public ICommand JumpToViewsTabCommand
    {
      get
      {
        if (_jumpToViewsTabCmd == null)
        {
          _jumpToViewsTabCmd = new RelayCommand(() =>
          {
            JumpToViewsTab();
          }, true);
        }
        return _jumpToViewsTabCmd;
      }
    }

    protected void JumpToViewsTab()
    {
      var designer = TaskAssistantModule.FindDesignerDockPane(false);
      if (designer != null)
      {
        designer.SubPanelIndex = 2;
      }
    }

    #endregion

    #region Buttons

    private RelayCommand _applyCmd = null;

    public ICommand ApplyCommand
    {
      get
      {
        if (_applyCmd == null)
        {
          // The execute delegate starts SaveChangesImpl without awaiting it, and the button is
          // enabled only while _isDirty is true.
          _applyCmd = new RelayCommand(() => SaveChangesImpl(), () => this._isDirty, true, false);
        }

        return _applyCmd;
      }
    }

    protected async Task SaveChangesImpl()
    {
      //Save the current view if it's dirty
      if (!_isDirty)
        return;

      TaskAssistantXMLObject newActionItem = this.PopulateActionItemFromUI();

      StepAction action = new StepAction(_actionType, newActionItem, null);

      // A new action gets an add operation; an existing one gets a modify operation that receives
      // both the old _actionItem and the new action.
      if (_isCreate)
      {
        var operation = new AddStepActionOperation(this.Step, Parent, ParentTask, action);
        await DesignerManager.OperationManager.DoAsync(operation);
      }
      else
      {
        var operation = new ModifyStepActionOperation(this.Step, Parent, ParentTask, _actionItem, action);
        await DesignerManager.OperationManager.DoAsync(operation);
      }

      // Reached only after the operation completes, so a failure in DoAsync leaves the old item,
      // the dirty flag and the open dialog. Replacing _actionItem makes the next save modify what
      // was just saved.
      _actionItem = newActionItem;
      _isDirty = false;
      this.OnHideDialog();
    }
    #endregion

    #region Awaitable

    protected ArcGIS.Desktop.Internal.Mapping.Awaitable _awaitable;

    /// <summary>
    /// Both members delegate to _awaitable, which is not assigned in this class, so a derived class
    /// must set it before either is called.
    /// </summary>
    internal void Queue(Task t)
    {
      _awaitable.Queue(t);
    }

    internal Task Await()
    {
      return _awaitable.Await();
    }

    #endregion
  }
}
