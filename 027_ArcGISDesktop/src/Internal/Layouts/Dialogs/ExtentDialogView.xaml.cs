/*
 * Code-behind for a MetroWindow whose content comes entirely from its XAML markup. The constructor
 * only loads that markup and adds no behavior of its own, so layout, bindings and commands live in
 * the markup and in whatever data context is assigned.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;
using System.Linq.Expressions;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  internal partial class ExtentDialogView : MetroWindow
  {
    public ExtentDialogView()
    {
      this.InitializeComponent();
    }
  }
}
