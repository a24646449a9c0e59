/*
 * Dialog view model base whose OnOK sets the bindable DialogResult to true; CanOnOK returns true
 * unless a subclass overrides it.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  internal class OKDialogViewModelBase : ViewModelBase
  {
    /// <summary>
    /// Null until OnOK or another caller assigns it.
    /// </summary>
    private bool? _dialogResult;
    public OKDialogViewModelBase() { }
    public bool? DialogResult
    {
      get => _dialogResult;
      set
      {
        SetProperty(ref _dialogResult, value, nameof(DialogResult));
      }
    }
    public virtual void OnOK()
    {
      DialogResult = true;
    }
    public virtual bool CanOnOK()
    {
      return true;
    }
  }
}
