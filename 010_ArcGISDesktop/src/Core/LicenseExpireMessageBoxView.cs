/*
 * Code-behind for a MetroWindow whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;
namespace ArcGIS.Desktop.Core
{
	internal partial class LicenseExpireMessageBoxView : MetroWindow
	{
		public LicenseExpireMessageBoxView()
		{
			InitializeComponent();
		}
	}
}
