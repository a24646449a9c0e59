/*
 * Hosts a set-scale dialog whose view model supplies the bindings and decides when the window
 * closes, by raising OkRequested.
 */
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Aviation.Annotation.Resize
{
   public partial class SetScaleProWindow : ProWindow
    {
        public SetScaleProWindow(SetScaleViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;

            // The view model signals OK here, so the window can close without the view model
            // holding a reference to it.
            vm.OkRequested += OnOkRequested;
        }

        /// <summary>
        /// Without a view model, DataContext stays unset and nothing closes the window through
        /// OkRequested.
        /// </summary>
        public SetScaleProWindow()
        {
            InitializeComponent();
        }

        private void OnOkRequested()
        {
            this.Close();
        }

    }
}
