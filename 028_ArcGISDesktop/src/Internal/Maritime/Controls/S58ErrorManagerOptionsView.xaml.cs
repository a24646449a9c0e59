/*
 * Code-behind for the S58 error manager options window; its constructor only loads the
 * XAML-defined content.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    public partial class S58ErrorManagerOptionsView : MetroWindow
    {
        public S58ErrorManagerOptionsView()
        {
            InitializeComponent();
        }
    }
}
