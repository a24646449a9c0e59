/*
 * Window code-behind with no logic of its own; the constructor only loads the content defined in
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Interaction logic for DebugConflictJsonView.xaml
	/// </summary>
	internal partial class DebugConflictJsonView : MetroWindow
	{
		public DebugConflictJsonView()
		{
			InitializeComponent();
		}
	}
}
