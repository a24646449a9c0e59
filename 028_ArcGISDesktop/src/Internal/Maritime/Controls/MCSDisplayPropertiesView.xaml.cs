/*
 * WPF user control code-behind; all layout comes from its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    public partial class MCSDisplayPropertiesView : UserControl
    {
        public MCSDisplayPropertiesView()
        {
            // Without this call, the control renders empty.
            InitializeComponent();
        }
    }
}
