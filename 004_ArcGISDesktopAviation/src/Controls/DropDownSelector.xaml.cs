/*
 * A user control whose constructor only loads its XAML-defined layout through InitializeComponent;
 * it has no other logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Aviation.Controls
{
    public partial class DropDownSelector : UserControl
    {
        public DropDownSelector()
        {
            InitializeComponent();
        }
    }
}
