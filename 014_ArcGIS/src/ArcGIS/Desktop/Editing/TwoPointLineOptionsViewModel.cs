/*
 * Dialog view model for the two-point line option. Create is the only way to build it, since the
 * constructor is private, and it initializes ContinueTwoPointLines. The OK and Cancel commands set
 * DialogResult to true or false, and it stays null until one of them runs.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Editing
{
  internal sealed class TwoPointLineOptionsViewModel : ViewModelBase
  {
    private RelayCommand _okCmd;
    private RelayCommand _cancelCmd;
    private bool _continueTwoPointLines;
    private bool? _dr = null;

    private TwoPointLineOptionsViewModel()
    {
    }

    public System.Windows.Input.ICommand ClickOK => _okCmd;

    public System.Windows.Input.ICommand ClickCancel => _cancelCmd;

    public static Task<TwoPointLineOptionsViewModel> Create(bool continueTwoPointLines)
    {
      var model = new TwoPointLineOptionsViewModel();
      model.Init(continueTwoPointLines);
      return Task.FromResult(model);
    }

    private void Init(bool continueTwoPointLines)
    {
      // IsDirty always returns true, so OK can always execute.
      _okCmd = new RelayCommand(() => DialogResult = true, IsDirty, true, true);
      _cancelCmd = new RelayCommand(() => DialogResult = false, true);
      ContinueTwoPointLines = continueTwoPointLines;
    }

    public bool IsDirty()
    {
      return true;
    }

    public bool ContinueTwoPointLines
    {
      get { return _continueTwoPointLines; }
      set { SetProperty(ref _continueTwoPointLines, value); }
    }

    public bool? DialogResult
    {
      get { return _dr; }
      set { SetProperty(ref _dr, value); }
    }
  }
}
