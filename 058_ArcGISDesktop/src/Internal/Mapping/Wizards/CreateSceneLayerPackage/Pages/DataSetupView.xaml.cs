using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Views;
using Clipboard = System.Windows.Clipboard;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Mapping.Wizards.CreateSceneLayerPackage.Pages
{
  /// <summary>
  /// Interaction logic for the Data Setupview
  /// </summary>
  internal partial class DataSetupView : UserControl
  {
    /// <summary>
    /// Builds the input combo box and output name box declared in XAML.
    /// </summary>
    public DataSetupView()
    {
      InitializeComponent();
    }
  }

  /* helper class used to support the layer combobox*/
  public class cboBoxLayerItem
  {
    /// <summary>
    /// The layer display name ["name"]
    /// This name will be displayed in the cbo box
    /// </summary>
    public string Name {get; set;}
    /// <summary>
    /// The Layer URL full path ["url"]
    /// </summary>
    public string Path { get; set;}
  }   
}
