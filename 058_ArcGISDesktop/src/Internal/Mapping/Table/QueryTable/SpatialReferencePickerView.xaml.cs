/*
 * Backs a spatial reference picker window whose code-behind only loads its XAML. The view model
 * wraps a CoordinateSystemPickerProperties object, listens to its change notifications and copies
 * its selected factory code and WKT into its own matching properties. The constructor seeds both
 * with the given SRID, and OnOK or OnCancel record the outcome in DialogResult.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Mapping;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Table.QueryTable
{
  /// <summary>
  /// Interaction logic for SpatialReferencePickerView.xaml
  /// </summary>
  public partial class SpatialReferencePickerView : MetroWindow
  {
    public SpatialReferencePickerView()
    {
      InitializeComponent();
    }
  }

  internal class SpatialReferencePickerViewModel : ViewModelBase
  {
    private int _selectedFactoryCode = -1;
    private string _mapCimPath = string.Empty;
    private string _selectedWkt = string.Empty;

    /// <summary>
    /// Stays null until OnOK or OnCancel sets it to true or false.
    /// </summary>
    private bool? _dialogResult;
    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }

    public int SelectedFactoryCode
    {
      get { return _selectedFactoryCode; }
      set
      {
        SetProperty(ref _selectedFactoryCode, value, () => SelectedFactoryCode);
      }
    }

    public string SelectedWkt
    {
      get { return _selectedWkt; }
      set
      {
        SetProperty(ref _selectedWkt, value, () => SelectedWkt);
      }
    }

    public string MapCIMPath
    {
      get { return _mapCimPath; }
      set
      {
        SetProperty(ref _mapCimPath, value, () => MapCIMPath);
      }
    }

    private CoordinateSystemPickerProperties _coordinateSystemPickerProps;
    public CoordinateSystemPickerProperties CoordinateSystemPickerProps
    {
      get { return _coordinateSystemPickerProps; }
      set
      {
        // Detaches from the previous picker so a replaced instance no longer pushes its selections
        // into this view model.
        if (CoordinateSystemPickerProps != null)
          CoordinateSystemPickerProps.PropertyChanged -= CoordinateSystemPickerProps_PropertyChanged;

        if (SetProperty(ref _coordinateSystemPickerProps, value, () => CoordinateSystemPickerProps))
        {
          if (CoordinateSystemPickerProps != null)
            CoordinateSystemPickerProps.PropertyChanged += CoordinateSystemPickerProps_PropertyChanged;
        }
      }
    }

    private void CoordinateSystemPickerProps_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      var thisProps = sender as CoordinateSystemPickerProperties;
      // Ignores events without a usable sender or property name, since nothing could be copied
      // from them.
      if (thisProps == null || e == null || string.IsNullOrEmpty(e.PropertyName))
        return;

      //Listen to the child properties for chagnes and raise them on the parent
      if (e.PropertyName == Utilities.GetPropertyName(() => SelectedFactoryCode))
        SelectedFactoryCode = thisProps.SelectedFactoryCode;

      if (e.PropertyName == Utilities.GetPropertyName(() => SelectedWkt))
        SelectedWkt = thisProps.SelectedWkt;
    }

    public SpatialReferencePickerViewModel(int srid)
    {
      // The initializer runs before the property setter attaches the handler, so the seeding
      // raises no copy-back. With srid 4326, both factory codes become 4326 and the WKT stays
      // empty.
      CoordinateSystemPickerProps = new CoordinateSystemPickerProperties()
      {
        SelectedWkt = SelectedWkt,
        SelectedFactoryCode = SelectedFactoryCode = srid
      };
    }

    /// <summary>
    /// Only records the outcome here.
    /// </summary>
    public void OnCancel()
    {
      DialogResult = false;
    }

    public void OnOK()
    {
      DialogResult = true;
    }
  }
}
