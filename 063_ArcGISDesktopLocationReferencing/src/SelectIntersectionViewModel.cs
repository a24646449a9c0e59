/*
 * View model for a dialog in which the user picks one name from a list of intersection names. The
 * list constructor copies the names, which also preselects the first one, sets the title and fixed
 * window size, and creates the OK command. Pressing OK sets DialogResult to true through
 * SetProperty, which raises a change notification. The chosen name is read back from
 * SelectedIntersectionName.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// add-in's view model
  /// </summary>
  internal class SelectIntersectionViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
  {
    /// <summary>
    /// Stays null until OK is pressed. Nothing here sets it to false.
    /// </summary>
    Nullable<bool> _dialogResult;
    RelayCommand _onOkPressedCmd;

    private string _dialogTitle;
    private ObservableCollection<string> _intersectionNames;
    private string _selectedIntersectionName;

    private double _windowHeight;
    private double _windowWidth;

    /// <summary>
    /// Leaves every field at its default, so OnOkPressedCmd returns null and no name is selected.
    /// </summary>
    public SelectIntersectionViewModel()
    {
    }

    public SelectIntersectionViewModel(List<string> intersectionNames)
    {
      // A null list makes the ObservableCollection constructor throw ArgumentNullException. An
      // empty list leaves the selection null.
      IntersectionNames = new ObservableCollection<string>(intersectionNames);

      DialogTitle = ToolNameRes.SelectIntersection;
      // The second lambda lets the command run at any time.
      _onOkPressedCmd = new RelayCommand(() => OnOkPressed(), () => true, true, false);

      WindowHeight = 200;
      WindowWidth = 250;
    }

    public string DialogTitle
    {
      get
      {
        return _dialogTitle;
      }

      set
      {
        SetProperty(ref _dialogTitle, value, () => DialogTitle);
      }
    }

    public ObservableCollection<string> IntersectionNames
    {
      get
      {
        return _intersectionNames;
      }
      set
      {
        // Each new list replaces any earlier choice with its first name.
        SetProperty(ref _intersectionNames, value, () => IntersectionNames);

        //The first name is the default if a selection is not made by the user
        SelectedIntersectionName = _intersectionNames.FirstOrDefault();
      }
    }

    public string SelectedIntersectionName
    {
      get
      {
        return _selectedIntersectionName;
      }
      set
      {
        SetProperty(ref _selectedIntersectionName, value, () => SelectedIntersectionName);
      }
    }

    public double WindowHeight
    {
      get { return _windowHeight; }
      // Unlike the other properties, it raises no change notification, so later changes are not
      // pushed to bindings.
      set { _windowHeight = value; }
    }

    public double WindowWidth
    {
      get { return _windowWidth; }
      set { _windowWidth = value; }
    }

    public Nullable<bool> DialogResult
    {
      get
      {
        return _dialogResult;
      }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }

    public System.Windows.Input.ICommand OnOkPressedCmd
    {
      get
      {
        return _onOkPressedCmd;
      }
    }

    /// <summary>
    /// Only records the result and does not check that a name is selected.
    /// </summary>
    private void OnOkPressed()
    {
      DialogResult = true;
    }

    /// <summary>
    /// Runs only on the finalizer thread. After the parameterless constructor _onOkPressedCmd is
    /// still null, so the call is skipped then.
    /// </summary>
    ~SelectIntersectionViewModel()
    {
      _onOkPressedCmd?.Disconnect();
    }
  } //class SelectIntersectionViewModel
} //namespace
