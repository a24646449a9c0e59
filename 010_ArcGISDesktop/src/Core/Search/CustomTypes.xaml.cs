/*
 * A WPF user control whose code only builds its visual tree from the paired XAML markup.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using System.Windows.Controls;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Core.Search
{
  internal partial class CustomTypes : UserControl
  {
    public CustomTypes()
    {
      // Must run first: elements named in the XAML are null until this call.
      InitializeComponent();
    }
  }
}
