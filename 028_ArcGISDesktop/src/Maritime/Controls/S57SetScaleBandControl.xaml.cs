/*
 * Code-behind for a user control that only loads its XAML layout; its constructor calls
 * InitializeComponent and adds no logic of its own.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Maritime.Properties;
using ServiceContracts;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Maritime.Controls
{
	/// <summary>
	/// Interaction logic for S57SetScaleBandControl.xaml
	/// </summary>
	public partial class S57SetScaleBandControl : UserControl
	{
		public S57SetScaleBandControl()
		{
			InitializeComponent();
		}
	}

}
