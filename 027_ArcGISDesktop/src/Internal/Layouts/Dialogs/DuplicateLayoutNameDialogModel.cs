/*
 * Backs a dialog that asks for a name before the active layout is duplicated with a given page
 * width, height and unit. WPF validation through IDataErrorInfo checks Text against the existing
 * layout names and sets IsOkEnabled as a side effect. OnOk relies on that flag, runs the duplicate
 * operation on the active layout's operation manager, and closes with true only once the operation
 * finishes.
 */
using System;
using System.ComponentModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  internal class DuplicateLayoutNameDialogModel : ViewModelBase, IDataErrorInfo
  {
    public DuplicateLayoutNameDialogModel(double width, double height, LinearUnit units)
    {
      _text = "";
      _isOkEnabled = false;

      _width = width;
      _height = height;
      _units = units;
    }

    private double _width;
    private double _height;
    private LinearUnit _units;

    private string _text;
    public string Text
    {
      get { return string.IsNullOrEmpty(_text) ? "" : _text; }
      set
      {
        SetProperty(ref _text, value, () => Text);
      }
    }

    private bool? _dialogResult;
    private bool _isOkEnabled;

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }

    public bool IsOkEnabled
    {
      get { return _isOkEnabled; }
      set
      {
        SetProperty(ref _isOkEnabled, value, () => IsOkEnabled);
      }
    }
    /// <summary>
    /// Walks the project's layout container and compares names with ==, so only an exact,
    /// case-sensitive match counts as taken.
    /// </summary>
    private bool IsUnique(string name)
    {
      var proj = Project.Current as IInternalProject;
      foreach (LayoutProjectItem item in proj.GetProjectItemContainer("Layout") as LayoutContainer)
      {
        if (item.Name == name)
          return false;
      }
      return true;
    }

    public async void OnOk()
    {
      try
      {
        // Reads the flag last set by the validation indexer, so OK does nothing while the name
        // clashes with an existing layout.
        if (_isOkEnabled)
        {
          var activeLayout = LayoutsModule.ActiveLayoutView?.Layout;
          if (activeLayout == null)
            return;

          // DialogResult is set only after the operation completes. If the operation throws, the
          // error is logged and the dialog stays open.
          await activeLayout.OperationManager.DoAsync(new DuplicateLayoutOperation(Project.Current.GetID(), activeLayout, _text, _width, _height, _units));
          DialogResult = true;
        }
      }
      catch (Exception ex)
      {
        EventLog.Write(EventLog.EventType.Debug, "Error DuplicateLayout OnOK(): " + ex.Message);
      }
    }

    public void OnCancel()
    {
      DialogResult = false;
    }

    #region IDataErrorInfo
    public string Error
    {
      get { throw new NotImplementedException(); }
    }

    public string this[string name]
    {
      get
      {
        if ("Text" == name)
        {
          // The flag is enabled first, then disabled if the name is taken. Any other property name
          // returns no error and leaves the flag alone.
          IsOkEnabled = true;
          if (!IsUnique(Text))
          {
            IsOkEnabled = false;
            return Resources.DuplicateLayoutNameError;
          }
        }

        return "";
      }
    }

    #endregion
  }
}
