/*
 * Code-behind that only loads this control's markup-defined content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
    internal partial class ResourceCenterCtrl : UserControl
    {
        public ResourceCenterCtrl()
        {
            InitializeComponent();
        }
    }
}
