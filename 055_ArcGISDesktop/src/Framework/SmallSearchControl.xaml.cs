/*
 * Button subclass whose code only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Framework
{
	internal partial class SmallSearchControl : Button
	{
		internal SmallSearchControl()
		{
			InitializeComponent();
		}
	}
}
