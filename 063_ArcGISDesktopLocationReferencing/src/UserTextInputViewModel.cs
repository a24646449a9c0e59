/*
 * View model for a dialog that asks the user for a name and validates it. OK sets `DialogResult`
 * to true only when validation passes; Cancel always sets it to false. Through `IDataErrorInfo`,
 * the same validation result is reported as the error for every property, so bound fields show the
 * current rule failure as the user types.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal class UserTextInputViewModel : ViewModelBase, System.ComponentModel.IDataErrorInfo
  {
    private readonly RelayCommand _onOkPressedCmd;
    private readonly RelayCommand _onCancelPressedCmd;
    private string _userInput;
    /// <summary>
    /// Stays null until a valid OK sets it to true or Cancel sets it to false.
    /// </summary>
    private bool? _dialogResult;
    public string Prompt { get; set; }
    public string UserInput { get { return _userInput; } set { SetProperty(ref _userInput, value, () => UserInput); } }

    private string _message = String.Empty;
    public string Message { get { return _message; } set { SetProperty(ref _message, value, () => Message); } }

    /// <summary>
    /// Names the input must not match, compared ignoring case.
    /// </summary>
    private List<string> _invalidNames = new List<string>();
    public List<string> InvalidNames { get { return _invalidNames; } set { SetProperty(ref _invalidNames, value, () => InvalidNames); } }

    public bool? DialogResult { get { return _dialogResult; } set { SetProperty(ref _dialogResult, value, () => DialogResult); } }

    public string DialogTitle { get; set; }

    public double WindowHeight { get; set; }

    public double WindowWidth { get; set; }

    public ICommand OnOkPressedCmd { get { return _onOkPressedCmd; } }
    public ICommand OnCancelPressedCmd { get { return _onCancelPressedCmd; } }


    /// <summary>
    /// This constructor creates no commands, so both command properties return null. The
    /// finalizer's null-conditional calls cover this case.
    /// </summary>
    public UserTextInputViewModel() { }

    public UserTextInputViewModel(string title, string propmt, string defaultInput, List<string> invalidNames)
    {
      DialogTitle = title;
      Prompt = propmt;
      UserInput = defaultInput;
      InvalidNames = invalidNames;

      _onOkPressedCmd = new RelayCommand(() => OnOkPressed(), () => true);
      _onCancelPressedCmd = new RelayCommand(() => OnCancelPressed(), () => true);
    }
    ~UserTextInputViewModel()
    {
      _onOkPressedCmd?.Disconnect();
      _onCancelPressedCmd?.Disconnect();
    }

    /// <summary>
    /// Invalid input returns without touching `DialogResult`, so the dialog stays unresolved.
    /// </summary>
    private void OnOkPressed()
    {
      var validationResult = ValidateInput();
      if (!validationResult.IsValid)
        return;
      DialogResult = true;
    }
    private void OnCancelPressed()
    {
      DialogResult = false;
    }

    /// <summary>
    /// Returns the first failing rule, checked in this order: empty, longer than 100 characters
    /// (100 passes, 101 fails), equal to an invalid name ignoring case ("Roads" matches "roads"),
    /// then not a valid Windows file name. Only when every check passes is the result valid, with
    /// an empty message.
    /// </summary>
    private ValidationResult ValidateInput()
    {
      if (UserInput.IsEmpty())
        return new ValidationResult(false, AttributeSetViewRes.EmptyAttributeSetNameError);

      if (UserInput.Length > 100)
        return new ValidationResult(false, AttributeSetViewRes.AttributeSetNameLengthError);

      //Case-insensitive comparison of invalidNames
      foreach (var name in InvalidNames)
        if (string.Equals(UserInput, name, StringComparison.OrdinalIgnoreCase))
          return new ValidationResult(false, AttributeSetViewRes.AttributeSetNameDuplicateError);

      //Ensure no invalid Windows charaters are inside file name
      if (!FileUtilities.IsValidFileName(UserInput))
        return new ValidationResult(false, AttributeSetViewRes.AttributeSetNameInvalidCharError);

      return new ValidationResult(true, "");
    }

    #region IDataError Implementation
    /// <summary>
    /// Null means no error for WPF binding validation. Otherwise it is the message of the first
    /// failing rule.
    /// </summary>
    public string Error
    {
      get
      {
        var validationResult = ValidateInput();
        if (validationResult.IsValid)
          return null;

        return validationResult.ErrorContent.ToString();
      }
    }

    public ValidationResult Validate()
    {
      return ValidateInput();
    }

    /// <summary>
    /// `columnName` is ignored, so every bound property reports the same whole-input error.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        return Error;
      }
    }

    #endregion IDataError Implementation
  }
}
