/*
 * Code-behind for the folder-creation dialog; it only builds the controls declared in the XAML,
 * and the dialog's behavior lives in the view model.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base.Folder
{
    /// <summary>
    /// Interaction logic for CreateSharingFolderView.xaml
    /// </summary>
    public partial class CreateSharingFolderView
    {
        public CreateSharingFolderView()
        {
            InitializeComponent();
        }
    }
}
