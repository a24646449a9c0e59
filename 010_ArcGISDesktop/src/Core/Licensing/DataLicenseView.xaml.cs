/*
 * Code-behind for a metro-style window that only loads its XAML layout.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.Core.Licensing
{
    public partial class LicenseInfoView : MetroWindow
    {
        #region Constructor
		public LicenseInfoView()
        {
            InitializeComponent();
        }
		#endregion
	}
}
