/*
 * Pairs a WPF user control, whose constructor only loads its XAML layout, with a view model that
 * extends PropertiesViewModel with an observable collection of NameValuePairViewModel entries. The
 * collection starts empty, so Children is not null unless a caller assigns null. Replacing it goes
 * through SetProperty, so bindings pick up the new collection.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
	/// <summary>
	/// Interaction logic for DisplayPropertiesView.xaml
	/// </summary>
	public partial class DisplayPropertiesView : System.Windows.Controls.UserControl
  {
    public DisplayPropertiesView()
    {
      InitializeComponent();
    }
  }

  internal class DisplayPropertiesViewModel : PropertiesViewModel
  {
    #region Private Fields

    private ObservableCollection<NameValuePairViewModel> _children = new ObservableCollection<NameValuePairViewModel>();

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayPropertiesViewModel"/> class.
    /// </summary>
    public DisplayPropertiesViewModel()
    {
    }

    ~DisplayPropertiesViewModel()
    {
    }
    #endregion

    public ObservableCollection<NameValuePairViewModel> Children
    {
      get { return _children; }

      set
      {
        SetProperty(ref _children, value, () => Children);
      }
    }
  }

}
