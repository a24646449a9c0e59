/*
 * Backs a modal window where the user enters an extent for a query layer as four coordinates. The
 * view only initializes its XAML. The view model exposes XMin, XMax, YMin, YMax and DialogResult
 * with change notification. Its OK and Cancel commands only set DialogResult to true or false. No
 * ordering between minimum and maximum values is checked here.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;
using System.Security;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Table.QueryTable
{
  internal partial class InputQueryLayerExtentDialogView : MetroWindow
  {
    public InputQueryLayerExtentDialogView()
    {
      InitializeComponent();
    }

  }

  internal class InputQueryLayerExtentDialogViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    private double _xmin;
    private double _xmax;
    private double _ymin;
    private double _ymax;
    /// <summary>
    /// The view model of the dialog that opened this one. The constructor sets it, and it can be
    /// replaced through Parent.
    /// </summary>
    QueryLayerCalculateExtentDialogViewModel _parent;


    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }

    public double XMin
    {
      get { return _xmin; }
      set
      {
        SetProperty(ref _xmin, value, () => XMin);
      }
    }

    public double XMax
    {
      get { return _xmax; }
      set
      {
        SetProperty(ref _xmax, value, () => XMax);
      }
    }

    public double YMin
    {
      get { return _ymin; }
      set
      {
        SetProperty(ref _ymin, value, () => YMin);
      }
    }

    public double YMax
    {
      get { return _ymax; }
      set
      {
        SetProperty(ref _ymax, value, () => YMax);
      }
    }

    public QueryLayerCalculateExtentDialogViewModel Parent
    {
      get { return _parent; }
      set
      {
        SetProperty(ref _parent, value, () => Parent);
      }
    }

    public InputQueryLayerExtentDialogViewModel(QueryLayerCalculateExtentDialogViewModel parent)
    {
      _parent = parent;
    }

    public System.Windows.Input.ICommand OnCancelCmd
    {
      get
      {
        // A new RelayCommand is built on each read of this property. Its can-execute delegate
        // always returns true, so Cancel is always available.
        return new RelayCommand(() => OnCancel(), () => true, true, false);
      }
    }

    public void OnCancel()
    {
      DialogResult = false;
    }

    public System.Windows.Input.ICommand OnOKCmd
    {
      get
      {
        return new RelayCommand(() => OnOK(), () => true, true, false);
      }
    }

    public void OnOK()
    {
      // Only the result flag changes. The entered coordinates stay as typed, with no range check.
      DialogResult = true;
    }
  }
}
