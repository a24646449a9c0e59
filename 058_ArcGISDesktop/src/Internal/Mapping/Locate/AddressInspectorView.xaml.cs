using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;

using Internal = ArcGIS.Desktop.Internal;

using ArcGIS.Desktop.Core;

using ArcGIS.Desktop.Mapping.Events;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Microsoft.Win32;

using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
    /// <summary>
    /// Interaction logic for AddressInspectorView.xaml
    /// </summary>
    public partial class AddressInspectorView : UserControl
    {
        public AddressInspectorView()
        {
            InitializeComponent();
        }

       /// <summary>
       /// Runs in the preview phase, before the ComboBox handles the key, so a handled key never
       /// reaches its text.
       /// </summary>
       private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
       {
            if (e == null)
                return;

            // over-ride the keydown of the combo-box so letters cannot be typed into the text directly
            // the user must use the arrow (up/down) keys to select one of the defined fields
            if (e.Key >= Key.A && e.Key <= Key.Z)
            {
                e.Handled = true;
            }
       }
    }
}
