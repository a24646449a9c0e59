/*
 * View model for a text editing dialog that exposes an instance property's name, a wrap toggle, an
 * editable Value and an OK command that sets DialogResult to true.
 */
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class TextEditViewModel : ViewModelBase
  {
    private InstanceProperty _ip;
    /// <summary>
    /// Initial text that TextEditView reads when it loads; Value is not filled from it, so Value
    /// stays null until something assigns it.
    /// </summary>
    internal string _initText;
    private bool _isTextWrapChecked = false;
    private string _value;
    private ICommand _okCommand;
    private bool? _dialogResult;

    public TextEditViewModel(InstanceProperty ip, string initText)
    {
      _ip = ip;
      _initText = initText;
    }


    public bool IsTextWrapChecked
    {
      get { return _isTextWrapChecked; }
      set { SetProperty(ref _isTextWrapChecked, value, () => IsTextWrapChecked); }
    }

    public string Name
    {
      // Read from the instance property on every access.
      get { return _ip.Name; }
    }

    public string Value
    {
      get { return _value; }
      set
      {
        SetProperty(ref _value, value, () => Value);
      }
    }

    public ICommand OkCommand
    {
      get
      {
        if (_okCommand == null)
        {
          // OK is always enabled; it only sets DialogResult and does not touch Value.
          _okCommand = new RelayCommand(() =>
          {
            DialogResult = true;
          },
          () =>
          {
            return true;
          });
        }
        return _okCommand;
      }
    }

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }


  }
}
