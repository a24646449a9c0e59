/*
 * Defines a window class whose constructor only builds its markup-declared layout.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Interaction logic for OptInOneDriveView.xaml
	/// </summary>
	internal partial class OptInOneDriveView : MetroWindow
	{
		public OptInOneDriveView ()
		{
			// Generated from the paired XAML; controls named in the markup stay null until this
			// call runs.
			this.InitializeComponent();
		}
	}
}
