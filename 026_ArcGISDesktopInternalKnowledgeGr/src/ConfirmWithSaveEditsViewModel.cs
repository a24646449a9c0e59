/*
 * A confirmation dialog view model that also carries a save-edits message control. The static
 * helpers build a view model, show it modally through DialogManager, then drop the confirm command
 * and dispose the save-edits manager before turning DialogResult into a plain bool. Confirming is
 * only possible while the save-edits control is not visible, and the confirm command sets
 * DialogResult to true.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class ConfirmWithSaveEditsViewModel : ViewModelBase
  {
    public static bool ShowDialog(string title, string message, string confirmLabel, string cancelLabel = "")
    {
      var vm = new ConfirmWithSaveEditsViewModel(title, message, confirmLabel, cancelLabel);
      DialogManager.ShowDialog(vm);
      vm._confirmCommand = null;
      vm.SaveEditsControlMgr.Dispose();
      vm.SaveEditsControlMgr = null;
      // A dialog closed without confirming leaves DialogResult null, which returns false.
      if (vm.DialogResult.HasValue)
        return vm.DialogResult.Value;

      return false;
    }

    public static bool ShowDialogWithoutSave(string title, string message, string confirmLabel, string cancelLabel = "")
    {
      var vm = new ConfirmWithSaveEditsViewModel(title, message, confirmLabel, cancelLabel);
      // Turns off the save-edits control's VisibleIfNecessary flag before the dialog opens; the
      // remaining steps match ShowDialog.
      vm.SaveEditsControlMgr.VisibleIfNecessary = false;      
      DialogManager.ShowDialog(vm);
      vm._confirmCommand = null;
      vm.SaveEditsControlMgr.Dispose();
      vm.SaveEditsControlMgr = null;
      if (vm.DialogResult.HasValue)
        return vm.DialogResult.Value;

      return false;
    }

    public ConfirmWithSaveEditsViewModel(string title, string message, string confirmLabel, string cancelLabel = "")
    {
      Title = title;
      Message = message;
      ConfirmLabel = confirmLabel;
      // A null or empty cancel label falls back to the localized Cancel resource.
      CancelLabel = string.IsNullOrEmpty(cancelLabel) ? Properties.Resources.Cancel : cancelLabel;
      SaveEditsControlMgr.ExplanatoryMessage = Properties.Resources.SaveEditsExplanatoryMessage;
    }

    /// <summary>
    /// Created along with the instance so the constructor can set its explanatory message.
    /// </summary>
    public SaveEditsMessageControlManager SaveEditsControlMgr { get; private set; } = new SaveEditsMessageControlManager();

    private string _title;
    public string Title
    {
      get => _title;
      set => SetProperty(ref _title, value, () => Title);
    }

    private string _message;
    public string Message
    {
      get => _message;
      set => SetProperty(ref _message, value, () => Message);
    }

    private string _confirmLabel;
    public string ConfirmLabel
    {
      get => _confirmLabel;
      set => SetProperty(ref _confirmLabel, value, () => ConfirmLabel);
    }

    private string _cancelLabel;
    public string CancelLabel
    {
      get => _cancelLabel;
      set => SetProperty(ref _cancelLabel, value, () => CancelLabel);
    }

    internal ICommand _confirmCommand;
    public ICommand ConfirmCommand
    {
      get
      {
        if (_confirmCommand is null)
          _confirmCommand = new RelayCommand(DoConfirm, CanDoConfirm);
        return _confirmCommand;
      }
    }

    public virtual bool CanDoConfirm()
    {
      // The null-conditional keeps this true after the helpers set SaveEditsControlMgr to null,
      // because null compared with true is not equal.
      return SaveEditsControlMgr?.Visible != true;
    }

    void DoConfirm()
    {
      DialogResult = true;
    }

    private bool? _dialogResult = null;
    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }
  }
}
